/*
 * Scrolls a panel's content by mouse drag while a child collider object stays put in view. Update
 * keeps that collider and the scroll range in step with a child FGrid and runs horizontal
 * coasting. FixedUpdate turns a press that hits the collider into drag steps. On release it either
 * snaps the content back inside its range or starts coasting. Moves go through checkPosition, and
 * eventObject is moved by the opposite amount so it holds still relative to the parent.
 */
using UnityEngine;
using Assets.valdaren.framework.ui;

[RequireComponent(typeof(UIPanel))]
public class FDragableContainer : MonoBehaviour
{
	private bool pressed;
	/// <summary>
	/// HDraged and VDraged are set once an axis first passes its threshold; from then on, each
	/// frame's delta is applied directly.
	/// </summary>
	private bool HDraged;
	private bool VDraged;
	/// <summary>
	/// Mouse position at the press, used for the drag threshold and the first drag step.
	/// </summary>
	private Vector3 pressedPosition;
	private Vector3 lastPosition;
	// Half-excess the layout has already added to the position, per axis.
	private Vector2 laidOut;


	public GameObject eventObject;
	public int colliderlayer = 9;
	public bool HorizontalDragable;
	public bool VerticalDragable;

	public float minDragX = 20f;
	public float minDragY = 20f;
	/// <summary>
	/// Visible area size, also used as the eventbox collider size. The scroll limit per axis is
	/// half of maxRange minus clipRange: content 1000 wide in a 600 clip can move x between -200
	/// and 200.
	/// </summary>
	public Vector2 clipRange;
	public Vector2 maxRange;
	public Vector2 softness = Vector2.one;

	public int clipcount;
	public bool isdel;
	public bool isbox;

	public bool isrun;
	public bool isoff;
	/// <summary>
	/// Coasting speed, taken from the last horizontal drag delta truncated to int. It steps one
	/// toward zero each Update while isrun is set.
	/// </summary>
	public int tempx;

	/// <summary>
	/// One-shot flag: the next checkPosition snaps to the +x/-y limits after applying the drag.
	/// </summary>
	public bool isreset;
	public bool ismercbag;

	public float offx;
	void Update()
	{

		// init runs every frame, so the collider and maxRange follow the grid without explicit
		// calls.
		init ();


		if (isrun) {
		     
			Vector3 tv = this.transform.localPosition;
			// Each frame moves by 30*deltaTime*tempx. For example, tempx 7 gives factors 7, 6 … 1,
			// so coasting moves for seven frames.
			tv.x+=30*Time.deltaTime*tempx;
			this.transform.localPosition=new Vector3(tv.x,tv.y,0);

			Vector3 tv1 = eventObject.transform.localPosition;
			tv1.x-=30*Time.deltaTime*tempx;
			eventObject.transform.localPosition=new Vector3(tv1.x,tv1.y,0);

			if(tempx<0){
				tempx++;
			}else if(tempx>0){
				tempx--;
			}else if(tempx<=0){
				isrun=false;
			}
			
			
			// Passing a horizontal limit stops coasting and starts 0.5-second tweens of the
			// content and eventObject back to the limit.
			if (gameObject.transform.localPosition.x >= (maxRange.x - clipRange.x) / 2 ) {
			

				isrun=false;
				tempx=0;
				TweenPosition.Begin (gameObject, 0.5f, new Vector3 ((maxRange.x - clipRange.x) / 2 , this.transform.localPosition.y, 0f));
				TweenPosition.Begin (eventObject, 0.5f, new Vector3 (-((maxRange.x - clipRange.x) / 2 ), eventObject.transform.localPosition.y, 0));
			} else if (gameObject.transform.localPosition.x <= -(maxRange.x - clipRange.x) / 2 ) {
				isrun=false;
				tempx=0;
				TweenPosition.Begin (gameObject, 0.5f, new Vector3 (-((maxRange.x - clipRange.x) / 2 ), this.transform.localPosition.y, 0f));
				TweenPosition.Begin (eventObject, 0.5f, new Vector3 ((maxRange.x - clipRange.x) / 2 , eventObject.transform.localPosition.y, 0));
			}
		}

		// One-shot flag that stops coasting and puts the event object back at the origin.
		if (isdel) {
			isdel = false;
			tempx=0;
			eventObject.transform.localPosition=new Vector3(0,0,0);




		}



	}
	public void init(){

		// Created once as a child on colliderlayer with a BoxCollider of clipRange size.
		// FixedUpdate's raycast must hit this collider to start a drag.
		if (eventObject == null) {

			eventObject = new GameObject ("eventbox");
			eventObject.transform.parent = gameObject.transform;
			eventObject.layer=gameObject.layer;
			eventObject.transform.localPosition = Vector3.zero;
			eventObject.transform.localScale=Vector3.one;
			BoxCollider box=eventObject.AddComponent<BoxCollider>();
			box.size=new Vector3(clipRange.x,clipRange.y);
			eventObject.layer=colliderlayer;

		}
		// isbox switches the collider off, so presses no longer start drags.
		if (!isbox) {
			eventObject.GetComponent<BoxCollider>().enabled=true;

		}else{
			
			eventObject.GetComponent<BoxCollider>().enabled=false;
		}
			FGrid g = gameObject.GetComponentInChildren<FGrid>();
			if(g!=null){
			Vector2 temp=new Vector2(g.TotalW,g.TotalH);
				// Only a change in grid size calls applyRange, so content shifts once per resize.
				if(maxRange!=temp){
						applyRange(temp);
			}
		}
	}

