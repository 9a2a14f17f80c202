/*
 * Base enemy that unlocks attack stages as the camera gets closer or as the plane's health drops.
 * Subclasses fill birthModels and customModels in FillData, which OnEnable calls. order picks the
 * array (0 for birth, 1 for custom, 2 when done), and currentTrigger picks the stage in it, with
 * -1 meaning no stage is left. Update drives distance stages through Check, BeHurt drives health
 * stages through CheckByBlood, and CheckEnd advances the pair after each stage fires. A fired
 * stage either calls DeformationAttack at once, or, when isDistortion is 1, plays animationAction
 * and calls it 0.3 seconds later from WaitForAnimation, with isPlaying holding all checks in the
 * meantime.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
/// <summary>
/// 扭曲日志
/// </summary>
public class DistortionLog : EnemyPlane
{
    public ModelData[] birthModels;
    public ModelData[] customModels;
    public string animationAction = string.Empty;
    public string animationSound = string.Empty;
    /// <summary>
    /// Holds one AttackNode per parentNode name. A later stage that names the same node re-points
    /// the existing component instead of adding another.
    /// </summary>
    private Dictionary<string, AttackNode> nodes = new Dictionary<string, AttackNode>();

    private int totalHurt = 0;

    private AnimationController animation;

    private bool isPlaying = false;

    /// <summary>
    /// 当前触发索引
    /// </summary>
    private int currentTrigger = 0;

    /// <summary>
    /// 顺序
    /// </summary>
    private int order = 0;

    private bool isDit = false;

    private float waitTime = 0;

	private void Awake()
	{
		
	}

    private void OnEnable() {
        this.currentTrigger = 0;
        this.totalHurt = 0;
        this.FillData();
        animation = base.gameObject.GetComponentInChildren<AnimationController>();
        if (animation == null) {
            animation = base.gameObject.AddComponent<AnimationController>();
        }
        animation.Init();
    }

    private void Update()
    {
        this.Check();
    }

    private void OnDisable() {
        foreach (var pair in nodes) {
            // Every AttackNode made by DeformationAttack is destroyed on disable, so a re-enabled
            // plane starts with no firing nodes.
            GameObject.Destroy(pair.Value);
        }
        nodes.Clear();
    }


    public virtual void FillData() { }

	public override void CacheSelf()
	{
		base.CacheSelf ();
        GameObject.Destroy(this);
	}

    #region 检测扭曲触发

    /// <summary>
    /// 当前触发阶段
    /// </summary>
    private void Check() {

        if (currentTrigger == -1)
        {
            return;
        }

        if (isPlaying) {
            return;
        }

        // This runs before the regular check so that a distance-triggered first custom stage can
        // move the plane from order 0 straight to order 1.
        this.FirstDistanceCheck();

        if (order == 0 && birthModels != null && birthModels.Length > 0 &&  birthModels[currentTrigger].triggerType == 1)
        {
            CheckByDistance();
        }

        // currentTrigger is tested again because FirstDistanceCheck may have just set it to -1,
        // which cannot be used as an index.
        if (order == 1 && currentTrigger != -1 && customModels != null && customModels.Length > 0 &&  customModels[currentTrigger].triggerType == 1)
        {
            CheckByDistance();
        }
    }

    /// <summary>
    /// 该飞机出生点开始他就有行为的
    /// </summary>
    private void FirstDistanceCheck() {
        //根据距离出发
        if (order == 0 &&  customModels != null && customModels.Length > 0 && customModels[0].triggerType == 1)
        {
            // customModels[0] is tested while still in order 0, so it can fire before the birth
            // stages finish. Afterwards the sequence resumes at customModels[1], or ends if there
            // is only one custom stage.
            float distance = Vector3.Distance(base.transform.position, Camera.main.transform.position);
            if (distance <= customModels[0].triggerParam)
            {
                FireData[] data = customModels[0].fireData;
                if (customModels[0].isDistortion == 1)
                {
                    //调用扭曲接口
                    animation.PlayFenTi(this.animationAction, 0.3f);
                    waitTime = 0.3f;
                    base.StartCoroutine("WaitForAnimation", data);
                }
                else
                {
                    this.DeformationAttack(data);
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

    private void CheckByDistance() {
        FireData[] temp = null;
        
        float distance = Vector3.Distance(base.transform.position, Camera.main.transform.position);
        float triggerParam = 0;
        int isDistortion = 0;
        if (order == 0)
        {
            isDistortion = birthModels[currentTrigger].isDistortion;
            temp = birthModels[currentTrigger].fireData;
            triggerParam = birthModels[currentTrigger].triggerParam;
        }
        else
        {
            isDistortion = customModels[currentTrigger].isDistortion;
            temp = customModels[currentTrigger].fireData;
            triggerParam = customModels[currentTrigger].triggerParam;
        }
        // Distance is measured from the camera. This path fires only strictly inside triggerParam,
        // so 90 fires at 89.9 but not at 90, while FirstDistanceCheck also fires at exactly the
        // value.
        if (distance < triggerParam)
        {
            if (isDistortion == 1)
            {
                //调用扭曲接口
                animation.PlayFenTi(this.animationAction, 0.3f);
                waitTime = 0.3f;
                base.StartCoroutine("WaitForAnimation", temp);
            }
            else
            {
                this.DeformationAttack(temp);
            }
            this.CheckEnd();
        }
    }

    private void CheckEnd()
    {
        // The order 1 branch comes first so that a switch from order 0 to order 1 below is not
        // advanced a second time in the same call.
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

        if (order == 0)
        {
            if (currentTrigger >= birthModels.Length - 1)
            {
                // Example with one birth stage and one custom stage: after the birth stage, index
                // 0 is the last, so order becomes 1 and currentTrigger 0. After the custom stage,
                // order becomes 2 and currentTrigger -1.
                if (customModels == null || customModels.Length == 0)
                {
                    this.currentTrigger = -1;
                }
                else
                {
                    order++;
                    currentTrigger = 0;
                }
            }
            else
            {
                currentTrigger++;
            }
        }
    }

    private void CheckByBlood(float _percent) {

        if (currentTrigger == -1)
        {
            return;
        }

        if (isPlaying) {
            return;
        }

        // _percent is remaining health as a fraction, so a stage with triggerParam 0.7 fires once
        // health is at or below 70 percent.
        if (order == 0 && birthModels != null && birthModels.Length > 0 && birthModels[currentTrigger].triggerType == 2 && birthModels[currentTrigger].triggerParam >= _percent)
        {
            FireData[] temp = birthModels[currentTrigger].fireData;
            if (birthModels[currentTrigger].isDistortion == 1)
            {
                //调用扭曲接口
                animation.PlayFenTi(this.animationAction, 0.3f);
                waitTime = 0.3f;
                base.StartCoroutine("WaitForAnimation", temp);
            }
            else
            {
                this.DeformationAttack(temp);
            }
            this.CheckEnd();
        }
        // The three blocks run one after another in a single call and do not re-read isPlaying, so
        // one heavy hit can fire more than one stage.
        if (order == 1 && customModels[currentTrigger].triggerType == 2 && customModels[currentTrigger].triggerParam >= _percent)
        {
            FireData[] temp = customModels[currentTrigger].fireData;
            if (customModels[currentTrigger].isDistortion == 1) {
                //调用扭曲接口
                animation.PlayFenTi(this.animationAction, 0.3f);
                waitTime = 0.3f;
                base.StartCoroutine("WaitForAnimation", temp);
            }
            else
            {
                this.DeformationAttack(temp);
            }
            this.CheckEnd();
        }
        if (order == 0 &&  customModels != null && customModels.Length > 0 && customModels[0].triggerType == 2 && customModels[0].triggerParam >= _percent)
        {
            FireData[] temp = customModels[0].fireData;
            if (customModels[0].isDistortion == 1)
            {
                //调用扭曲接口
                animation.PlayFenTi(this.animationAction, 0.3f);
                waitTime = 0.3f;
                base.StartCoroutine("WaitForAnimation", temp);
            }
            else
            {
                this.DeformationAttack(temp);
            }
            order++;
            currentTrigger = 1;
            if (currentTrigger >= customModels.Length)
            {
                currentTrigger = -1;
            }
        }
    }
    #endregion

    #region 开始扭曲攻击
    /// <summary>
    /// The parameter is typed object so the same call can pass through StartCoroutine. Anything
    /// other than a FireData array is ignored.
    /// </summary>
    public void DeformationAttack(object param) {
        FireData[]fireData = param as FireData[];
        if (fireData == null) {
            return;
        }
        for (int i = 0; i < fireData.Length; i++) {
            if (nodes.ContainsKey(fireData[i].parentNode))
            {
                nodes[fireData[i].parentNode].data = fireData[i];
                nodes[fireData[i].parentNode].oreder = this.order;
                nodes[fireData[i].parentNode].currentTrigger = this.currentTrigger;
                nodes[fireData[i].parentNode].parentTom = this.transform;
            }
            else {
                Transform p = SFs.FindInChildren<Transform>(base.transform, fireData[i].parentNode);
                AttackNode node = p.gameObject.AddComponent<AttackNode>();
                node.data = fireData[i];
                node.oreder = this.order;
                node.currentTrigger = this.currentTrigger;
                node.parentTom = this.transform;
                nodes.Add(fireData[i].parentNode, node);
            }
        }
    }
    #endregion

    public override void BeHurt(int hurt)
    {
        base.BeHurt(hurt);
        // Once total damage reaches full health, further hits are ignored, so the death handling
        // below runs only once.
        if (totalHurt >= item.blood)
        {
            return;
        }
        this.totalHurt += hurt;
        // Example: blood 200 and 60 total damage give (200 − 60) / 200 = 0.7.
        float percent = (float)(item.blood - totalHurt) / (float)item.blood;

        this.CheckByBlood(percent);

        if (item.blood <= totalHurt)
        {
            GameObject death = DemoCachePool.instance.InstanceAttackEffect(item.deadEffect, 4f);
            death.transform.position = base.transform.position;
            this.JudgeDrop();
             
            DemoPlayerController.instance.AddScore(item.score);
            int soundLength = item.deadSound.Length;

            string currentSound = string.Empty;
            // With several death sounds, one is picked at random; a single entry is used directly.
            if (soundLength > 1)
            {
                int index = UnityEngine.Random.Range(0, soundLength);
                currentSound = item.deadSound[index];
            }
            else
            {
                currentSound = item.deadSound[0];
            }

            AudioManager.Instance.PlayAudio("Sounds/" + currentSound, this.transform.position);
            this.CacheSelf();
        }
    }

    /// <summary>
    /// This is started by its name as a string, so renaming it breaks each StartCoroutine call that
    /// uses that name.
    /// </summary>
    private IEnumerator WaitForAnimation(object obj) {
        // StartCoroutine runs this method up to its first yield right away, so isPlaying is
        // already true when the caller continues.
        isPlaying = true;
        yield return new WaitForSeconds(this.waitTime);
        if (obj != null) {
            this.DeformationAttack(obj);
        }
        this.isPlaying = false;
    }
}
