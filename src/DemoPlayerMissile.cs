/*
 * Homing missile. Each enable sets a 10-second life and installs a per-frame action that steers at
 * targetGob at 50 units per second. While the target is active, any NPC that MyNPCController's
 * radius search returns ends the flight and receives BeHurt with hurt. Once the target is gone,
 * the missile flies to its last known position and explodes with a random sound on arrival.
 * CacheObj destroys the GameObject instead of pooling it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DemoPlayerMissile : MonoBehaviour
{

    public System.Action moveAction;
    public Vector3 direction;
    public float leftCycle;
    public GameObject targetGob;
    public int hurt;
    private float speed = 50;
    private Vector3 forePos;
    public TrailRenderer[] renders;
    private float time = 0;
    public string impactEffect;
    public string impactSound;

    private string[] soundList = new string[3] { "E01","E02","E03"};

    public List<Action> updateActionList = new List<Action>();

    void Awake()
    {
        // Trails are collected once so that RenderState can toggle them all together.
        renders = GetComponentsInChildren<TrailRenderer>();
    }

    public void RenderState(bool isActive)
    {
        if (renders != null)
        {
            for (int i = 0; i < renders.Length; i++)
            {
                renders[i].enabled = isActive;
            }
        }
    }

    void StartRender()
    {
        RenderState(true);
    }

    private void OnEnable()
    {
        time = 0;
        // Reset on every enable, overriding any value set in the inspector.
        leftCycle = 10;
        moveAction = () =>
        {
            if (targetGob != null && targetGob.activeSelf)
            {
                // forePos keeps the last seen target position so the missile can finish its path
                // after the target disappears.
                forePos = targetGob.transform.position;
                this.transform.LookAt(forePos);
                direction = (forePos - this.transform.position).normalized;
                this.transform.position += direction * speed * Time.deltaTime;
                //寻找目标敌人
                var listTom = MyNPCController.instance.GetAllNpcByRadius(this.transform, 2, 0f);
                if (listTom.Count > 0)
                {
                    // DesSelf runs for each NPC found, but because Destroy is deferred to the end
                    // of the frame, every NPC in the list still gets MissleDes, so one missile can
                    // damage several at once.
                    listTom.ForEach(item =>
                    {
                        DesSelf();
                        MissleDes(item);
                    });
                }

            }
            else
            {
                // Dropping the reference keeps later frames in this branch even if the target
                // object becomes active again.
                targetGob = null;
                this.transform.LookAt(forePos);
                direction = (forePos - this.transform.position).normalized;
                this.transform.position += direction * speed * Time.deltaTime;
                float _distance = Vector3.Distance(forePos, this.transform.position);
                if (_distance <= 0.1f)
                {
                    DesSelf();
                    PlayImpactEffect(this.transform.position, "FX_baozha_01", GetRandomSound());
                }
            }
        };
        updateActionList.Add(moveAction);
    }

    private string GetRandomSound()
    {
        // The integer overload of Random.Range excludes the upper bound, so index is 0, 1 or 2.
        int index = UnityEngine.Random.Range(0,soundList.Length);
        return soundList[index];
    }

    private void MissleDes(Transform tom)
    {
        var enemy = tom.GetComponent<BeAttackedGameObject>();
        if (enemy != null)
        {
            var plane = enemy as EnemyPlane;
            if (plane != null)
            {
                // The impact effect plays only when the plane's blood exceeds hurt. For example,
                // blood 120 and hurt 50 plays it, while blood 40 does not.
                if (plane.item.blood > hurt)
                {
                    PlayImpactEffect(tom.position, impactEffect, impactSound);

                }
               
            }
            // SendMessage calls BeHurt on every component of the NPC's GameObject, whether or not
            // it is an EnemyPlane.
            tom.SendMessage("BeHurt", hurt);
        }
    }

    private void PlayImpactEffect(Vector3 pos, string effect, string sound)
    {
        GameObject gob = DemoCachePool.instance.InstanceAttackEffect(effect, 2f);
        gob.transform.position = pos;
        AudioManager.Instance.PlayAudio("Sounds/" + sound, pos);
    }

    private void OnDisable()
    {
        updateActionList.Clear();
        moveAction = null;
    }


    void Update()
    {
        if (updateActionList != null && updateActionList.Count > 0)
        {
            new List<Action>(updateActionList).ForEach(item => {
                item();
            });
        }
        time += Time.deltaTime;
        // Ten seconds after enable the missile destroys itself even if it never arrived.
        if (time >= leftCycle)
        {
            CacheObj();
        }
    }

    void BeHurt()
    {

    }

   

    private void OnDestroy()
    {
        updateActionList.Clear();
        moveAction = null;
    }

    void DesSelf()
    {
        // Trails are hidden first. Clearing the list stops Update from running the move action
        // again before the deferred Destroy takes effect.
        RenderState(false);
        CacheObj();
        targetGob = null;
        updateActionList.Clear();
    }

    private void CacheObj()
    {
        Destroy(this.gameObject);
    }
}
