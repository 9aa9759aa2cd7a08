/*
 * Mediates one PureMVC view and runs queued NGUI tween animations on given objects. The add
 * methods only queue Tween records and note each target once; startTween then runs either one
 * tween at a time in queue order, or, in multi mode, the first pending tween of every object not
 * already animating. Each run makes sure the target has an EventHandler wired to this mediator's
 * shared EventDispatcher, so finish messages come back to OnTweenOver, which retires the record
 * and starts the next round until OnObjectTweenOver and OnAllTweenOver fire. View UI events reach
 * the virtual On hooks through the same dispatcher.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Assets.valdaren.framework.impl;
using PureMVC.Interfaces;
using PureMVC.Patterns;

namespace Assets.valdaren.framework.impl
{
	public class ValdarenMediator : Mediator
	{
		//共享的响应代理
		protected EventDispatcher eventDispatcher;

		//动画组
		private List<Tween> tweens = new List<Tween>();

		//动画对象组
		private List<GameObject> tweenObjs = new List<GameObject>();

		//正在播放的动画对象组
		private List<GameObject> runningTweenObjs = new List<GameObject>();

		//是否多组动画，与next()有直接关系
		private bool isMultiTweenRunning = false;

		/// <summary>
		/// Chooses the dialog notifications (ADD_DIALOG_TO_SCENE_2D, REMOVE_DIALOG) over the child
		/// ones in OnRegister and OnRemove.
		/// </summary>
		private bool isModel;

		//动画的类型
		public enum TweenType
		{
			/// <summary>
			/// Position, Scale, Rotation, Color, Width and Height each drive one tweener; the
			/// combined values drive two, and their Tween record stays running until both have
			/// reported finished.
			/// </summary>
			Position,
			Scale,
			Rotation,
			Color,
			PositionAndScale,
			PositionAndColor,
			ScaleAndColor,
			Width,
			WidthAndColor,
			PositionAndWidth,
			Height
		}
		/// <summary>
		/// The dispatcher is created here with this mediator as owner, so every handler and view
		/// that later receives it forwards into this instance's virtual hooks.
		/// </summary>
		public ValdarenMediator(string name, object viewComponent=null, bool isModel=false)
			: base(name, viewComponent)
		{
			eventDispatcher = new EventDispatcher(this);
			this.isModel = isModel;
		}

		/// <summary>
		/// Queues a tween that moves o to position and scales it to scale at the same time, both
		/// with the same method and duration; nothing starts until startTween. A null object is
		/// ignored.
		/// </summary>
		public void addPositionAndScaleTween(GameObject o, UITweener.Method method, float duration, Vector3 position, Vector3 scale)
		{
			if (o == null)
			{
				return;
			}
			// tweenObjs lists each target once however many tweens are queued for it;
			// nextMultiTween walks it to pick per-object work, and OnTweenOver removes the object
			// when its last tween ends.
			if(!tweenObjs.Contains(o)) tweenObjs.Add(o);

			Tween tween = new Tween();
			tween.method = method;
			tween.eventReceiver = o;
			tween.duration = duration;
			tween.p = position;
			tween.p2 = scale;
			tween.type = TweenType.PositionAndScale;
			tweens.Add(tween);
			Debug.Log("intween");
		}
		/// <summary>
		/// The scale argument is stored as the width target, which runTween hands to the width
		/// tweener alongside the position tweener.
		/// </summary>
		public void addPositionAndWidthTween(GameObject o, UITweener.Method method, float duration, Vector3 position, Vector3 scale)
		{
			if (o == null)
			{
				return;
			}
			if (!tweenObjs.Contains(o)) tweenObjs.Add(o);

			Tween tween = new Tween();
			tween.method = method;
			tween.eventReceiver = o;
			tween.duration = duration;
			tween.p = position;
			tween.type = TweenType.PositionAndWidth;
			tween.width = scale;
			tweens.Add(tween);
			Debug.Log("intween");
		}

		/// <summary>
		/// Like the other add methods this appends to the end of tweens, so per-object order is
		/// call order: a later call on the same object runs after this one finishes.
		/// </summary>
		public void addPositionAndColorTween(GameObject o, UITweener.Method method, float duration, Vector3 position, Color32 color)
		{
			if (o == null)
			{
				return;
			}
			if (!tweenObjs.Contains(o)) tweenObjs.Add(o);

			Tween tween = new Tween();
			tween.method = method;
			tween.eventReceiver = o;
			tween.duration = duration;
			tween.p = position;

			tween.color = color;
			tween.type = TweenType.PositionAndColor;
			tweens.Add(tween);
		}

		public void addPositionTween(GameObject o, UITweener.Method method, float duration, Vector3 position)
		{
			if (o == null)
			{
				return;
			}
			if (!tweenObjs.Contains(o)) tweenObjs.Add(o);

			Tween tween = new Tween();
			tween.method = method;
			tween.eventReceiver = o;
			tween.duration = duration;
			tween.p = position;

			tween.type = TweenType.Position;
			tweens.Add(tween);
		}
		public void addColorTween(GameObject o, UITweener.Method method, float duration, Color32 color)
		{
			if (o == null)
			{
				return;
			}
			if (!tweenObjs.Contains(o)) tweenObjs.Add(o);

			Tween tween = new Tween();
			tween.method = method;
			tween.eventReceiver = o;
			tween.duration = duration;

			tween.color = color;

			tween.type = TweenType.Color;
			tweens.Add(tween);
		}

		public void addScaleAndColorTween(GameObject o, UITweener.Method method, float duration, Vector3 scale, Color32 color)
		{
			if (o == null)
			{
				return;
			}
			if (!tweenObjs.Contains(o)) tweenObjs.Add(o);

			Tween tween = new Tween();
			tween.method = method;
			tween.eventReceiver = o;
			tween.duration = duration;
			// For ScaleAndColor the scale target lives in p, which runTween passes to TweenScale.
			tween.p = scale;

			tween.color = color;

			tween.type = TweenType.ScaleAndColor;
			tweens.Add(tween);
		}

		public void addWidthAndColorTween(GameObject o, UITweener.Method method, float duration, Vector3 scale, Color32 color)
		{
			if (o == null)
			{
				return;
			}
			if (!tweenObjs.Contains(o)) tweenObjs.Add(o);

			Tween tween = new Tween();
			tween.method = method;
			tween.eventReceiver = o;
			tween.duration = duration;
			tween.width = scale;

			tween.color = color;

			tween.type = TweenType.WidthAndColor;
			tweens.Add(tween);
		}
		/// <summary>
		/// 开始用函数来传值
		/// </summary>
		/// <param name="tweenType"></param>
		/// <param name="o"></param>
		/// <param name="method"></param>
		/// <param name="duration"></param>
		/// <param name="p"></param>
		public void addTween(TweenType tweenType, GameObject o, UITweener.Method method, float duration, object p)
		{
			if (o == null)
			{
				return;
			}
			if (!tweenObjs.Contains(o)) tweenObjs.Add(o);

			Tween tween = new Tween();
			tween.method = method;
			tween.eventReceiver = o;
			tween.duration = duration;
			// The boxed value p must hold exactly the type its case unboxes: Vector3 for Position,
			// Scale, Width and Height, Color32 for Color, Quaternion for Rotation; for example a
			// Color boxed for TweenType.Color throws InvalidCastException at the cast.
			switch (tweenType)
			{
				case TweenType.PositionAndScale:

					break;

				case TweenType.PositionAndColor:
					break;

				case TweenType.Position:
				case TweenType.Scale:
					tween.p = (Vector3)p;
					break;

				case TweenType.Color:
					tween.color = (Color32)p;
					break;

				case TweenType.Rotation:
					tween.quaternion = (Quaternion)p;
					break;

				case TweenType.Width:
				case TweenType.Height:
					// Height reuses the width field as its target; runTween reads it for the
					// height tweener.
					tween.width = (Vector3)p;
					break;
			}
			tween.type = tweenType;
			tweens.Add(tween);
		}

		/// <summary>
		///  开始播放动画
		/// </summary>
		/// <param name="isMultiTweenRunning">是不是多组动画</param>
		public void startTween(bool isMultiTweenRunning=true)
		{
			// The mode is remembered so that OnTweenOver restarts the queue the same way after
			// each finished tween.
			this.isMultiTweenRunning = isMultiTweenRunning;
			// With an empty queue, multi mode does nothing, while single mode calls OnAllTweenOver
			// at once through nextTween.
			if (isMultiTweenRunning)
			{
				nextMultiTween();
			}
			else
			{
				nextTween();
			}
		}

		/// <summary>
		/// Empty hook reached through EventDispatcher.OnResourceLoadedCompleted; subclasses
		/// override it.
		/// </summary>
		public virtual void OnResourceLoadedCompleted()
		{

		}

		/// <summary>
		/// Starts at most one tween per object: for each queued object not in runningTweenObjs, the
		/// first record in tweens that targets it and is not running. Example: with tweens [A1, B1,
		/// A2] and nothing running, A1 and B1 start; A2 waits until A1's OnTweenOver frees object
		/// A.
		/// </summary>
		protected void nextMultiTween()
		{
			foreach (GameObject obj in tweenObjs)
			{
				if (runningTweenObjs.Contains(obj)) continue;
				Tween nextTween = null;
				foreach (Tween tween in tweens)
				{
					if (tween.eventReceiver == obj && !tween.IsRunning)
					{
						nextTween = tween;
						break;
					}
				}
				if (nextTween != null)
				{
					this.runTween(nextTween);
				}
			}
		}

		/// <summary>
		/// Marks the record running, ensures the target has an EventHandler pointing at this
		/// mediator's dispatcher, begins the tweener or tweeners with the record's method and
		/// duration, and records the object as animating.
		/// </summary>
		private void runTween(Tween tween)
		{
			tween.start();

			switch (tween.type)
			{
				case TweenType.PositionAndScale:
					// Each tweener's eventReceiver is the target itself and callWhenFinished names
					// OnTweenOver, so the finish message lands on this EventHandler and goes
					// through the dispatcher to this OnTweenOver; an existing handler is kept as
					// is, with whatever dispatcher it already has.
					if (tween.eventReceiver.GetComponent<EventHandler>() == null) {
						EventHandler eventHandler = (EventHandler)tween.eventReceiver.AddComponent<EventHandler>();
						eventHandler.EventDispatcher = eventDispatcher; }
					TweenPosition tweenPosition = TweenPosition.Begin(tween.eventReceiver, tween.duration, tween.p);
					tweenPosition.method = tween.method;
					tweenPosition.eventReceiver = tween.eventReceiver;
					tweenPosition.callWhenFinished = "OnTweenOver";
					// The second tweener of a pair runs in parallel with the first over the same
					// duration; the record finishes only after both report, see Tween.runOver.
					TweenScale tweenScale = TweenScale.Begin(tween.eventReceiver, tween.duration, tween.p2);
					tweenScale.method = tween.method;
					tweenScale.eventReceiver = tween.eventReceiver;
					tweenScale.callWhenFinished = "OnTweenOver";
					break;

				case TweenType.PositionAndWidth:
					if (tween.eventReceiver.GetComponent<EventHandler>() == null) {
						EventHandler eventHandler = (EventHandler)tween.eventReceiver.AddComponent<EventHandler>();
						eventHandler.EventDispatcher = eventDispatcher; }
					TweenPosition tweenPosition2 = TweenPosition.Begin(tween.eventReceiver, tween.duration, tween.p);
					tweenPosition2.method = tween.method;
					tweenPosition2.eventReceiver = tween.eventReceiver;
					tweenPosition2.callWhenFinished = "OnTweenOver";
					UITweener tweenWidth2;
						// Width and height tweeners come from NGUIFix26To35 as plain UITweener, so
						// only the UITweener fields are set on them.
						tweenWidth2 = NGUIFix26To35.TweenWidthBegin(tween.eventReceiver, tween.duration, tween.width);
					tweenWidth2.method = tween.method;
					tweenWidth2.eventReceiver = tween.eventReceiver;
					tweenWidth2.callWhenFinished = "OnTweenOver";
					break;

				case TweenType.PositionAndColor:
					if (tween.eventReceiver.GetComponent<EventHandler>() == null) {
						EventHandler eventHandler = (EventHandler)tween.eventReceiver.AddComponent<EventHandler>();
						eventHandler.EventDispatcher = eventDispatcher; }
					TweenPosition tweenPosition1 = TweenPosition.Begin(tween.eventReceiver, tween.duration, tween.p);
					tweenPosition1.method = tween.method;
					tweenPosition1.eventReceiver = tween.eventReceiver;
					tweenPosition1.callWhenFinished = "OnTweenOver";
					TweenColor tweenColor0 = TweenColor.Begin(tween.eventReceiver, tween.duration, tween.color);
					tweenColor0.method = tween.method;
					tweenColor0.eventReceiver = tween.eventReceiver;
					tweenColor0.callWhenFinished = "OnTweenOver";
					break;

				case TweenType.ScaleAndColor:
					if (tween.eventReceiver.GetComponent<EventHandler>() == null) {
						EventHandler eventHandler = (EventHandler)tween.eventReceiver.AddComponent<EventHandler>();
						eventHandler.EventDispatcher = eventDispatcher; }
					TweenScale tweenScale1 = TweenScale.Begin(tween.eventReceiver, tween.duration, tween.p);
					tweenScale1.method = tween.method;
					tweenScale1.eventReceiver = tween.eventReceiver;
					tweenScale1.callWhenFinished = "OnTweenOver";
					TweenColor tweenColor = TweenColor.Begin(tween.eventReceiver, tween.duration, tween.color);
					tweenColor.method = tween.method;
					tweenColor.eventReceiver = tween.eventReceiver;
					tweenColor.callWhenFinished = "OnTweenOver";
					break;

				case TweenType.WidthAndColor:
					if (tween.eventReceiver.GetComponent<EventHandler>() == null) {
						EventHandler eventHandler = (EventHandler)tween.eventReceiver.AddComponent<EventHandler>();
						eventHandler.EventDispatcher = eventDispatcher; }
					UITweener tweenWidth;
						tweenWidth = NGUIFix26To35.TweenWidthBegin(tween.eventReceiver, tween.duration, tween.width);
					tweenWidth.method = tween.method;
					tweenWidth.eventReceiver = tween.eventReceiver;
					tweenWidth.callWhenFinished = "OnTweenOver";
					TweenColor tweenColor1 = TweenColor.Begin(tween.eventReceiver, tween.duration, tween.color);
					tweenColor1.method = tween.method;
					tweenColor1.eventReceiver = tween.eventReceiver;
					tweenColor1.callWhenFinished = "OnTweenOver";
					break;

				case TweenType.Position:
					if (tween.eventReceiver.GetComponent<EventHandler>() == null) {
						EventHandler eventHandler = (EventHandler)tween.eventReceiver.AddComponent<EventHandler>();
						eventHandler.EventDispatcher = eventDispatcher; }
					TweenPosition tweenPosition0 = TweenPosition.Begin(tween.eventReceiver, tween.duration, tween.p);
					tweenPosition0.method = tween.method;
					tweenPosition0.eventReceiver = tween.eventReceiver;
					tweenPosition0.callWhenFinished = "OnTweenOver";
					break;

				case TweenType.Scale:
					if (tween.eventReceiver.GetComponent<EventHandler>() == null) {
						EventHandler eventHandler = (EventHandler)tween.eventReceiver.AddComponent<EventHandler>();
						eventHandler.EventDispatcher = eventDispatcher; }
					TweenScale tweenScale0 = TweenScale.Begin(tween.eventReceiver, tween.duration, tween.p);
					tweenScale0.method = tween.method;
					tweenScale0.eventReceiver = tween.eventReceiver;
					tweenScale0.callWhenFinished = "OnTweenOver";
					break;

				case TweenType.Width:
					if (tween.eventReceiver.GetComponent<EventHandler>() == null) {
						EventHandler eventHandler = (EventHandler)tween.eventReceiver.AddComponent<EventHandler>();
						eventHandler.EventDispatcher = eventDispatcher; }
					UITweener tweenWidth0;
						tweenWidth0 = NGUIFix26To35.TweenWidthBegin(tween.eventReceiver, tween.duration, tween.width);
					tweenWidth0.method = tween.method;
					tweenWidth0.eventReceiver = tween.eventReceiver;
					tweenWidth0.callWhenFinished = "OnTweenOver";
					break;

				case TweenType.Height:
					if (tween.eventReceiver.GetComponent<EventHandler>() == null) {
						EventHandler eventHandler = (EventHandler)tween.eventReceiver.AddComponent<EventHandler>();
						eventHandler.EventDispatcher = eventDispatcher; }
					UITweener tweenHeight;
						tweenHeight = NGUIFix26To35.TweenHeightBegin(tween.eventReceiver, tween.duration, tween.width);
					tweenHeight.method = tween.method;
					tweenHeight.eventReceiver = tween.eventReceiver;
					tweenHeight.callWhenFinished = "OnTweenOver";
					break;

				case TweenType.Rotation:
					if (tween.eventReceiver.GetComponent<EventHandler>() == null) {
						EventHandler eventHandler = (EventHandler)tween.eventReceiver.AddComponent<EventHandler>();
						eventHandler.EventDispatcher = eventDispatcher; }
					TweenRotation tweenRotation = TweenRotation.Begin(tween.eventReceiver, tween.duration, tween.quaternion);
					tweenRotation.method = tween.method;
					tweenRotation.eventReceiver = tween.eventReceiver;
					tweenRotation.callWhenFinished = "OnTweenOver";
					break;

				case TweenType.Color:
					if (tween.eventReceiver.GetComponent<EventHandler>() == null) {
						EventHandler eventHandler = (EventHandler)tween.eventReceiver.AddComponent<EventHandler>();
						eventHandler.EventDispatcher = eventDispatcher; }
					TweenColor tweenColor2 = TweenColor.Begin(tween.eventReceiver, tween.duration, tween.color);
					tweenColor2.method = tween.method;
					tweenColor2.eventReceiver = tween.eventReceiver;
					tweenColor2.callWhenFinished = "OnTweenOver";
					break;
			}
			// OnTweenOver removes the object again once its record has fully finished, which lets
			// nextMultiTween pick the object for its next tween.
			runningTweenObjs.Add(tween.eventReceiver);
		}

		/// <summary>
		/// Single mode runs only the head of the queue, so tweens play strictly one after another
		/// across all objects; an empty queue reports OnAllTweenOver immediately.
		/// </summary>
		protected void nextTween()
		{
			if (tweens.Count == 0)
			{
				OnAllTweenOver();
			}
			else
			{
				Tween tween = tweens[0];
				this.runTween(tween);
			}
		}

		/// <summary>
		/// Callback triggered when the collider receives any mouse button.
		/// </summary>
		public virtual void OnClick(GameObject sender)
		{
			// Each click forwarded by the dispatcher sends a PLAY_SOUND notification; overrides
			// that skip base.OnClick send no sound request.
			SendNotification("PLAY_SOUND", "chicksfx");
		}

		/// <summary>
		/// Callback triggered when the text of an input changes.
		/// </summary>
		public virtual void OnInputChanged(UIInput sender)
		{
		}

		/// <summary>
		/// Callback triggered when the mouse enters or leaves the object's boundaries.
		/// isOver is true if the mouse has entered the object's boundaries, false otherwise.
		/// </summary>
		public virtual void OnHover(GameObject sender, bool isOver)
		{

		}
	
		/// <summary>
		/// Callback triggered when the observed object is pressed. isDown is true if the button is currently down / pressed,
		/// which would happen when the finger or the mouse button goes down on top of this widget, and false when the finger or
		/// mouse gets released.
		/// </summary>

		public virtual void OnPress(GameObject sender, bool isDown)
		{
		}

		/// <summary>
		/// Callback triggered when the selection changes.
		/// </summary> 
		public virtual void OnSelect(GameObject sender, bool selected)
		{
		}
		/// <summary>
		/// Callback triggered as the object is being dragged. Only works on the collider that the drag was started on top of.
		/// Conditions of receiving OnDrag and OnDrop:
		/// Screen.lockCursor must be set to false so that the mouse moves free of the center of the game window
		/// - The game object must have a collider defined.
		/// - The game object must not be hidden behind another collider.
		/// To see if OnCollider methods are working for your game object, you can use
		/// Unity (Edit->Attach Script) to attach this script to your game object.
		/// </summary>

		public virtual void OnDrag(GameObject sender, Vector2 delta)
		{
		}

		/// <summary>
		/// Callback triggered when a drag event happens.
		/// </summary>
		public virtual void OnDrop(GameObject sender, GameObject drag)
		{
		}

		public virtual void OnLoadCompleted(GameObject obj)
		{
		}

		public virtual void OnDialogResult(String result)
		{
			Debug.Log("onDialogResult:" + result);
		}

		/// <summary>
		/// Called once per finished tweener. Finds the first running record for the tweener's
		/// object, lets it mark which half ended, and stops if the other half is still going;
		/// otherwise the record is dropped, the per-object and all-done hooks fire as needed, and
		/// the queue restarts in the mode startTween last used.
		/// </summary>
		public virtual void OnTweenOver(UITweener tweener)
		{
			Tween curtween = null;
			// Tweeners are begun on the target itself, so the tweener's gameObject identifies the
			// record's eventReceiver.
			GameObject tweenObj = tweener.gameObject;
			foreach (Tween t in tweens)
			{
				if (t.eventReceiver == tweenObj && t.IsRunning)
				{
					curtween = t;
					break;
				}
			}
			// With no match the code falls through: Remove(null) removes nothing, but the
			// per-object check and restart below still run.
			if (curtween == null)
			{
				Debug.Log("curtween is not found!!!");
			}
			else
			{
				curtween.runOver(tweener);
				// Two-part example: PositionAndScale's TweenPosition ends first, _isRunning
				// clears, IsRunning stays true from the second flag, so nothing advances until
				// TweenScale ends too.
				if (curtween.IsRunning)
				{
					return;
				}
				runningTweenObjs.Remove(tweenObj);
			}
			tweens.Remove(curtween);
			Tween ping = null;
			// Looks for any remaining record on this object; finding none means its last tween is
			// done.
			foreach (Tween t in tweens)
			{
				if (t.eventReceiver == tweenObj)
				{
					ping = t;
					break;
				}
			}
			// The object leaves tweenObjs before OnObjectTweenOver runs, so the hook sees it no
			// longer queued.
			if (ping == null)
			{
				tweenObjs.Remove(tweenObj);
				OnObjectTweenOver(tweenObj);
			}

			// OnAllTweenOver fires only once the list is empty; otherwise startTween runs the next
			// round, and in multi mode objects still animating are skipped.
			if (tweens.Count == 0) {
				OnAllTweenOver ();
			} else {
				this.startTween (this.isMultiTweenRunning);
			}
		}

		/// <summary>
		/// Empty hook, called with an object when its last queued tween has finished.
		/// </summary>
		public virtual void OnObjectTweenOver(GameObject obj)
		{

		}

		/// <summary>
		/// Empty hook, called when the tweens list is empty after a tweener finishes, or when
		/// single-mode startTween finds nothing queued.
		/// </summary>
		public virtual void OnAllTweenOver()
		{

		}

		public virtual void OnInitializeViewCompleted(ValdarenView valdarenView)
		{

		}

		/// <summary>
		/// Called by the View when the Mediator is registered
		/// </summary>
		override public void OnRegister()
		{
			// Only a ValdarenView is added to the scene and initialised; any other view component
			// is left alone here.
			ValdarenView valdarenView = ViewComponent as ValdarenView;
			if (valdarenView != null)
			{
				// The scene add is requested before InitializeView, so the GameObject is sent for
				// attachment before the view receives the dispatcher.
				SendNotification(isModel?"ADD_DIALOG_TO_SCENE_2D":"ADD_CHILD_TO_SCENE_2D", valdarenView.gameObject);
				valdarenView.InitializeView(eventDispatcher);
			}

		}

		/// <summary>
		/// Called by the View when the Mediator is removed
		/// </summary>
		override public void OnRemove()
		{
			// The removal notification mirrors OnRegister's choice: dialog or child depending on
			// isModel.
			base.OnRemove();
			if (ViewComponent != null)
			{
				// Casts without checking, so a non-ValdarenView component throws
				// InvalidCastException here even though OnRegister accepts it.
				SendNotification(isModel ? "REMOVE_DIALOG" : "REMOVE_CHILD", ((ValdarenView)ViewComponent).gameObject);
			}
		}

		/// <summary>
		/// One queued animation: the target, timing, the values for its TweenType, and two flags,
		/// one per tweener, that together say whether it is still playing.
		/// </summary>
		private class Tween
		{

			// 是第一次播第二次播
			public bool _isRunning = false, _isRunningSecondTween = false;
			public TweenType type;
			public UITweener.Method method;
			public GameObject eventReceiver;
			public float duration;
			public Quaternion quaternion;
			public Color32 color;
			/// <summary>
			/// Position target for the position types, scale target for Scale and ScaleAndColor.
			/// </summary>
			public Vector3 p;
			/// <summary>
			/// Scale target used only by PositionAndScale.
			/// </summary>
			public Vector3 p2;
			/// <summary>
			/// Target for width and height tweeners, including Height, passed to NGUIFix26To35 as a
			/// Vector3.
			/// </summary>
			public Vector3 width;
			/// <summary>
			///  是否还在播放
			/// </summary>
			public bool IsRunning
			{
				get
				{
					return ( _isRunning || _isRunningSecondTween);
				}
			}
 
			/// <summary>
			/// Both flags go up together even for single-tweener types; runOver clears both at once
			/// for those.
			/// </summary>
			public void start()
			{
				_isRunningSecondTween = true;
				_isRunning = true;
			}

			/// <summary>
			/// second tween over
			/// </summary>
			/// <param name="uitweener">Uitweener.</param>
			public void runOver(UITweener uitweener)
			{
				// Single types clear both flags when the matching tweener kind reports; paired
				// types clear the first flag for the first tweener kind and the second for the
				// other; a tweener of any other kind changes nothing.
				switch (this.type)
				{
					case TweenType.Position:
						if(uitweener is TweenPosition)
						{
							_isRunningSecondTween = _isRunning = false;
						}
						break;

					case TweenType.Scale:
						if (uitweener is TweenScale)
						{
							_isRunningSecondTween = _isRunning = false;
						}
						break;
					case TweenType.Width:
						if(NGUIFix26To35.IsTweenWidth(uitweener))
						{
							_isRunningSecondTween = _isRunning = false;
						}
						break;

					case TweenType.Height:
						if(NGUIFix26To35.IsTweenHeight(uitweener))
						{
							_isRunningSecondTween = _isRunning = false;
						}
						break;

					case TweenType.Color:
						if (uitweener is TweenColor)
						{
							_isRunningSecondTween = _isRunning = false;
						}
						break;

					case TweenType.Rotation:
						if (uitweener is TweenRotation)
						{
							_isRunningSecondTween = _isRunning = false;
						}
						break;

					case TweenType.PositionAndScale:
						if (uitweener is TweenPosition)
						{
							_isRunning = false;
						}
						else if (uitweener is TweenScale)
						{
							_isRunningSecondTween = false;
						}
						break;

					case TweenType.PositionAndColor:
						if (uitweener is TweenPosition)
						{
							_isRunning = false;
						}
						else if (uitweener is TweenColor)
						{
							_isRunningSecondTween = false;
						}
						break;

					case TweenType.ScaleAndColor:
						if (uitweener is TweenScale)
						{
							_isRunning = false;
						}
						else if (uitweener is TweenColor)
						{
							_isRunningSecondTween = false;
						}
						break;

					case TweenType.PositionAndWidth:
						if (uitweener is TweenPosition)
						{
							_isRunning = false;
						}
						else if (NGUIFix26To35.IsTweenWidth(uitweener))
						{
							_isRunningSecondTween = false;
						}
						break;

					case TweenType.WidthAndColor:
						if(NGUIFix26To35.IsTweenWidth(uitweener))
						{
							_isRunning = false;
						}
						else if (uitweener is TweenColor)
						{
							_isRunningSecondTween = false;
						}
						break;
				}
			}
				
		}
	}
}
