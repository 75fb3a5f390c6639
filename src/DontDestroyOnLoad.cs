/*
 * Keeps the attached object alive across scene loads, starting from Start.
 */
using UnityEngine;

public class DontDestroyOnLoad : MonoBehaviour {

    void Start()
    {
        DontDestroyOnLoad(this.gameObject);
    }
}
