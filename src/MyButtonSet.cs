using UnityEngine;

/// <summary>
/// Marks a button: buttonIndex tells which of a screen's buttons it is, and moveType 2 lets a
/// swipe that starts on it turn the page.
/// </summary>
public class MyButtonSet : MonoBehaviour
{
	public int buttonIndex;
	public int moveType;
}
