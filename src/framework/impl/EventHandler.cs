/*
 * Component that receives NGUI's per-object messages (click, hover, press, select, drag, drop,
 * tween finished) and passes each on, with its own GameObject, to the EventDispatcher set through
 * the property. The dispatcher must be assigned before the first message arrives, because the
 * forwarding methods dereference it without a null check; ValdarenMediator assigns it right after
 * adding the component.
 */
using System;
using Assets.valdaren.framework.impl;
using UnityEngine;

namespace Assets.valdaren.framework.impl
{
	public class EventHandler : MonoBehaviour
	{
		private EventDispatcher _eventDispatcher;
		private static DateTime lastOnClickTime = DateTime.Now;
		private static DateTime onClickTime;

		void Start()
		{
			UIInput input;
			if(NGUIFix26To35.IsNGUI3())
			{
				input = gameObject.GetComponent<UIInput>();
				if(null != input)
				{
					// The delegate captures the local input, so each change on this object's
					// UIInput reaches OnInputChanged with that same input.
					EventDelegate.Add(input.onChange, delegate() {
						this.OnInputChanged(input);
					});
				}
			}
		}

		public EventDispatcher EventDispatcher
		{
			set
			{
				_eventDispatcher = value;
			}
			get
			{
				return _eventDispatcher;
			}
		}

		void OnClick()
		{
			Debug.Log(this.gameObject + " OnClick");
			_eventDispatcher.OnClick(gameObject);
		}

		void OnHover(bool isOver)
		{
			_eventDispatcher.OnHover(this.gameObject, isOver);
		}

		void OnPress(bool isDown)
		{
			_eventDispatcher.OnPress(this.gameObject, isDown);
		}

		void OnSelect(bool selected)
		{
			_eventDispatcher.OnSelect(this.gameObject, selected);
		}

		void OnDrag(Vector2 delta)
		{
			_eventDispatcher.OnDrag(this.gameObject, delta);
		}

		void OnDrop(GameObject drag)
		{
			_eventDispatcher.OnDrop(this.gameObject, drag);
		}

		void OnTweenOver(UITweener tweener)
		{
			_eventDispatcher.OnTweenOver(tweener);
		}

		public void OnInputChanged(UIInput input)
		{
			Debug.LogWarning("oninputchanged --------------------------");
			_eventDispatcher.OnInputChanged(input);
		}

		public void OnSubmit(string text)
		{
			Debug.LogWarning("onsubmit -------------------------- " + text);
		}
	}
}
