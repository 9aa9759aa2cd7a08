/*
 * Each frame keeps a shadow projector on the target position, pointing against the orientation
 * transform's up axis, and shows it only while the skinned mesh found under that transform at
 * start is enabled.
 */
using UnityEngine;

public class ShadowProjectorOrientation : MonoBehaviour {
	public Transform orientationTran;
	public Transform positionTran;
	public Projector projector;
	private SkinnedMeshRenderer skinMeshRender;
	// Use this for initialization
	void Start () {
		this.skinMeshRender=orientationTran.GetComponentInChildren<SkinnedMeshRenderer>();
	}
	
	// Update is called once per frame
	
	public void Update () {
		this.transform.rotation=Quaternion.LookRotation(-(orientationTran.transform.up));
		this.transform.position=positionTran.position;
		if(null != skinMeshRender) {
			projector.enabled=skinMeshRender.enabled;
		}
	}
}
