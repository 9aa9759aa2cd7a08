/*
 * Plays a staged level-up animation and shows a repeating win effect. After the view is built, the
 * image sprites are hidden and SHOW_LEVELUP is sent, which starts the first tweens. From then on,
 * each finished tween on "tempLabel" moves the byte tweenType from 1 through 5. Each stage reveals
 * or animates more level images and tweens tempLabel again so the next callback fires. The last
 * stage removes the mediator.
 */
using System;
using PureMVC.Interfaces;
using Assets.valdaren.framework.impl;
using UnityEngine;
using Assets.valdaren.Spartacus.View;
using Assets.valdaren.framework.ui;
using Assets.valdaren.Spartacus.View.Component;
using Assets.valdaren.Spartacus.impl;
using Assets.valdaren.Spartacus.Model.vo;
using System.Collections;
using Assets.valdaren.framework.util;

namespace Assets.valdaren.Spartacus.View
{
	internal class LevelUpMediator : ValdarenMediator
	{
		public const string MEDIATOR_NAME = "MEDIATOR_LevelUpMediator";
		
		public const string SHOW_LEVELUP     = "SHOW_LEVELUP";
		public const string HIDE_LEVELUP     = "HIDE_LEVELUP";
			
		private LevelUpView levelupView;
		/// <summary>
		/// Five stage images: 0 and 1 slide apart, 2 and 3 fade in, and 4 grows with a bounce.
		/// </summary>
		private UISprite[] levelUI = new UISprite[5];
		private GameStatusVO gameStatus;
		private UISprite levelupbgUI;
		private UILabel tempLabel;
		private GameObject levelupg;
			
		
		/// <summary>
		/// Stage counter read in OnObjectTweenOver. It is 1 after SHOW_LEVELUP and advances one
		/// step per tempLabel tween completion.
		/// </summary>
		private byte tweenType;
		
		private GameObject winEffectGO;
		/// <summary>
		/// Tick counter for reWinEffect. A value of 0 means a new win effect is loaded on the next
		/// tick.
		/// </summary>
		public int time=0;
		
		public LevelUpMediator() 
			: base(MEDIATOR_NAME, new GameObject().AddComponent<LevelUpView>(),false)
		{	
		}
		
		public override System.Collections.Generic.IList<String> ListNotificationInterests()
		{
			System.Collections.Generic.List<String> result = new System.Collections.Generic.List<string>();
			result.Add(SHOW_LEVELUP);
			result.Add(HIDE_LEVELUP);
			
			return result;
		}
			
		//Override The Super Class
		public override void OnInitializeViewCompleted(ValdarenView view)
		{
			base.OnInitializeViewCompleted(view);	

			levelupView = ViewComponent as LevelUpView;

			levelupbgUI = levelupView.getImage("levelupbg");
			for(int i=0;i<levelUI.Length;i++)
			{
				levelUI[i] = levelupView.getImage("level_"+i);
				if(i==4)
					NGUIFix26To35.SetSize(levelUI[i],new Vector3(20.7f,9.8f,1f));
				levelUI[i].enabled = false;
			}
			
			tempLabel = levelupView.getLabel("tempLabel");
			
			// The mediator sends itself SHOW_LEVELUP, so the animation starts as soon as the view
			// is ready.
			SendNotification(SHOW_LEVELUP);
		}
		
		public override void OnRegister()
		{
			base.OnRegister ();
			gameStatus = Facade.RetrieveProxy ("PROXY_GAMESTATUS").Data as GameStatusVO;
		}
			

		//Override The Super Class
		public override void HandleNotification(INotification notification)
		{
	    	base.HandleNotification(notification);
	    	switch (notification.Name)
	     	{
				case SHOW_LEVELUP:
					tweenType = 1;
					// Both tweens run 0.8 s. The completion of the tempLabel tween is what drives
					// every later stage.
					addTween(TweenType.Rotation,levelupbgUI.gameObject,UITweener.Method.EaseInOut,0.8f,
					         Quaternion.Euler(new Vector3(0f,0f,0f)));
					startTween();
			
					addTween(TweenType.Position,tempLabel.gameObject,UITweener.Method.EaseInOut,0.8f,
					         Vector3.zero);
					startTween();

				break;
			
			}
		}
		
