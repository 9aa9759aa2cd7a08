/*
 * Builds and runs an equipment list screen. When the view finishes initializing, it lays out a
 * grid inside a scroll view, adds one cell for each matching production entry and shows a detail
 * panel for the first cell. GetEquipmentList collects produce[12] values into allequipnum and
 * equipnum, and ChildrenEquipmentList turns them into grid cells. The first cell and each later
 * click write smithID and itemInfoID onto the shared GameStatusVO. showEquipInfo reads those two
 * fields to rebuild the panel, so they must be set before it runs.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Assets.valdaren.framework.impl;
using Assets.valdaren.Spartacus.Model.vo;
using Assets.valdaren.Spartacus.View.Component;
using Assets.valdaren.framework.ui;
using UnityEngine;

namespace Assets.valdaren.Spartacus.View
{
	internal class EquipmentListMediator : ValdarenMediator
	{
		/// <summary>
		/// Hides the base constant; the constructor passes the same literal, and OnClick removes
		/// the mediator by this name.
		/// </summary>
		public new const string MEDIATOR_NAME = "MEDIATOR_EquipmentListMediator";
		/// <summary>
		/// Shared game state fetched in OnRegister; its smithID and itemInfoID choose what
		/// showEquipInfo draws.
		/// </summary>
		private GameStatusVO gameStatus;
		private MyInfoVo myInfo;
        private GameObject equipmentg;
        private EquipmentListView equipmentlistView;
        private UIGrid equipmentgrid;
        /// <summary>
        /// Scroll view of the List pane; the grid component is added to this same GameObject, so
        /// cells become its children.
        /// </summary>
        private UIScrollView equipmentDraggablePanel; 
        private FGrid equipGrid;
        /// <summary>
        /// Number of entries in allequipnum; GetEquipmentList fills both together and
        /// ChildrenEquipmentList reads them as a pair.
        /// </summary>
        private int equipnum;
        private short[] allequipnum;
        /// <summary>
        /// Current detail panel, destroyed and rebuilt on each showEquipInfo call;
        /// equipallMaterialg is its child and goes with it.
        /// </summary>
        private GameObject equipPropertyg;
        private GameObject equipallMaterialg;
        private int[] tempJumpID_1;
        private int[] tempJumpID_2;
        private int[] tempJumpID_3;



		/// <summary>
		/// Each construction creates a new GameObject that carries the view component.
		/// </summary>
		public EquipmentListMediator() : base("MEDIATOR_EquipmentListMediator", new GameObject("EquipmentListView").AddComponent<EquipmentListView>(), false)
		{
		}
		
		public override void OnRegister()
		{
			base.OnRegister();
			// The loading indicator shown here is hidden at the end of OnInitializeViewCompleted,
			// once the list is built.
			this.SendNotification("MEDIATOR_NAME_SHOW_LOADING");
			// The as casts give null if a proxy's data has another type; gameStatus is used later
			// without a null check.
			this.gameStatus = this.Facade.RetrieveProxy("PROXY_GAMESTATUS").Data as GameStatusVO;
			this.myInfo = this.Facade.RetrieveProxy("Proxy_MyInfoProxy").Data as MyInfoVo;
		}
		
		/// <summary>
		/// No notifications are handled; the mediator reacts only to view clicks.
		/// </summary>
		public override IList<string> ListNotificationInterests()
		{
			List<string> notiList = new List<string>();
			return notiList;
		}
		
		public override void OnInitializeViewCompleted(ValdarenView valdarenView)
		{
            base.OnInitializeViewCompleted(valdarenView);

			this.equipmentlistView = (this.ViewComponent as EquipmentListView);
			this.equipmentg = this.equipmentlistView.getPane("EquipmentListView").gameObject;

            this.equipmentDraggablePanel = this.equipmentlistView.getPane("List").GetComponent<UIScrollView>();
            // With disableDragIfFits set, a list that fits inside the panel cannot be dragged.
            this.equipmentDraggablePanel.disableDragIfFits = true;
            this.equipmentgrid = this.equipmentDraggablePanel.gameObject.AddComponent<UIGrid>();
            this.equipmentgrid.cellWidth = 100;
			this.equipmentgrid.cellHeight = 95;
			// Cells are 100 by 95 units, and each line holds at most 4 cells before the grid
			// wraps.
			this.equipmentgrid.maxPerLine = 4;
            this.equipmentgrid.arrangement = UIGrid.Arrangement.Vertical;
			// Must run after the grid setup, because the cells are parented to equipmentgrid's
			// GameObject.
			this.ShowEquipList();
            
			this.SendNotification("MEDIATOR_NAME_HIDE_LOADING");

        }

        private void ShowEquipList()
        {
            // Fills equipnum and allequipnum, which the next call reads.
            this.GetEquipmentList();
            this.ChildrenEquipmentList(this.equipnum, this.allequipnum);
        }

        private void GetEquipmentList()
        {
            // The entries are collected in a list, so the array size and equipnum follow the
            // number of produce row and equipment pairs that match.
            List<short> equipList = new List<short>();
            // Pairs every production row with every equipment entry, so the work grows as rows
            // times entries.
            foreach (KeyValuePair<short, int[]> pair in Configration.produceConfig)
            {
                int[] produce = pair.Value;
                foreach (KeyValuePair<short, short[]> equip in Configration.equipmentConfig)
                {
                    short[] equipProperty = equip.Value;
                    //装备（equipment）
                    if (equipProperty[2] < 5 && produce[1] == equip.Key && equip.Key != 0 && equip.Key < 130)	//第三个值是武器种类（0是默认类）
                    {
                        // Stores produce[12], not the row key; ChildrenEquipmentList compares it
                        // with row keys, and OnClick compares it with produce[12].
                        equipList.Add((short)produce[12]);
                    }
                }
            }
            this.allequipnum = equipList.ToArray();
            this.equipnum = equipList.Count;
        }

        //显示装备
        public void ChildrenEquipmentList(int num, short[] equipnum)
        {
            for (int i = 0; i < num; i++)
            {
                GameObject equip = this.equipmentlistView.AddSprite(((UnityEngine.Component)this.equipmentgrid).gameObject, "EquipmentList_" + equipnum[i].ToString("x4"), Vector3.zero, Vector3.one);
                //背景图片
                this.equipmentlistView.AddImage(equip, "box", "newgeneralAtlas", "box", Vector3.zero, Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);

                //改变图片
                foreach (KeyValuePair<short, int[]> pair in Configration.produceConfig)
                {
					
                    int[] produce = pair.Value;
                    // Only rows whose first value is 0 can decorate a cell, and only the row whose
                    // key equals the cell's stored id.
                    if (produce[0] == 0)
                    {
                        // The first cell also selects the item shown at startup, so showEquipInfo
                        // runs once from here.
                        if (i == 0)
                        {
                            if (pair.Key == equipnum[i])
                            {
                                XmlElement xmlelement = Configration.getEquipmentConfig(produce[1]);
                                if (xmlelement != null)
                                {
                                    // int.Parse throws if the level attribute is missing or not a
                                    // number.
                                    int level = int.Parse(xmlelement.GetAttribute("level"));
                                    // This name is what OnClick needs: it checks for the equipList
                                    // prefix and reads the hex id from the third part. Cells
                                    // without an equipment config element keep the EquipmentList_
                                    // name and are ignored on click.
                                    equip.name = "equipList_" + level + "_" + equipnum[i].ToString("x4");
                                }
								// Both fields must be set before showEquipInfo, which reads them.
								this.gameStatus.smithID = pair.Key;
								this.gameStatus.itemInfoID = (short)produce[1];
                                //显示装备图片
                                this.equipmentlistView.AddImage(equip, "itembg_" + equipnum[i].ToString("x4"), "equipAtlas", "equip_" + produce[1], new Vector3(0, 0, -1), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);

                                //显示装备名
                                this.equipmentlistView.AddLabel(equip, "equipLabel", string.Empty, Configration.allequipmentName[(short)produce[1]], Color.white, new Vector3(0, -50, 0), Vector3.one * 16, UILabel.Effect.Shadow, UIWidget.Pivot.Center);

                                //显示装备信息
                                this.showEquipInfo();

                            }
                        }
                        else
                        {
                            // Later cells get the same name, image and label but leave the shared
                            // state and the detail panel untouched.
                            if (pair.Key == equipnum[i])
                            {
                                XmlElement xmlelement = Configration.getEquipmentConfig(produce[1]);
                                if (xmlelement != null)
                                {
                                    int level = int.Parse(xmlelement.GetAttribute("level"));
                                    equip.name = "equipList_" + level + "_" + equipnum[i].ToString("x4");
                                }
                                //显示装备图片
                                this.equipmentlistView.AddImage(equip, "itembg_" + equipnum[i].ToString("x4"), "equipAtlas", "equip_" + produce[1], new Vector3(0, 0, -1), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);

                                //显示装备名
                                this.equipmentlistView.AddLabel(equip, "equipLabel", string.Empty, Configration.allequipmentName[(short)produce[1]], Color.white, new Vector3(0, -50, 0), Vector3.one * 16, UILabel.Effect.Shadow, UIWidget.Pivot.Center);
                            }
                        }
                    }
                }
                
                // Drags that start on a cell still scroll the list, and the 80 by 80 collider
                // receives the clicks.
                equip.AddComponent<UIDragScrollView>();
                this.equipmentlistView.AddBoxCollider(equip, new Vector3(0f, 0f, -1), new Vector3(80f, 80f, this.equipmentlistView.getBoxColliderZValue()));
            }

            // Positions the grid inside the scroll view once all cells exist.
            NGUIFix26To35.SetGridPositon(this.equipmentDraggablePanel, this.equipmentgrid, new Vector3(-320, 145, -1));
        }

        /// <summary>
        /// Rebuilds the detail panel: icon, description, stars and stats come from
        /// gameStatus.itemInfoID, and material slots come from gameStatus.smithID. smithID must be
        /// a key of produceConfig, or the indexer throws.
        /// </summary>
        private void showEquipInfo()
        {
			if(this.equipPropertyg != null)
			{
				// Also removes the old material slots as children; Unity carries out Destroy at
				// the end of the current frame.
				GameObject.Destroy(this.equipPropertyg);
            }
            this.equipPropertyg = this.equipmentlistView.AddSprite(this.equipmentg, "MenuEquip", new Vector3(277, 130, 0), Vector3.one);

            //显示“物品说明”
            this.equipmentlistView.AddImage(this.equipPropertyg, "bg", "newgeneralAtlas", "voltagerect", new Vector3(0, -140, 0), new Vector3(195, 395, 1), UISprite.Type.Sliced, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);

            this.equipmentlistView.AddImage(this.equipPropertyg, "box", "newgeneralAtlas", "box", Vector3.zero, Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);

            this.equipmentlistView.AddImage(this.equipPropertyg, "imgicon", "equipAtlas", "equip_" + this.gameStatus.itemInfoID, new Vector3(0, 0, -1), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);

            //装备介绍
            UILabel equipInfo = this.equipmentlistView.AddLabel(this.equipPropertyg, "labequipmsginfo", string.Empty, Configration.allequipmentInfo[(short)this.gameStatus.itemInfoID], Color.white, new Vector3(-80, -120, 0), Vector3.one * 16, UILabel.Effect.Shadow, UIWidget.Pivot.TopLeft);
            equipInfo.width = 160;
            // A fixed width with height resizing makes long descriptions wrap onto more lines.
            NGUIFix26To35.SetUILabelOverflow(equipInfo, "ResizeHeight");

            //显示星级
            XmlElement equipSatar = Configration.getEquipmentConfig(this.gameStatus.itemInfoID);
            // Without a config element, no star label is added.
            if (equipSatar != null)
            {
                Debug.LogWarning("equip.level=" + equipSatar.GetAttribute("level"));
                UILabel eqLabel = this.equipmentlistView.AddLabel(this.equipPropertyg, "labStarInfo", string.Empty, string.Empty, Color.white, new Vector3(0, -50, 0), Vector3.one * 16, UILabel.Effect.Shadow, UIWidget.Pivot.Center);
                // Levels 1 to 6 show that many stars, for example level 3 gives three; any other
                // number shows a none text in the build's language.
                switch (int.Parse(equipSatar.GetAttribute("level")))
                {
                    case 1:
                        eqLabel.text = "★";
                        break;
                    case 2:
                        eqLabel.text = "★★";
                        break;
                    case 3:
                        eqLabel.text = "★★★";
                        break;
                    case 4:
                        eqLabel.text = "★★★★";
                        break;
                    case 5:
                        eqLabel.text = "★★★★★";
                        break;
                    case 6:
                        eqLabel.text = "★★★★★★";
                        break;
                    default:
                        if (Configration.isEngVerBuilding)
                        {
                            eqLabel.text = "Without";
                        }
                        else
                        {
                            eqLabel.text = "无";
                        }
                        break;
                }
            }
          
            //装备属性
            UILabel equipPropertyInfo = this.equipmentlistView.AddLabel(this.equipPropertyg, "labequipPropertyinfo", string.Empty, string.Empty, Color.white, new Vector3(0, -90, 0), Vector3.one * 16, UILabel.Effect.Shadow, UIWidget.Pivot.Center);

            // Walks 11 stat slots and appends only positive values, one line each.
            for (int i = 0; i < 11; i++)
            {
                if (Configration.equipmentinitprotpery[(int)this.gameStatus.itemInfoID][i] > 0)
                {
                    if (Configration.isEngVerBuilding)
                    {
                        // English templates use {s} as the placeholder; a template such as Attack
                        // +{s} with value 15 becomes Attack +15.
                        equipPropertyInfo.text = equipPropertyInfo.text + Configration.equipmentprotpery[i].Replace("{s}", "" + Configration.equipmentinitprotpery[(int)this.gameStatus.itemInfoID][i]) + "\n";
                    }
                    else
                    {
                        // Here every letter s in the template is replaced by the value.
                        equipPropertyInfo.text = equipPropertyInfo.text + Configration.equipmentprotpery[i].Replace("s", "" + Configration.equipmentinitprotpery[(int)this.gameStatus.itemInfoID][i]) + "\n";
                    }
                }
            }


            // Container for the material slots; as a child of the detail panel it is destroyed
            // with it.
            this.equipallMaterialg = this.equipmentlistView.AddSprite(this.equipPropertyg, "MaterialInfo", new Vector3(180, -200, 0), Vector3.one);

            //材料跳转1
            if (Configration.produceConfig[this.gameStatus.smithID][4] != 0)
            {
                // Runs only when slot 4 of the selected production row holds a material id, which
                // picks the image and the name.
                XmlNodeList xmlnode = Configration.configXML.SelectNodes("MaterialDrops/Material[@id=" + Configration.produceConfig[this.gameStatus.smithID][4] + "]");
                GameObject tempJump0 = this.equipmentlistView.AddSprite(this.equipallMaterialg, "materialJump0", new Vector3(-225, -55, 0), Vector3.one);
                //背景图片
                this.equipmentlistView.AddImage(tempJump0, "Materialbg_1", "newgeneralAtlas", "box", Vector3.down * 10, Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);

                //材料图片
                this.equipmentlistView.AddImage(tempJump0, "MaterialPic_1", "materialAtlas", "equip_" + Configration.produceConfig[this.gameStatus.smithID][4], new Vector3(0, -10, -5), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);

                //材料名字
                this.equipmentlistView.AddLabel(tempJump0, "MaterialName_1", string.Empty, Configration.allequipmentName[(short)Configration.produceConfig[this.gameStatus.smithID][4]], Color.white, new Vector3(0, 34, -1), Vector3.one * 16, UILabel.Effect.Shadow, UIWidget.Pivot.Center);
            }
            // Second material from slot 6, placed 85 units right of the first (-140 against -225).
            if (Configration.produceConfig[this.gameStatus.smithID][6] != 0)
            {
                XmlNodeList xmlnode = Configration.configXML.SelectNodes("MaterialDrops/Material[@id=" + Configration.produceConfig[this.gameStatus.smithID][6] + "]");
                GameObject tempJump1 = this.equipmentlistView.AddSprite(this.equipallMaterialg, "material1", new Vector3(-140, -55, 0), Vector3.one);
                //背景图片
                this.equipmentlistView.AddImage(tempJump1, "Materialbg_2", "newgeneralAtlas", "box", Vector3.down * 10, Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);

                //材料图片
                this.equipmentlistView.AddImage(tempJump1, "MaterialPic_2", "materialAtlas", "equip_" + Configration.produceConfig[this.gameStatus.smithID][6], new Vector3(0, -10, -5), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);

                //材料名
                this.equipmentlistView.AddLabel(tempJump1, "MaterialName_2", string.Empty, Configration.allequipmentName[(short)Configration.produceConfig[this.gameStatus.smithID][6]], Color.white, new Vector3(0, 34, -1), Vector3.one * 16, UILabel.Effect.Shadow, UIWidget.Pivot.Center);

            }

        }

		public override void OnClick(GameObject sender)
		{
			base.OnClick(sender);
            // A name such as equipList_3_001a splits into the prefix, the level and the hex id.
            string[] temp = sender.name.Split(new char[] { '_' });
			string text = sender.name;
			switch (text)
			{
                case "closeButton":
                    // Closing removes this mediator by its registered name.
                    this.Facade.RemoveMediator(EquipmentListMediator.MEDIATOR_NAME);
                    break;
                default:
                    if (temp[0].Equals("equipList"))
                    {
                        // Parses the hex part back to a short; the four-digit form from
                        // ToString("x4") round-trips, including negatives, for example ffff gives
                        // -1.
                        this.gameStatus.smithID = Convert.ToInt16(temp[2], 16);
                        //物品ID
                        foreach (KeyValuePair<short, int[]> item in Configration.produceConfig)
                        {
                            int[] produce = item.Value;
                            if (this.gameStatus.smithID == produce[12])
                            {
                                this.gameStatus.itemInfoID = (short)produce[1];
                                break;
                            }
                        }
                        // Redraws the panel for the newly selected smithID and itemInfoID.
                        this.showEquipInfo();
                    }
                    break;
			}
		}
    }
}
