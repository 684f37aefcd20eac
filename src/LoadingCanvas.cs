/*
 * Loading screen canvas. setTextLoading replaces the text of the assigned label, and doWork does
 * nothing.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class LoadingCanvas : basicCanvas
{
	
	public Text textLoading;

	public LoadingCanvas ()
	{
	}

	public void setTextLoading(string txt) {
		this.textLoading.text = txt;
	}

	public override IEnumerator doWork ()
	{
		yield break;
	}
}
