/*
 * Wraps the first Animation found in the children. PlayFenTi cross-fades a clip forward and
 * remembers its name, and Init replays that remembered clip at speed -1 so it runs backwards.
 */
using UnityEngine;

public class AnimationController : MonoBehaviour
{
    public new Animation animation;

    private void Awake()
    {
        animation = gameObject.GetComponentInChildren<Animation>();
    }

    private void OnEnable()
    {

    }

    private string  endName;

    public void Init()
    {
        if (endName == string.Empty || animation == null || animation[endName] == null)
        {
            return;
        }
        AnimationState state = animation[endName];
        animation.Play(state.name);
        // A negative speed plays the recorded clip in reverse from its current time.
        state.speed = -1;
    }

    public float PlayFenTi(string name,float time)
    {
        float length = 0;
        AnimationClip clip = animation.GetClip(name);
        if (clip != null)
        {
            length = clip.length;
        }
     
        // Resets the speed to 1 in case Init left this state running backwards.
        animation[name].speed = 1;
        animation.CrossFade(name, time);
        endName = name;
        return length;
    }

    private void OnDisable()
    {

    }

    public delegate void AnimationEndAction(object obj);
}
