/*
 * Holds the static save record and stores it as JSON in PlayerPrefs under one key. LoadData must
 * run before anything reads dataSave; when no saved string exists it creates defaults of zero cup
 * and stars and eleven plane flags with only the first unlocked, then saves them.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{

    public static DataSaveModule dataSave;

    public static void LoadData()
    {
        string res = PlayerPrefs.GetString("OCSCHOS");
        if (res == string.Empty)
        {
            dataSave = new DataSaveModule();
            dataSave.cup = 0;
            dataSave.star = 0;
            dataSave.listPlane = new List<bool>();
            dataSave.listPlane.Add(true);
            for(int i = 0; i < 10; i++)
            {
                dataSave.listPlane.Add(false);
            }
            SaveData();
        }
        else
        {
            dataSave = JsonUtility.FromJson<DataSaveModule>(res);
        }
    }

    public static void SaveData()
    {
        string str = JsonUtility.ToJson(dataSave);
        PlayerPrefs.SetString("OCSCHOS", str);
        PlayerPrefs.Save();
    }
}
