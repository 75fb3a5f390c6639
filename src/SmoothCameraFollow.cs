/*
 * Holds a follow target, offset and smoothing factor as Inspector fields.
 */
using UnityEngine;

public class SmoothCameraFollow : MonoBehaviour {

    public Transform target;
    public Vector3 offset;
    public float smoothSpeed = 0.0125f;
}
