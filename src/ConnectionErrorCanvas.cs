/*
 * Connection error screen that is only shown or hidden; its doWork finishes at once.
 */
using System.Collections;
using UnityEngine;

public class ConnectionErrorCanvas : basicCanvas
{
	public ConnectionErrorCanvas ()
	{
	}

	public override IEnumerator doWork ()
	{
		yield break;
	}
}
