/*
 * Applies a scroll bar value a few frames late through a temporary component that removes itself
 * once it has applied the value.
 */
using UnityEngine;

public class UIScrollBarDelaySetting : MonoBehaviour {
	private UIScrollBar scrollBar;
	private float scrollBarValue;
	private float delayframe;
	private int frame;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if(this.frame>=this.delayframe) {
			NGUIFix26To35.SetUIScrollBarValue(this.scrollBar, this.scrollBarValue);
			GameObject.Destroy(this);
		}
		this.frame++;
	}
	
	public static void SetValue(UIScrollBar scrollBar, float scrollBarValue, int delayframe = 0) {
		// The count is raised by one. With delayframe 0, the first Update sees 0 below 1, and the
		// second sees 1 and applies the value.
		delayframe++;
		UIScrollBarDelaySetting go= scrollBar.gameObject.AddComponent<UIScrollBarDelaySetting>();
		go.scrollBarValue=scrollBarValue;
		go.scrollBar=scrollBar;
		go.delayframe=delayframe;
	}
}
