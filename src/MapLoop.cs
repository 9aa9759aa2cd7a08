/*
 * Keeps two map tiles next to each other under a moving camera, so the background repeats.
 */
using UnityEngine;

/// <summary>
/// 地图位置循环
/// </summary>
public class MapLoop : MonoBehaviour {

	//地图位置信息
	public Transform cam;
	public Transform leftMap;
	public Transform rightMap;
	public float mapWidth;
	// Use this for initialization
	void Start () {
		if(null==cam)
		{
			cam=this.transform;
			mapWidth=-46.8f;
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(null==leftMap || null==rightMap || null==cam)
		{
			return;
		}
		
		Vector3 pos=this.cam.transform.position;
		// The cast truncates toward zero. Example: mapWidth -46.8 and x -100 give widthTimes 2, so
		// the tiles sit at -93.6 and -140.4, and the tiles swap sides when widthTimes is odd.
		int widthTimes=(int)(pos.x/mapWidth);
		
		float leftPosX= widthTimes * mapWidth;
		Transform leftTransform=null;
		Transform rightTransform=null;
		
		if((widthTimes) % 2 ==0)
		{
			leftTransform=leftMap;
			rightTransform=rightMap;
		}
		else
		{
			leftTransform=rightMap;
			rightTransform=leftMap;
		}
		
		Vector3 lPos=leftTransform.position;
		lPos.x=leftPosX;
		leftTransform.position=lPos;
		
		lPos=rightTransform.position;
		lPos.x=leftPosX+mapWidth;
		rightTransform.position=lPos;
	}
}