	/// <summary>
	/// Same grid sync as init, for callers outside the frame loop.
	/// </summary>
	public void refreshPosition(){
		FGrid g = gameObject.GetComponentInChildren<FGrid>();
		if(g!=null){
			Vector2 temp=new Vector2(g.TotalW,g.TotalH);
			if(maxRange!=temp){
				applyRange(temp);
			}
		}
	}

	// Moves by the change of the half-excess only; an axis smaller than the clip cannot move
	// (checkPosition), so its laid-out offset stays.
	private void applyRange(Vector2 temp){
		maxRange=temp;
		// Half-excess, clamped to 0 when content fits. Example: with a 600 clip, grid width going
		// from 800 to 1000 moves x by 200 - 100 = 100. checkPosition also sets tempx from this
		// shift.
		float rx = maxRange.x > clipRange.x ? (maxRange.x - clipRange.x) / 2 : 0f;
		float ry = maxRange.y > clipRange.y ? (maxRange.y - clipRange.y) / 2 : 0f;
		checkPosition(new Vector3(rx - laidOut.x, -(ry - laidOut.y), 0));
		if (maxRange.x >= clipRange.x) laidOut.x = rx;
		if (maxRange.y >= clipRange.y) laidOut.y = ry;
	}
	void FixedUpdate()
	{
		if(Input.GetMouseButton(0))
		{
			if(!pressed)
			{
			 
				Ray rayt= SpartacusMain.instance.camera2D.ScreenPointToRay(
						Input.mousePosition);

				RaycastHit hitt ;
				// A press starts only if there is no TweenPosition, or the tween is disabled and
				// tempx is 0. The raycast sees only colliderlayer within 500 units.
				if(!gameObject.GetComponent<TweenPosition>())
				if (Physics.Raycast(rayt, out hitt, 500, (1 << colliderlayer))) 
				{
					pressedPosition = Input.mousePosition;
					pressed = true;
				}

				if (gameObject.GetComponent<TweenPosition>()) {
					if ((!gameObject.GetComponent<TweenPosition> ().enabled) && tempx==0) {
						if (Physics.Raycast (rayt, out hitt, 500, (1 << colliderlayer))) {
							pressedPosition = Input.mousePosition;
							pressed = true;
						}
					}
				}
		
			}else{
					if(HorizontalDragable)
						{
							if (Input.mousePosition.x != lastPosition.x) 
							{
							
							if (!HDraged) 
								{
								// Nothing moves until minDragX is passed. The first step then
								// applies the whole distance from the press point, so no movement
								// is lost.
								if (Mathf.Abs(Input.mousePosition.x-pressedPosition.x) >= minDragX) 
									{
								OnDrag(new Vector3(Input.mousePosition.x -pressedPosition.x, 0, 0));
								HDraged = true;
									}
						}
						else
							OnDrag(new Vector3(Input.mousePosition.x - lastPosition.x, 0, 0));
						}
						}
					if(VerticalDragable)
						{
							if (Input.mousePosition.y != lastPosition.y) 
							{
							if (!VDraged) 
								{
							if (Mathf.Abs(Input.mousePosition.y-pressedPosition.y) >= minDragY) 
									{
								OnDrag(new Vector3(0,Input.mousePosition.y -pressedPosition.y, 0));
								VDraged = true;
									}
						}
						else
						OnDrag(new Vector3(0, Input.mousePosition.y - lastPosition.y, 0));
						}
						}
			}
				// Updated on every held frame, so later steps are per-frame deltas.
				lastPosition = Input.mousePosition;
		}
		else if(pressed)
		{
			// On release, a vertical container only snaps back. Coasting applies to horizontal
			// ones, and only when inside the limits.
			if(VerticalDragable)
			{
				if (gameObject.transform.localPosition.y >= (maxRange.y - clipRange.y) / 2)
				{
					TweenPosition.Begin(gameObject, 0.5f, new Vector3(transform.localPosition.x, (maxRange.y - clipRange.y) / 2 , 0f));
					TweenPosition.Begin(eventObject, 0.5f, new Vector3(eventObject.transform.localPosition.x, -((maxRange.y - clipRange.y) / 2), 0));
					
				}
				else if (gameObject.transform.localPosition.y <= -(maxRange.y - clipRange.y) / 2)
				{
					TweenPosition.Begin(gameObject, 0.5f, new Vector3(transform.localPosition.x, -((maxRange.y - clipRange.y) / 2) , 0f));
					TweenPosition.Begin(eventObject, 0.5f, new Vector3(eventObject.transform.localPosition.x, ((maxRange.y - clipRange.y) / 2), 0));

				}
			}
			else if (HorizontalDragable)
			{
				if (gameObject.transform.localPosition.x >= (maxRange.x - clipRange.x) / 2)
				{
					isrun=false;
					tempx=0;
					TweenPosition.Begin (gameObject, 0.5f, new Vector3 ((maxRange.x - clipRange.x) / 2 , this.transform.localPosition.y, 0f));
					TweenPosition.Begin (eventObject, 0.5f, new Vector3 (-((maxRange.x - clipRange.x) / 2 ), eventObject.transform.localPosition.y, 0));
				}
				else if (gameObject.transform.localPosition.x <= -(maxRange.x - clipRange.x) / 2)
				{
					isrun=false;
					tempx=0;
					TweenPosition.Begin (gameObject, 0.5f, new Vector3 (-((maxRange.x - clipRange.x) / 2 ), this.transform.localPosition.y, 0f));
					TweenPosition.Begin (eventObject, 0.5f, new Vector3 ((maxRange.x - clipRange.x) / 2, eventObject.transform.localPosition.y, 0));
				}else{
					
					isrun=true;
				}
			}

			pressed = false;
			HDraged = false;
			VDraged = false;
		}
	}

	void OnDrag(Vector3 drag)
	{
		checkPosition(drag);
	}

	private void checkPosition(Vector3 drag)
	{
		// A negative half-excess means the content fits inside the clip, so that axis is locked.
		float index = (maxRange.x - clipRange.x ) / 2 ;
		float indexY = (maxRange.y - clipRange.y) / 2 ;
		offx = index;
		if (index < 0) {
			drag.x=0;
		}
		if (indexY < 0) {
			drag.y=0;
		}

			// The opposite move keeps the collider fixed relative to the parent while the content
			// slides.
			this.transform.localPosition += drag;
			eventObject.transform.localPosition -= drag;

		if (isreset) {
			isreset = false;
			gameObject.transform.localPosition=new Vector3((maxRange.x - clipRange.x) / 2, -(maxRange.y - clipRange.y) / 2, 0f);
			eventObject.transform.localPosition=new Vector3(-(maxRange.x - clipRange.x) / 2, (maxRange.y - clipRange.y) / 2, 0f);

		} else {
			// The last horizontal delta becomes the coasting speed after release; drag.x of 7.6
			// gives tempx 7. Vertical drags set it to 0.
			tempx=(int)drag.x;


		}
	}

}
