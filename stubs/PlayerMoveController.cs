// Stands in for the touch joystick asset's PlayerMoveController with the project's setTransform, written from its callers.
using UnityEngine;

public class PlayerMoveController : MonoBehaviour {
    public SimpleTouchController leftController;
    public float speedMovements = 5f;
    public float speedContinuousLook = 100f;
    Transform target;

    public void setTransform() {
        GameObject car = GameObject.FindGameObjectWithTag("Car");
        target = car == null ? null : car.transform;
    }

    void Update() {
        if (target == null) return;
        Vector2 touch = leftController.GetTouchPosition;
        target.position += new Vector3(0, 0, touch.y) * speedMovements * Time.deltaTime;
        target.Rotate(Vector3.up * touch.x * speedContinuousLook * Time.deltaTime);
    }
}
