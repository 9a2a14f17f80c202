/*
 * Runs an enemy plane through scripted attack stages: birthModels first (order 0), then
 * customModels (order 1). currentTrigger indexes the stage, and -1 means none is left. Update
 * tests distance stages (triggerType 1: triggerParam is the distance to the main camera), and
 * BeHurt tests health stages (triggerType 2: triggerParam is the fraction of blood left). A firing
 * stage may first play animationAction[isDistortion - 1] and wait out its length in
 * WaitForAnimation, which blocks further checks. DeformationAttack then gives each FireData to an
 * AttackNode on the named child. Subclasses supply the tables in FillData.
 */
using Pathfinding;
using Pathfinding.Serialization.JsonFx;
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using System.Collections;
using UnityEngine.UI;
using PlayerPrefs = UnityEngine.PlayerPrefs;

public class SikePlaneLog : EnemyPlane {

    public string[] animationAction;
    public string[] animationSound;
    public ModelData[] birthModels;
    public ModelData[] customModels;
    /// <summary>
    /// Damage taken since enable; compared with item.blood to detect the kill.
    /// </summary>
    private int totalHurt = 0;
    private SikeAnimationController animation;
    /// <summary>
    /// True while WaitForAnimation waits; Check and CheckByBlood return early meanwhile.
    /// </summary>
    private bool isPlaying = false;
    /// <summary>
    /// Index into birthModels or customModels, depending on order; -1 stops every check.
    /// </summary>
    private int currentTrigger = 0;
    /// <summary>
    /// 0 for the birth stages, 1 for the custom stages, 2 once the custom stages are done.
    /// </summary>
    private int order = 0;
    private bool isDit = false;
    /// <summary>
    /// Length of the clip just started. WaitForAnimation reads it, so it is set before the
    /// coroutine starts.
    /// </summary>
    private float waitTime = 0f;
    /// <summary>
    /// Set by a stage with idel 1 and consumed by the next DeformationAttack, which starts the idle
    /// loop.
    /// </summary>
    private bool isIdel = false;
    /// <summary>
    /// One AttackNode per child name, so later stages reuse the component already on that child.
    /// </summary>
    private Dictionary<string, AttackNode> nodes = new Dictionary<string, AttackNode>();

    private void Awake()
    {


    }

    private void OnEnable()
    {
        currentTrigger = 0;
        totalHurt = 0;
        // FillData must run before the first check so the stage arrays are in place.
        FillData();
        animation = this.gameObject.GetComponent<SikeAnimationController>();
        if (animation == null)
        {
            animation = this.gameObject.AddComponent<SikeAnimationController>();
        }
    }

    private void Update()
    {
        Check();

    }

    private void OnDisable()
    {

    }

    private void Check()
    {
        if (currentTrigger == -1)
        {
            return;
        }
        if (isPlaying)
        {
            return;
        }
        // Runs before the stage checks, so a distance-triggered first custom stage can cut the
        // birth phase short.
        FirstDistanceCheck();
        // A birth stage with a triggerType other than 1 waits here until BeHurt reaches it.
        if (order == 0 && birthModels != null && birthModels.Length > 0)
        {
            if (birthModels[currentTrigger].triggerType == 1)
            {
                CheckByDistance();
            }

        }
        if (order == 1 && currentTrigger != -1 && customModels != null && customModels.Length > 0)
        {
            if (customModels[currentTrigger].triggerType == 1)
            {
                CheckByDistance();
            }
        }
    }

    private void FirstDistanceCheck()
    {
        // During the birth phase, custom stage 0 fires early when the camera comes within its
        // triggerParam distance.
        if (order == 0 && customModels != null && customModels.Length > 0 && customModels[0].triggerType == 1)
        {
            float distance = Vector3.Distance(transform.position, Camera.main.transform.position);
            if (distance <= customModels[0].triggerParam)
            {
                // Entering the custom phase pauses the camera path.
                PauseMove();
                FireData[] firedata = customModels[0].fireData;
                int isDis = customModels[0].isDistortion;
                if (customModels[0].isDistortion != 0)
                {
                    // isDistortion is a 1-based index into animationAction; 0 means attacking
                    // without a clip.
                    waitTime = animation.PlayFenTi(animationAction[isDis - 1], 0.3f);
                    StartCoroutine("WaitForAnimation", firedata);
                }
                else
                {
                    DeformationAttack(firedata);
                }
                order++;
                // Custom stage 0 has fired, so the next is stage 1, or -1 when only one custom
                // stage exists.
                currentTrigger = 1;
                if (currentTrigger >= customModels.Length)
                {
                    currentTrigger = -1;
                }
            }
        }
    }

