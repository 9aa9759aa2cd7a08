/*
 * Collects static helpers that adapt NGUI widgets, panels, scroll views and inputs: setting
 * positions, sizes, clipping, label overflow, colliders, render queues and draw depths, often from
 * XML attributes or loose string and integer codes. The depth helpers work together. A view or
 * panel is raised above the current maximum found in ValdarenView.ViewList, UIPanel.list or a
 * hierarchy, and child panels are offset from their root panel. A few helpers repeat or defer work
 * through DelayExectue so it runs again after NGUI has handled the first change.
 */
using System.Collections.Generic;
using Assets.valdaren.framework.impl;
using System;
using System.Xml;
using UnityEngine;
using Assets.valdaren.framework.util;
using Assets.valdaren.framework.ui;

public static class NGUIFix26To35{
	
	/**位置设置相关*/
	public static void SetGridPositon(this UIScrollView draggablePanel, UIGrid grid, Vector3 pos) {
		// Places the grid at once, then schedules the same placement again through
		// DelayExectue.DelayExectueFrame with a count of 1, so position, sorting and scroll reset
		// are applied a second time.
		PlaceGrid (draggablePanel, grid, pos);
		DelayExectue.DelayExectueFrame (1, () => {
			PlaceGrid (draggablePanel, grid, pos);
		});
	}

	private static void PlaceGrid(UIScrollView draggablePanel, UIGrid grid, Vector3 pos) {
		grid.transform.localPosition = pos;

		// Alphabetic sorting together with repositionNow makes the grid lay its children out by
		// name on its next reposition pass.
		grid.sorting = UIGrid.Sorting.Alphabetic;
		grid.repositionNow = true;
		
		// A null scroll view is allowed; the grid is still moved and sorted.
		if(null!=draggablePanel) {
			draggablePanel.ResetPosition();
		}
	}
	
	/*拖拽区域自定义移动*/
	public static void SetDraggablePanelScale(this UIScrollView draggablePanel, Vector3 scale) {
		draggablePanel.movement = UIScrollView.Movement.Custom;
		draggablePanel.customMovement = scale;
	}
	
	
	/**设置密码文本框**/
	public static void SetInputIsPassword(UIInput input) {
		input.inputType = UIInput.InputType.Password;
	}
	
	
	/**设置遮罩重定位**/
	public static void SetRepositionClipping(UIScrollView draggablePanel) {
		draggablePanel.ResetPosition();
	}
	
	/**设置文本框值保存回调**/
	public static void SetInputSavedOnSubmit(UIInputSaved inputSaved) {
		EventDelegate.Set(inputSaved.onSubmit, inputSaved.SubmitCallBack);
	}
	
	
	/**设置文本框最大字符数目**/
	public static void SetUIInputMaxChars(UIInput input, int maxNum) {
		input.characterLimit = maxNum;
	}
	
	
	/**设置文本框验证机制**/
	public delegate char Validator(string text, char ch);
	public static void SetUIInputValidator(UIInput input, Validator validator) {
	}
	
	/**设置快捷选项验证机制**/
	public static void SetNGUIValidator(UIInput input, UIInputValidator validator) {
	}
	
	
	
	
	/**拖曳条相关**/
	public static void SetUIScrollBarForeground(UIScrollBar scrollBar, UIWidget foregroundWidget) {
		scrollBar.foregroundWidget = foregroundWidget;
	}
	
	
	public static void SetUIScrollBarBackground(UIScrollBar scrollBar, UIWidget backgroundWidget) {
		scrollBar.backgroundWidget = backgroundWidget;
	}
	
	public static void AddUIScrollBarForegroundBoxCollider(UIScrollBar scrollVar, Vector3 center) {
		scrollVar.foregroundWidget.gameObject.AddComponent<BoxCollider>().center = center;
	}
	
	public static void AddUIScrollBarBackgroundBoxCollider(UIScrollBar scrollVar, Vector3 center) {
		scrollVar.backgroundWidget.gameObject.AddComponent<BoxCollider>().center = center;
	}
	
