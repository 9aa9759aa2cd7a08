/*
 * Runs a hero handbook screen that shows which heroes the player owns. On register it reads the
 * game status. When the view is ready it loads every configured hero into `books` and sends a
 * request to the socket proxy. A reply with result byte 15 marks the owned heroes and draws the
 * first star tier as a grid of icons. Clicking an owned icon highlights it, fills the name, job
 * and info labels, and replaces the `SoldierMediator` that shows the hero model. Tier buttons
 * rebuild the grid, and dragging the view rotates the model through notifications. Icon names
 * carry index, job, owned flag and id, and `OnClick` parses them back.
 */
namespace Assets.valdaren.Spartacus.View {
	using UnityEngine;
	using System.Collections;
	using System.Collections.Generic;
	using PureMVC.Interfaces;
	using Assets.valdaren.framework.util;
	using Assets.valdaren.framework.IO;
	using Assets.valdaren.framework.impl;
	using Assets.valdaren.framework.Net;
	using Assets.valdaren.Spartacus.impl;
	using Assets.valdaren.Spartacus.View.Component;
	using Assets.valdaren.Spartacus.Model.vo;

	class HandBookMediator:ValdarenMediator {
		public const string MEDIATOR_NAME="MEDIATOR_HandBookMediator";
		public const string ADD_LIGHTS_IN_HandBookMediator="ADD_LIGHTS_IN_HandBookMediator";
		public const string REMOVE_LIGHTS_IN_HandBookMediator="REMOVE_LIGHTS_IN_HandBookMediator";
		GameStatusVO gameStatus;
		HandBookView handbookView;
		UILabel labHeroName;
		UILabel labCompleted;
		UILabel labGotHeros;
		UILabel labJobname;
		UIScrollView handBookDraggablePanel;
		GameObject handbookg;
		GameObject light2Down;
		GameObject light2Up;
		/// <summary>
		/// One reader is reused for every hero-list reply; `HandleNotification` swaps its buffer
		/// each time.
		/// </summary>
		DataInputStream dis=new DataInputStream();
		/// <summary>
		/// While true, the next `initUI` auto-selects the first owned hero it draws;
		/// `soldiertempId` keeps that entry's index and `IstempID` lets the first click clear its
		/// highlight once.
		/// </summary>
		bool IsActiveOne = true;
		int soldiertempId = -1;
		bool IstempID = true;
		UIGrid handBookGuid;
		/// <summary>
		/// Index into `books` of the last clicked entry, or -1 when none has been clicked since the
		/// last tier change.
		/// </summary>
		public int tempbookID = -1;
		public int len;
		public short[] GotheroIds;
		BookInfo[] books;
		/// <summary>
		/// Counts owned entries drawn by `initUI`; tier buttons reset it before each rebuild.
		/// </summary>
		int lookedSoldierNum;//已拥有佣兵数量
		GameObject container;
		SoldierMediator soldierMediator;
		public HandBookMediator():base(MEDIATOR_NAME,new GameObject("handBookView").AddComponent<HandBookView>(),false) {
		}
		public override IList<string> ListNotificationInterests() {
			List<string> l=new List<string>();
			l.Add(MSG_Define.MSG_HEADER_NAME[4]);
			l.Add(ADD_LIGHTS_IN_HandBookMediator);
			l.Add(REMOVE_LIGHTS_IN_HandBookMediator);
			return l;
		}
		public override void OnRegister() {
			base.OnRegister();
			// `gameStatus` must be set here, because `OnInitializeViewCompleted` reads its newbie
			// task flags.
			gameStatus=((IProxy)Facade.RetrieveProxy("PROXY_GAMESTATUS")).Data as GameStatusVO;
			SendNotification("MEDIATOR_NAME_SHOW_LOADING");
		}
		void processGuide() {
			// Only result 15 is handled; any other result byte leaves the grid untouched.
			int result=dis.readByte();
			switch(result) {
				case 15:
					// Each received id is matched against `books` by a linear scan that stops at
					// the first hit; ids with no configured entry are ignored.
					len=dis.readNumber();
					GotheroIds=new short[len];
					for(int i=0;i<len;i++) {
						GotheroIds[i]=dis.readShort();
						for(int j=0;j<books.Length;j++) {
							if(books[j].id==GotheroIds[i]) {
								books[j].islook=true;
								break;
							}
						}
					}
					initUI(0);
					break;
			}
		}
		public override void HandleNotification(INotification notification) {
			string noticeName=notification.Name;
			switch(noticeName) {
				case "MSG_SOLDIER":
					dis.setBuffer(notification.Body as byte[]);
					// Position 1 skips the body's first byte, so `processGuide` starts at the
					// result byte.
					dis.setPosition(1);
					processGuide();
					break;
				case ADD_LIGHTS_IN_HandBookMediator:
					addLights();
					break;
				case REMOVE_LIGHTS_IN_HandBookMediator:
					removeLights();
					break;
			}
		}
		void initBooksInfo() {
			// `books` keeps the order of the `HeroArray` nodes, and that position is the index
			// later written into icon names.
			var heros=Configration.heroArrayConfig.SelectNodes("HeroArray");
			int len=heros.Count;
			books=new BookInfo[len];
			for(int i=0;i<heros.Count;i++) {    //初始化配置books[]
				var p =(System.Xml.XmlElement)heros[i];
				books[i]=new BookInfo();
				books[i].id=int.Parse(p.GetAttribute("id"));
				System.Xml.XmlElement ele=(System.Xml.XmlElement)Configration.heroConfig.SelectSingleNode("Hero[@id=" +books[i].id+ "]");
				books[i].job=byte.Parse(ele.GetAttribute("job"));
				books[i].info=ele.GetAttribute("info");
				books[i].face=int.Parse(ele.GetAttribute("face"));
				books[i].name=ele.GetAttribute("name");
				books[i].startype=byte.Parse(ele.GetAttribute("star"));
			}
		}
		void initUI(int index) {
			// Stops any running NGUI spring movement of the panel before its children are
			// replaced.
			if(handbookView.getPane("handBookPanel").gameObject.GetComponent<SpringPanel>()!=null) {
				handbookView.getPane("handBookPanel").gameObject.GetComponent<SpringPanel>().enabled=false;
			}
			// Icons are found through their box colliders. Each one is detached before `Destroy`,
			// because Unity destroys objects only at frame end and the old icons would otherwise
			// still be children when the grid is repositioned.
			var boxes=handbookView.getPane("handBookPanel").gameObject.GetComponentsInChildren<BoxCollider>();
			foreach(var item in boxes) {
				item.transform.parent=null;
				GameObject.Destroy(item.gameObject);//克服内存剧升的问题
			}
			for(int i=0;i<books.Length;i++) {
				System.Xml.XmlElement ele=(System.Xml.XmlElement)Configration.heroConfig.SelectSingleNode("Hero[@id=" +books[i].id+ "]");
				// `startype` is 1-based and `index` 0-based, so tier index 0 shows the 1-star
				// heroes; ids of 500 and above are never shown.
				if(books[i].startype-1!=index||books[i].id>=500) {	//配置表中查询该将星阶的将领id
					continue;
				}
				Color clr=Configration.soldierNameColor[books[i].startype-1];
				// Example: entry 26, job 3, owned, id 105 gives `BookButton_001a_3_1_105`.
				// Splitting on '_' yields index "001a" (hex 26), job "3" and id "105", which
				// `OnClick` reads back.
				GameObject bookIcon=handbookView.AddSprite(handbookg,
				"BookButton_"+i.ToString("x4")+"_"+books[i].job+"_"+(books[i].islook==true?1:0)+"_"+books[i].id,Vector3.zero,
				Vector3.one);
				//ps:这里不用NGUI自带的图集属性,自己制作了图集.在一张图集中有同心图片,所以为了方便,利用图片名获得必要数据
				handbookView.AddImage(bookIcon,"herobg","templeAtlas","herobook_"+(books[i].startype-1),Vector3.zero,Vector3.one,
				UISprite.Type.Simple,UIWidget.Pivot.Center,UISprite.FillDirection.Horizontal);
				handbookView.AddLabel(bookIcon,"label",string.Empty,books[i].name,clr,Vector3.down*70,
				new Vector3(16,16,1),UILabel.Effect.Outline,UIWidget.Pivot.Center);
				bookIcon.AddComponent<UIDragScrollView>();
				//如果图集未开启
				if(!books[i].islook) {	//未开启显示blank,加边框
					// Locked entries get a blank overlay and a collider but no `handbookbg`, which
					// is why `OnClick` checks `islook` before touching it.
					handbookView.AddImage(bookIcon,"herobg_1",
				"newgeneralAtlas","blank",new Vector3(0,0,-12),Vector3.one,UISprite.Type.Simple,UIWidget.Pivot.Center,
				UISprite.FillDirection.Horizontal);
					handbookView.AddBoxCollider(bookIcon,Vector3.zero,
					      new Vector3(121,133,handbookView.getBoxColliderZValue()));
				}else {	//开启显示头像
					//添加按钮正上方的头像
					var hicon=
					handbookView.AddImage(bookIcon,"headicon","soldierAtlas","herohead_"+0,new Vector3(0,-44,-10),Vector3.one,
					UISprite.Type.Simple,UIWidget.Pivot.Bottom,UISprite.FillDirection.Horizontal);
					// The image is created with a placeholder sprite, then switched to the hero's
					// face and resized to its native pixel size.
					hicon.spriteName="herohead_"+books[i].face;
					hicon.MakePixelPerfect();
					// The selection highlight is created hidden; only the selected entry shows it.
					books[i].handbookbg=
					handbookView.AddImage(bookIcon,"handbookbg","soldierAtlas","bookselect_bg",new Vector3(-1,-57,-10),
					Vector3.one,UISprite.Type.Simple,UIWidget.Pivot.Bottom,UISprite.FillDirection.Horizontal);
					books[i].obj=bookIcon;
					books[i].handbookbg.gameObject.SetActive(false);
					lookedSoldierNum++;
					handbookView.AddBoxCollider(bookIcon,Vector3.zero,
					      new Vector3(121,133,handbookView.getBoxColliderZValue()));
					var bs=bookIcon.AddComponent<UIButtonScale>();
					bs.pressed=Vector3.one*0.9f;
					// The first owned hero of a rebuilt tier is selected automatically, and
					// `IsActiveOne` is cleared so later owned entries are not.
					if(IsActiveOne) {
						changeSoldierInfo(i,books[i].id,books[i].job);
						books[i].handbookbg.gameObject.SetActive(true);
						soldiertempId=i;
						IsActiveOne=false;
					}
				}
			}
			NGUIFix26To35.SetGridPositon(handBookDraggablePanel,handBookGuid,new Vector3(-305,100,-5f));
			// Integer arithmetic over all configured books: 7 owned entries drawn out of 40 books
			// gives 700/40 = 17%.
			labCompleted.text=Common.getLocaleString("cs_HandBookMediator_136_0")+lookedSoldierNum*100/books.Length+"%";
			labGotHeros.text=Common.getLocaleString("cs_HandBookMediator_137_0")+lookedSoldierNum;
		}
		public override void OnInitializeViewCompleted(ValdarenView valdarenView) {
			base.OnInitializeViewCompleted(valdarenView);
			handbookView=ViewComponent as HandBookView;
			labHeroName=handbookView.getLabel("labHeroName");
			labCompleted=handbookView.getLabel("labCompleted");
			labGotHeros=handbookView.getLabel("labGotHeros");
			labJobname=handbookView.getLabel("labJobname");
			handbookView.getPane("plabInfo").clipSoftness=new Vector2(1,5);
			// A collider on the view's own GameObject makes it a click and drag target; `OnClick`
			// and `OnDrag` forward those events to the hero model.
			handbookView.AddBoxCollider(((HandBookView)ViewComponent).gameObject,new Vector3(180,35,-1f),
				new Vector3(330,240,handbookView.getBoxColliderZValue()));
			handbookg=handbookView.getPane("handBookPanel").gameObject;
			handBookDraggablePanel=handbookg.GetComponent<UIScrollView>();
			// The grid lays icons out three per row in 125 by 145 cells.
			handBookGuid=handbookg.AddComponent<UIGrid>();
			handBookGuid.cellWidth=125;
			handBookGuid.cellHeight=145;
			handBookGuid.arrangement=UIGrid.Arrangement.Horizontal;
			handBookGuid.maxPerLine=3;
			// `books` must be filled before the request below is sent, because the reply indexes
			// into it.
			initBooksInfo();
			IProxy socketProxy=Facade.RetrieveProxy("PROXY_SocketProxy");
			// Assigning a `Message` to the socket proxy's `Data` is how requests are sent here, as
			// with the newbie message below.
			Message m=new Message(4,15);
			socketProxy.Data=m;
			// If newbie task 7 is still open, it becomes the current task and its index is
			// reported to the server.
			if(gameStatus.NewbieTask[7]==0) {	//如果新手指引没完成
				gameStatus.NewBieTaskIndex=7;
				Message message=new Message(16,8);	//发送消息
				message.writeByte(gameStatus.NewBieTaskIndex);
				socketProxy.Data=message;
			}
			//隐藏读取窗口
			SendNotification("MEDIATOR_NAME_HIDE_LOADING");
		}
		/// <summary>
		/// Creates two half-intensity directional lights for the model; each is created only when
		/// absent, so repeated ADD notifications do not duplicate them.
		/// </summary>
		void addLights() {
			if(light2Down==null) {
				light2Down=new GameObject("light_To_Down");
				light2Down.layer=Configration.Layer_DEFAULT;
				light2Down.AddComponent<Light>();
				light2Down.light.type=LightType.Directional;
				light2Down.light.intensity=0.5f;
				light2Down.transform.localPosition=new Vector3(0.7268264f,1.139246f,-1.358453f);
				light2Down.transform.localRotation=Quaternion.Euler(new Vector3(55.6779f,4.38945f,98.2092f));
			}
			if(light2Up==null) {
				light2Up=new GameObject("light_To_Up");
				light2Up.layer=Configration.Layer_DEFAULT;
				light2Up.AddComponent<Light>();
				light2Up.light.type=LightType.Directional;
				light2Up.light.intensity=0.5f;
				light2Up.transform.localPosition=new Vector3(0.7122087f,-0.7316254f,-1.424166f);
				light2Up.transform.localRotation=Quaternion.Euler(new Vector3(299.8711f,2.418029f,288.7333f));
			}
		}
		/// <summary>
		/// The fields are nulled after destroying so that `addLights` can create the lights again.
		/// </summary>
		void removeLights() {
			if(light2Down!=null) {
				GameObject.Destroy(light2Down);
				light2Down=null;
			}
			if(light2Up!=null) {
				GameObject.Destroy(light2Up);
				light2Up=null;
			}
		}
		/// <summary>
		/// `bookID` is the index into `books` and `soldierID` the configured hero id; the labels
		/// come from `books`, while `job` is passed on to the model.
		/// </summary>
		void changeSoldierInfo(int bookID,int soldierID,byte job) {
			labHeroName.text=books[bookID].name;
			labJobname.text=Configration.jobNames[books[bookID].job];
			UILabel label=handbookView.getLabel("labInfo");
			label.spacingY=3;
			label.spacingX=2;
			label.text=books[bookID].info;
			NGUIFix26To35.SetBulletinLabel(label);
			//处理滚动事件,UIDraggablePanel已经废弃了。
			label.gameObject.AddComponent<UIDragScrollView>();
			showFBXInHandBook(soldierID,job);
		}
		void showFBXInHandBook(int id,byte job) {
			// Only one model mediator is kept: the previous one is removed before the new one is
			// registered.
			if(Facade.HasMediator("MEDIATOR_SoldierMediator")) {
				Facade.RemoveMediator("MEDIATOR_SoldierMediator");
			}
			System.Xml.XmlElement ele=(System.Xml.XmlElement)Configration.heroConfig.SelectSingleNode("Hero[@id=" +id+ "]");
			string path=ele.GetAttribute("model");
			Vector3 pos=new Vector3(190f,-55f,-150f);
			//挂接将领到物体上
			Assets.valdaren.Spartacus.Model.vo.SoldierData sd=new SoldierData();
			sd.job=job;
			soldierMediator=new SoldierMediator(((HandBookView)ViewComponent).gameObject,
					path,Configration.SoldierShowType.In_HandBook,sd,pos);
			Facade.RegisterMediator(soldierMediator);
			SendNotification("SHOW_SOLDIER_LOADING");
		}
		public override void OnDrag(GameObject sender,Vector2 delta) {
			base.OnDrag(sender,delta);
			if(sender.name.Equals("HandBookView")) {
				// Horizontal drags of 5 pixels or less are ignored; larger ones rotate the model
				// toward the drag direction.
				if(delta.x>5||delta.x<-5) {
					if(delta.x>0) {
						SendNotification("ROTATE_SOLDIER_RIGHT");
					}else if(delta.x<0) {
						SendNotification("ROTATE_SOLDIER_LEFT");
					}
				}
				delta=new Vector2(Input.mousePosition.x,Input.mousePosition.y);
			}
		}
		public override void OnClick(GameObject sender) {
			base.OnClick(sender);
			switch(sender.name) {
				case "HandBookView":
					SendNotification("SOLDIER_ON_CLICK");
					break;
				case "closeButton":
					// The lights and any model mediator are removed before this mediator removes
					// itself.
					SendNotification(REMOVE_LIGHTS_IN_HandBookMediator);
					if(Facade.HasMediator("MEDIATOR_SoldierMediator")) {
						Facade.RemoveMediator("MEDIATOR_SoldierMediator");
					}
					Facade.RemoveMediator(MEDIATOR_NAME);
					if(Facade.HasMediator("MEDIATOR_ChurchMediator")) {
						SendNotification("SHOW_DIAMONDHOLDER");
					}
					break;
				default:
					if(sender.name.StartsWith("BookButton_")) {
						string[] bName=sender.name.Split('_');
						int bookID=int.Parse(bName[1],System.Globalization.NumberStyles.HexNumber);
						Debug.LogWarning("bookID="+bookID);
						if(this.books[bookID].islook) {
							// The first click after an automatic selection hides that entry's
							// highlight; `IstempID` keeps this from running again until the next
							// tier change.
							if(soldiertempId!=-1&&IstempID) {
								this.books[soldiertempId].handbookbg.gameObject.SetActive(false);
								IstempID=false;
							}
							// Hides the highlight of the previously clicked entry before the new
							// one is shown.
							if(tempbookID!=-1&&this.books[tempbookID].islook) {
								this.books[tempbookID].handbookbg.gameObject.SetActive(false);
							}
							tempbookID=int.Parse(bName[1],System.Globalization.NumberStyles.HexNumber);
							int soldierID=int.Parse(bName[4]);
							byte job=byte.Parse(bName[2]);
							this.books[bookID].handbookbg.gameObject.SetActive(true);
							changeSoldierInfo(bookID,soldierID,job);
						}
					}
					else if(sender.name.StartsWith("Button_")) {
						string[] bName=sender.name.Split('_');
						int index=int.Parse(bName[1]);
						IsActiveOne=true;
						IstempID=true;
						soldiertempId=-1;
						tempbookID=-1;
						lookedSoldierNum=0;
						initUI(index-1);
					}
					break;
			}
		}
	}
}
