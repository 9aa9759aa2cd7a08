/*
 * Fetches a server bulletin and shows it in a popup. On registration it reads the user-info and
 * game-status proxies and asks for the loading screen. Once the view is built, it hides the notice
 * pane, starts a coroutine to request the text for the last selected server, and hides loading.
 * The response callback fills and reveals the pane only for non-empty text that begins with
 * "bulletin:". Clicking okbutton removes the mediator.
 */
using Assets.valdaren.Spartacus.View;
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.valdaren.Spartacus.Model.vo;
using Assets.valdaren.Spartacus.impl;
using Assets.valdaren.Spartacus.View.Component;

using Assets.valdaren.Spartacus.Model;


using Assets.valdaren.framework.impl;
using UnityEngine;

namespace Assets.valdaren.Spartacus.View {
	internal class NewNoticeMediator:ValdarenMediator{
		public const string MEDIATOR_NAME="MEDIATOR_NewNoticeMediator";
		private NewNoticeView NoticeView;
		private GameObject NewNotice;
        private UISprite imgCard;
		private GameStatusVO gameStatus;
		private MyInfoVo myInfo;
		
        /// <summary>
        /// Each instance creates its own GameObject with a new NewNoticeView as its view component.
        /// </summary>
        public NewNoticeMediator():base(MEDIATOR_NAME,new GameObject("NewNoticeView").AddComponent<NewNoticeView>(),false){
			
		}
		
		public override IList<string> ListNotificationInterests(){
			List<string> lk = new List<string>();
			lk.Add("SOCK_LOGINGATECONNECTED");
			lk.Add(MSG_Define.MSG_HEADER_NAME[1]);
			
			return lk;
		} 
		
		public override void OnRegister ()
		{
			base.OnRegister ();
			myInfo= Facade.RetrieveProxy("Proxy_MyInfoProxy").Data as MyInfoVo;
			// gameStatus is read later to build the bulletin URL from LastSelectedServerId.
			gameStatus = Facade.RetrieveProxy("PROXY_GAMESTATUS").Data as GameStatusVO;
			
			SendNotification("MEDIATOR_NAME_SHOW_LOADING");
		}
		
		public override void OnInitializeViewCompleted(ValdarenView valdarenView){
			base.OnInitializeViewCompleted(valdarenView);
			NoticeView = ViewComponent as NewNoticeView;
			NewNotice=NoticeView.getPane("NewNotice").gameObject;
			NoticeView.getPane("pBulletin").clipSoftness=new Vector2(1.0f, 5.0f);
			// The server id is appended directly, so id 12 gives BULLETIN_URL followed by "12".
			string url = Configration.BULLETIN_URL+gameStatus.LastSelectedServerId;
			Debug.LogError("url="+url);
			// The pane stays hidden until a usable bulletin arrives, so a timed-out or unprefixed
			// response shows nothing.
			NewNotice.SetActive(false);
			
			Debug.LogError("Req>>>>>>>>>>>>>>>>>>>>>");
			RequestText(url, OnNoticeResponse);
			
			// Loading is hidden right after the request starts, without waiting for the response.
			SendNotification("MEDIATOR_NAME_HIDE_LOADING");
		}
		
		private void OnNoticeResponse(string text){
			
			// A null here comes from the timeout. For example, "bulletin:Server down" shows
			// "Server down", while "bulletin:" alone leaves the pane hidden.
			if(text!=null&&text.StartsWith("bulletin:")){
				text = text.Replace("bulletin:", string.Empty);
				if(text!=string.Empty){
					NewNotice.SetActive(true);
					UILabel label=NoticeView.getLabel("labBulletin");
					label.spacingY=5;
					label.spacingX=4;
					
					label.text = text;
					NGUIFix26To35.SetBulletinLabel(label);
					
					// The drag-scroll component and the tall box collider let the label be dragged
					// to scroll its panel.
					NoticeView.getLabel("labBulletin").gameObject.AddComponent<UIDragScrollView>();
					NoticeView.AddBoxCollider(NoticeView.getLabel("labBulletin").gameObject, new Vector3(9.0f, 0.0f, -1.0f), new Vector3(20.0f, 1000.0f, 1.0f));
					
				}
			}
		}
		
		private void RequestText(string url,Action<string> onComplte){
            CoroutineHelper.Start( _RequestText(url,onComplte));
		}
		
		
		
		private IEnumerator _RequestText(string url,Action<string> onComplte){
			// Time.deltaTime is summed once per frame, so after about 2 seconds without completion
			// the callback gets null and the coroutine stops.
			float timeout = 2.0f;
			float time = 0.0f;
			string retText=null;
			WWW www = new WWW(url);
				
			while (!www.isDone)
			{
				time += Time.deltaTime;
				if (time>timeout)
				{
					onComplte(null);
					yield break;
				}
				
				yield return null;
			}
			
			
			if(string.IsNullOrEmpty(www.error)){
				retText = www.text.Trim();
			}else{
				Debug.LogError("www.error="+www.error);
			}
			
			onComplte(www.text.Trim());
	    }
		
		public override void OnClick(GameObject sender) {
			base.OnClick(sender);
			switch(sender.name){
			case "okbutton":
				// Removing itself is the only way this code dismisses the notice.
				Facade.RemoveMediator(MediatorName);
				break;
			
			default:break;
			}
		}
		
		static  Dictionary<string, int>lk;
	}
}
