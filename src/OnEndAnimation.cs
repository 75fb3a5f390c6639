/*
 * Exposes small public calls that freeze the Animator through its Speed parameter, switch it off,
 * hide the object or destroy it.
 */
using UnityEngine;

public class OnEndAnimation : MonoBehaviour {
    Animator ani;
    void Awake () {
        ani = GetComponent<Animator>();
	}

    public void StopAni() {
        ani.SetFloat("Speed", 0);
    }

    public void DisableAni() {
        ani.enabled = false;
    }

    public void Disable() {
        gameObject.SetActive(false);
    }

    public void Destroy() {
        Destroy(gameObject);
    }
}
