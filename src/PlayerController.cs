/*
 * Runs the player's guns, score and hurt feedback. Start fills the cache pool with explosions and
 * bullets. It also finds the fire points, aim point, blood overlay and score text under the main
 * camera, so it must run before Attack, RotateFirePoints, ShowHurt or AddScore. FightUI aims the
 * fire points and calls Attack. Attack takes a pooled bullet for each fire point, points it at
 * aimPoint and replays a muzzle effect. The first fire press sets fu.enabled and starts NPC
 * spawning checks through fuEnabled.
 */
using UnityEngine;
using System;
using DG.Tweening;
using UnityEngine.UI;

public class PlayerController : MonoBehaviour
{
    /// <summary>
    /// Number of fire points; firePoints and rawFirePointRotation are sized by it, and Start fills
    /// exactly two.
    /// </summary>
    private const int FIRPOINT_NUM = 2;
    public static PlayerController instance;
    public Transform aimPoint;

    public Transform bodyObj;
    private Renderer SelfBlood;

    private Transform aimPointList;


    public GameObject HangMuBaoZhaLight;
    public GameObject HangMuFenJieEffect;

    public Text scoreText;

    /// <summary>
    /// Static, so the total is shared and outlives this component; Start doesn't reset it.
    /// </summary>
    public static int score = 0;

    /// <summary>
    /// 发射的子弹口
    /// </summary>
    private Transform[] firePoints = new Transform[FIRPOINT_NUM];
    private Quaternion[] rawFirePointRotation = new Quaternion[FIRPOINT_NUM];


    /// <summary>
    /// The three arrays are parallel: index curZidan - 1 picks the bullet prefab, its muzzle effect
    /// and its sound.
    /// </summary>
    string[] ZidanEffect = new string[2] { "FX_zidan_02_lan", "FX_zidan_05" };
    string[] ZidanFireEffect = new string[2] { "FX_zidan_02_lan_kaihuo", "FX_kaihuo" };
    string[] ZidanFireAudio = new string[2] { "pcorhit2", "laserb" };
    /// <summary>
    /// 使用的子弹序号，从1开始
    /// </summary>
    public int curZidan = 1;

    /// <summary>
    /// 用于摆动准星的参数
    /// </summary>
    public float attackTagZ = 1;

    /// <summary>
    /// 射击间隔， 单位毫秒 
    /// </summary>
    public int ShootSepMilliSec = 300;

    void Awake()
    {
        instance = this;
    }
    // Use this for initialization
    void Start()
    {

        //初始化爆炸粒子
        for (int i = 0; i < 5; i++)
        {
            // Pooled objects are named after their prefab because the lookups in Attack match on
            // name.
            GameObject fx = GameObject.Instantiate(ResourcesFactory.Instance.GetHitEffect("FX_baozha_01"));
            fx.name = "FX_baozha_01";
            CachePoolController.instance.CacheObj(fx);
        }

        //初始化所有枪口子弹预制
        for (int i = 0; i < ZidanEffect.Length; i++)
        {

            for (int j = 0; j < 15; j++)
            {
                GameObject fx = GameObject.Instantiate(ResourcesFactory.Instance.GetHitEffect(ZidanEffect[i]));
                fx.AddComponent<PaoDanController>();
                fx.name = ZidanEffect[i];
                CachePoolController.instance.CacheObj(fx);
            }

        }

        for (int j = 0; j < 15; j++)
        {
            // Enemy bullets are made in whichever type NPC.curPaoDanIndex selects at this moment.
            GameObject fx = GameObject.Instantiate(ResourcesFactory.Instance.GetHitEffect(NPC.ZidanEffect[NPC.curPaoDanIndex]));
            fx.AddComponent<PaoDanControllerEnemy>();
            fx.name = NPC.ZidanEffect[NPC.curPaoDanIndex];
            CachePoolController.instance.CacheObj(fx);
        }

        //初始化飞行器爆炸
        GameObject fx1 = GameObject.Instantiate(ResourcesFactory.Instance.GetHitEffect("FX_baozha_01_big_01"));
        fx1.name = "FX_baozha_01_big_01";
        CachePoolController.instance.CacheObj(fx1);

        GameObject fx2 = GameObject.Instantiate(ResourcesFactory.Instance.GetHitEffect("FX_baozha_01_big_02"));
        fx2.name = "FX_baozha_01_big_02";
        CachePoolController.instance.CacheObj(fx2);

        //残骸光
        HangMuBaoZhaLight = SFs.FindInChildren<Transform>(UnityEngine.Camera.main.transform, "screen_light_02").gameObject;
        // Found by name in the scene, then hidden until needed.
        HangMuFenJieEffect = GameObject.Find("mjbp_01_TX");
        HangMuFenJieEffect.SetActive(false);

        //自身血量
        SelfBlood = SFs.FindInChildren<Renderer>(UnityEngine.Camera.main.transform, "self_blood");

        //机身
        bodyObj = SFs.FindInChildren<Transform>(UnityEngine.Camera.main.transform, "wurenji_Body_001");
        //子弹口
        firePoints[0] = SFs.FindInChildren<Transform>(UnityEngine.Camera.main.transform, "firepoint01");
        // The parents' starting rotations are saved so ResetFirePoints can undo the aiming done by
        // RotateFirePoints.
        rawFirePointRotation[0] = firePoints[0].parent.localRotation;
        firePoints[1] = SFs.FindInChildren<Transform>(UnityEngine.Camera.main.transform, "firepoint02");
        rawFirePointRotation[1] = firePoints[1].parent.localRotation;
        //射击目标点
        aimPoint = SFs.FindInChildren<Transform>(UnityEngine.Camera.main.transform, "firepointLookat");
        //准星
        aimPointList = SFs.FindInChildren<Transform>(UnityEngine.Camera.main.transform, "aimPointList");

        //积分
        scoreText = SFs.FindInChildren<Text>(UnityEngine.Camera.main.transform, "Score");
        AudioManager.Instance.PlayAudio("Sounds/RollOut", false, AudioType.SOUND, null, false, 1, true);
    }

