using UnityEngine;

/// <summary>
/// Lives on a persistent object of the loading scene. Music loops on AS_MUSIC; every sound effect
/// is a part of one clip played on AS_SOUND.
/// </summary>
public class AudioManager : MonoBehaviour {
    public static AudioManager instance;
    public AudioSource AS_MUSIC, AS_SOUND;
    /// <summary>
    /// One clip for each AudioClipType, indexed by its value.
    /// </summary>
    public AudioClip[] listAudioClip;
    public Sprite soundOnSprite, soundOffSprite;
    bool isMusicOn;
    bool isSoundOn;

    void Awake() {
        instance = this;
    }

    public void PlayMusic(AudioClipType type) {
        AS_MUSIC.clip = listAudioClip[(int)type];
        AS_MUSIC.loop = true;
        AS_MUSIC.Play();
    }

    public void SetMusicStatus(bool isOn) {
        isMusicOn = isOn;
        AS_MUSIC.mute = !isOn;
    }

    public void SetSoundStatus(bool isOn) {
        isSoundOn = isOn;
        AS_SOUND.mute = !isOn;
    }

    /// <summary>
    /// Plays the clip from start to end seconds, then stops it so isPlaying turns false again.
    /// </summary>
    public void PlaySoundTime(AudioClipType type, float start, float end) {
        CancelInvoke("StopSound");
        AS_SOUND.clip = listAudioClip[(int)type];
        AS_SOUND.time = start;
        AS_SOUND.Play();
        Invoke("StopSound", end - start);
    }

    void StopSound() {
        AS_SOUND.Stop();
    }

    public Sprite GetSoundStatus() {
        return isSoundOn ? soundOnSprite : soundOffSprite;
    }

    /// <summary>
    /// The menu has one sound button: sound and music turn on or off together and are saved.
    /// </summary>
    public Sprite ChangeSoundStatus() {
        SetSoundStatus(!isSoundOn);
        SetMusicStatus(isSoundOn);
        GameManager.dataSave.isSoundOn = isSoundOn;
        GameManager.dataSave.isMusicOn = isMusicOn;
        GameManager.SaveData();
        return GetSoundStatus();
    }
}