	public static void SetUIScrollBarValue(UIScrollBar scrollBar, float value) {
		scrollBar.value = value;
		// Every registered scroll view bound to this bar, horizontally or vertically, is moved to
		// match the new value; other views are left alone.
		for (int i = 0; i < UIScrollView.list.size; i++) {
			UIScrollView v = UIScrollView.list[i];
			if (v.horizontalScrollBar == scrollBar || v.verticalScrollBar == scrollBar) {
				v.UpdatePosition();
			}
		}
	}
	
	
	
	/**进度条方向**/
	public static void SetUIScrollBarDirection(UIScrollBar bar, int type) {
		// Type 0 gives a horizontal left-to-right fill; any other value gives top-to-bottom.
		if (type == 0) {
			bar.fillDirection =  UIProgressBar.FillDirection.LeftToRight;
		} else {
			bar.fillDirection = UIProgressBar.FillDirection.TopToBottom;
		}
	}
	
	
	
	/**滑块前景**/
	public static void SetUISliderForeground(UISlider slider, UIWidget foregroundWidget) {
		slider.foregroundWidget = foregroundWidget;
	}
	
	
	
	/**伸展样式**/
	public static void SetUIStretchStyleBasedOnWidth(UIStretch uiStretch) {
		uiStretch.style = UIStretch.Style.BasedOnHeight;
	}
	
	/**设置遮罩样式*/
	public static void SetUIPanelClipping(UIPanel panel, string clipping) {
		// "soft" selects soft clipping; "hard" and any other string, null included, fall back to
		// alpha clipping.
		switch (clipping) {
		case "hard":
			panel.clipping = UIDrawCall.Clipping.AlphaClip;
			break;
		case "soft":
			panel.clipping = UIDrawCall.Clipping.SoftClip;
			break;
		default:
			panel.clipping = UIDrawCall.Clipping.AlphaClip;
			break;
		}
	}
	
	
	public static Vector3 GetPositionByXML(XmlElement e ) {
		// The position2 attribute takes precedence; otherwise position is parsed.
		if(e.HasAttribute("position2")) {
			return ValdarenView.parsePositionEx(e, "position2");
		} else{
			return ValdarenView.parsePositionEx(e,"position");
		}
	}
	
	public static void SetUIPanelClippingRectByXml(UIPanel panel, XmlElement e) {
		string clip=null;
		// clip2 wins over clip; with neither attribute the panel's clip range is left unchanged.
		if(e.HasAttribute("clip2")) {
			clip="clip2";
		} else if(e.HasAttribute("clip") ) {
			clip="clip";
		} 
		if(null!=clip) {
			// Expects at least four comma-separated numbers: "0,0,400,300" gives
			// Vector4(0,0,400,300). Extra values are ignored and fewer throw.
			string[] values=e.GetAttribute(clip).Split(new char[]{','});
			panel.clipRange=new Vector4(float.Parse(values[0]), float.Parse(values[1]),
			                            float.Parse(values[2]), float.Parse(values[3]));
		}
	}
	
	public static List<FSpriteAnimation.SpriteInfo> GetSpriteInfoList(UIAtlas atlas) {
		List<FSpriteAnimation.SpriteInfo> list=new List<FSpriteAnimation.SpriteInfo>();
		// Each atlas sprite becomes one entry holding the atlas, its width, its height and its
		// name, in atlas order.
		foreach(UISpriteData spriteData in atlas.spriteList){
			FSpriteAnimation.SpriteInfo info=new FSpriteAnimation.SpriteInfo();
			info.atlas=atlas;
			info.w=spriteData.width;
			info.h=spriteData.height;
			info.name=spriteData.name;
			list.Add(info);
		}
		return list;
	}
	
	public static void SetSize(UIWidget widget, Vector3 size) {
		// Widgets take a pixel size truncated toward zero (12.7 becomes 12) and z is ignored; the
		// other overloads scale the transform instead.
		widget.width=(int)(size.x);
		widget.height=(int)(size.y);
	}
	
	public static void SetSize(UIPanel panel, Vector3 size) {
		panel.transform.localScale=size;
	}
	
	public static void SetSize(UISlider slider, Vector3 size) {
		slider.transform.localScale=size;
	}
	
