/// <summary>
/// How MouseOrbitEx keeps the camera clear of scenery: None pulls the camera in front of what it
/// hits, TopDown fades what stands between the camera and its target.
/// </summary>
public enum CameraCollisionStyle
{
	None,
	TopDown
}
