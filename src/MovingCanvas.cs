/*
 * Canvas whose rotate handler calls toogle on the assigned wheel_rotation; doWork does nothing.
 */
using System.Collections;
using UnityEngine;

public class MovingCanvas : basicCanvas
{
	public wheel_rotation WheelRotationController;

	public MovingCanvas ()
	{
			
	}

	public override IEnumerator doWork ()
	{
		yield break;
	}

	public void rotate() {
		Debug.Log ("go");
		this.WheelRotationController.toogle ();

	}
}