	public static void SetSize(UIScrollBar scrollBar, Vector3 size) {
		scrollBar.transform.localScale=size;
	}
	
	public static Vector3 GetSize(UIWidget widget) {
		return new Vector3(widget.width, widget.height, 0);
	}
	
	public static UITweener TweenWidthBegin(GameObject eventReceiver, float duration, Vector3 width) {
		// A zero scale would leave the tweened widget invisible, so it is reset to one first.
		if(eventReceiver.transform.localScale==Vector3.zero) {
			eventReceiver.transform.localScale=Vector3.one;
		}
		// Height follows width so the aspect is kept while only width is tweened; the target is
		// width.x truncated to an int.
		eventReceiver.GetComponent<UIWidget>().keepAspectRatio=UIWidget.AspectRatioSource.BasedOnWidth;
		return TweenWidth.Begin(eventReceiver.GetComponent<UIWidget>(), duration, (int)width.x);
	}
	
	public static bool IsTweenWidth(UITweener uitweener) {
		return uitweener is TweenWidth;
	}
	
	public static UITweener TweenHeightBegin(GameObject eventReceiver, float duration, Vector3 width) {
		if(eventReceiver.transform.localScale==Vector3.zero) {
			eventReceiver.transform.localScale=Vector3.one;
		}
		// The y component of the vector is the target height.
		return TweenHeight.Begin(eventReceiver.GetComponent<UIWidget>(), duration, (int)width.y);
	}
	
	public static bool IsTweenHeight(UITweener uitweener) {
		return uitweener is TweenHeight;
	}
	
	private static void SetValdarenViewMaxDepth(ValdarenView view) {
		int maxDeep=0;
		foreach(ValdarenView v in ValdarenView.ViewList) {
			if(v.ViewDepth>maxDeep) {
				maxDeep=v.ViewDepth;
			}
		}
		view.ViewDepth=maxDeep+1;
	}
	
	public static void ViewCreateCompleted(ValdarenView view) {
		view.ViewDepth=view.Depth;
		// The view goes one above the highest ViewDepth in ValdarenView.ViewList: existing depths
		// 2 and 5 give 6. An empty list gives 1.
		SetValdarenViewMaxDepth(view);
		
		UIPanel psel= view.GetComponent<UIPanel>();
		if(null==psel) {
			psel=view.gameObject.AddComponent<UIPanel>();
		}
		// The root panel depth is ViewDepth times 100, so depth 6 yields 600 and each view gets
		// its own band of 100.
		psel.depth=view.ViewDepth*100;
		UIPanel[] panels= view.GetComponentsInChildren<UIPanel>(true);
		foreach(UIPanel p in panels) {
			if(p!=psel) {
				// Child panels, inactive ones included, are shifted into that band: a child at
				// depth 3 becomes 603.
				p.depth=psel.depth+p.depth;
			}
		}
	}
	
	public static void SetUIPanelClppingRegion(UIPanel panel, UIDrawCall.Clipping clipping, Vector4 clip) {
		if(clipping!=UIDrawCall.Clipping.None) {
			panel.clipping=clipping;
			panel.baseClipRegion=clip;
			panel.clipOffset=Vector2.zero;
		}
	}
	
	/**自动设置碰撞体*/
	public static void AutoBoxCollider(this GameObject widgetGo) {
		// Objects without a UIWidget are left untouched.
		UIWidget widget=widgetGo.GetComponent<UIWidget>();
		if(null!=widget) {
			BoxCollider box=widgetGo.GetComponent<BoxCollider>();
			if(null!=box) {
				// An existing collider is kept only when it is strictly larger than the widget on
				// both axes; otherwise the widget resizes it and keeps it fitted.
				if(box.size.x>widget.width) {
					if(box.size.y>widget.height) {
						return;
					}
				}
			}
			widget.autoResizeBoxCollider=true;
			widget.ResizeCollider();
		}
	}
	
	
	public static void UILableSetting(UILabel label, Vector3 scale) {
		// The x component becomes the font size, and the label then grows freely to fit its text.
		label.fontSize=(int)scale.x;
		label.overflowMethod =UILabel.Overflow.ResizeFreely;
	}
	
