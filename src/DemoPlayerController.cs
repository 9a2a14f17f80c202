/*
 * Drives the player's gunship and its cockpit display. Awake resolves every part it needs by child
 * name. While isAttack is set, Update fires the current weapon no faster than its shakeRate, and
 * it keeps the crosshair facing the camera. Public methods show score, wave count, health
 * segments, missile icons, weapon level and the timed-weapon countdown. Damage builds up in
 * totalHurt and is turned into whole blood units through GlobalConfig.denoHurt, and blood at zero
 * reports a lost level. When a timed weapon's countdown ends, WeaponController switches back to
 * the previous weapon type.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine.UI;

public class DemoPlayerController : MonoBehaviour
{

    public static DemoPlayerController instance;

    /// <summary>
    /// Awake fills index 0 and 1 from firepoint01 and firepoint02. Barrel rotation and the recoil
    /// tween belong to each muzzle's parent, not to the muzzle itself.
    /// </summary>
    public Transform[] firePoints = new Transform[FIRPOINT_NUM];
    /// <summary>
    /// Holds the barrel (muzzle parent) rotations captured in Awake, so ShowTutorials can put the
    /// barrels back after RotateFirePoints has turned them.
    /// </summary>
    public Quaternion[] rawFirePointRotation = new Quaternion[FIRPOINT_NUM];
    public TweenPosition[] tweenPos = new TweenPosition[FIRPOINT_NUM];
    public BaseWeapon weapon;

    /// <summary>
    /// Start overwrites this with 1 / hitShakeTime, so the initial 20 applies only before Start.
    /// </summary>
    float fps = 20f;
    float shakeDelta = 0.005f;

    public Vector3 hitShakePos;
    public float hitShakeTime;

    public Vector3 enemyShakePos;
    public float enemyShakeTime;

    public const int FIRPOINT_NUM = 2;

    public Transform aimPoint;

    private Renderer SelfBlood;
    public GameObject bigBaoZha;

    public GameObject attackTag;
    public GameObject missileAim;

    public UIDialog dialog;

    private TextMesh timeText;
    public Transform timeSlider;
    public GameObject timeSliderGob;
    private Vector3 timeSliderScale;

    public GameObject[] weaponLevel;
    public GameObject[] bloodGob;

    private List<Transform> aimPointList = new List<Transform>();

    /// <summary>
    /// Holds the realtimeSinceStartup of the last shot. Update compares against it to limit the
    /// fire rate.
    /// </summary>
    private float dt;

    public bool isAttack;

    public Transform bodyObj;

    public PlayerShowUI selfUI;

    private MeshRenderer crossHair;
    private Text tipsText;
    TweenPosition tipsTween;

    public TextMesh scoreText;
    public TextMesh totalScoreText;
    public TextMesh countText;
    public TextMesh totalCountText;

    public BaseWeapon missile;

    public GameObject JiaoXueGob;

    public List<GameObject> missiles = new List<GameObject>();
    /// <summary>
    /// ShowHurt picks one name at random per hit and loads it from "Sounds/".
    /// </summary>
    string[] hitSounds = new string[] { "Hit", "Hit1", "Hit2" };
    public bool isHitShakeCamera;
    public bool isEnemyShakeCamera;
    float shakeTime;
    float frameTime;
    Camera cam;
    public bool isShakeCamera;
    Quaternion quation;
    Vector3 currentShakePos, speed;
    float runTime;
    bool isCorrectAim = false;
    /// <summary>
    /// Holds damage not yet turned into blood loss. After each conversion it stays below
    /// GlobalConfig.denoHurt.
    /// </summary>
    public int totalHurt=0;
    MeshRenderer missleCorssHair;
    Vector3 missileScale;
    void Awake()
    {
        instance = this;

        SelfBlood = SFs.FindInChildren<Renderer>(transform, "self_blood");
        bodyObj = SFs.FindInChildren<Transform>(transform, "wurenji_Body_001");

        firePoints[0] = SFs.FindInChildren<Transform>(transform, "firepoint01");
        // Stores the parent's rotation because RotateFirePoints and ShowTutorials both work on the
        // parent transform.
        rawFirePointRotation[0] = firePoints[0].parent.localRotation;
        tweenPos[0] = SFs.FindInChildren<TweenPosition>(firePoints[0].parent, "wurenji_gan_002_R");

        firePoints[1] = SFs.FindInChildren<Transform>(transform, "firepoint02");
        rawFirePointRotation[1] = firePoints[1].parent.localRotation;
        tweenPos[1] = SFs.FindInChildren<TweenPosition>(firePoints[1].parent, "wurenji_gan_002_L");

        aimPoint = SFs.FindInChildren<Transform>(transform, "firepointLookat");
        // This local is the container transform. Its direct children are copied into the field of
        // the same name below, and GetRandomAimPoint later samples them.
        var aimPointList = SFs.FindInChildren<Transform>(transform, "aimPointList");
        this.bigBaoZha = SFs.FindInChildren<Transform>(transform, "screen_light_02").gameObject;
        this.attackTag = SFs.FindInChildren<Transform>(transform, "ZhunXing").gameObject;
        var ZhunXing = SFs.FindInChildren<Transform>(attackTag.transform, "ZhunXing (1)").gameObject;
        this.crossHair = ZhunXing.GetComponent<MeshRenderer>();
        dialog = SFs.FindInChildren<UIDialog>(transform, "Dialog");
        timeText = SFs.FindInChildren<TextMesh>(transform, "Time");
        timeSlider = SFs.FindInChildren<Transform>(transform, "Time_Pro");
        timeSliderGob = SFs.FindInChildren<Transform>(transform, "Time_Pro_Gob").gameObject;
        missileAim = SFs.FindInChildren<Transform>(transform, "MissileAim").gameObject;
        tipsText = SFs.FindInChildren<Text>(transform, "Tips");
        scoreText = SFs.FindInChildren<TextMesh>(transform, "SC_number");
        totalScoreText = SFs.FindInChildren<TextMesh>(transform, "SC_number_mubiao");
        countText = SFs.FindInChildren<TextMesh>(transform, "CO_number");
        totalCountText = SFs.FindInChildren<TextMesh>(transform, "CO_number_boshu");

        JiaoXueGob = SFs.FindInChildren<Transform>(transform, "JiaoXue").gameObject;

        for (int i = 0; i < aimPointList.childCount; i++)
        {
            this.aimPointList.Add(aimPointList.GetChild(i));
        }

        // These scales are cached as full size. The countdown bar and the missile reticle are
        // scaled relative to them.
        timeSliderScale = timeSlider.transform.localScale;
        missileScale = missileAim.transform.localScale;

        var CaoDi = SFs.FindInChildren<Transform>(this.transform, "DaoDan");
        // Children of DaoDan are looked up by the names "1" to N in order, so missiles[0] is child
        // "1". A gap in the numbering breaks the lookup.
        for (int i = 1, count = CaoDi.childCount; i <= count; i++)
        {
            missiles.Add(CaoDi.FindChild(i.ToString()).gameObject);
        }


        // weaponLevel and bloodGob are the same arrays that the PlayerShowUI on "Self" holds.
        selfUI = SFs.FindInChildren<PlayerShowUI>(transform,"Self");
        this.weaponLevel = selfUI.weaponLevel;
        bloodGob = selfUI.bloodGob;

    }

    void Start()
    {
        InitWeapon();
        shakeTime = hitShakeTime;

        // This gives shakes per second for one hit shake. For example, hitShakeTime 0.25 gives 4.
        fps = 1 / (hitShakeTime);
        frameTime = 0.03f;


    }





    void Update()
    {
        // Fires only while isAttack is set, timeScale is exactly 1 (not paused or slowed), and a
        // weapon with data exists.
        if (this.isAttack && Time.timeScale == 1 && this.weapon != null && weapon.weaponItem != null)
        {
            // Uses unscaled real time. With shakeRate 10, a shot fires at most every 0.1 s, and
            // each shot also shakes the camera through selfUI.
            if (Time.realtimeSinceStartup - dt > 1 / weapon.weaponItem.shakeRate)
            {
                dt = Time.realtimeSinceStartup;
                this.weapon.Attack();
                selfUI.ShakeCamera(weapon.weaponItem);
            }
            // The missile is attacked on every frame that passes the outer check, outside the rate
            // limit above.
            if (missile!=null)
            {
                missile.Attack();
            }
        }
        // isCorrectAim is true between HideTutorials and ShowTutorials. During that time the
        // barrels are turned toward aimPoint every frame.
        if (isCorrectAim)
        {
            RotateFirePoints(attackTag.transform);
        }
        // The crosshair faces the main camera every frame, whatever the attack state.
        attackTag.transform.LookAt(CameraPos);

    }

    /// <summary>
    /// Restarts a shake toward hitShakePos over hitShakeTime and replaces any shake in progress.
    /// speed is twice the offset divided by the duration; for example, an offset of (0,0.1,0) over
    /// 0.2 s gives (0,1,0).
    /// </summary>
    public void HitShake()
    {
        shakeTime = hitShakeTime;

        runTime = 0;
        speed = 2 * (hitShakePos - Vector3.zero) / shakeTime;
        currentShakePos = Vector3.zero;
        isShakeCamera = true;

    }
    public void EnemyShake()
    {
        // An enemy shake never replaces a shake already running, while HitShake always restarts
        // one.
        if (isShakeCamera)
        {
            return;

        }
        shakeTime = enemyShakeTime;
        runTime = 0;
        speed = 2 * (enemyShakePos - Vector3.zero) / enemyShakeTime;
        currentShakePos = Vector3.zero;
        isShakeCamera = true;
    }

    /// <summary>
    /// Leaves tutorial mode. It hides the tutorial, every missile icon, the countdown and both
    /// counters, and lets Update aim the barrels.
    /// </summary>
    public void HideTutorials()
    {
        JiaoXueGob.SetActive(false);
        ShowMissileNum(0);
        CountdownUIState(false);
      isCorrectAim = true;
       scoreText.transform.parent.gameObject.SetActive(false);
       countText.transform.parent.gameObject.SetActive(false);

    }
    /// <summary>
    /// Reverses HideTutorials. It stops barrel aiming, zeroes the score and wave texts, restores
    /// the barrel rotations and sets the timer text to 30.
    /// </summary>
    public void ShowTutorials()
    {
        isCorrectAim = false;
        scoreText.transform.parent.gameObject.SetActive(true);
        scoreText.text = "000";
        totalScoreText.text="/000";
        if (!countText.transform.parent.gameObject.activeSelf)
        {
            countText.transform.parent.gameObject.SetActive(true);
        }
     
        countText.text = "0";
        totalCountText.text = "/0";
        //重置炮口位置
        for (int i = 0; i < FIRPOINT_NUM; i++)
        {
            firePoints[i].transform.parent.transform.localRotation = rawFirePointRotation[i];

        }
        JiaoXueGob.SetActive(true);
        // This is the inverse of ShowMissileNum. With six icons, indexes 0 and 1 are shown and
        // indexes 2 to 5 are hidden.
        ShowAfterNum(4);
        timeText.text = "30";
        timeText.gameObject.SetActive(true);
    }

    void ChangeWeapon(WeaponType weaponType)
    {
        WeaponController.ChangeaWeapon(weaponType, false);

    }

	/// <summary>
	/// Resets to the base machine gun. Clearing missile stops Update from attacking with it; the
	/// method then clears WeaponController, refreshes the level bars and both crosshairs, and stops
	/// the recoil tweens.
	/// </summary>
	public void InitWeapon()
	{
		missile=null;
        WeaponController.CleraWeapon();
		weapon = WeaponController.InitData (WeaponType.MachineGun1);
        ShowWeaponLevel(weapon.weaponItem.level);
        ShowWeaponCrossHair(weapon.weaponItem.crossHair);
        ShowMissleCrossHair(GlobalConfig._WeaponData.GetItemByID(4001).crossHair);
        StopShakeGun();
	}
    void OnDestroy()
    {
        instance = null;
    }

    public void ShowScore(bool state)
    {
        if (scoreText.transform.parent.gameObject.activeSelf != state)
        {
            scoreText.transform.parent.gameObject.SetActive(state);
        }
    }
    /// <summary>
    /// Each call counts one destroyed plane as well as adding points. The target shown is the
    /// current scene's targetScore.
    /// </summary>
    public void AddScore(int score)
    {
        GlobalVariable.destroyedPlane++;
        GlobalVariable.score += score;
        scoreText.text = GlobalVariable.score.ToString();
        totalScoreText.text = "/" + GlobalVariable.currentSceneItem.targetScore.ToString();
    }
    /// <summary>
    /// Integer Random.Range excludes the upper bound, so any index in the list can come up. An
    /// empty list throws on the indexer.
    /// </summary>
    public Vector3 GetRandomAimPoint()
    {
        var index = Random.Range(0, aimPointList.Count);
        return aimPointList[index].position;
    }

    /// <summary>
    /// The recoil tween lasts half of one fire interval; for example, shakeRate 5 gives 0.1 s.
    /// Without weapon data the duration stays 0.
    /// </summary>
    public void StartShakeGun()
    {
        float duration = 0;
        if (weapon != null && weapon.weaponItem != null)
        {
            duration = 1 / weapon.weaponItem.shakeRate / 2;
        }
        if (tweenPos == null)
        {
            Debug.LogError("tweenPos is null");
        }
        for (int i = 0; i < tweenPos.Length; i++)
        {
            tweenPos[i].duration = duration;
            tweenPos[i].enabled = true;

        }
       
    }
    public void ShowDialog(int startId)
    {
        if (dialog != null)
        {
            dialog.gameObject.SetActive(true);
            dialog.ShowDialog(startId);
        }
    }
    public void HideDialog()
    {
        if (dialog != null)
        {
            dialog.gameObject.SetActive(false);
        }
    }
    public void StopShakeGun()
    {
        if (tweenPos == null)
        {
            Debug.LogError("tweenPos is null");
        }
        for (int i = 0; i < tweenPos.Length; i++)
        {
            tweenPos[i].enabled = false;

        }
       
    }
    /// <summary>
    /// Flashes self_blood by fading its material alpha to zero over 0.5 s. It then resets the color
    /// to opaque white and hides the object, so the next flash starts fully visible. It also starts
    /// a hit shake.
    /// </summary>
    public void ShowHurt()
    {
        SelfBlood.gameObject.SetActive(true);
        SelfBlood.material.DOFade(0, 0.5f).SetEase(Ease.InOutQuad).OnComplete(() =>
        {
            SelfBlood.material.SetColor("_Color", Color.white);
            SelfBlood.gameObject.SetActive(false);
        });

        HitShake();
    }
    public void ShowHurt(int hurt)
    {
        ShowHurt();
        totalHurt += hurt;
        int randomIndex = Random.Range(0, hitSounds.Length);
        string soundName=hitSounds[randomIndex];
        AudioManager.Instance.PlayAudio("Sounds/" + soundName, false, AudioType.SOUND, null, false, 1, false);
        // Integer division turns accumulated damage into whole blood units, and the remainder
        // carries over. For example, denoHurt 10 and totalHurt 27 remove 2 blood and leave 7.
        if(totalHurt/GlobalConfig.denoHurt>0)
        {
            int denoValue = totalHurt / GlobalConfig.denoHurt;
            GlobalVariable.blood -= denoValue;
            totalHurt = totalHurt % GlobalConfig.denoHurt;
            ShowBlood(GlobalVariable.blood);
            if (GlobalVariable.blood <= 0)
            {
                MyNPCController.instance.LevelAccount(LevelResultType.Lose);
            }
        }
    }
    /// <summary>
    /// Refills blood to totalBlood and drops any pending damage, so the next hit starts counting
    /// from zero.
    /// </summary>
    public void ResetHp()
    {
        totalHurt = 0; 
        GlobalVariable.blood = GlobalVariable.totalBlood; ShowBlood(GlobalVariable.blood);
    }
    /// <summary>
    /// Only the global score is zeroed. The score text and destroyedPlane keep their values.
    /// </summary>
    public void ResetScore()
    {
        GlobalVariable.score = 0;
    }
    public Vector3 CameraPos
    {
        get
        {
            return Camera.main.transform.position;
        }
    }

    public void ShowWeaponLevel(int level)
    {
        if (weaponLevel == null)
        {
            return;
        }
        // The bars are stretched on z by level / 4. Level 4 is full length and level 2 is half.
        float percent = level / 4f;
        for (int i = 0; i < weaponLevel.Length; i++)
        {
            weaponLevel[i].transform.localScale = new Vector3(1, 1, percent);
        }
    }

    public void CrossHairState(bool isActive)
    {
        crossHair.gameObject.SetActive(isActive);
    }
    public void ShowWeaponCrossHair(string name)
    {
        crossHair.material.mainTexture = ResourcesFactory.Instance.GetCrossHair(name);
    }
    public void ShowMissleCrossHair(string name)
    {
        // The reticle renderer is taken from the first child of missileAim on first use and then
        // reused.
        if (missleCorssHair == null)
        {
            missleCorssHair = missileAim.transform.GetChild(0).GetComponent<MeshRenderer>();
        }
        missleCorssHair.material.mainTexture = ResourcesFactory.Instance.GetCrossHair(name);
    }
    public void RotateFirePoints(Transform target)
    {
        for (int i = 0; i < FIRPOINT_NUM; i++)
        {
            firePoints[i].transform.parent.LookAt(aimPoint);
        }

    }
    /// <summary>
    /// CountdownUIState stops any running countdown first. Starting the coroutine by name lets that
    /// StopCoroutine call find it, so calling Countdown again restarts from the full continuedTime.
    /// </summary>
    public void Countdown()
    {
        CountdownUIState(true);
        StartCoroutine("CountdownTime");
    }

    private IEnumerator CountdownTime()
    {
        // Holds the bar's full height; the remaining fraction of time scales it.
        float timePercent = timeSliderScale.y;
        float countTime = weapon.weaponItem.continuedTime;
        while (countTime > 0)
        {
            countTime -= Time.deltaTime;
            int tempTime = Mathf.FloorToInt(countTime);
            timeText.text = (tempTime).ToString();
            // The bar follows the floored seconds. For example, continuedTime 10 with 6.4 s left
            // shows "6" and 60% of full height.
            float percent = (float)tempTime / (float)weapon.weaponItem.continuedTime;
            timeSlider.transform.localScale = new Vector3(timeSliderScale.x, percent * timePercent, timeSliderScale.z);
            yield return 0;
        }

        // When time runs out, the timer is hidden and the weapon used before the timed one is
        // restored.
        CountdownUIState(false);
        WeaponController.ChangeaWeapon(WeaponController.previousType, true);
    }
    public void CountdownUIState(bool state)
    {
        StopCoroutine("CountdownTime");
        timeText.gameObject.SetActive(state);
        timeSlider.gameObject.SetActive(state);
        timeSliderGob.SetActive(state);
    }

    /// <summary>
    /// Places the missile reticle at pos, facing the camera, and scales it with distance. It has
    /// its original scale at 2 units and five times that at 10 units.
    /// </summary>
    public void MissileAim(Vector3 pos)
    {
        missileAim.transform.position = pos;
        missileAim.transform.LookAt(Camera.main.transform.position);
        float dis = Vector3.Distance(pos, Camera.main.transform.position);
        float scalePercent = dis / 2f;
        missileAim.transform.localScale = missileScale *scalePercent;
    }
    /// <summary>
    /// Shows the last num icons and hides the rest. For example, 6 icons with num 2 show indexes 4
    /// and 5. A num of 0 hides all, and a num at or above the count shows all.
    /// </summary>
    public void ShowMissileNum(int num)
    {
        for (int i = 0; i < missiles.Count; i++)
        {
            if (i < missiles.Count - num)
            {
                missiles[i].gameObject.SetActive(false);
            }
            else
            {
                missiles[i].gameObject.SetActive(true);
            }
        }

    }
    private void ShowAfterNum(int num)
    {
        for (int i = 0; i < missiles.Count; i++)
        {
            if (i < missiles.Count - num)
            {
                missiles[i].gameObject.SetActive(true);
            }
            else
            {
                missiles[i].gameObject.SetActive(false);
            }
        }

    }
    /// <summary>
    /// Uses the same pattern for health: the last num segments are shown. A num of 0 or less hides
    /// every segment.
    /// </summary>
    public void ShowBlood(int num)
    {
        for (int i = 0; i < bloodGob.Length; i++)
        {
            if (i < bloodGob.Length - num)
            {
                bloodGob[i].gameObject.SetActive(false);
            }
            else
            {
                bloodGob[i].gameObject.SetActive(true);
            }
        }
    }
    /// <summary>
    /// Maps the mouse's viewport position to the crosshair's local offset at depth 3, with x in
    /// [-1.5, 1.5] and y in [-0.5, 0.5]. For example, viewport (0.75, 0.25) gives (0.75, -0.25, 3).
    /// </summary>
    private void CaAim()
    {
        float dx, dy;
        var position = Camera.main.ScreenToViewportPoint(Input.mousePosition);

        if (position.x > 0.5)
        {
            var x = position.x - 0.5f;
            var tempDX = x / 0.5f;
            dx = 1.5f * tempDX;
        }
        else
        {
            var x = (0.5f - position.x) / 0.5f;
            dx = -1.5f * x;
        }

        if (position.y > 0.5)
        {
            var y = position.y - 0.5f;
            var tempDY = y / 0.5f;
            dy = 0.5f * tempDY;
        }
        else
        {
            var y = (0.5f - position.y) / 0.5f;
            dy = -0.5f * y;
        }

        attackTag.transform.localPosition = new Vector3(dx, dy, 3);
    }
    /// <summary>
    /// Shows the wave counter as count/max and turns its panel on if it is hidden.
    /// </summary>
    public void ShowTips(int count, int max)
    {
        if (!countText.transform.parent.gameObject.activeSelf)
        {
            countText.transform.parent.gameObject.SetActive(true);
        }
     
        countText.text = count.ToString();
        totalCountText.text = "/" + max.ToString();
    }
    public void HideTips()
    {
        if (countText.transform.parent.gameObject.activeSelf)
        {
            countText.transform.parent.gameObject.SetActive(false);
        }
    }
}
