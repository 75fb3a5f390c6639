using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Full-screen black image whose alpha fades to black (1) or to clear (-1).
/// </summary>
public class Fading : MonoBehaviour {
    public Image image;
    public float alpha;
    public float fadeTime = 0.5f;
    int fadeDir = -1;

    /// <summary>
    /// Returns how many seconds the fade takes.
    /// </summary>
    public float BeginFade(int direction) {
        fadeDir = direction;
        return fadeTime;
    }

    void Update() {
        // Real time, so the fade still runs while Time.timeScale is zero.
        alpha = Mathf.Clamp(alpha + fadeDir * Time.unscaledDeltaTime / fadeTime, 0, 1);
        image.color = new Color(0, 0, 0, alpha);
    }
}