	public static void SetUILableDelayPosition(UILabel label, Vector3 position, UIWidget.Pivot pivot) {
		label.pivot= pivot;
		label.transform.position = position;
	}
	
	public static void UILableDelayPosition(UILabel label, Vector3 position) {
		DelaySettingLocalPosition.SetValue(label.gameObject, position, 0);
	}

	public static void SetUILabelOverflow(this UILabel label, string overflowText) {
		label.overflowMethod = ParseOverflow (overflowText);
	}

	public static UILabel.Overflow ParseOverflow(string overflowText){
		// Any unrecognized text, null included, yields ResizeFreely.
		UILabel.Overflow overFlow = UILabel.Overflow.ResizeFreely;
		switch (overflowText) {
			case "ShrinkContent":{
				overFlow = UILabel.Overflow.ShrinkContent;
				break;
			}case "ClampContent":{
				overFlow = UILabel.Overflow.ClampContent;
				break;
			}case "ResizeFreely":{
				overFlow = UILabel.Overflow.ResizeFreely;
				break;
			}
			case "ResizeHeight":{
				overFlow = UILabel.Overflow.ResizeHeight;
				break;
			}
		}
		return overFlow;
	}


	/**设置深度*/
	public static void SetDepth(GameObject go, int depth) {
		// Panels and widgets, inactive ones included, get consecutive depths from depth in
		// hierarchy order, e.g. 10, 11, 12. The two sequences are numbered separately.
		UIPanel[] panels=go.GetComponentsInChildren<UIPanel>(true);
		for(int i=0; i<panels.Length; i++) {
			UIPanel panel=panels[i];
			panel.depth=depth+i;
		}
		UIWidget[] widgets=go.GetComponentsInChildren<UIWidget>(true);
		for(int j=0; j<widgets.Length; j++) {
			UIWidget widget=widgets[j];
			widget.depth=depth+j;
		}
	}
	
	public static void SetUICameraEventType(UICamera uiCamera) {
	}
	
	public static void SetUIPanelDepthByValue(UIPanel panel, int depth) {
		panel.depth=depth;
	}
	
	public static void SetUIPanelDepth(this UIPanel panel) {
		// Nothing changes when no ValdarenView is found among the parents.
		ValdarenView view= NGUITools.FindInParents<ValdarenView>(panel.gameObject);
		if(null!=view) {
			UIPanel p=view.GetComponent<UIPanel>();
			if(null==p) {
				p=view.gameObject.AddComponent<UIPanel>();
				// A newly added root panel is raised through this same method before its depth is
				// used.
				SetUIPanelDepth(p);
			}
			// Offsets rather than replaces: with a highest panel depth of 7 under the view, a
			// panel at 2 becomes 10.
			panel.depth+=GetMaxDepth(p.gameObject)+1;
		}
	}
	
	public static void SetUIPanelDepthTopInGlobal(UIPanel panel) {
		// Starting from 0, the panel ends at depth 1 or higher even when every registered panel is
		// below zero.
		int maxDepth=0;
		foreach(UIPanel p in UIPanel.list) {
			if(p.depth>maxDepth) {
				maxDepth=p.depth;
			}
		}
		panel.depth=maxDepth+1;
	}
	
	public static void SetMaxDepthInPanel(UIWidget widget) {
		// Sets the widget equal to, not above, the highest widget depth in its panel.
		widget.depth=GetMaxDepthInPanel(widget);
	}
	
	public static int GetMaxDepth(GameObject ui) {
		UIPanel[] panels=ui.GetComponentsInChildren<UIPanel>(true);
		int maxDepth=0;
		foreach(UIPanel p in panels) {
			if(p.depth>maxDepth) {
				maxDepth=p.depth;
			}
		}
		return maxDepth;
	}
	
