/*
 * Serializable save record for best cup, stars, unlocked planes, sound settings.
 */
using System.Collections.Generic;
[System.Serializable]
public class DataSaveModule
{
    public int cup;
    public int star;
    public List<bool> listPlane;
    public bool isSoundOn;
    public bool isMusicOn;
}
