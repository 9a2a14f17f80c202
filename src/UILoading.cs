/*
 * Drives the loading panel. It starts an asynchronous load of sceneName with activation held back,
 * then moves the slider forward at random for TargetTimes seconds. After that it fills the bar,
 * shows a WaitTime countdown and enables the skip button. A click during the countdown, or the
 * countdown reaching zero, calls OnclickSkipBtn. That method releases the scene, plays a screen
 * effect and destroys the panel.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using DG.Tweening;
public class UILoading : Menu {
    Slider slider;
    float elapsedTime;
    public string sceneName;
    Text WaitText;
    Button skipButton;
    public float TargetTimes = 5.0f;
    public float WaitTime = 10.0f;
    AsyncOperation async;
    int nowprocess =0;
    bool isSkip;
    bool isTime;
    // Use this for initialization
    void Start () {
        // Only an empty name stops setup. The Slider, Waittime and Image children are found by
        // name, so each must exist under this panel.
        if (sceneName!=string.Empty) {
            slider = this.transform.FindChild("Slider").GetComponent<Slider>();
            slider.value = 0;
            WaitText = this.transform.FindChild("Waittime").GetComponent<Text>();
            WaitText.gameObject.SetActive (false);
            skipButton = this.transform.FindChild("Image").GetComponent<Button>();
            skipButton.enabled = false;
            StartCoroutine(this.loadScene());
        }else {
            Debug.LogError("sceneName is null");
        }
    }
    IEnumerator loadScene(){
        async = Application.LoadLevelAsync(sceneName);
        // Hold activation so the new scene waits for the tap or the end of the countdown; until
        // OnclickSkipBtn allows it, the operation never completes.
        async.allowSceneActivation = false;
        // Yielding on the operation keeps this coroutine suspended until activation is allowed.
        yield return async;
    }
    public void OnclickSkipBtn() {
        // The isSkip guard makes the release run at most once, even when the countdown and a click
        // both fire it in the same frame.
        if (isSkip) {
            return;
        }
        async.allowSceneActivation = true;
        // Outside the main-menu route, the effect gets GlobalVariable.CreatGameManager as its
        // callback and two further global steps run. On the main route the effect gets no
        // callback.
        if (!GlobalVariable.isGoMain)
        {
            GlobalVariable.PlayScreenEffect(1, false, GlobalVariable.CreatGameManager);                        
            GlobalVariable.selfGob.SetActive(true);            
            GlobalVariable.LoadNextLogic();

        }
        else {
            GlobalVariable.PlayScreenEffect(1, false, null);
        }
        Destroy(gameObject);
        // Destroy takes effect only after the current frame, so setting isSkip afterwards still
        // blocks the rest of this frame's Update and every later call.
        isSkip = true;
    }
    // Update is called once per frame
	void Update () {
        if (isSkip) {
            return;
        }
        elapsedTime += Time.deltaTime;
        if (async == null) {
            return;
        }
        if (elapsedTime >= TargetTimes) {
            isTime = true;
            slider.value = 1;
            WaitText.gameObject.SetActive(true);
            skipButton.enabled = true;
            // The countdown text truncates to whole seconds, so a WaitTime of 9.7 shows "9S".
            WaitText.text = (int)WaitTime + "S";
            WaitTime -= Time.deltaTime;
            if (WaitTime <= 0) {
                OnclickSkipBtn();
            }
       }else {
            // Range(1,20) gives 1 to 19, and only 7 and 14 pass the modulo test. With rd = 7 and a
            // delta of 0.02 s, the bar gains 7 × 0.02 × 0.1 = 0.014.
            int rd = UnityEngine.Random.Range(1,20);
            if (rd % 7 == 0)
            {
                slider.value += rd * Time.deltaTime*0.1f;
            }
        }
        // Holding the button counts only once the countdown phase has set isTime.
        if (Input.GetMouseButton(0)) {
            if (isTime) {
                OnclickSkipBtn();
            }
        }
    }
}
