using UnityEngine;

/// <summary>
/// 循环地图摄像机移动
/// </summary>
public class MapLoopCameraMove : MonoBehaviour {

	//摄像机移动方向
	public Vector3 dir;
	//速度
	public float speed;
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Translate moves in local space, and speed is in units per second.
		this.transform.Translate(dir*speed*Time.deltaTime);
	}
}
