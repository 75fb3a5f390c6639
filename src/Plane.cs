/*
 * Flies the player plane. FixedUpdate sets velocity and rotation from input, Update eases the main
 * camera after it, and touching an obstacle or rising above y 6 ends the run. Until x passes
 * minPlaneX the plane flies at half speed without steering and the camera stays put. Game over
 * plays an explosion, saves, and returns to the menu room one second later.
 */
using UnityEngine;

public class Plane : MonoBehaviour {
    public Rigidbody2D rig;

    public static Plane instance;
    public bool isGameover = false;

    public GameObject trail, smoke;
    public Animator ani;

    private PlaneSkin _skin;
    public PlaneSkin skin {
        get { return _skin; }
        set { _skin = value; ani.SetInteger("SkinId", (int)value); }
    }

    void Awake() {
        instance = this;
        rig = GetComponent<Rigidbody2D>();
        rig.interpolation = RigidbodyInterpolation2D.Interpolate;
    }

    void OnEnable () {
        skin = GameControler.instance.currentPlaneSkin;
        isGameover = false;
        // Each enable puts the plane back at the start, level and at rest.
        transform.position = new Vector3(-6, 0, 0);
        rig.rotation = 0;
        rig.velocity = new Vector2(0, 0);

    }
    void Start () {
    }

    public float speed = 3;
    public float minPlaneX = -2;
    public float smoothSpeed = 0.0125f;     // Độ mượt 

    Vector2 direction;                      // Hướng di chuyển

    void Update () {
        if(instance.transform.position.x > instance.minPlaneX && !instance.isGameover) {
            // The lerp factor is frame time times speed: at 60 fps and speed 3, about 0.05 of the
            // remaining gap each frame.
            smoothSpeed = Time.smoothDeltaTime * instance.speed;
            // The camera aims 2 units ahead of the plane at y 0, before offset is added.
            Vector3 desiredPosition = new Vector3(transform.position.x + 2, 0, -10);    // Vị trí muốn đưa camera đến
            Vector3 cameraTarget = desiredPosition + offset;                        // Công thêm offset (để camera nhìn nhin lên hoặc nhìn thấp hơn 1 chút)
            Vector3 smoothedPosition = Vector3.Lerp(Camera.main.transform.position, cameraTarget, smoothSpeed);

            Camera.main.transform.position = smoothedPosition;
        }
    }

    public Vector3 offset;

    void FixedUpdate () {
        Move();
    }

    void Move() {
        direction = transform.right;

        if(!isGameover) {
            if(transform.position.x < minPlaneX) {
                rig.velocity = direction.normalized * speed / 2;
            }
            else {
                rig.velocity = direction.normalized * speed;
            }
        }
        else {
            // After game over velocity is no longer set, so gravity pulls the plane down.
            rig.gravityScale = 1;
        }




        if(transform.position.x > minPlaneX) {

            rig.MoveRotation(rig.rotation);
            if(!isGameover) {
                // The nose drops 3 degrees each physics step and holding the button adds 5, a net
                // climb of 2; while alive the angle is clamped to -80 to 70.
                rig.rotation -= 3;
            }
            else {
                rig.rotation -= 10;
            }


            if(Input.GetMouseButton(0) && !isGameover) {
                // The sound starts only when nothing is playing, so holding the button does not
                // restart it every step.
                if(!AudioManager.instance.AS_SOUND.isPlaying) {
                    AudioManager.instance.PlaySoundTime(AudioClipType.AC_SFX, 0, 1);
                }

                rig.rotation += 5;
            }
            if(!isGameover) {
                rig.rotation = Mathf.Clamp(rig.rotation, -80, 70);
            }
        }

        if(transform.position.y > 6 && !isGameover) {
            Dead();
        }
    }

    void Dead() {
        isGameover = true;
        ExplosionEffect();
    }

    void OnTriggerEnter2D(Collider2D col) {
        if(col.gameObject.tag == "Obstacles" && !isGameover) {
            Dead();
        }
        // Stars are still counted after game over; each is hidden and its effect destroyed after
        // one second.
        if(col.gameObject.tag == "Star") {


            AudioManager.instance.PlaySoundTime(AudioClipType.AC_SFX, 3, 3.5f);
            GameControler.instance.starCount++;
            col.gameObject.SetActive(false);
            GameObject obj = Instantiate(PrefapDefine.instance.starEffectPrefap, transform.position, Quaternion.Euler(0, 0, 0));
            Destroy(obj, 1);
        }
    }

    void ExplosionEffect() {
        AudioManager.instance.PlaySoundTime(AudioClipType.AC_SFX, 5, 5.5f);
        trail.SetActive(false);
        smoke.SetActive(true);
        Instantiate(PrefapDefine.instance.explosionPrefap, transform.position, Quaternion.Euler(0, 0, 0));
        PrefapDefine.instance.explosionSplash.SetActive(true);
        // One push down and forward; after this only gravity changes the fall.
        rig.velocity = new Vector2(2, -1);
        Invoke("GotoMenu", 1);
    }

    void GotoMenu() {
        GameManager.SaveData();
        LoadSceneFading.LoadRoom("r_menu");
    }
}
