/*
 * Shows a bulletin text panel that slides into place once the view is built and slides back out
 * when the text label is clicked, after which the mediator removes itself. The isLeaving flag
 * connects the click handler to the tween-completion callback. OnAllTweenOver is reached after
 * both the entry and exit slides, but only the exit path sets the flag, so removal waits until the
 * panel has finished moving away.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.valdaren.framework.impl;
using Assets.valdaren.framework.util;
using Assets.valdaren.Spartacus.Controller;
using Assets.valdaren.Spartacus.Model.vo;
using Assets.valdaren.Spartacus.View.Component;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using UnityEngine;

namespace Assets.valdaren.Spartacus.View
{
	internal class BulletinMediator : ValdarenMediator
	{
		public BulletinMediator(string bulletin) : base("MEDIATOR_BulletinMediator", new GameObject("BulletinView").AddComponent<BulletinView>(), false)
		{
			this.bulletin = bulletin;
		}

		public override IList<string> ListNotificationInterests()
		{
			return base.ListNotificationInterests();
		}

		public override void HandleNotification(INotification notification)
		{
			base.HandleNotification(notification);
		}

		public override void OnAllTweenOver()
		{
			base.OnAllTweenOver();
			if (this.isLeaving)
			{
				this.Facade.RemoveMediator("MEDIATOR_BulletinMediator");
			}
		}

		public override void OnInitializeViewCompleted(ValdarenView view)
		{
			base.OnInitializeViewCompleted(view);
			UILabel label = ((BulletinView)this.ViewComponent).getLabel("labBulletin");
			// Converts the two-character sequence backslash-n in the stored text into real line
			// breaks, so a bulletin "a\\nb" shows on two lines.
			label.text = this.bulletin.Replace("\\n", "\n");
			base.addTween(ValdarenMediator.TweenType.Position, ((BulletinView)this.ViewComponent).getSprite("panBulletin").gameObject, UITweener.Method.EaseInOut, 0.5f, new Vector3(0f, 0f, 0f));
			base.startTween(true);
		}

		public override void OnClick(GameObject sender)
		{
			base.OnClick(sender);
			string name = sender.name;
			if (name != null)
			{
				if (!(name == "labBulletin"))
				{
					return;
				}
				this.isLeaving = true;
				// Moves the panel to y = 434, the exit position; the entry tween moved it to the
				// origin.
				base.addTween(ValdarenMediator.TweenType.Position, ((BulletinView)this.ViewComponent).getSprite("panBulletin").gameObject, UITweener.Method.EaseInOut, 0.5f, new Vector3(0f, 434f, 0f));
				base.startTween(true);
			}
		}

		public const string MEDIATOR_NAME = "MEDIATOR_BulletinMediator";

		private string bulletin;

		private bool isLeaving;
	}
}
