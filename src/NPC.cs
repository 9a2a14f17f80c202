/*
 * Runs an enemy that fires at the player on its own. Each Update first runs the queued per-frame
 * actions, then CheckEnemy fires through Attack when the player's body lies within 5 degrees of
 * its forward direction and the firing interval has passed. Attack reuses pooled bullets and
 * muzzle effects from CachePoolController or instantiates them. BeHurt subtracts damage and, on
 * death, plays an explosion, removes the NPC from AimTrigger and NPCController, adds score, pools
 * the object and shakes the camera. SlowDown queues a deceleration action that hands over to a
 * recovery action.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Pathfinding;
using System;
//当前npc是作为player敌人出现
public class NPC : MonoBehaviour
{
   /// <summary>
   /// Set back to 500 in OnEnable, so a pooled NPC returns at full health.
   /// </summary>
   private int curHp = 500;
    public static NPC instance;
    List<Action> updateList = new List<Action>();
    private float speedRate = 0.05f;
    private float speedRate2 = 0.1f;
    private float normalSpeed;

    /// <summary>
    /// These arrays are indexed together by curPaoDanIndex; its value 1 selects the second entry of
    /// each.
    /// </summary>
    string[] ZidanFireEffect = { "FX_kaihuo", "FX_zidan_02_lan_kaihuo", "FX_zidan_02_lan_kaihuo", "FX_kaihuo" };
    string[] ZidanFireAudio = { "Fire01", "Fire02", "Fire03", "Fire03" };
    public static string[] ZidanEffect = { "FX_zidan_01", "FX_zidan_03", "FX_zidan_04", "FX_zidan_06" };
    public static int curPaoDanIndex = 1;
    Transform firePoint;
    private bool ifInSlowDown;

    public int addScore = 10;
    private DateTime dt = DateTime.Now;
    void Awake()
    {
    }

    // Use this for initialization
    void Start()
    {
        PlayerMove mover = transform.GetComponent<PlayerMove>();
        if (mover != null)
        {
            normalSpeed = mover.speed;
        }
        firePoint = SFs.FindInChildren<Transform>(transform, "firePoint");

    }

    void Update()
    {
        if (updateList != null && updateList.Count > 0)
        {
            // Iterating over a copy lets an action clear updateList and queue the next action
            // while the frame's actions are being walked.
            new List<Action>(updateList).ForEach(item => {
                item();
            });
        }
        CheckEnemy();
    }
    void OnEnable()
    {
        curHp = 500;
        instance = this;
    }
    void OnDisable()
    {
        instance = null;

    }
    void OnDestroy()
    {
    }
    void BeHurt()
    {
        // From full health 500, a single hit leaves -100, so one BeHurt call reaches the death
        // branch.
        curHp -= 600;
        if (curHp <= 0)
        {
            // A free cached explosion is reused; a new one is named so it can be found once
            // CachObj returns it to the pool after 2 s.
            GameObject BaoZha01 = CachePoolController.instance.GetCacheObjByName("FX_baozha_01");
            if (BaoZha01 == null)
            {
                BaoZha01 = Instantiate(ResourcesFactory.Instance.GetHitEffect("FX_baozha_01"));
                BaoZha01.name = "FX_baozha_01";
                BaoZha01.transform.position = transform.position;
                BaoZha01.AddComponent<CachObj>().time = 2;
            }
            else
            {
                BaoZha01.SetActive(true);
                BaoZha01.transform.parent = null;
                BaoZha01.transform.position = transform.position;
                BaoZha01.AddComponent<CachObj>().time = 2;
                BaoZha01.GetComponent<ParticleSystem>().Stop();
                BaoZha01.GetComponent<ParticleSystem>().Play(true);
            }
            AimTrigger.RemoveEnemy(this);
            NPCController.instance.RemoveNpc(transform);
            PlayerController.instance.AddScore(addScore);
            CachePoolController.instance.CacheObj(gameObject);
            // When the camera has a parent, the parent is shaken instead of the camera itself.
            if (Camera.main.transform.parent == null)
            {
                iTween.ShakePosition(Camera.main.gameObject, new Vector3(0.7f, 0.7f, 0.7f), 0.5f);
            }
            else
            {
                iTween.ShakePosition(Camera.main.transform.parent.gameObject, new Vector3(0.7f, 0.7f, 0.7f), 0.5f);

            }
            // Random.Range with ints excludes the upper bound, so this picks one of E01, E02 or
            // E03.
            AudioManager.Instance.PlayAudio("Sounds/E0" + UnityEngine.Random.Range(1, 4), false, AudioType.SOUND, null);
            FightUI.instance.EnemyDownLight();
        }
        else
        {
            // Non-fatal hits spawn a fresh effect and destroy it after 2 s instead of pooling it.
            GameObject BaoZha02 = Instantiate(ResourcesFactory.Instance.GetHitEffect("FX_baozha_02"));
            BaoZha02.transform.position = transform.position;
            Destroy(BaoZha02, 2);
           
        }
    }
    public void SlowDown()//减速效果
    {

        ifInSlowDown = true;
        // Runs once per frame from Update: speed drops by 0.05 each frame, and at 4 or below the
        // list is cleared and recovery queued. Example: from a normalSpeed of 10, that takes about
        // 120 frames down and 60 frames back up.
        Action action = () =>
        {
            transform.GetComponent<PlayerMove>().speed -= speedRate;
            if (transform.GetComponent<PlayerMove>().speed <= 4)
            {
                updateList.Clear();
                RecoverySpeed();
            }
        };

        updateList.Add(action);
    }
    void RecoverySpeed()
    {
        Action action = () =>
        {
            transform.GetComponent<PlayerMove>().speed += speedRate2;
            // Clamping to normalSpeed removes the up-to-0.1 overshoot of the last step.
            if (transform.GetComponent<PlayerMove>().speed >= normalSpeed)
            {
                transform.GetComponent<PlayerMove>().speed = normalSpeed;
                updateList.Clear();
                ifInSlowDown = false;

            }
        };
        updateList.Add(action);
    }
    public void Attack()
    {
        // Bullets are matched by GameObject name, because Component.name sets the object's name,
        // which is done for new bullets below.
        PaoDanControllerEnemy paoDanController = CachePoolController.instance.GetCacheObjByType<PaoDanControllerEnemy>(item =>
        {
            return (item.name.Equals(ZidanEffect[curPaoDanIndex]));
        });
        Vector3 piont = PlayerController.instance.GetRandomAimPoint();
        // Unit vector from the muzzle to a random aim point on the player.
        Vector3 direction = (piont - firePoint.position).normalized;
        if (paoDanController == null)
        {
            GameObject pfb = Instantiate(ResourcesFactory.Instance.GetHitEffect(ZidanEffect[curPaoDanIndex]));
            pfb.transform.position = firePoint.position;
            paoDanController = pfb.AddComponent<PaoDanControllerEnemy>();
            paoDanController.name = ZidanEffect[curPaoDanIndex];
            paoDanController.direction = direction;
            paoDanController.lookatPos = piont;
            paoDanController.StartAttack();
        }
        else
        {
            paoDanController.transform.position = firePoint.position;
            paoDanController.gameObject.SetActive(true);
            paoDanController.direction = direction;
            paoDanController.lookatPos = piont;
            paoDanController.StartAttack();
        }

        // The muzzle effect is parented under firePoint and returned to the pool after 0.1 s.
        GameObject paoDan = CachePoolController.instance.GetCacheObjByName(ZidanFireEffect[curPaoDanIndex]);
        if (paoDan == null)
        {
            paoDan = Instantiate(ResourcesFactory.Instance.GetHitEffect(ZidanFireEffect[curPaoDanIndex]));
            SFs.SetParentNotChangScale(paoDan.transform, firePoint,true);
            paoDan.name = ZidanFireEffect[curPaoDanIndex];
            paoDan.AddComponent<CachObj>().time = 0.1f;

        }
        else
        {
            paoDan.SetActive(true);
            SFs.SetParentNotChangScale(paoDan.transform, firePoint,true);
            paoDan.AddComponent<CachObj>().time = 0.1f;
            paoDan.GetComponent<ParticleSystem>().Stop();
            paoDan.GetComponent<ParticleSystem>().Play(true);
        }
        AudioManager.Instance.PlayAudio("Sounds/" + ZidanFireAudio[curPaoDanIndex], false, AudioType.SOUND, null);
    }
    void CheckEnemy()
    {
        Vector3 dir = PlayerController.instance.bodyObj.position - transform.position;
		if (Vector3.Angle(dir,transform.forward)<=5)		
			{ 
                // Fires at most once per ShootSepMilliSec plus 100 ms, measured on wall-clock
                // DateTime rather than game time.
                if ((DateTime.Now - dt).TotalMilliseconds > PlayerController.instance.ShootSepMilliSec+100)
                {
                    dt = DateTime.Now;
                    Attack();
                }
            }
        
    }
    /// <summary>
    /// When started as a coroutine, runs call after time seconds; a null call is skipped.
    /// </summary>
    IEnumerator CallDelay (float time,Action call)
    {
        yield return new WaitForSeconds(time);
        if(call!=null)
        {
            call();
        } 
    }
}
