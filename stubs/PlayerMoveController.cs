// Stands in for the touch joystick asset's PlayerMoveController with the project's setTransform, written from its callers.
using UnityEngine;

public class PlayerMoveController : MonoBehaviour {
    public SimpleTouchController leftController;
    public SimpleTouchController rightController;
    public float speedMovements = 5f;
    public float speedContinuousLook = 100f;
    Transform target;

    public void setTransform() {
        GameObject car = GameObject.FindGameObjectWithTag("Car");
        target = car == null ? null : car.transform;
    }

    void Update() {
        if (target == null) return;
        if (leftController != null) {
            Vector2 move = leftController.GetTouchPosition;
            target.position += new Vector3(move.x, 0, move.y) * speedMovements * Time.deltaTime;
        }
        if (rightController != null) {
            target.Rotate(Vector3.up * rightController.GetTouchPosition.x * speedContinuousLook * Time.deltaTime);
        }
    }
}