    private void PauseMove()
    {
        // The search starts at the parent; GetComponentInParent also checks the parent itself.
        CameraPathAnimator cameraS = transform.parent.GetComponentInParent<CameraPathAnimator>();
        cameraS.Pause();
    }

    private void CheckByDistance()
    {
        FireData[] firedata = null;
        float distance = Vector3.Distance(transform.position, Camera.main.transform.position);
        float param = 0;
        int isDis = 0;
        if (order == 0)
        {
            isDis = birthModels[currentTrigger].isDistortion;
            firedata = birthModels[currentTrigger].fireData;
            param = birthModels[currentTrigger].triggerParam;
            // The idle flag comes from the stage data even before the distance is reached, and
            // takes effect on the next DeformationAttack.
            if (birthModels[currentTrigger].idel == 1)
            {
                isIdel = true;
            }

        }
        else
        {
            isDis = customModels[currentTrigger].isDistortion;
            firedata = customModels[currentTrigger].fireData;
            param = customModels[currentTrigger].triggerParam;
            if (customModels[currentTrigger].idel == 1)
            {
                isIdel = true;
            }
        }
        // The distance must be strictly below the parameter: with param 90, the stage fires at
        // 89.9 but not at 90.
        if (distance < param)
        {
            animation.StopIdel();
            // The first custom stage pauses the camera path when it fires through this route.
            if (currentTrigger == 0 && order == 1)
            {
                PauseMove();
            }
            if (isDis != 0)
            {
                waitTime = animation.PlayFenTi(animationAction[isDis - 1], 0.3f);
                StartCoroutine("WaitForAnimation", firedata);
            }
            else
            {
                DeformationAttack(firedata);
            }

            // CheckEnd advances right after starting, so a delayed DeformationAttack records the
            // next stage's order and currentTrigger on its nodes.
            CheckEnd();
        }
    }

    private void CheckEnd()
    {
        // In the custom phase, the last stage moves order to 2 and currentTrigger to -1; any other
        // stage steps to the next one.
        if (order == 1)
        {

            if (currentTrigger >= customModels.Length - 1)
            {
                order++;
                currentTrigger = -1;
            }
            else
            {
                currentTrigger++;
            }
        }


        // The order 1 block comes first, so a switch from 0 to 1 below isn't advanced a second
        // time in the same call.
        if (order == 0)
        {

            if (currentTrigger >= birthModels.Length - 1)
            {
                // With no custom stages, the plane stops triggering at the end of the birth list.
                if (customModels == null || customModels.Length == 0)
                {
                    currentTrigger = -1;
                    return;
                }
                order++;
                // With two birth stages, currentTrigger 1 meets 1, so order becomes 1 and the
                // custom list starts at 0.
                currentTrigger = 0;
            }
            else
            {
                currentTrigger++;
            }
        }
    }

    private void CheckByBlood(float _percent)
    {
        if (currentTrigger == -1)
        {
            return;
        }
        if (isPlaying)
        {
            return;
        }
        if (order == 0 && birthModels != null && birthModels.Length > 0 && birthModels[currentTrigger].triggerType == 2)
        {
            // Fires once the remaining fraction is at or below triggerParam: param 0.6 fires at
            // 0.55 left.
            if (birthModels[currentTrigger].triggerParam >= _percent)
            {
                animation.StopIdel();
                if (birthModels[currentTrigger].idel == 1)
                {
                    isIdel = true;
                }
                FireData[] firedata = birthModels[currentTrigger].fireData;
                int isDis = birthModels[currentTrigger].isDistortion;
                if (birthModels[currentTrigger].isDistortion != 0)
                {
                    waitTime = animation.PlayFenTi(animationAction[isDis - 1], 0.3f);
                    StartCoroutine("WaitForAnimation", firedata);
                }
                else
                {
                    DeformationAttack(firedata);
                }
                CheckEnd();
            }
        }

        // order may have just changed in the block above, so the hit that ends the birth phase can
        // also fire a health-triggered first custom stage.
        if (order == 1 && customModels[currentTrigger].triggerType == 2)
        {
            if (customModels[currentTrigger].triggerParam >= _percent)
            {
                // Pauses the camera path when the custom phase opens on a health trigger.
                if (currentTrigger == 0)
                {
                    PauseMove();
                }
                animation.StopIdel();
                if (customModels[currentTrigger].idel == 1)
                {
                    isIdel = true;
                }
                FireData[] firedata = customModels[currentTrigger].fireData;
                int isDis = customModels[currentTrigger].isDistortion;
                if (customModels[currentTrigger].isDistortion != 0)
                {
                    waitTime = animation.PlayFenTi(animationAction[isDis - 1], 0.3f);
                    StartCoroutine("WaitForAnimation", firedata);
                }
                else
                {
                    DeformationAttack(firedata);
                }
                CheckEnd();
            }
        }

        // Health-triggered counterpart of FirstDistanceCheck: custom stage 0 fires during the
        // birth phase and play skips ahead to custom stage 1.
        if (order == 0 && customModels != null && customModels.Length > 0 && customModels[0].triggerType == 2)
        {
            if (customModels[0].triggerParam >= _percent)
            {
                animation.StopIdel();
                if (customModels[0].idel == 1)
                {
                    isIdel = true;
                }
                FireData[] firedata = customModels[0].fireData;
                int isDis = customModels[0].isDistortion;
                if (customModels[0].isDistortion != 0)
                {
                    waitTime = animation.PlayFenTi(animationAction[isDis - 1], 0.3f);
                    StartCoroutine("WaitForAnimation", firedata);
                }
                else
                {
                    DeformationAttack(firedata);
                }
                order++;
                currentTrigger = 1;
                if (currentTrigger >= customModels.Length)
                {
                    currentTrigger = -1;
                }
            }
        }
    }

