/*
 * Each frame, writes the touch position of two SimpleTouchController instances into two text
 * labels, one per side, as x and y lines.
 */
using UnityEngine;
using UnityEngine.UI;

public class InfoTouches : MonoBehaviour {
    public Text leftText;
    public Text rightText;

    public SimpleTouchController leftController;
    public SimpleTouchController rightController;

    void Update(){
        leftText.text = "Left Touch:\nx: " + leftController.GetTouchPosition.x + "\ny: " + leftController.GetTouchPosition.y;
        rightText.text = "Right Touch:\nx: " + rightController.GetTouchPosition.x + "\ny: " + rightController.GetTouchPosition.y;
    }
}
