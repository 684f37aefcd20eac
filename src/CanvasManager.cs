/*
 * Switches the UI between screens by enabling and disabling canvases, each a basicCanvas whose
 * showCanvas and offCanvas flip its Canvas component. Start gathers the canvases assigned in the
 * inspector into CanvasList. Every get and show method later looks its canvas up there by exact
 * runtime type, so Start must run before any of them is called. The full-screen show methods first
 * disable the whole list and then enable their screen, and showMainCanvas enables three screens
 * together. The wheel detail panel, the muffler canvas and the suspension canvas are kept mutually
 * exclusive through turnOffRightCanvas, the two private flags and the wheel controller's
 * showWheelDetail.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class CanvasManager : MonoBehaviour
{
	//객체
	public wheelController WheelController;

	/// <summary>
	/// Holds every managed canvas. Lookups take the first entry whose runtime type equals the
	/// requested class exactly, so an instance of a subclass would not be found.
	/// </summary>
	public List<basicCanvas> CanvasList;
	public basicCanvas mainCanvas;
	public basicCanvas movingCanvas;
	public basicCanvas myPageCanvas;
	public basicCanvas saveCanvas;
	public basicCanvas loadingCanvas;
	public basicCanvas debugCanvas;
	public basicCanvas connecionErrorCanvas;
	public basicCanvas partImageCanvas;
	public basicCanvas MufflerControlCanvas;
	public basicCanvas SuspensionCanvas;
	/// <summary>
	/// Tracks whether toggleMufflerCanvas last opened the muffler canvas. turnOffCanvas leaves this
	/// flag and showSuspension unchanged.
	/// </summary>
	private bool showMuffler = false;
	private bool showSuspension = false;

	// Addlist
	void Start() {
		// Appends to whatever the inspector already put in the list. Order matters only because
		// Find returns the first entry of a matching type.
		this.CanvasList.Add(this.mainCanvas);
		this.CanvasList.Add(this.movingCanvas);
		this.CanvasList.Add(this.myPageCanvas);
		this.CanvasList.Add(this.saveCanvas);
		this.CanvasList.Add(this.loadingCanvas);
		this.CanvasList.Add(this.debugCanvas);
		this.CanvasList.Add(this.connecionErrorCanvas);
		this.CanvasList.Add(this.partImageCanvas);
		this.CanvasList.Add(this.MufflerControlCanvas);
		this.CanvasList.Add(this.SuspensionCanvas);
	}

	//canvas transfer

	//togglewheeldetail
	public void wheelDetailToggle() {
		// Closing only hides the wheel detail. Opening first closes the muffler and suspension
		// canvases, so at most one of the three is open at a time.
		if (this.WheelController.showWheelDetail) {
			this.WheelController.WheelDetail2panelOff ();
			this.WheelController.showWheelDetail = false;
		}
		else if (!this.WheelController.showWheelDetail) {
			this.turnOffRightCanvas ();
			this.WheelController.WheelDetail2panelOn ();
			this.WheelController.showWheelDetail = true;
		}
	}

	/// <summary>
	/// Hides all three right-side panels and clears their flags, whichever of them was open.
	/// </summary>
	public void turnOffRightCanvas() {
		this.WheelController.showWheelDetail = false;
		this.WheelController.WheelDetail2panelOff ();
		this.offSuspensionControlCanvas ();
		this.showSuspension = false;
		this.offMufflerControlCanvas ();
		this.showMuffler = false;
	}

	// partCanvas
	public void turnOffCanvas ()
	{
		foreach (basicCanvas b in this.CanvasList) {
			b.offCanvas ();
		}
	}



	public void showPartImageCanvas()
	{
		this.CanvasList.Find (x => x.GetType () == typeof (PartImageCanvas)).showCanvas ();
	}


	public LoadingCanvas getLoadingCanvas ()
	{
		// A missing entry comes back as null here, while the show methods call showCanvas directly
		// on the Find result.
		return (LoadingCanvas)this.CanvasList.Find (x => x.GetType () == typeof (LoadingCanvas));
	}
	public void showLoadingCanvas ()
	{
		this.turnOffCanvas ();
		this.CanvasList.Find (x => x.GetType () == typeof (LoadingCanvas)).showCanvas ();
	}

	public MainCanvas getMainCanvas ()
	{
		return (MainCanvas)this.CanvasList.Find (x => x.GetType () == typeof (MainCanvas));
	}
	public void showMainCanvas ()
	{
		// Unlike the other show methods, this one enables the main, my page and debug canvases
		// together after clearing the list.
		this.turnOffCanvas ();
		this.CanvasList.Find (x => x.GetType () == typeof (MainCanvas)).showCanvas ();
		//myPagecanvas
		this.CanvasList.Find (x => x.GetType () == typeof (MyPageCanvas)).showCanvas ();
		this.CanvasList.Find (x => x.GetType () == typeof (DebugCanvas)).showCanvas ();

	}
	public ConnectionErrorCanvas getConnectionErrorCanvas ()
	{
		return (ConnectionErrorCanvas)this.CanvasList.Find (x => x.GetType () == typeof (ConnectionErrorCanvas));
	}
	public void showConnectionErrorCanvas ()
	{
		this.turnOffCanvas ();
		this.CanvasList.Find (x => x.GetType () == typeof (ConnectionErrorCanvas)).showCanvas ();
	}

	public DebugCanvas getDebugCanvas ()
	{
		return (DebugCanvas)this.CanvasList.Find (x => x.GetType () == typeof (DebugCanvas));
	}
	public void showDebugCanvas ()
	{
		this.turnOffCanvas ();
		this.CanvasList.Find (x => x.GetType () == typeof (DebugCanvas)).showCanvas ();
	}

	public MovingCanvas getMovingCanvas ()
	{

		return (MovingCanvas)this.CanvasList.Find (x => x.GetType () == typeof (MovingCanvas));
	}
	public void showMovingCanvas ()
	{
		this.turnOffCanvas ();
		this.CanvasList.Find (x => x.GetType () == typeof (MovingCanvas)).showCanvas ();
	}



	public MyPageCanvas getMyPageCanvas ()
	{
		return (MyPageCanvas)this.CanvasList.Find (x => x.GetType () == typeof (MyPageCanvas));
	}
	public void showMyPageCanvas ()
	{
		this.turnOffCanvas ();
		this.CanvasList.Find (x => x.GetType () == typeof (MyPageCanvas)).showCanvas ();
	}
		
	public SaveCanvas getSaveCanvas ()
	{
		return (SaveCanvas)this.CanvasList.Find (x => x.GetType () == typeof (SaveCanvas));
	}
	public void showSaveCanvas ()
	{
		this.turnOffCanvas ();
		this.CanvasList.Find (x => x.GetType () == typeof (SaveCanvas)).showCanvas ();
	}

	public void toggleMufflerCanvas() {
		if (this.showMuffler) {
			this.offMufflerControlCanvas ();
			this.showMuffler = false;
		} else if (!this.showMuffler) {
			// Opening goes through turnOffRightCanvas, which also sets showMuffler to false, and
			// only then is the flag set to true.
			this.turnOffRightCanvas ();
			this.showMufflerControlCanvas ();
			this.showMuffler = true;
		}
	}

	public void toggleSuspensionCanvas() {
		if (this.showSuspension) {
			this.offSuspensionControlCanvas ();
			this.showSuspension = false;
		} else if (!this.showSuspension) {
			this.turnOffRightCanvas ();
			this.showSuspensionControlCanvas ();
			this.showSuspension = true;
		}
	}



	public void showSuspensionControlCanvas() {
		this.CanvasList.Find (x => x.GetType () == typeof (SuspensionCanvas)).showCanvas ();
	}

	public void offSuspensionControlCanvas() {
		this.CanvasList.Find (x => x.GetType () == typeof (SuspensionCanvas)).offCanvas ();
	}

	public void showMufflerControlCanvas() {
		this.CanvasList.Find (x => x.GetType () == typeof (MufflerControlCanvas)).showCanvas ();
	}
	public void offMufflerControlCanvas() {
		this.CanvasList.Find (x => x.GetType () == typeof (MufflerControlCanvas)).offCanvas ();
	}
}