    private void GetPaoDan()
    {

    }

    public void OnFire()
    {
        // Fires from 0.2 s on, every 0.1 s, with its own interval rather than ShootSepMilliSec.
        InvokeRepeating("Attack", 0.2f, 0.1f);
        if (!GotoLevel.Instance.fu.enabled)
        {
            Invoke("fuEnabled", 0.05f);
        }
    }

    public void UIState(bool isShow)
    {
        aimPoint.parent.gameObject.SetActive(isShow);
        scoreText.rectTransform.parent.gameObject.SetActive(isShow);
    }

    public void AddScore(int mScore)
    {
        score += mScore;

        // With score 0, AddScore(10) shows SCORE:10; the text has no format placeholders.
        scoreText.text = string.Format("SCORE:"+score);
    }

    void Update()
    {
        if (Input.GetKey(KeyCode.Joystick1Button0) || Input.GetKey(KeyCode.Joystick1Button1) || Input.GetMouseButton(0))
        {
            // fuEnabled runs 0.05 s later, setting fu.enabled and starting NPC checks.
            if (!GotoLevel.Instance.fu.enabled)
            {
                Invoke("fuEnabled", 0.05f);
            }
        }
    }

    public void ReFreshEnemy()
    {
        Invoke("fuEnabled", 0.05f);
    }

    void fuEnabled()
    {
        GotoLevel.Instance.fu.enabled = true;
        NPCController.instance.StartCheckNPC();
    }

    private void OnDestroy()
    {
        instance = null;
    }

    public void ResetFirePoints()
    {
        for (int i = 0; i < FIRPOINT_NUM; i++)
        {
            firePoints[i].parent.localRotation = rawFirePointRotation[i];
        }
    }

