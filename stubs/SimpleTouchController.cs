// Stands in for the third-party touch joystick SimpleTouchController, written from its callers (InfoTouches, PlayerMoveController).
using System;
using UnityEngine;

public class SimpleTouchController : MonoBehaviour {
    Vector2 touchPosition;

    public Vector2 GetTouchPosition => touchPosition;

    public void OnTouch(Vector2 position) {
        touchPosition = new Vector2(Math.Clamp(position.x, -1f, 1f), Math.Clamp(position.y, -1f, 1f));
    }

    public void OnRelease() {
        touchPosition = new Vector2(0, 0);
    }
}
