/*
 * Debug screen canvas whose doWork returns immediately, so it only toggles visibility.
 */
using System.Collections;
using UnityEngine;

public class DebugCanvas : basicCanvas
{
	public DebugCanvas ()
	{
	}

	public override IEnumerator doWork ()
	{
		yield break;
	}
}
