/*
 * Holds the prefabs and scene objects that other scripts spawn or toggle, reached through a static
 * instance set in Awake.
 */
using UnityEngine;

public class PrefapDefine : MonoBehaviour {
    public static PrefapDefine instance;
    public GameObject starEffectPrefap;
    public GameObject starPrefap;
    public GameObject starGroupPrefap;
    public GameObject missilePrefap;
    public GameObject explosionSplash;
    public GameObject explosionPrefap;
    public GameObject[] islandPrefaps;
    public GameObject[] houses, hills, fgSeas, fgLands, grasses, trees;

    void Awake() {
        instance = this;
    }
}