    public void DeformationAttack(object param)
    {
        // Takes object so that WaitForAnimation can pass its argument through; anything but a
        // FireData array is ignored.
        FireData[] firedata = param as FireData[];
        if (firedata == null)
        {
            return;
        }
        // Starting the idle loop here makes it begin with the attack, after any clip has played.
        if (isIdel)
        {
            animation.PlayIdel();
            isIdel = false;
        }

        for (int i = 0; i < firedata.Length; i++)
        {
            // A reused node gets the new FireData with the current phase and stage.
            if (nodes.ContainsKey(firedata[i].parentNode))
            {
                nodes[firedata[i].parentNode].data = firedata[i];
                nodes[firedata[i].parentNode].oreder = order;
                nodes[firedata[i].parentNode].currentTrigger = currentTrigger;
                nodes[firedata[i].parentNode].parentTom = transform;
            }
            else
            {
                // The child is found by the parentNode name, and the new AttackNode stores this
                // plane as parentTom.
                Transform parentTom = transform.FindInChildren<Transform>(firedata[i].parentNode);
                AttackNode node = parentTom.gameObject.AddComponent<AttackNode>();
                node.data = firedata[i];
                node.oreder = order;
                node.currentTrigger = currentTrigger;
                node.parentTom = transform;
                nodes.Add(firedata[i].parentNode, node);
            }

        }
    }

    public override void BeHurt(int hurt)
    {
        base.BeHurt(hurt);
        // Hits after death are ignored, so the death handling runs only once.
        if (totalHurt >= item.blood)
        {
            return;
        }
        totalHurt += hurt;
        // Remaining fraction: blood 1000 after 400 damage gives 0.6.
        float param = (float)(item.blood - totalHurt) / (float)item.blood;
        // Health stages are checked before the death test, so the killing blow can still trigger
        // one.
        CheckByBlood(param);
        if (item.blood <= totalHurt)
        {
            GameObject gob = DemoCachePool.instance.InstanceAttackEffect(item.deadEffect, 4);
            gob.transform.position = transform.position;
            JudgeDrop();
            DemoPlayerController.instance.AddScore(item.score);
            int len = item.deadSound.Length;
            string sound = string.Empty;
            // deadSound must hold at least one entry; when it holds several, one is picked at
            // random.
            if (len > 1)
            {
                int i = UnityEngine.Random.Range(0, len);
                sound = item.deadSound[i];
            }
            else
            {
                sound = item.deadSound[0];
            }
            AudioManager.Instance.PlayAudio("Sounds/" + sound, transform.position);
            CacheSelf();
        }
    }

    IEnumerator WaitForAnimation(object obj)
    {
        // The flag blocks Check and CheckByBlood for the clip's length; the coroutine is started
        // by name so it can take the FireData array as its one argument.
        isPlaying = true;
        yield return new WaitForSeconds(waitTime);
        if (obj != null)
        {
            DeformationAttack(obj);
        }
        isPlaying = false;
    }

    /// <summary>
    /// Override to assign birthModels, customModels, animationAction and animationSound; OnEnable
    /// calls it on every enable.
    /// </summary>
    public virtual void FillData() { }

    /// <summary>
    /// 还原飞船
    /// </summary>
    public override void CacheSelf()
    {
        // The parent goes back to the pool, and this transform is zeroed relative to it.
        // Destroy(this) then removes the stage logic from the object.
        DemoCachePool.instance.CacheObj(transform.parent.gameObject);
        transform.localPosition = Vector3.zero;
        transform.localRotation = Quaternion.identity;
        Destroy(this);
    }
}
