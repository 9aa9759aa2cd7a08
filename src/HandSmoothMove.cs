/*
 * Slides a transform horizontally by dragging. Each frame it decides whether a drag is active,
 * turns the pointer's horizontal movement into a clamped target X, and eases realX toward that
 * target. A drag starts only when the press begins over root_transform's hierarchy or over
 * nothing. It ends on release. Touch input is used outside the Windows and macOS editors, and the
 * mouse is used inside them.
 */
using UnityEngine;

/// <summary>
/// 页面平滑位移脚本。用于页面左右滑动的效果
/// </summary>
public class HandSmoothMove:MonoBehaviour
{
	//用于控制滑动范围
	public Transform target;
	public Transform root_transform;
	public float minX;
	public float maxX=200;
	public float speedX=1;
	public float smoothX=1;
	public float targetX;
	public float realX;
	
	private bool edit=false;
	
	//the cache value
	private float currentVelocity=0;
	private bool isDrag=false;
	/// <summary>
	/// Screen.dpi is 0 when the device does not report it, and then PhysicalDelta leaves pixel
	/// deltas unscaled.
	/// </summary>
	private float dpi = Screen.dpi;
	// Use this for initialization
	void Start () 
	{
		if(null==root_transform)
		{
			root_transform=this.transform;
		}
	}

	private bool hitTest()
	{
		GameObject hovered = UICamera.hoveredObject;
		if (null!=hovered){
			return (hovered.transform.IsChildOf(root_transform));
		}
		else
		{
			// When UICamera reports nothing hovered, it counts as a hit, so a drag can begin over
			// empty space.
			return true;
		}
	}

	//the update function update the transform's position
	public void Update()
	{
		if(Application.platform != RuntimePlatform.WindowsEditor && Application.platform!=RuntimePlatform.OSXEditor)
		{
			//判断拖动状态
			if (Input.touchCount>0){
				Touch firstTouch=Input.GetTouch(0);
				if(firstTouch.phase==TouchPhase.Began)
				{
					isDrag = hitTest();
				}
				if (firstTouch.phase==TouchPhase.Ended || firstTouch.phase==TouchPhase.Canceled){
					isDrag = false;
				}
			}else{
				isDrag = false;
			}
		}
		else
		{
			//判断拖动状态
			if (Input.GetMouseButtonDown(0)){
				isDrag = hitTest();
			}
			if ( !Input.GetMouseButton(0)){
				isDrag = false;
			}
		}
		//target 为空则赋值
		if(null==target)
			target=this.transform;

		float deltaX=0;
		if(isDrag)
		{
			if(Application.platform == RuntimePlatform.Android || Application.platform==RuntimePlatform.IPhonePlayer)
			{
				if(Input.touchCount>0)
				{
                    deltaX = Input.GetTouch(0).deltaPosition.x;
				}
			}
			else
			{
				if( Input.GetMouseButton(0) )
				{
					// The mouse axis is doubled to give a larger movement per frame.
					deltaX = Input.GetAxis("Mouse X") * 2;
				}
			}
		}
        //算出目的点!
        targetX += PhysicalDelta(deltaX) * speedX;
        // The target stays within minX to maxX. realX then covers Time.deltaTime*3 of the
        // remaining gap each frame, so the motion slows as it nears the target.
        targetX = Mathf.Clamp(targetX, minX, maxX);
        //逐步逼近目的地!
        realX = Mathf.Lerp(realX, targetX, Time.deltaTime*3);
        
        //设置最后的目的地!
        Vector3 pos = target.localPosition;

        pos.x = realX;
        target.localPosition = pos;

	}
	public float PhysicalDelta(float pixelDelta)
	{
		// Example: a 10 pixel drag stays 10 at a dpi of 356.2243 and becomes about 20 at half that
		// dpi.
		if (dpi > 0) pixelDelta = pixelDelta * 356.2243f / dpi;
		return pixelDelta;
	}
}
