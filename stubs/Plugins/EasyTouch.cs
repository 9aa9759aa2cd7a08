// Stand-in for the EasyTouch plug-in: the static pinch events MouseOrbitEx subscribes to, and the
// Gesture they carry. There is no touch screen here, so no pinch is ever raised.
public class EasyTouch
{
    public delegate void PinchInHandler(Gesture gesture);
    public delegate void PinchOutHandler(Gesture gesture);

    public static event PinchInHandler On_PinchIn;
    public static event PinchOutHandler On_PinchOut;
}

/// <summary>A touch gesture: how much the two fingers moved apart or together.</summary>
public class Gesture
{
    public float deltaPinch;
}
