/*
 * Shows a fixed about text in a pane and removes itself when its close button is clicked.
 * Registration sends the show-loading notification. Once the view reports it is initialized, the
 * mediator looks up the "AboutView" pane, builds a single label from info, and then sends the
 * hide-loading notification. A click on an object named closeButton removes this mediator from the
 * facade by its own name.
 */
using UnityEngine;
using System.Collections;
using Assets.valdaren.framework.util;
using System.Collections.Generic;
using Assets.valdaren.Spartacus;
using Assets.valdaren.Spartacus.View.Component;
using Assets.valdaren.Spartacus.Model.vo;
using PureMVC.Interfaces;
using Assets.valdaren.framework.impl;

namespace Assets.valdaren.Spartacus.View{

    class AboutMediator:ValdarenMediator
    {
        public new const string MEDIATOR_NAME="MEDIATOR_AboutMediator";
        public const string SHOW_ABOUTMEDIATOR="SHOW_ABOUTMEDIATOR";
        public const string HIDE_ABOUTMEDIATOR="HIDE_ABOUTMEDIATOR";
        
        private AboutView aboutView;
        private GameObject about;
        private UILabel uilab;
		
		/// <summary>
		/// Paragraphs are separated by '|'; Init splits on that character and writes each piece on
		/// its own paragraph in the label.
		/// </summary>
		private string info="示例信息科技有限公司为“圣灵契约”游戏的软件著作权人。|示例信息科技有限公司有权在中国大陆从事本游戏的商业运营。|示例信息科技有限公司同时负责处理本游戏运营的相关客户服务及技术支持。|客服电话：000-0000-0000。|客服邮箱：service@support.example。";
        public AboutMediator():base(AboutMediator.MEDIATOR_NAME,new GameObject().AddComponent<AboutView>(),false)
        {

        }
        public override IList<string> ListNotificationInterests()
        {
            IList<string> list=new List<string>();
            list.Add(SHOW_ABOUTMEDIATOR);
            list.Add(HIDE_ABOUTMEDIATOR);
            return list;
        }
        public override void OnRegister()
        {
            base.OnRegister();
            SendNotification("MEDIATOR_NAME_SHOW_LOADING");
        }
        public override void OnInitializeViewCompleted(ValdarenView valdarenView)
        {
            base.OnInitializeViewCompleted(valdarenView);
            aboutView=ViewComponent as AboutView;
            about=aboutView.getPane("AboutView").gameObject;
          
            Init();
            SendNotification("MEDIATOR_NAME_HIDE_LOADING");
        }
		
		void Init()
		{
			// The label starts with empty text, so the loop below builds the whole text by
			// appending to it.
			uilab=aboutView.AddLabel(about,"about",string.Empty,string.Empty,Color.white,new Vector3(-250,120,-103),Vector3.one*18,UILabel.Effect.Outline,UIWidget.Pivot.TopLeft);
			string[] str=info.Split('|');
			for(int i=0;i<str.Length;i++)
			{
				// Each piece is followed by two newlines, which leaves a blank line between
				// paragraphs and also after the last one.
				uilab.text+=str[i]+"\n\n";
			}
			// The width is fixed first, so the height-resizing overflow set next keeps that width
			// and grows the label downward from its TopLeft pivot.
			uilab.width=500;
            NGUIFix26To35.SetUILabelOverflow(uilab,"ResizeHeight");
		}

	public override void HandleNotification(INotification notification)
	{
		switch(notification.Name)
		{
		default:
			break;
		}		
	}
	
	
	public override  void OnClick(GameObject sender)
	{
		base.OnClick(sender);
		switch(sender.name)
		{
			case "closeButton":
				// Removal goes through the facade by MediatorName, the same name that was passed
				// to the base constructor.
				Facade.RemoveMediator(MediatorName);
				break;
			default:break;
		}
	}
	
}
    
}
