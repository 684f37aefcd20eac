/*
 * Sets up the main screen layout when its doWork coroutine runs, and lets the user collapse the
 * bottom panel. doWork sizes the category grid to its child count and marks the panel state as
 * normal. It then calls scene.levelUp, on the same scene whose level gates basicScript.Go.
 * bottomPanelToggle switches between the two state codes, hiding or showing hideElements and
 * moving the bottom panel.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class MainCanvas: basicCanvas
{
	public ColorPickerTester ColorPickerTest;
	public Transform ColorRightPanel;
	public Transform partCategoryPanel;
	public ScrollRect partScrollRect;
	public Transform gridLayout;
	public Transform panel;
	public Transform wishlistLayout;

	[Space(10)]
	[Header("숨기기")]
	public RectTransform bottomPanelRectTransform;
	public GameObject[] hideElements;

	public int bottomPanelState;
	/// <summary>
	/// The two values serve only as distinct state tags. If bottomPanelState holds any other value,
	/// bottomPanelToggle does nothing.
	/// </summary>
	private const int BOTTOM_PANEL_STATE_NORMAL = 5000;
	private const int BOTTOM_PANEL_STATE_DOWN = 6000;

	public MainCanvas ()
	{
		
	}

	public void bottomPanelToggle() {
		Debug.Log ("asd");
		//hidebottomPanel
		if (this.bottomPanelState == BOTTOM_PANEL_STATE_NORMAL) {
			foreach (GameObject g in this.hideElements) {
				g.SetActive (false);
			}
			this.bottomPanelRectTransform.anchoredPosition = new Vector2 (0, -48);
			this.bottomPanelState = BOTTOM_PANEL_STATE_DOWN;
		} else if (this.bottomPanelState == BOTTOM_PANEL_STATE_DOWN) {
			foreach (GameObject g in this.hideElements) {
				g.SetActive (true);
			}
			this.bottomPanelRectTransform.anchoredPosition = new Vector2 (0, 69.42004f);
			this.bottomPanelState = BOTTOM_PANEL_STATE_NORMAL;
		}


	}


	public override IEnumerator doWork ()
	{
		this.bottomPanelState = BOTTOM_PANEL_STATE_NORMAL;
		//Get partCategory's List
		this.partScrollRect = this.partCategoryPanel.GetComponent<ScrollRect>();
		//resize gridLayout
		//정렬
		RectTransform recttransform = this.gridLayout.GetComponent<RectTransform>();
		recttransform.sizeDelta = new Vector2 (this.gridLayout.childCount * 160	, 40.84f);
		// Width is 160 per child, and x uses integer division. With 3 children the width is 480
		// and x is (480 - 10) / 2 + 10 = 245.
		recttransform.anchoredPosition = new Vector2 ((this.gridLayout.childCount * 160 - 10) / 2 + 10,0);
		//mainpanel Category padding
		this.gridLayout.GetComponent<GridLayoutGroup> ().padding.top = 12;
		scene.levelUp ();
        yield break;

	}

}
