/// <summary>
/// Each value indexes AudioManager.listAudioClip: music at 0, sound effects at 1.
/// </summary>
public enum AudioClipType {
    AC_MAIN_MUSIC,
    AC_SFX
}
