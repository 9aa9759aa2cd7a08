/*
 * Scales this object once at start so a UI laid out for the initWidth by initHeight reference fits
 * other screen shapes. Screens at least as wide as the reference keep scale 1, and narrower ones
 * shrink by their aspect ratio.
 */
using UnityEngine;

public class NGUIScale : MonoBehaviour {
	public float initWidth = 800;
	public float initHeight = 480;
	
	float initAspect;
	// Use this for initialization
	void Start () {
		initAspect = initWidth / initHeight;
		
		UpdateScaleSet();
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	void UpdateScaleSet() {
		Rect rect = new Rect(0, 0, Screen.width, Screen.height);
		float aspect = rect.width / rect.height;
		
		float scale = Screen.height / initHeight;
		rect.width /= scale;
		rect.height /= scale;
		
		Vector3 uiScale = Vector3.one;
		// With an 800 by 480 reference, a 1024 by 768 screen gives a scale of 1.6 and a width of
		// 640, so the result is 0.8; a 1920 by 1080 screen gives 1.
		if (aspect < initAspect) {
			uiScale.x = rect.width / initWidth;
		}
		else {
			uiScale.x = rect.height / initHeight;
		}
		
		uiScale.y = uiScale.x;
		uiScale.z = uiScale.x;
		
		transform.localScale = uiScale;
	}
	
}
