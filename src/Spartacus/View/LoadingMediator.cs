/*
 * Drives the loading overlay. On registration it hands the view's GameObject to "ADD_LOADING" and
 * starts building the view. Once the view is built, a red ring spins continuously and the overlay
 * hides itself. After that, SHOW_LOADING and HIDE_LOADING toggle the view's active state.
 */
using System;
using PureMVC.Interfaces;
using Assets.valdaren.framework.impl;
using UnityEngine;
using Assets.valdaren.Spartacus.View;
using Assets.valdaren.framework.ui;
using Assets.valdaren.Spartacus.View.Component;

namespace Assets.valdaren.Spartacus.View
{
	internal class LoadingMediator : ValdarenMediator
	{
		public const string MEDIATOR_NAME = "MEDIATOR_LoadingMediator";
		
		public const string SHOW_LOADING 	= "MEDIATOR_NAME_SHOW_LOADING";
		public const string HIDE_LOADING    = "MEDIATOR_NAME_HIDE_LOADING";
		
		public LoadingMediator() 
			: base(MEDIATOR_NAME, new GameObject().AddComponent<LoadingView>(),false)
		{	
		}
		
		public override System.Collections.Generic.IList<String> ListNotificationInterests()
		{
			System.Collections.Generic.List<String> result = new System.Collections.Generic.List<string>();
			
			result.Add(SHOW_LOADING);
			result.Add(HIDE_LOADING);
			
			return result;
		}
		
		public override void HandleNotification(INotification notification)
		{
			Debug.Log("************************** "+notification.Name);
			switch(notification.Name)
			{
				case SHOW_LOADING:
					(ViewComponent as LoadingView).gameObject.active = true;
					// Runs the NGUI completion step each time the overlay is shown again.
					NGUIFix26To35.ViewCreateCompleted(ViewComponent as ValdarenView);
					break;
				case HIDE_LOADING:
					(ViewComponent as LoadingView).gameObject.active = false;
					break;
			
			}
		}
		
		public override void OnInitializeViewCompleted(ValdarenView view)
		{
			base.OnInitializeViewCompleted(view);

			UISprite redring = (ViewComponent as ValdarenView).getImage("redring");
			FCTRotation rotation = redring.gameObject.AddComponent<FCTRotation>();
			// Rotates the ring 360 degrees around Z over 2 units of time, looping because of the
			// final true.
			rotation.RotateTo(360 ,FCTRotation.CTRotationAxis.Rotate_Z_Axis,2, true);
			
			// The overlay starts hidden until someone sends SHOW_LOADING.
			SendNotification(HIDE_LOADING);
			
		}
		
		public  override void OnRegister()
		{
			ValdarenView _view = (ViewComponent as ValdarenView);
			// The view's GameObject is sent before InitializeView, so whoever handles ADD_LOADING
			// receives it before the view starts building.
			SendNotification("ADD_LOADING", _view.gameObject);
			_view.InitializeView(eventDispatcher);
		}
	}
}