	public static int GetMaxDepthInPanel(UIWidget widget) {
		UIPanel panel=NGUITools.FindInParents<UIPanel>(widget.gameObject);
		// Widgets outside any panel report 0.
		if(null==panel) {
			return 0;
		}
		// Inactive widgets count here; GetMaxWidgetDepthInPanel counts only active ones.
		UIWidget[] widgets=panel.gameObject.GetComponentsInChildren<UIWidget>(true);
		int maxDepth=0;
		foreach(UIWidget w in widgets) {
			if(w.depth>maxDepth) {
				maxDepth=w.depth;
			}
		}
		return maxDepth;
	}
	
	
	
	/**设置服务器标签碰撞体*/
	public static void SetServerLabelColider(GameObject serverlabel) {
		BoxCollider collider=serverlabel.GetComponent<BoxCollider>();
		if(null==collider) {
			collider=serverlabel.AddComponent<BoxCollider>();
		}
		collider.center=new Vector3(10, 2, 0);
		collider.size=new Vector3(300, 30, 0);
	}


	public static void SetUIlabelLine(UILabel label) {
		string text=label.text;		
		// Turns each two-character sequence backslash-n in the text into a CRLF line break.
		text=text.Replace("\\n", "\r\n");		
		label.text=text;
	}	
	
	public static void SetBulletinLabel(UILabel label) {
		// Anchors to the parent with a top offset of -15 and applies it once. The anchor is then
		// cleared, so the label keeps that placement without following the parent later.
		label.SetAnchor(label.parent.gameObject, 0, 0, 0, -15);
		label.UpdateAnchors();
		
		GameObject noAnchor=null;
		label.SetAnchor(noAnchor);
		label.UpdateAnchors();
		
		string text=label.text;		
		text=text.Replace("\\n", "\r\n");		
		label.text=text;
		
		// The height grows with the text, and the collider is then resized to the new bounds.
		label.overflowMethod=UILabel.Overflow.ResizeHeight;
		
		Collider coll=label.collider;
		if(null==coll) {
			coll=label.gameObject.AddComponent<BoxCollider>();
		}
		label.ResizeCollider();
	}
	
	
	public static void SetKeepAspect(UIWidget widget, int aspectType) {
		// Codes 0, 1 and 2 map to free, width-based and height-based; other values leave the
		// setting unchanged.
		switch(aspectType) {
		case 0:
			widget.keepAspectRatio=UIWidget.AspectRatioSource.Free;
			break;
		case 1:
			widget.keepAspectRatio=UIWidget.AspectRatioSource.BasedOnWidth;
			break;
		case 2:
			widget.keepAspectRatio=UIWidget.AspectRatioSource.BasedOnHeight;
			break;
		}
	}
	
	
	
	
	public static void AddWidgetForBoxCollider(this GameObject colliderGo) {
		Collider collider= colliderGo.GetComponent<Collider>();
		if(null==collider) {
			return;
		}
		UIWidget wid=collider.GetComponent<UIWidget>();
		if(null==wid) {
			wid=collider.gameObject.AddComponent<UIWidget>();
		}
		// The widget gets the panel's current highest depth, so it ties with the topmost widget.
		wid.depth=GetMaxDepthInPanel(wid);
	}
	
	public static void AddColliderWidget(GameObject target) {
		// A new child named ColiderWidget carries the widget, so the target's own components stay
		// untouched.
		GameObject go=new GameObject("ColiderWidget");
		go.transform.parent=target.transform;
		AddWigForCollider(go);
	}

	public static void SetRenderQueue(GameObject go, int rq) {
		Renderer[] renders=go.GetComponentsInChildren<Renderer>(true);
		foreach(Renderer render in renders) {
			Material[] mats=render.materials;
			foreach(Material m in mats) {
				// Shifts each material relative to a 3000 baseline: with rq 3001, a material at
				// 3000 ends at 3001 and one at 3002 at 3003. The array is assigned back so the
				// renderer uses the changed queues.
				m.renderQueue=m.renderQueue+rq-3000;
			}
			render.materials=mats;
		}
	}

	public static void SetRenderQueueByPanel(this GameObject go){
		UIPanel panel = NGUITools.FindInParents<UIPanel> (go);
		// The panel is looked up now, but the queue is applied through DelayExectue with a count
		// of 2, at one above the panel's starting queue.
		DelayExectue.DelayExectueFrame (2, delegate {
			NGUIFix26To35.SetRenderQueue(go, panel.startingRenderQueue+1);
		});		
	}