    /// <summary>
    /// 从firepoint射击出子弹
    /// </summary>
    public void Attack()
    {
        for (int i = 0; i < FIRPOINT_NUM; i++)
        {
            // ChangeZidan only increments, so the wrap happens here. With two bullet types,
            // switching at 2 gives 3, and the next Attack resets it to 1. The sound after the loop
            // relies on this check having run.
            if (curZidan <= 0 || curZidan > ZidanEffect.Length)
            {
                curZidan = 1;
            }
            // Matches a pooled bullet by name; on a miss a new one is instantiated at the fire
            // point.
            PaoDanController pdc = CachePoolController.instance.GetCacheObjByType<PaoDanController>((PaoDanController item) => {
                return item.name == ZidanEffect[curZidan - 1];
            });
            Vector3 dirett = (aimPoint.position - firePoints[i].position).normalized;
            if (pdc == null)
            {
                GameObject pd = GameObject.Instantiate(ResourcesFactory.Instance.GetHitEffect(ZidanEffect[curZidan - 1]));
                pd.transform.position = firePoints[i].position;
                // The position is set before the component is added because OnEnable runs at
                // AddComponent on an active object and aims from there.
                pdc = pd.AddComponent<PaoDanController>();
                pdc.name = ZidanEffect[curZidan - 1];
                pdc.direction = dirett;
            }
            else
            {
                // The position is set before SetActive(true) for the same reason: OnEnable aims
                // the bullet from where it stands.
                pdc.transform.position = firePoints[i].position;
                pdc.gameObject.SetActive(true);
                pdc.direction = dirett;
            }

            //射击特效
            GameObject fireEffect = CachePoolController.instance.GetCacheObjByName(ZidanFireEffect[curZidan - 1]);
            if (fireEffect == null)
            {
                fireEffect = GameObject.Instantiate(ResourcesFactory.Instance.GetHitEffect(ZidanFireEffect[curZidan - 1]));
                fireEffect.transform.parent = firePoints[i];
                fireEffect.transform.localPosition = Vector3.zero;
                fireEffect.transform.localRotation = Quaternion.Euler(Vector3.zero);
                fireEffect.name = ZidanFireEffect[curZidan - 1];
                fireEffect.AddComponent<CachObj>().time = 0.1f;
            }
            else
            {
                // A reused muzzle effect is reparented to this fire point and reset to zero offset
                // and rotation. Its particles are stopped and then replayed so the burst restarts.
                fireEffect.SetActive(true);
                fireEffect.transform.parent = firePoints[i];
                fireEffect.transform.localPosition = Vector3.zero;
                fireEffect.transform.localRotation = Quaternion.Euler(Vector3.zero);
                fireEffect.AddComponent<CachObj>().time = 0.1f;

                fireEffect.GetComponent<ParticleSystem>().Stop();
                fireEffect.GetComponent<ParticleSystem>().Play(true);                
            }
           
        }
        // Plays once per Attack, not once per fire point.
        AudioManager.Instance.PlayAudio("Sounds/" + ZidanFireAudio[curZidan - 1],
false, AudioType.SOUND, null, false, 1, false);
    }

    /// <summary>
    /// 切换子弹
    /// </summary>
    public void ChangeZidan()
    {
        curZidan++;
    }


    /// <summary>
    /// 炮口跟据锁定对象进行旋转
    /// </summary>
    /// <param name="target"></param>
    public void RotateFirePoints(Transform target)
    {
        for (int i = 0; i < FIRPOINT_NUM; i++)
        {
            // Aims each fire point's parent at the target's first child, so the target needs at
            // least one child.
            firePoints[i].transform.parent.LookAt(target.GetChild(0));
        }
    }

    /// <summary>
    /// 受伤时的特效
    /// </summary>
    public void ShowHurt()
    {
        SelfBlood.gameObject.SetActive(true);
        // Fades the overlay's alpha to 0 over 0.5 s, then restores white at full alpha and hides
        // it, so the next hit starts opaque.
        SelfBlood.material.DOFade(0, 0.5f).SetEase(Ease.InOutQuad)
        .OnComplete(() => {
            SelfBlood.material.SetColor("_Color", Color.white);
            SelfBlood.gameObject.SetActive(false);
        });

        // Shakes the camera's parent when it has one, otherwise the camera itself.
        if (Camera.main.transform.parent == null)
        {
            iTween.ShakePosition(Camera.main.gameObject, new Vector3(0.7f, 0.7f, 0.7f), 0.5f);
        }
        else
        {
            iTween.ShakePosition(Camera.main.transform.parent.gameObject, new Vector3(0.7f, 0.7f, 0.7f), 0.5f);
        }

    }

    /// <summary>
    /// 获取一个随机的瞄准点
    /// </summary>
    /// <returns></returns>
    public Vector3 GetRandomAimPoint()
    {
        // Each child of aimPointList is equally likely.
        return aimPointList.GetChild(UnityEngine.Random.Range(0, aimPointList.childCount)).position;
    }
}
