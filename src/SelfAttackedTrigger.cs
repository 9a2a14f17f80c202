/*
 * Starts a scene change when the player's body enters a Delivery trigger. The target scene loads
 * in the background with activation held. After 5 seconds, StartLoading waits for the load to
 * reach 0.9 and stores the delivery point and rotation in GlobalVariable. It then switches the
 * state to Fight, and only after that lets the scene activate.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using DG.Tweening;

/// <summary>
/// 机身damage触发器
/// </summary>
public class SelfAttackedTrigger : MonoBehaviour
{
    Delivery delivery;
    AsyncOperation async;
    float elapsedTime;
    float TargetTimes;
    bool isTime = false;
    string sceneName;

    public void OnTriggerEnter(Collider other)
    {

        delivery = other.GetComponent<Delivery>();

        if (delivery != null)
        {
            DemoPlayerController.instance.HideTutorials();
            GlobalVariable.PlayPassEffectAndSound();
            GlobalVariable.isPlayPassEffect = true;

            sceneName = delivery.DeliverySceneName;
            async = Application.LoadLevelAsync(sceneName);
            async.allowSceneActivation = false;
            elapsedTime = 0;
            TargetTimes = 5;
            isTime = true;

        }

    }


    void Update()
    {
        if (isTime)
        {
            elapsedTime += Time.deltaTime;

            if (elapsedTime >= TargetTimes)
            {
                StartCoroutine("StartLoading");
                isTime = false;
            }
        }
    }

    private IEnumerator StartLoading()
    {

        // While allowSceneActivation is false, progress stops at 0.9, so this loop waits for
        // loading to finish rather than for activation.
        while (async.progress < 0.9f)
        {
            yield return new WaitForEndOfFrame();

        }

        yield return new WaitForEndOfFrame();


        //改变场景后，机器航向的值
        GlobalVariable.deliveryPoint = delivery.DeliveryPoint;
        GlobalVariable.deliveryQua = delivery.qua;

        StateManager.StateTransition(GameStage.Fight);
        async.allowSceneActivation = true;


    }


}
