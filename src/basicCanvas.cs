/*
 * Shows or hides a screen by enabling its Canvas component, leaving the GameObject active.
 */
using UnityEngine;

public abstract class basicCanvas : basicScript
{
	public Canvas mainCanvas;

	public void showCanvas() {
		this.mainCanvas.enabled = true;
	}

	public void offCanvas() {
		this.mainCanvas.enabled = false;
	}
}
