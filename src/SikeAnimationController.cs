/*
 * Drives two Animation components. The one on this object plays named clips through PlayFenTi, and
 * the one found on the child named IDEL loops the idel clip between PlayIdel and StopIdel.
 * SikePlaneLog uses the length that PlayFenTi returns to time its attacks.
 */
using UnityEngine;

public class SikeAnimationController :MonoBehaviour
{
    public new Animation sikeAnimation;
    public new Animation stateAnimation;

    private void Awake()
    {
        sikeAnimation = gameObject.GetComponent<Animation>();
        stateAnimation = this.transform.FindInChildren<Animation>("IDEL");
    }

    private void OnEnable()
    {

    }

    private string endName;

    /// <summary>
    /// 播放动画片段
    /// </summary>
    /// <param name="name">动画片段名称</param>
    /// <param name="time">混合时间</param>
    /// <returns>动画片段长度</returns>
    public float PlayFenTi(string name, float time)
    {
        float length = 0;
        AnimationClip clip = sikeAnimation.GetClip(name);
        if (clip != null)
        {
            length = clip.length;
        }

        // Guarded because indexing a clip that doesn't exist gives a null state; CrossFade is
        // still called with the name.
        if (clip != null) sikeAnimation[name].speed = 1;
        sikeAnimation.CrossFade(name, time);
        endName = name;
        return length;
    }


    public void PlayIdel()
    {
        // Loop mode keeps the idle clip repeating until StopIdel puts the mode back to Once.
        stateAnimation.wrapMode = WrapMode.Loop;
        stateAnimation.CrossFade("idel", 0.1f);
    }


    public void StopIdel()
    {
        stateAnimation.Stop();
        stateAnimation.wrapMode = WrapMode.Once;
    }

    private void OnDisable()
    {

    }

    public delegate void AnimationEndAction(object obj);
}
