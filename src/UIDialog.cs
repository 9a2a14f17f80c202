/*
 * Types caption text from GlobalConfig._CaptionData into the child Text one character at a time,
 * then chains on to the next caption ID. When typing ends, the coroutine invokes action, which by
 * default shows ID + 1, so captions play in sequence until an ID has no entry. Disabling stops the
 * typing and clears the text. Re-enabling mid-sequence continues with the ID after the interrupted
 * one.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;

public class UIDialog : MonoBehaviour
{
	string content;

	Text dialogText;

	public Action action;

	float time;

	/// <summary>
	/// False while a caption sequence is in progress; set to true when an ID lookup finds no entry.
	/// </summary>
	private bool isFinsh = true;
	
	private int contentId = 0;
	int textCount = 0;

	private float primaryTime = 0;
	private float delayTime = 0;

	private bool isPlaying = false;

	private void Awake()
	{
		dialogText = transform.GetComponentInChildren<Text>();


		action = delegate()
		{
			isPlaying = true;
			
			contentId++;
			ShowDialog(contentId);
		};
	}






	private void OnEnable()
	{
		if (!isFinsh)
		{		
			contentId++;
			CaptionItem captionItem = GlobalConfig._CaptionData.GetItemByID(contentId);
			if (captionItem != null) {
				ShowDialog(contentId);
			}else {
				isFinsh = true;
			}
		}
	}

	private void OnDisable()
	{
		Reset();
	}

	// Use this for initialization
	void Start ()
	{
		
	}

    // Update is called once per frame
    void Update ()
	{
		
	}

	IEnumerator ShowDialog()
	{
		textCount = 0;
		dialogText.text = string.Empty;
	
		delayTime = 0.1f;
		primaryTime = Time.realtimeSinceStartup;
		isPlaying = true;
		// Adds one character per 0.1 s of real time, unaffected by Time.timeScale, so a
		// 20-character caption takes about 2 s.
		while (textCount < content.Length)
		{
			if (!isPlaying) {
				break;
			}
			if (Time.realtimeSinceStartup - primaryTime >= delayTime)
			{
				dialogText.text += content[textCount];
				textCount++;
				primaryTime = Time.realtimeSinceStartup;
			}
			yield return 0;
		}
        
		dialogText.text = content;
		StopCoroutine("ShowDialog");

		if (action != null)
		{
			action.Invoke();
		}
	}

	public void ShowDialog(int id)
	{
		isFinsh = false;
		contentId = id;
		CaptionItem captionItem = GlobalConfig._CaptionData.GetItemByID(id);
	
		if (captionItem == null) {
			dialogText.text = string.Empty;
			isFinsh = true;
			return;
		}
		content = captionItem.content;
	
		StartCoroutine(ShowDialog());
	
	}

	public void Reset()
	{
		if (dialogText == null) {
			return;
		}
		StopAllCoroutines();
		dialogText.text = string.Empty;
	}


}
