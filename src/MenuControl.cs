/*
 * Drives the menu. It scrolls three backgrounds left in a loop, cycles plane skins, unlocks skins
 * with saved stars and starts gameplay. Skin ids run from 1 to 5 and map to listPlane[id - 1].
 * Re-enabling the menu reloads gameplay when a GamePlayControl already exists.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class MenuControl : MonoBehaviour {
    public static MenuControl instance;
    public GameObject backgroundPrefap;
    List<GameObject> listBackground;

    public Animator planeAni;
    public SpriteRenderer planeRender;
    public GameObject planeStar;
    public Text tPlaneStar;
    public Button bSound;
    private int maxComponentCount = 3;

    void Awake() {
        instance = this;
    }


    Vector3 speed;
    void Start() {
        planeStar.transform.position = planeAni.transform.position + new Vector3(0, -0.1f, 0);
        GameControler.instance.cup = GameManager.dataSave.cup;
        GameControler.instance.starCount = GameManager.dataSave.star;
        // Applied once per FixedUpdate, so backgrounds scroll at 2 units per second.
        speed = new Vector3(2 * Time.fixedDeltaTime, 0);
        CreateSceneComponents();

        bSound.image.sprite = AudioManager.instance.GetSoundStatus();
    }
    void OnEnable() {
        GameControler.instance.cup = GameManager.dataSave.cup;
        planeAni.SetInteger("SkinId", (int)GameControler.instance.currentPlaneSkin);

        if(GamePlayControl.instance != null) {
            GameControler.instance.ReloadGameplay();
        }
    }

    void FixedUpdate() {
        UpdatePosition();
    }

    public void UnlockPlane() {
        Debug.Log("Unlock skin");
        bool unlocked = isPlaneUnlocked((int)GameControler.instance.currentPlaneSkin);
        if(!unlocked) {
            // The cost is the skin id times 100: skin 3 costs 300 stars and, once paid, sets
            // listPlane[2]. With too few stars nothing changes.
            int needStarToUnlockPlane = ((int)GameControler.instance.currentPlaneSkin * 100);
            if(GameManager.dataSave.star >= needStarToUnlockPlane) {
                GameManager.dataSave.star -= needStarToUnlockPlane;
                GameControler.instance.starCount = GameManager.dataSave.star;
                GameManager.dataSave.listPlane[((int)GameControler.instance.currentPlaneSkin) - 1] = true;
                GameControler.instance.currentPlaneSkin = GameControler.instance.currentPlaneSkin;
                // Saved straight after spending, so the deduction and the unlock persist together.
                GameManager.SaveData();

            }
        }


    }

    void UpdatePosition() {
        for(int i = 0; i < maxComponentCount; i++) {
            GameObject background = listBackground[i];
            // Wrapping is checked before the step, using the same edge rule as gameplay.
            if(background.transform.position.x < Camera.main.transform.position.x - Camera.main.pixelWidth / 200f - 7.2f / 2) {
                background.transform.position = new Vector3(getBackgroundMaxX(), 0, 0);
            }

            background.transform.position -= speed;
        }
    }
    /// <summary>
    /// Right end of the farthest background, given the 7.2 spacing.
    /// </summary>
    float getBackgroundMaxX() {
        float maxX = 0;
        for(int i = 0; i < listBackground.Count; i++) {
            if(listBackground[i].transform.position.x + 7.2f >= maxX) {
                maxX = listBackground[i].transform.position.x + 7.2f;
            }
        }
        return maxX;
    }
    void CreateSceneComponents() {

        listBackground = new List<GameObject>();

        for(int i = 0; i < maxComponentCount; i++) {
            GameObject bg = Instantiate(backgroundPrefap, new Vector3(7.2f * i, 0), Quaternion.Euler(0, 0, 0), GameControler.currentRoom.transform);
            listBackground.Add(bg);
        }
    }
    public void PlayClick() {

        // A locked skin falls back to SKIN_1 before play starts.
        if(!isPlaneUnlocked((int)GameControler.instance.currentPlaneSkin)) {
            GameControler.instance.currentPlaneSkin = PlaneSkin.SKIN_1;
            planeAni.SetInteger("SkinId", (int)GameControler.instance.currentPlaneSkin);

        }

        AudioManager.instance.PlaySoundTime(AudioClipType.AC_SFX, 3, 3.5f);
        // The room loads half a second later, after the click sound starts.
        Invoke("InitAndPlay", 0.5f);
    }
    void InitAndPlay() {
        LoadSceneFading.LoadRoom("r_gameplay");
    }

    bool isPlaneUnlocked(int id) {
        return GameManager.dataSave.listPlane[id - 1];
    }

    public void NextSkin() {
        // Keeps the skin id within 1 to 5; BackSkin keeps the lower end.
        if((int)GameControler.instance.currentPlaneSkin < 5) {
            GameControler.instance.currentPlaneSkin++;
            planeAni.SetInteger("SkinId", (int)GameControler.instance.currentPlaneSkin);
        }
    }

    public void BackSkin() {
        if((int)GameControler.instance.currentPlaneSkin > 1) {
            GameControler.instance.currentPlaneSkin--;
            planeAni.SetInteger("SkinId", (int)GameControler.instance.currentPlaneSkin);
        }
    }

    public void ChangeSoundStatus() {
        bSound.image.sprite = AudioManager.instance.ChangeSoundStatus();
    }
}
