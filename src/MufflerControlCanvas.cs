/*
 * Muffler control canvas with no startup work; CanvasManager shows and hides it.
 */
using System.Collections;
using UnityEngine;

public class MufflerControlCanvas : basicCanvas
{
	public MufflerControlCanvas ()
	{

	}

	public override IEnumerator doWork ()
	{
		yield break;
	}
}
