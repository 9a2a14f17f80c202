/*
 * Finds the child AnimationController at start. Through Invoke, two seconds later, it cross-fades
 * that controller into the ZhangKai clip over 0.3 seconds.
 */
using UnityEngine;

public class AniamtionTest : MonoBehaviour
{
    public AnimationController anima;
    public bool isStart = false;

    void Start ()
    {
        anima = GetComponentInChildren<AnimationController>();
        Invoke("Change", 2);

	}

    private void Change()
    {
        anima.PlayFenTi("ZhangKai", 0.3f);
    }

    private void Update()
    {
        if (isStart)
        {
            isStart = false;
        }
    }
}
