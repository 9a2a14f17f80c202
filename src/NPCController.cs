/*
 * Keeps a population of NPC planes as children of this object, plus a list of attackable ones.
 * After StartCheckNPC, CheckNpc runs every second. While there are at most 10 children, it
 * schedules one spawn after a random 0–2 s delay. The spawn reuses a pooled NPC or builds a new
 * one, gives it a random path and sometimes a billboard. Bullets find nearby planes through
 * GetAllNpcByRadius.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
/// <summary>
/// NPC控制器
/// </summary>
public class NPCController : MonoBehaviour
{
    public static NPCController instance;
    public List<Transform> inAttackRangeNpcList = new List<Transform>();

    System.Random rdm = new System.Random();

    private void Awake()
    {
        instance = this;
    }
    private void Start()
    {  
    }
    public void StartCheckNPC()
    {
        // The first check runs after 0.1 s, then every 1 s; each call registers another repeating
        // invoke.
        InvokeRepeating("CheckNpc", 0.1f, 1);
    }
    private void OnDestroy()
    {
        instance = null;
    }
    public Transform GetRandeomNpc()
    {
        // The integer Random.Range excludes its upper bound, so any index 0..Count-1 can come up;
        // an empty list gives null.
        if (inAttackRangeNpcList.Count > 0)
        {
            int rad = UnityEngine.Random.Range(0, inAttackRangeNpcList.Count);
            return inAttackRangeNpcList[rad];
        }
        return null;
    }
    public void AddNpc(Transform t)
    {
        if (!inAttackRangeNpcList.Contains(t))
        {
            inAttackRangeNpcList.Add(t);
        }
    }
    public void RemoveNpc(Transform t)
    {
        if (inAttackRangeNpcList.Contains(t))
        {
            if (FightUI.instance.curTarget == t)
            {
                FightUI.instance.DestoryAttackTag();
            }
            inAttackRangeNpcList.Remove(t);
        }
    }
    //定时检查当前环境下的NPC数量，少了就自动补，
    public void CheckNpc()
    {
        // The count is read when the check runs, but the child is added only after the delay, so
        // checks one second apart can both pass: with 10 children, two pending spawns can bring it
        // to 12.
        if (transform.childCount <= 10)
        {
            StartCoroutine(CallDelay(UnityEngine.Random.Range(0f, 2f), () => {
                NPC nc = CachePoolController.instance.GetCacheObjByType<NPC>(null);
                if (nc == null)
                {
                    
                    // Reached only when the pool has no idle NPC. One chance in three picks the
                    // first prefab name, and a null prefab aborts this spawn.
                    GameObject fx = ResourcesFactory.Instance.Get3DFx(rdm.Next(3) == 0 ? "FeiJi_02":"FeiJi_01");
                    if (fx == null)
                        return;
                    GameObject animObj= UnityEngine.Object.Instantiate(fx);
                    nc = animObj.AddComponent<NPC>();

                    //动画，  NPC移动
                    PlayerMove mover = animObj.AddComponent<PlayerMove>();
                    mover.points = PathController.instance.GetRandeomPath();
                    mover.tangentLengths = 5;
                    Transform pp = mover.pointsParent;
                    if (pp != null && pp.GetComponent<PathData>())
                    {
                        mover.speed = pp.GetComponent<PathData>().PlaneSpeed;
                    }
                    else
                    {
                        mover.speed = 5;
                    }
                }
                else
                {
                    // A pooled NPC is expected to carry the PlayerMove added when it was first
                    // built; it gets a fresh path and is then reactivated.
                    PlayerMove mover = nc.GetComponent<PlayerMove>();
                    mover.points = PathController.instance.GetRandeomPath();
                    mover.tangentLengths = 5;
                    Transform pp = mover.pointsParent;
                    if (pp != null && pp.GetComponent<PathData>())
                    {
                        mover.speed = pp.GetComponent<PathData>().PlaneSpeed;
                    }
                    else
                    {
                        mover.speed = 5;
                    }
                    nc.gameObject.SetActive(true);
                }
                // The integer range excludes 3, so the values 0..2 give a one-in-three chance of a
                // billboard.
                if (UnityEngine.Random.Range(0,3) == 2)
                {
                    AddBillboard(nc);
                }                
                // Parenting here makes the plane count toward the childCount checked above; its
                // local position and rotation are reset to zero.
                nc.transform.SetParentNotChangScale(instance.transform);
            }));       
        }
    }

    /// <summary>
    /// 添加公告板
    /// </summary>
    private void AddBillboard(NPC npc)
    {
        Transform pos = SFs.FindInChildren<Transform>(npc, "fix_pos_pic");
        if (pos != null)
        {
            if (pos.childCount>0)
            {
                // A reused NPC may still hold a billboard from earlier, so the existing first
                // child is destroyed before the new one goes in.
                Destroy(pos.GetChild(0).gameObject);
            }

            GameObject bb= UnityEngine.Object.Instantiate(ResourcesFactory.Instance.Get3DFx("HeadBillboard" + UnityEngine.Random.Range(0, 5)));
            bb.transform.SetParentNotChangScale(pos);
        }

    }

    /// <summary>
    /// 延时执行
    /// </summary>
    /// <param name="time"></param>
    /// <param name="call"></param>
    /// <returns></returns>
    private IEnumerator CallDelay(float time, Action call)
    {
        yield return new WaitForSeconds(time);
        if (call != null)
        {
            call.Invoke();
        }
    }

    /// <summary>
    /// 获取指定radius范围内所有NPC
    /// </summary>
    /// <param name="self"></param>
    /// <param name="r"></param>
    /// <returns></returns>
    public List<Transform> GetAllNpcByRadius(Transform self, float r)
    {
        List<Transform> lst = new List<Transform>();

        // Only direct children are tested, by world distance, and a distance exactly equal to r
        // counts.
        for (int i = 0; i < transform.childCount; i++)
        {
            if (Vector3.Distance(transform.GetChild(i).position, self.position) <= r)
            {
                lst.Add(transform.GetChild(i));
            }
        }

        return lst;
    }

}
