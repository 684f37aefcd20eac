/// <summary>
/// Mouse or touch inputs and movement modes a camera controller can use.
/// </summary>
public enum CameraMouseInputType
{
    LeftMouse,
    RightMouse,
    LeftAndRight,
    MouseScroll,
    MobileTouch,
    All
}

public enum CameraMovementType
{
    Normal,
    Dynamic,
    Towars
}
