/*
 * A basicCanvas with no startup work; doWork ends immediately.
 */
using System.Collections;
using UnityEngine;

public class ColorPickerCanvas: basicCanvas
{
	public ColorPickerCanvas ()
	{
		
	}

	public override IEnumerator doWork ()
	{
		yield break;
	}
}
