/*
 * Scene-wide controller reached through the static instance. It switches which room object is
 * active, shows star and cup counters in UI text while mirroring them into GameManager.dataSave,
 * and marks the menu plane as locked or unlocked. ReloadGameplay resets the gameplay world for
 * another run by returning active islands to GamePlayControl's pool and shifting floors and
 * backgrounds back. Awake sets instance, starts music and shows a banner; GameManager.dataSave
 * must be loaded before the skin, star or cup setters run.
 */
using System.Collections.Generic;
using UnityEngine;

using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class GameControler : MonoBehaviour
{

    /// <summary>
    /// Assigned in Awake; the static members dereference it, so calling them earlier throws.
    /// </summary>
    public static GameControler instance;
    //rooms 
    public List<GameObject> listRooms;

    private void Awake()
    {
        instance = this;
        AudioManager.instance.PlayMusic(AudioClipType.AC_MAIN_MUSIC);

        AdsControl.Instance.ShowBanner();
    }

    /// <summary>
    /// Activates each room whose name matches and deactivates the rest; an unknown name leaves
    /// every room inactive.
    /// </summary>
    public static void LoadRoom(string name)
    {
        for (int i = 0; i < instance.listRooms.Count; i++)
        {
            if (instance.listRooms[i].name == name)
            {
                instance.listRooms[i].SetActive(true);
            }
            else
            {
                instance.listRooms[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Returns the first active room in list order, or the controller's own object when none is
    /// active.
    /// </summary>
    public static GameObject currentRoom
    {
        get
        {
            for (int i = 0; i < instance.listRooms.Count; i++)
            {
                if (instance.listRooms[i].activeInHierarchy)
                {
                    return instance.listRooms[i];
                }
            }
            return instance.gameObject;
        }
    }
    public int gameplayCount;
    public SpriteRenderer menuPlaneRender;
    PlaneSkin _currentPlaneSkin = PlaneSkin.SKIN_1;
    Color blackCol = new Color(0, 0, 0, 1);
    Color whiteCol = new Color(1, 1, 1, 1);
    public PlaneSkin currentPlaneSkin
    {
        get
        {
            return _currentPlaneSkin;
        }
        set
        {
            _currentPlaneSkin = value;
            // Skin values index listPlane after subtracting one, so a skin's value must be at
            // least 1 and within the list.
            int id = (int)value - 1;
            if (!GameManager.dataSave.listPlane[id])
            {
                // A locked plane is drawn black with its star price, 100 times the skin value,
                // e.g. 3 shows "300".
                menuPlaneRender.color = blackCol;
                MenuControl.instance.planeStar.SetActive(true);
                MenuControl.instance.tPlaneStar.text = (100 * (int)value).ToString();
            }
            else
            {
                MenuControl.instance.planeStar.SetActive(false);
                menuPlaneRender.color = whiteCol;
            }
        }
    }
    public Text tStar;
    public Text tCup;
    int _starCount;
    int _cup;
    public int starCount
    {
        get
        {
            return _starCount;
        }
        set
        {
            _starCount = value;
            tStar.text = value.ToString();
            // Only updates the in-memory record; nothing is written until GameManager.SaveData
            // runs.
            GameManager.dataSave.star = value;
        }
    }

    public int cup
    {
        get
        {
            return _cup;
        }
        set
        {
            _cup = value;
            tCup.text = value.ToString();
            // The stored cup keeps the best value: with 12 saved, setting 8 shows 8 but leaves 12
            // stored.
            if(value > GameManager.dataSave.cup)
            {
                GameManager.dataSave.cup = value;
            }
        }
    }

    public void ReloadGameplay()
    {
        AdsControl.Instance.showAds();

        Debug.Log("Reload");

        // Read before anything moves, because every shift below subtracts this same amount.
        float minTotalWidth = GamePlayControl.instance.getBackgroundMinX();
        // Iterates over a copy, since removing from listIslandActive inside a foreach over it
        // would throw.
        foreach (Island island in GamePlayControl.instance.listIslandActive.ToArray())
        {
            GamePlayControl.instance.listIsland.Add(island);
            GamePlayControl.instance.listIslandActive.Remove(island);
            island.gameObject.transform.position = GamePlayControl.instance.isLandStartPos;
            island.RemoveAllComponent();
        }

        for (int i = 0; i < GamePlayControl.instance.listFloors.Count; i++)
        {
            Floor floor = GamePlayControl.instance.listFloors[i];
            // Shifts left by the measured amount, e.g. a floor at x 52 with 40 measured moves to
            // 12.
            floor.gameObject.transform.position = new Vector3(floor.gameObject.transform.position.x - minTotalWidth, floor.gameObject.transform.position.y, 0);
        }

        //move all back
        for (int i = 0; i < GamePlayControl.instance.listBackground.Count; i++)
        {
            GameObject background = GamePlayControl.instance.listBackground[i];
            background.transform.position = new Vector3(background.transform.position.x - minTotalWidth, background.transform.position.y, 0);
        }

        // Camera returns to the origin at z -10 and the controller to x -6 before positions are
        // recomputed.
        Camera.main.transform.position = new Vector3(0, 0, -10);
        transform.position = new Vector3(-6, 0, 0);
        GamePlayControl.instance.UpdatePosition();
        // Zeroing rotation and velocity stops the plane carrying motion from the last run.
        Plane.instance.rig.rotation = 0;
        Plane.instance.rig.velocity = new Vector2(0, 0);

        Plane.instance.trail.SetActive(true);
        Plane.instance.smoke.SetActive(false);
    }
    private void Update()
    {
        // Escape (the Android back button) sends the app to the background on Android and quits
        // elsewhere.
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            if(Application.platform == RuntimePlatform.Android)
            {
                AndroidJavaObject activity = new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity");
                activity.Call<bool>("moveTaskToBack", true);
                
            }
            else
            {
                Application.Quit();
            }
        }
    }
}
