/*
 * Routes scene-level notifications in a PureMVC-style mediator. It parents incoming view
 * GameObjects under the 2D scene root at fixed or stacked depths and destroys them on removal. It
 * owns a notification overlay panel built in the constructor and a snapshot sprite built in
 * OnRegister. Stacked child views share the curDepth counter and the views list: addView advances
 * the counter by DEPTH_STEP and removeView rolls it back to the deepest remaining view. OnRegister
 * must run before notifications arrive, because the handlers read gameStatus and the snapshot
 * sprite that it fills in. Network error, exit-key, billing, sound and store-order notifications
 * become dialogs, SDK calls or socket messages, and dialog button results come back through
 * OnDialogResult.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.valdaren.framework.IO;
using Assets.valdaren.framework.Net;
using Assets.valdaren.framework.impl;
using Assets.valdaren.framework.util;
using Assets.valdaren.Spartacus;
using Assets.valdaren.Spartacus.impl;
using Assets.valdaren.Spartacus.Model;
using Assets.valdaren.Spartacus.Model.vo;
using Assets.valdaren.Spartacus.View;
using Assets.valdaren.Spartacus.View.Component;
using Assets.valdaren.The3rdSide.CommonSDK.AndroidSdks;
using UnityEngine;

public class ApplicationMediator : ValdarenMediator
{

    /// <summary>
    /// The name
    /// </summary>
    public const string MEDIATOR_NAME = "MEDIATOR_ApplicationMediator";
    public const string ADD_CHILD_TO_SCENE_2D = "ADD_CHILD_TO_SCENE_2D";
    public const string ADD_CHILD_TO_SCENE_3D = "ADD_CHILD_TO_SCENE_3D";
    public const string ADD_DIALOG_TO_SCENE_2D = "ADD_DIALOG_TO_SCENE_2D";
    public const string ADD_TOPITEM_TO_SCENE_2D = "ADD_TOPITEM_TO_SCENE_2D";
    public const string ADD_MOUSETRACK_TO_SCENE_2D = "ADD_MOUSETRACK_TO_SCENE_2D";
    public const string REMOVE_CHILD = "REMOVE_CHILD";
    public const string REMOVE_DIALOG = "REMOVE_DIALOG";
    public const string ADD_LOADING = "ADD_LOADING";
    public const string ADD_NOTIFICATION_MESSAGE = "ADD_NOTIFICATION_MESSAGE";
    public const string ADD_NOTIFICATION_BROADCAST_MESSAGE = "ADD_NOTIFICATION_BROADCAST_MESSAGE";
    public const string SET_CAMERA2D_CLEARFLAG_TO_DEPTHONLY = "SET_CAMERA2D_CLEARFLAG_TO_DEPTHONLY";
    public const string SET_CAMERA2D_CLEARFLAG_TO_SOLIDCOLOR = "SET_CAMERA2D_CLEARFLAG_TO_SOLIDCOLOR";
    public const string PLAY_SOUND = "PLAY_SOUND";
    public const string CACHE_MOUSE_TRACK = "CACHE_MOUSE_TRACK";
    public const string CLEAR_ALL_RESOURCE = "CLEAR_ALL_RESOURCE";
    //~@error。网络错误的通知
    public const string NETWORKERROR="APPLICATION_NEWWORKERROR";
    public const string CMCC_DO_BILLING = "CMCC_DO_BILLING";
    /// <summary>
    /// Notification 显示CMCC移动mm登录姓名
    /// </summary>
    public const string CMCC_SET_LOGIN_NAME = "CMCC_SET_LOGIN_NAME";
  
	public const string SNAPSHOT = "APP_SNAPSHOT";                  // 显示 快照
    /// <summary>
    /// Notification 隐藏快照
    /// </summary>        
    public const string HIDE_SNAPSHOT = "HIDE_APP_SNAPSHOT";                  // 隐藏 快照

    /// <summary>
    /// Gap between successive stacked child views; both Depth and the negated local z move by this
    /// amount on each addView, and curDepth starts at minus this step so the first added view lands
    /// on 0.
    /// </summary>
    private const int DEPTH_STEP = 30;
    /// <summary>
    /// The app
    /// </summary>
    SpartacusMain spartacus;
    /// <summary>
    /// The cur depth
    /// </summary>
    int curDepth = -DEPTH_STEP;
    /// <summary>
    /// The views
    /// </summary>
    List<ValdarenView> views = new List<ValdarenView>();

    /// <summary>
    /// Overlay container created in the constructor; notification message objects are reparented
    /// under it, so they share its Depth of 2200 and its layer.
    /// </summary>
    NotificationView notificationView;
    /// <summary>
    /// Filled by CACHE_MOUSE_TRACK; while it is null, ADD_MOUSETRACK_TO_SCENE_2D does nothing.
    /// </summary>
    AssetBundle mouseTrackAssetBundle;
    /// <summary>
    /// Read from the PROXY_GAMESTATUS proxy in OnRegister; every handler that touches it needs
    /// OnRegister to have run first.
    /// </summary>
    private GameStatusVO gameStatus;
    /// <summary>
    /// The _dis
    /// </summary>
	DataInputStream dis = new DataInputStream();
    private Texture2D m_snapshotTex=null;
	/// <summary>
	/// Created in OnRegister under the 2D camera; HIDE_SNAPSHOT and the depth-only clear flag
	/// deactivate it.
	/// </summary>
	private UISprite m_snapshot=null;
    private UIAtlas   m_uiAtlas=null;
    /// <summary>
    /// Initializes a new instance of the <see cref="ApplicationMediator"/> class.
    /// </summary>
    /// <param name="app">The app.</param>
    public ApplicationMediator(SpartacusMain app) : base(MEDIATOR_NAME )
    {
        spartacus = app;
        // The overlay gets its own UIPanel, is parented to the 2D scene root on the same layer,
        // and is reset to unit scale so parenting leaves it unscaled; Depth 2200 places it above
        // dialogs at 1700 and below loading screens at 2210.
        notificationView = new GameObject("notificationView").AddComponent<NotificationView>();
        notificationView.gameObject.AddComponent<UIPanel>();
        notificationView.gameObject.transform.parent = spartacus.scene2D.transform;
        notificationView.gameObject.layer = spartacus.scene2D.layer;
        notificationView.Depth = 2200;
        notificationView.gameObject.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// The result strings match the button ids given to the network-error dialogs in
    /// HandleNotification: reline reconnects to the game server, while network_err and tomain both
    /// switch to the resource update screen. Other results only reach the base handler.
    /// </summary>
    public override void OnDialogResult(string result)
    {
        base.OnDialogResult(result);
        switch (result)
        {
            case "reline":
                SendNotification("CMD_ConnectToServer", SocketProxy.ServerType.GameServer);
                break;
            case "network_err":
                SendNotification("CMD_ChangeScreenCommand", "MEDIATOR_UpdateResourceMediator");
                break;
            case "tomain":
                SendNotification("CMD_ChangeScreenCommand", "MEDIATOR_UpdateResourceMediator");
                break;
        }
    }
    /// <summary>
    /// Lists the notification interests.
    /// </summary>
    /// <returns></returns>
    public override IList<string> ListNotificationInterests()
    {
        // HandleNotification only receives names in this list, so a new case there needs its name
        // added here as well.
        List<string> interests = new List<string>();
        interests.Add(ADD_CHILD_TO_SCENE_2D);
        interests.Add(ADD_LOADING);
        interests.Add(REMOVE_CHILD);
        interests.Add(CACHE_MOUSE_TRACK);
        interests.Add(ADD_MOUSETRACK_TO_SCENE_2D);
        interests.Add(ADD_DIALOG_TO_SCENE_2D);
        interests.Add(REMOVE_DIALOG);
        interests.Add(ADD_CHILD_TO_SCENE_3D);
        interests.Add("KEY_EVENT");
        interests.Add(SET_CAMERA2D_CLEARFLAG_TO_SOLIDCOLOR);
        interests.Add(SET_CAMERA2D_CLEARFLAG_TO_DEPTHONLY);
        interests.Add(ADD_NOTIFICATION_MESSAGE);
        interests.Add(ADD_NOTIFICATION_BROADCAST_MESSAGE);
        interests.Add(PLAY_SOUND);
        interests.Add(CMCC_DO_BILLING);
        interests.Add(CMCC_SET_LOGIN_NAME);
        interests.Add(SNAPSHOT);
        interests.Add(HIDE_SNAPSHOT);
        interests.Add(CLEAR_ALL_RESOURCE);
        interests.Add(NETWORKERROR);

        interests.Add("NOTIFICATION_ITOOLS_LOGOUT");
        interests.Add("NOTIFICATION_APP_STORE");

        return interests;
    }
    /// <summary>
    /// Gets the max depth.
    /// </summary>
    /// <returns></returns>
    float getMaxDepth()
    {
        // Scans every loaded GameObject, inactive ones included, for the smallest world z,
        // starting from 0, and returns one below it; a lowest z of -12 gives -13, and if no z is
        // negative the result is -1.
        GameObject[] gos = Resources.FindObjectsOfTypeAll(typeof(GameObject)) as GameObject[];
        float depth = 0f;
        for (int i = 0; i < gos.Length; i++)
        {
            if (gos[i].transform.position.z < depth)
                depth = gos[i].transform.position.z;
        }
        return depth - 1f;
    }
    /// <summary>
    /// Adds the view.
    /// </summary>
    /// <param name="view">The view.</param>
    void addView(ValdarenView view)
    {

		// Each added view goes one step deeper than the last: from the initial -30, successive
		// views get Depth 0, 30, 60 and local z 0, -30, -60, with x and y kept.
		views.Add(view);
		curDepth += DEPTH_STEP;						
        view.Depth = curDepth;
        view.transform.localPosition = new Vector3(view.transform.localPosition.x, view.transform.localPosition.y, -curDepth);
    }


    /// <summary>
    /// Removes the view.
    /// </summary>
    /// <param name="view">The view.</param>
    void removeView(ValdarenView view)
    {
        // Rather than stepping back by one, curDepth is reset to the largest Depth still in the
        // list; with views at 0, 30 and 60, removing 60 sets it to 30 and the next add reuses 60.
        // With the list empty it becomes 0, so the next view gets 30 rather than 0. A null view
        // removes nothing, and the recount still runs.
        views.Remove(view);
		int maxDepth=0;
		foreach (var item in views)
		{
			if(maxDepth<item.Depth){ maxDepth=item.Depth;}
		}
        curDepth = maxDepth;//当前的View设置为当前最深层就可以了！
    }
    /// <summary>
    /// Processes the shop.
    /// </summary>
    /// <param name="data">The data.</param>
    public void processShop(byte[] data)
    {
        // Skips the first byte of the payload, then reads a one-byte response type; only a type of
        // 7 goes on to read a short command id, and any other value returns at once.
        dis.setBuffer(data);
        dis.setPosition(1);
        short responseId; //操作的码值
        byte responseCode = dis.readByte(); //返回的类型
        if (responseCode != 7)
        {
            return;
        }
        else
        {
            responseId = dis.readShort(); //响应命令的类型
        }
    }

    /// <summary>
    /// Handles the notification.
    /// </summary>
    /// <param name="notification">The notification.</param>
    override public void HandleNotification(PureMVC.Interfaces.INotification notification)
    {
        switch (notification.Name)
        {
            //==>>~@网络错误
            case NETWORKERROR:
                // The body must be a boxed int error code, since a null or other type throws in
                // the cast. -600 shows an information box whose result is network_err, and -404
                // clears the stored error code and chooses a dialog by tutorial progress. For -500
                // and any other code, nothing happens beyond the log.
                Debug.Log("EEEEEEEEEEEEEEEEEEEE NNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNNEtwork errr!!!!!!!!!!!!!!!!!!!!!!!!!   " + gameStatus.ErrorCode);
                switch ((int)notification.Body)
                {
                    case -600:
                        SendNotification("command_ShowInformationCommand", new InformationVO(eventDispatcher, Common.getLocaleString("cs_ArenaMediator_156_0"), Common.getLocaleString("cs_MainMediator_245_0"), "network_err"));
                        break;
                    case -404:
                        gameStatus.ErrorCode = 0;
                        // Players before tutorial step 25 get only the information box; later
                        // players get a yes/no popup whose buttons return reline or tomain to
                        // OnDialogResult.
                        if (gameStatus.NewbieGuideStep < 25)
                        {
                            SendNotification("command_ShowInformationCommand", new InformationVO(eventDispatcher, Common.getLocaleString("cs_ArenaMediator_156_0"), Common.getLocaleString("cs_MainMediator_245_0"), "network_err"));
                        }
                        else
                        {
                            SendNotification("CMD_PopupMenuCommand",
                                new OpenWindowParmVO(OpenWindowParmVO.OpenMode.Popup, typeof(OptionDialogMediator), new object[] { OptionDialogMediator.DialogType.YesNo, eventDispatcher, Common.getLocaleString("cs_ArenaMediator_156_0"), Common.getLocaleString("cs_MainMediator_248_0"),new string[] { "reline", "tomain" } }));
                        }
                        break;
                    case -500:
                        break;
                }


                break;
                
            //<<~@网络错误
            case HIDE_SNAPSHOT:
				// m_snapshot is created in OnRegister, so this needs the mediator to be registered
				// first.
				m_snapshot.gameObject.SetActive(false);
                break;

            case SNAPSHOT:
                break;

            case CMCC_SET_LOGIN_NAME:
                Debug.Log("set cmcc user name = " + notification.Body);
                // The body is read with as, so a non-string body stores null.
                gameStatus.CmccID = notification.Body as string;
                break;
            case CMCC_DO_BILLING:
                // Takes three characters starting at index 9 as the pay code, so a body of
                // ABCDEFGHI123XYZ yields 123; a body shorter than 12 characters throws.
                string payCode = (notification.Body as string).Substring(9, 3);
                gameStatus.CmBillingAndroidDemo.Billing(payCode, gameStatus.CmBillingCPParams);
                break;

            //~@play the music
            case PLAY_SOUND:
                // Sounds are skipped entirely while the music setting is off.
                if (gameStatus.IsMusic)
                {
                    AudioController.Play(notification.Body as string);
                }
                break;
            //这里是共用的
            case ADD_NOTIFICATION_BROADCAST_MESSAGE:
            case ADD_NOTIFICATION_MESSAGE:
                // Both message kinds share this path: the body object is moved under the overlay
                // and put on its layer before the overlay is told its contents changed.
                GameObject vg1 = notification.Body as GameObject;
                vg1.transform.parent = notificationView.gameObject.transform;
                vg1.layer = notificationView.gameObject.layer;
                NGUIFix26To35.ViewCreateCompleted(notificationView);
                break;
            case REMOVE_CHILD:
                // Unity defers Destroy to the end of the frame, so the component can still be read
                // on the next line and the view can leave the depth stack.
                GameObject vg = notification.Body as GameObject;
                GameObject.Destroy(vg);
                ValdarenView valdarenView = vg.GetComponent<ValdarenView>();
                removeView(valdarenView);
                break;
            case REMOVE_DIALOG:
                GameObject vwg = notification.Body as GameObject;
                // Dialogs are never added to the views list, so destroying one leaves curDepth
                // untouched.
                GameObject.Destroy(vwg);
                break;

            case CACHE_MOUSE_TRACK:
                // Keeps the downloaded bundle for later track effects; the body must be a WWW, and
                // any other body throws on the property access.
                mouseTrackAssetBundle = (notification.Body as WWW).assetBundle;
                break;
			case ADD_MOUSETRACK_TO_SCENE_2D:
				// Each request spawns a fresh copy of the bundle's main asset and moves it and all
				// its children to the GUI layer. It places the copy at the given x and y, with z
				// fixed at -2195 and 75 times scale, under the 2D scene, and destroys it after 0.8
				// seconds.
				if (mouseTrackAssetBundle != null)
				{
					GameObject go = (GameObject)GameObject.Instantiate(mouseTrackAssetBundle.mainAsset);
					Transform[] trs = go.GetComponentsInChildren<Transform>();
					foreach (Transform tr in trs)
					{
						tr.gameObject.layer = Configration.Layer_GUI;
					}
					Vector3 V = ((Vector3)notification.Body);
					Vector3 index = V;
					index.z = -2195;
					Unity_Ex.GameObjectToParent(go, index, Vector3.one * 75, Quaternion.identity, spartacus.scene2D);

					GameObject.Destroy(go, 0.8f);
				}

				break;
            case ADD_TOPITEM_TO_SCENE_2D:

              
                break;

            case ADD_DIALOG_TO_SCENE_2D:
                // Dialogs all sit at a fixed Depth and z of 1700 instead of using the stacked
                // counter, so with no removals they stay above stacked child views until the 58th
                // stacked add, when curDepth reaches 1710.
                GameObject vg3 = notification.Body as GameObject;
                //设置FXSMView的父元件为spartacus.scene2D，这样容器可以继承scene2D.panel
                Unity_Ex.GameObjectToParent(vg3, spartacus.scene2D);
                //重置深度
                vg3.GetComponent<ValdarenView>().Depth = 1700;
                //设置位置信息
                vg3.transform.localPosition = new Vector3(vg3.transform.localPosition.x, vg3.transform.localPosition.y, -1700);

                break;
            case ADD_LOADING:
                // Loading screens get Depth and z 2210, the highest fixed value here, above the
                // 2200 notification overlay and the 1700 dialogs.
                GameObject vg4 = notification.Body as GameObject;
                Unity_Ex.GameObjectToParent(vg4, spartacus.scene2D);
                vg4.GetComponent<ValdarenView>().Depth = 2210;
                vg4.transform.localPosition = new Vector3(vg4.transform.localPosition.x, vg4.transform.localPosition.y, -2210);
                break;

            //~@增加一个2D子物体
            case ADD_CHILD_TO_SCENE_2D:
                // Unlike dialogs and loading screens, child views go through addView and take the
                // next stacked depth; the body must carry a ValdarenView.
                GameObject vg5 = notification.Body as GameObject;
                Unity_Ex.GameObjectToParent(vg5, spartacus.scene2D);
                //包含在基类FXSMView里的一个深度信息
                addView(vg5.GetComponent<ValdarenView>());

                break;

            //~@增加一个3D子物体
            case ADD_CHILD_TO_SCENE_3D:
                // The object is only logged; it is neither parented nor tracked.
                GameObject vg6 = notification.Body as GameObject;
                Debug.Log(("add to 3D scene "+vg6));
                break;

            //~@设置depth only
            case SET_CAMERA2D_CLEARFLAG_TO_DEPTHONLY:
                // Switching to depth-only clearing also hides the snapshot sprite.
                spartacus.camera2D.clearFlags = CameraClearFlags.Depth;
				m_snapshot.gameObject.SetActive(false); 
                break;

            //~@设置solid
            case SET_CAMERA2D_CLEARFLAG_TO_SOLIDCOLOR:
               // Solid-color clearing leaves the snapshot sprite as it is.
               spartacus.camera2D.clearFlags = CameraClearFlags.SolidColor;
              
				
				
                break;

            //~@keyevent
            case "KEY_EVENT":
                //通过CMCC进入
                if (Configration.isCMCCBuilding == true)
                {
                    CmBillingAndroid.Instance.ExitWithUI();
                }
                //通过360进入
                else if ("360a".Equals(Configration.sdkName))
                {
                    AndroidSdks.Logout();
                }
                else if ("uca".Equals(Configration.sdkName))
                {
                    AndroidSdks.Quit();
                }
                else if ("91a".Equals(Configration.sdkName))
                {
                    AndroidSdks.Quit();
                }
                else
                {
                    //提示是否退出游戏
                    NativeDialogs.Instance.ShowMessageBox(Common.getLocaleString("cs_ApplicationMediator_247_0"), Common.getLocaleString("cs_ApplicationMediator_247_1"),
                                                          new string[] {Common.getLocaleString("cs_ApplicationMediator_247_2"), Common.getLocaleString("cs_ApplicationMediator_247_3")},
                                                          false,
                    (button) =>
                    {
                        // Only the first button, matched by its localized label, quits; any other
                        // choice just closes the box.
                        if (button.Equals(Common.getLocaleString("cs_ApplicationMediator_247_2")))
                        {
                            Application.Quit();
                        }
                    });                       
                }
                break;
            case CLEAR_ALL_RESOURCE:
                ResourceCache.Instance.clear();
                break;

            case "NOTIFICATION_ITOOLS_LOGOUT":
                // Clears the stored user profile before returning to the main screen.
                gameStatus.emptyUserProfile();
                SendNotification("CMD_ChangeScreenCommand", "MEDIATOR_MainMediator");
                break;

            //网赚
            case "NOTIFICATION_APP_STORE":
                // Runs only while a pending AppLong value is saved, so a repeat notification after
                // the keys are deleted builds nothing.
                if (!string.IsNullOrEmpty(PlayerPrefs.GetString("AppLong")))
                {
                    Debug.Log("@@@@@@@@in Assets.valdaren.Spartacus.impl.NotificationDefine.NOTIFICATION_APP_STORE:@@@@###" + PlayerPrefs.GetString("AppLong"));
                    // The short length prefix written below is the encoded byte count, not the
                    // string's character count, and it precedes exactly those bytes;
                    // Encoding.Default follows the platform's default encoding.
                    byte[] msg = System.Text.Encoding.Default.GetBytes(PlayerPrefs.GetString("AppLong"));
                    // After the 3 and 103 header values, the message holds the order number as a
                    // short string, the byte length as a short, then the raw bytes; assigning it
                    // to the socket proxy's Data hands it over.
                    Message message = new Message(3, 103);

                    message.writeShortString(PlayerPrefs.GetString("AppOrderNum"));
                    message.writeShort(msg.Length);
                    message.write(msg);
                    Facade.RetrieveProxy("PROXY_SocketProxy").Data = message;

                    // 删除
                    PlayerPrefs.DeleteKey("AppLong");
                    PlayerPrefs.DeleteKey("AppOrderNum");
                }
                break;
        }
    }
    /// <summary>
    /// Called when [register].
    /// </summary>
    override public void OnRegister()
    {
        // LoadingMediator is registered and gameStatus and the snapshot sprite are set up here,
        // not in the constructor, so handlers depend on registration having happened.
        base.OnRegister();

        Facade.RegisterMediator(new LoadingMediator());
        gameStatus = Facade.RetrieveProxy("PROXY_GAMESTATUS").Data as GameStatusVO;

		m_snapshot = new GameObject("snapshot").AddComponent<UISprite>();
		Unity_Ex.GameObjectToParent(m_snapshot.gameObject, spartacus.camera2D.gameObject);

    }
    /// <summary>
    /// Called when [remove].
    /// </summary>
    override public void OnRemove()
    {
        base.OnRemove();
    }
}
