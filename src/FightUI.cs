/*
 * Drives the aiming indicator and firing input during a fight. Each frame Update moves the
 * indicator with the Horizontal and Vertical axes, keeping it inside a local box. After each move
 * it re-aims the player's fire points at it through PlayerController.RotateFirePoints and turns it
 * to face the main camera. While a fire button is held, it calls PlayerController.Attack at most
 * once per ShootSepMilliSec. The static instance lets NPCController hide the indicator when the
 * targeted NPC is removed, and EnemyDownLight replays a kill flash found under the main camera.
 */
using UnityEngine;
using System;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class FightUI : MonoBehaviour
{

    /// <summary>
    /// 自动锁定的指示器
    /// </summary>
    public GameObject attackTag;
    public bool ifFollowing;

    public static FightUI instance;

    /// <summary>
    /// 当前飞机朝向的目标
    /// </summary>
    public Transform curTarget
    {
        get
        {
            // Null whenever AimTrigger.enemy is null, otherwise that enemy's transform, read again
            // on each access.
            return AimTrigger.enemy == null ? null : AimTrigger.enemy.transform;
        }
    }

    void Awake()
    {
        instance = this;
    }

    Transform _enemyDownLight;
    /// <summary>
    /// Found the first time it is needed by name under the main camera, including inactive
    /// children, and cached.
    /// </summary>
    Transform enemyDownLight
    {
        get
        {
            if (_enemyDownLight == null)
            {
                _enemyDownLight = SFs.FindInChildren<Transform>(UnityEngine.Camera.main.transform, "screen_light");
            }
            return _enemyDownLight;
        }
    }

    /// <summary>
    /// 摧毁敌机的光效
    /// </summary>
    public void EnemyDownLight()
    {
        // Switching off first makes the next SetActive(true) count as a fresh enable even when the
        // light is still on from a previous kill.
        enemyDownLight.gameObject.SetActive(false);
        enemyDownLight.gameObject.SetActive(true);
    }

    void Start()
    {
        attackTag = SFs.FindInChildren<Transform>(UnityEngine.Camera.main.transform, "ZhunXing").gameObject;
    }

    //射击
    public void BtnAttackOnClick(GameObject item)
    {
        PlayerController.instance.Attack();

    }

    private void OnDestroy()
    {
        instance = null;
    }




    /// <summary>
    /// 删除伤害按钮
    /// </summary>
    public void DestoryAttackTag()
    {
        attackTag.SetActive(false);
        ifFollowing = false;
    }

    bool bNeedResetFirePoints = false;
    public Vector3 lookat
    {
        get
        {
            return UnityEngine.Camera.main.transform.position;
        }
    }

    /// <summary>
    /// Time of the last shot; it starts at construction time, so the first shot waits one
    /// ShootSepMilliSec interval.
    /// </summary>
    DateTime dt = DateTime.Now;
    public void Update()
    {
       
       
        //鼠标控制瞄准
        if (Input.GetAxis("Horizontal") < 0)
        {
            // The branches are exclusive: only one axis direction moves the indicator per frame,
            // and horizontal wins. Each step is 3 local units per second, and the bound is checked
            // before moving, so a step can pass it slightly: at x = 1.99 with a 0.02 s frame the
            // indicator ends at 2.05, then stops.
            if (attackTag.transform.localPosition.x > -2f)
            {
                Move(attackTag.transform, -1 * Time.deltaTime * 3, 0, 0);
                PlayerController.instance.RotateFirePoints(attackTag.transform);
                attackTag.transform.LookAt(lookat);
            }
        }
        else if (Input.GetAxis("Horizontal") > 0)
        {
            if (attackTag.transform.localPosition.x < 2f)
            {
                Move(attackTag.transform, 1 * Time.deltaTime * 3, 0, 0);
                PlayerController.instance.RotateFirePoints(attackTag.transform);
                attackTag.transform.LookAt(lookat);
            }
        }
        else if (Input.GetAxis("Vertical") > 0)
        {
            if (attackTag.transform.localPosition.y < 1f)
            {
                Move(attackTag.transform, 0, 1 * Time.deltaTime * 3, 0);
                PlayerController.instance.RotateFirePoints(attackTag.transform);
                attackTag.transform.LookAt(lookat);
            }
        }
        else if (Input.GetAxis("Vertical") < 0)
        {
            if (attackTag.transform.localPosition.y > -0.5)
            {
                Move(attackTag.transform, 0, -1 * Time.deltaTime * 3, 0);
                PlayerController.instance.RotateFirePoints(attackTag.transform);
                attackTag.transform.LookAt(lookat);
            }
        }

        //切换子弹
        if (Input.GetKeyDown(KeyCode.Q)|| Input.GetKeyDown(KeyCode.Joystick1Button2))
        {
            PlayerController.instance.ChangeZidan();
        }

        //手机模拟器射击
        if (Input.GetKey(KeyCode.Joystick1Button0)|| Input.GetMouseButton(0))
        {
            // With the default 300 ms, a held button fires on the first frame after each 300 ms
            // span, so frame timing adds to the interval.
            if ((DateTime.Now - dt).TotalMilliseconds > PlayerController.instance.ShootSepMilliSec)
            {
                dt = DateTime.Now;

                if (curTarget != null)
                {
                    BtnAttackOnClick(curTarget.gameObject);
                    
                }else
                {
                    BtnAttackOnClick(attackTag.transform.GetChild(0).gameObject);
                }

            }
        }

    }

    /// <summary>
    /// 瞄准器移动
    /// </summary>
    /// <param name="tran"></param>
    /// <param name="x"></param>
    /// <param name="y"></param>
    /// <param name="z"></param>
    public void Move(Transform tran, float x = 0, float y = 0, float z = 0)
    {
        Vector3 pos = tran.localPosition;
        pos.x += x;
        pos.y += y;
        pos.z += z;
        tran.localPosition = pos;
    }
}