	public static void SetFriendPanelClipRange(this UIPanel friendPanel)	{
		// Fixed clip range with centre (337, 0) and size 790 by 150.
		friendPanel.clipRange = new Vector4 (337, 0, 790, 150);
	}

	public static void SetUIInputOnSubmit(UIInput uiInput, System.Action onSubmit){
		// Adds rather than replaces, so each call registers one more handler.
		EventDelegate.Add (uiInput.onSubmit, () => 
			{
				onSubmit();
			});
	}

	public static void SetUIInputOnChange(UIInput uiInput, System.Action onChange){
		EventDelegate.Add (uiInput.onChange, () =>
			{
				onChange();
			});
	}	
	
	public static void AddWigForCollider(GameObject go) {
		UIWidget widget=go.GetComponent<UIWidget>();
		// An existing widget keeps its depth; only a new one is placed one above the panel's
		// highest widget depth.
		if(null==widget) {
			widget=go.AddComponent<UIWidget>();
			SetMaxDepthInPanel(widget);
			widget.depth++;
		}
	}
	
	public static int GetMaxWidgetDepthInPanel(UIPanel panel) {
		int maxdepth=0;
		// Only active widgets are counted.
		UIWidget[] widgets=panel.GetComponentsInChildren<UIWidget>();
		foreach(UIWidget w in widgets) {
			if(w.depth>maxdepth) {
				maxdepth=w.depth;
			}
		}
		return maxdepth;
	}
	
	public static void AddWidgetInPanel(GameObject go, int depth) {
		UIWidget widget=go.GetComponent<UIWidget>();
		if(null==widget) {
			widget=go.AddComponent<UIWidget>();
		}
		widget.depth=depth;
	}
	
	public static float AllSoldierListMediatorPosY() {
		return 110;
	}
	
	public static void AutoUpgradeUIImageButton(UIImageButton imageButton) {
		// Only buttons with these exact names or prefixes are converted; others are left as they
		// are.
		if(	imageButton.name=="additemnum" || imageButton.name=="removeitemnum"
		   || imageButton.name=="logoffButton" 
		   || imageButton.name.StartsWith("trainTime")
		   || imageButton.name.StartsWith("soldier")) {
			UIImageButton imgBtn=imageButton;
			UIButton btn=imgBtn.GetComponent<UIButton>();
			// A UIButton is created only when missing. Its tween target is the image button's
			// target, or the button's own object, and that object's sprite is reset to the normal
			// sprite.
			if(btn==null) {
				btn= imgBtn.gameObject.AddComponent<UIButton>();
				if(null != imgBtn.target) {
					btn.tweenTarget=imgBtn.target.gameObject;
				} else {
					btn.tweenTarget=imgBtn.gameObject;
				}
				UISprite sprite=btn.tweenTarget.GetComponent<UISprite>();
				if(null!=sprite) {
					sprite.spriteName=imgBtn.normalSprite;
				}
			}
			// Sprite names and pixel snap are copied on every call, to a new or an existing
			// UIButton.
			btn.hoverSprite=imgBtn.hoverSprite;
			btn.pressedSprite=imgBtn.pressedSprite;
			btn.disabledSprite=imgBtn.disabledSprite;
			btn.pixelSnap=imgBtn.pixelSnap;
			
			// The image button is disabled and pointed at a disabled copy of its target under the
			// same parent, so the original sprite is left to the UIButton.
			imgBtn.enabled=false;
			UISprite st=(UISprite)GameObject.Instantiate(imgBtn.target);
			st.enabled=false;
			st.transform.parent=imgBtn.target.transform.parent;
			imgBtn.target =st;
		}
	}

	public static Vector3 SelectScale(Vector3 ngui2Scale, Vector3 ngui3Scale){
		// Always returns the NGUI 3 value; the first argument is ignored.
		return ngui3Scale;
	}

	public static bool IsNGUI3(){
		return true;
	}
}
