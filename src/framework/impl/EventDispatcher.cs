/*
 * Forwards UI, tween, loading and dialog callbacks to the mediator given at construction, one
 * method per callback, and does nothing for any of them when that owner is null. The mediator
 * builds one dispatcher for itself and hands it to its view and to each EventHandler it attaches,
 * so many objects route their events back to the same mediator.
 */
using UnityEngine;

namespace Assets.valdaren.framework.impl
{
	public class EventDispatcher
	{
		private ValdarenMediator owner;
		/// <summary>
		/// Shared instance with no owner: every call on it is ignored, so it can be handed to
		/// components that must not reach any mediator.
		/// </summary>
		public static EventDispatcher NulDispatcher = new EventDispatcher(null);

		public EventDispatcher(ValdarenMediator owner)
		{
			this.owner = owner;
		}

		public void OnClick(GameObject o)
		{
			if (owner != null)
			{
				owner.OnClick(o);
			}
		}

		public void OnHover(GameObject o, bool isOver)
		{
			if (owner != null)
			{
				owner.OnHover(o, isOver);
			}
		}

		public void OnPress(GameObject o, bool isDown)
		{
			if (owner != null)
			{
				owner.OnPress(o, isDown);
			}
		}

		public void OnSelect(GameObject o, bool selected)
		{
			if (owner != null)
			{
				owner.OnSelect(o, selected);
			}
		}

		public void OnDrag(GameObject o, Vector2 delta)
		{
			if (owner != null)
			{
				owner.OnDrag(o, delta);
			}
		}

		public void OnDrop(GameObject o, GameObject drag)
		{
			if (owner != null)
			{
				owner.OnDrop(o, drag);
			}
		}

		public void OnTweenOver(UITweener tweener)
		{
			if (owner != null)
			{
				owner.OnTweenOver(tweener);
			}
		}

		public void OnInitInitializeViewCompleted(ValdarenView valdarenView)
		{
			if (owner != null)
			{
				owner.OnInitializeViewCompleted(valdarenView);
			}
		}

		public void OnResourceLoadedCompleted()
		{
			if (owner != null)
			{
				owner.OnResourceLoadedCompleted();
			}
		}

		public void loadCompleted(GameObject obj)
		{
			if (owner != null)
			{
				owner.OnLoadCompleted(obj);
			}
		}

		public void OnDialogResult(string result)
		{
			if (owner != null)
			{
				owner.OnDialogResult(result);
			}
		}


		public void OnInputChanged(UIInput obj)
		{
			Debug.LogWarning("oninputchanged!!!!!!!!!!!!!!!!!!!!!!!!");
			if (owner != null)
			{
				owner.OnInputChanged(obj);
			}
		}
	}

}