		/// <summary>
		/// Loads the win effect bundle, reusing the cached WWW when there is one. After a download
		/// error it stops without creating anything; on success the download is cached. The
		/// instance is placed on the GUI layer under the level-up view.
		/// </summary>
		private IEnumerator getWinEffect() {
			WWW www = null;
			string url = "effects/win.unity3d";
			if (ResourceCache.Instance.HasResource(url))
				www = ResourceCache.Instance.GetResource (url) as WWW;
			else {
				www = new WWW (Configration.getUrl(url));
				yield return www;
				if (!string.IsNullOrEmpty(www.error)) yield break;
				ResourceCache.Instance.AddResource (url, www);
			}
			
			winEffectGO = (GameObject)GameObject.Instantiate(www.assetBundle.mainAsset);
			
			Common.setLayer (winEffectGO,Configration.Layer_GUI);
			Unity_Ex.GameObjectToParent (winEffectGO, levelupView.gameObject);
			winEffectGO.transform.localPosition = new Vector3 (0, -180, 0);
			winEffectGO.transform.localRotation = Quaternion.Euler (new Vector3 (340, 0, 0));
			winEffectGO.transform.localScale = new Vector3 (240, 240, 240);
		}
		
		
		/// <summary>
		/// Runs every 0.1 s. When time is 0, a new effect load starts. When time passes 55, the
		/// effect is destroyed and time resets, so a new effect is loaded about every 5.6 s (56
		/// ticks).
		/// </summary>
		private IEnumerator reWinEffect()
		{
			bool isWin = true;
			while(isWin){
				if(time == 0){
					levelupView.StartCoroutine(getWinEffect());
				}
				time++;
				if(time >55)
				{
					time = 0;
					GameObject.Destroy(winEffectGO);
				}
				yield return new WaitForSeconds(0.1f);
			}
		}
		
		public override void OnObjectTweenOver(GameObject obj)
		{
			base.OnObjectTweenOver(obj);
			
			switch(obj.name)
			{
			
				case "tempLabel":
				
					// Re-tweening tempLabel to the origin in each stage makes its completion
					// callback fire again. That callback is what moves tweenType forward.
					if(tweenType == 1)
					{
						levelUI[0].enabled = true;levelUI[1].enabled = true;
						addTween(TweenType.Position,levelUI[0].gameObject,UITweener.Method.EaseInOut,0.6f,
					         	 Vector3.left*110f);
						startTween();
						addTween(TweenType.Position,levelUI[1].gameObject,UITweener.Method.EaseInOut,0.6f,
					         	 Vector3.right*115f);
						startTween();	
										
						addTween(TweenType.Position,tempLabel.gameObject,UITweener.Method.EaseInOut,0.6f,
					         	Vector3.zero);
						startTween();
						
						tweenType = 2;
						// The repeating win effect starts together with the first slide-apart
						// stage.
						levelupView.StartCoroutine(reWinEffect());
					}
					else if(tweenType == 2)
					{
						levelUI[2].enabled = true;levelUI[3].enabled = true;
						// Color32 with all channels at 255 tweens images 2 and 3 to opaque white.
						addTween(TweenType.Color,levelUI[2].gameObject,UITweener.Method.EaseInOut,0.6f,
					         	 new Color32(0x00ff,0x00ff,0x00ff,0x00ff));
						startTween();
						addTween(TweenType.Color,levelUI[3].gameObject,UITweener.Method.EaseInOut,0.6f,
					         	 new Color32(0x00ff,0x00ff,0x00ff,0x00ff));
						startTween();
	
						addTween(TweenType.Position,tempLabel.gameObject,UITweener.Method.EaseInOut,0.6f,
					         	 Vector3.zero);
						startTween();
						
						tweenType = 3;
					}
					else if(tweenType == 3)
					{
						levelUI[4].enabled = true;
						addTween(TweenType.Width,levelUI[4].gameObject,UITweener.Method.BounceIn,0.6f,
						        	 new Vector3(207f,98f,1f));
						startTween();

						addTween(TweenType.Position,tempLabel.gameObject,UITweener.Method.EaseInOut,0.6f,
					         	 Vector3.zero);
						startTween();
						
						tweenType = 4;
					}
					else if(tweenType == 4)
					{

						addTween(TweenType.Position,tempLabel.gameObject,UITweener.Method.EaseInOut,0.6f,
					         	 Vector3.zero);
						startTween();
						
						tweenType = 5;
					}
					else if(tweenType == 5)
					{
						// Final stage: the mediator removes itself by its registered name once the
						// last tempLabel tween ends.
						Facade.RemoveMediator(MediatorName);
					}
				
				break;
			}
		
		}
		
	}
}
