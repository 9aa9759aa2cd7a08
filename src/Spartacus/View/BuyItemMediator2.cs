/*
 * Runs a purchase dialog for one item and sends a buy notification when the player confirms. It
 * reads game status and player info from proxies and fills the name, description, icon and unit
 * price from the item's configuration XML. The player then picks a quantity with buttons, by
 * typing, or by press-and-hold. The quantity is kept in the byte field buynum, and most paths that
 * change it recompute totalPrice as unitPrice times buynum and rewrite the price label. View setup
 * reads gameStatus and myInfo, which OnRegister fetches.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using Assets.valdaren.framework.impl;
using Assets.valdaren.framework.IO;
using Assets.valdaren.framework.ui;
using Assets.valdaren.framework.util;
using Assets.valdaren.Spartacus.Controller;
using Assets.valdaren.Spartacus.Model.vo;
using Assets.valdaren.Spartacus.View.Component;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using UnityEngine;

namespace Assets.valdaren.Spartacus.View
{
	internal class BuyItemMediator2 : ValdarenMediator
	{
		public BuyItemMediator2() : base("MEDIATOR_buyItemMediator2", new GameObject("BuyItemView2").AddComponent<BuyItemView2>(), false)
		{
		}

		public override IList<string> ListNotificationInterests()
		{
			return new List<string>
			{
				"NOTIFICATION_INPUT_SENDMSG"
			};
		}

		/// <summary>
		/// Caches the game-status and player-info objects from their proxies; view setup, the price
		/// branches and the gold check in the click handler all read them.
		/// </summary>
		public override void OnRegister()
		{
			this.gameStatus = (this.Facade.RetrieveProxy("PROXY_GAMESTATUS").Data as GameStatusVO);
			this.myInfo = (this.Facade.RetrieveProxy("Proxy_MyInfoProxy").Data as MyInfoVo);
			base.OnRegister();
		}

		public override void OnInitializeViewCompleted(ValdarenView view)
		{
			base.OnInitializeViewCompleted(view);
			this.buyitemview = (BuyItemView2)this.ViewComponent;
			this.buyItemDialog2g = this.buyitemview.getPane("buyItemDialog2").gameObject;
			this.diamond = this.buyitemview.getImage("diamond");
			this.namelab = this.buyitemview.getLabel("itemname");
			this.infolab = this.buyitemview.getLabel("iteminfo");
			this.buymenug = this.buyitemview.getSprite("buymenu");
			this.txtnum = this.buyitemview.getText("txtnum");
			this.itemnumlab = this.txtnum.GetComponentInChildren<UILabel>();
			this.itemnumlab.maxLineCount = 1;
			// The starting quantity comes from the label's initial text; Convert.ToByte accepts
			// only numbers from 0 to 255.
			this.buynum = Convert.ToByte(this.itemnumlab.text);
			BoxCollider component = this.txtnum.gameObject.GetComponent<BoxCollider>();
			// Sets the input field's collider to 60 by 36 units, which is the area that receives
			// touches for it.
			component.size = new Vector3(60f, 36f, 1f);
			this.buyItemButton = this.buyitemview.getImageButton("buyItem");
			XmlElement xmlElement;
			// Two sources of item data. A shop item is looked up by ShopitemID and takes its price
			// directly from gameStatus.Shopitemcount. Any other item is looked up by buyitemID,
			// and its price column depends on the shelfIndex attribute.
			if (this.gameStatus.ShopItem)
			{
				xmlElement = Configration.equipmentAllInfo[this.gameStatus.ShopitemID];
				this.namelab.text = xmlElement.GetAttribute("name");
				this.infolab.text = xmlElement.GetAttribute("info");
				if (this.gameStatus.Shopitemtype == 0)
				{
					this.diamond.spriteName = "equip_159";
				}
				else
				{
					this.diamond.spriteName = "equip_321";
				}
				this.unitPrice = (int)this.gameStatus.Shopitemcount;
			}
			else
			{
				xmlElement = Configration.equipmentAllInfo[this.gameStatus.buyitemID];
				this.namelab.text = xmlElement.GetAttribute("name");
				this.infolab.text = xmlElement.GetAttribute("info");
				this.gameStatus.Newbiebuyequip = false;
				// shelfIndex 3 is priced from the money attribute and sets Newbiebuyequip, and 10
				// is priced from offlinevalue with the offline icon. Any other value is a gold
				// price, taken from vip_gold_price when BuyIndex is 1 and from gold otherwise.
				// Only that gold case keeps isGold true, and isGold later decides whether the gold
				// balance is checked.
				int num = int.Parse(xmlElement.GetAttribute("shelfIndex"));
				if (num != 3)
				{
					if (num != 10)
					{
						this.isGold = true;
						if (this.gameStatus.BuyIndex == 1)
						{
							this.unitPrice = int.Parse(xmlElement.GetAttribute("vip_gold_price"));
						}
						else
						{
							this.unitPrice = int.Parse(xmlElement.GetAttribute("gold"));
						}
					}
					else
					{
						this.isGold = false;
						this.diamond.spriteName = "offlineicon";
						this.unitPrice = int.Parse(xmlElement.GetAttribute("offlinevalue"));
					}
				}
				else
				{
					this.isGold = false;
					this.gameStatus.Newbiebuyequip = true;
					this.diamond.spriteName = "equip_159";
					this.unitPrice = int.Parse(xmlElement.GetAttribute("money"));
				}
			}
			// Worked example: a unitPrice of 150 with a starting quantity of 2 gives a totalPrice
			// of 300.
			this.totalPrice = this.unitPrice * (int)this.buynum;
			this.buyitemview.getLabel("itemprice").text = this.totalPrice.ToString();
			UnityEngine.Debug.LogError("type=" + int.Parse(xmlElement.GetAttribute("type")));
			// Maps the item's type attribute to the sprite atlas that holds its icon; a type not
			// listed leaves atlasName as it was.
			switch (int.Parse(xmlElement.GetAttribute("type")))
			{
			case 0:
			case 1:
			case 2:
			case 3:
			case 4:
			case 5:
				this.atlasName = "equipAtlas";
				break;
			case 6:
			case 7:
			case 10:
			case 18:
			case 20:
			case 22:
				this.atlasName = "materialAtlas";
				break;
			case 8:
			case 9:
			case 11:
			case 14:
			case 15:
			case 16:
			case 17:
			case 19:
			case 21:
			case 23:
				this.atlasName = "mallAtlas";
				break;
			}
			// Types 10, 20 and 22 get a composite icon: the item image plus badges taken from the
			// equipment config, a job badge when extendvalue0 is positive and a star badge from
			// extendvalue1.
			if (int.Parse(xmlElement.GetAttribute("type")) == 22 || int.Parse(xmlElement.GetAttribute("type")) == 20 || int.Parse(xmlElement.GetAttribute("type")) == 10)
			{
				GameObject imgg = this.buymenug;
				string name = "equipimg";
				string atlas = this.atlasName;
				string name2 = "equip_" + Configration.getEquipmentIcon(int.Parse(xmlElement.GetAttribute("id")));
				Vector3 offset = new Vector3(-80f, 85f, this.buymenug.transform.position.z - 1f);
				UISprite uisprite = this.buyitemview.AddImage(imgg, name, atlas, name2, offset);
				XmlElement equipmentConfig = Configration.getEquipmentConfig(int.Parse(xmlElement.GetAttribute("id")));
				if (equipmentConfig != null)
				{
					if (int.Parse(equipmentConfig.GetAttribute("extendvalue0")) > 0)
					{
						// When the equiptype table marks this id as 10, the badge is an equip_
						// sprite drawn sliced at 33 by 32; other ids use a blueprintjob_ sprite.
						if (Configration.equiptype[int.Parse(xmlElement.GetAttribute("id"))] == 10)
						{
							this.buyitemview.AddImage(this.buymenug, "jobimg", this.atlasName, "equip_" + int.Parse(equipmentConfig.GetAttribute("extendvalue0")), new Vector3(-80f, 85f, this.buymenug.transform.position.z - 1f), new Vector3(33f, 32f, 1f), UISprite.Type.Sliced);
						}
						else
						{
							this.buyitemview.AddImage(this.buymenug, "jobimg", this.atlasName, "blueprintjob_" + int.Parse(equipmentConfig.GetAttribute("extendvalue0")), new Vector3(-80f, 85f, this.buymenug.transform.position.z - 1f));
						}
					}
					// Star values 1 to 4 are added with a left pivot and anchored to the item
					// icon. Any other value, including 0 or 5 and above, uses a right pivot with a
					// different offset.
					if (int.Parse(equipmentConfig.GetAttribute("extendvalue1")) > 0 && int.Parse(equipmentConfig.GetAttribute("extendvalue1")) < 5)
					{
						UISprite uisprite2 = this.buyitemview.AddImage(this.buymenug, "starimg", this.atlasName, "blueprintstar_" + int.Parse(equipmentConfig.GetAttribute("extendvalue1")), new Vector3(-30f, 1f, this.buymenug.transform.position.z - 1f), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Left);
						Configration.setAnchor(uisprite2, uisprite, 0, uisprite2.width, 3, 3 + uisprite2.height);
					}
					else
					{
						UISprite uisprite3 = this.buyitemview.AddImage(this.buymenug, "starimg", this.atlasName, "blueprintstar_" + int.Parse(equipmentConfig.GetAttribute("extendvalue1")), new Vector3(29f, 1f, this.buymenug.transform.position.z - 1f), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Right);
						Configration.setAnchor(uisprite3, uisprite, -uisprite3.width, 0, 3, 3 + uisprite3.height, 1f, 1f);
					}
				}
			}
			else if (int.Parse(xmlElement.GetAttribute("type")) == 18)
			{
				XmlElement equipmentConfig2 = Configration.getEquipmentConfig(int.Parse(xmlElement.GetAttribute("id")));
				if (equipmentConfig2 != null)
				{
					// Type 18 finds Hero nodes whose id equals the config's extendvalue0 through
					// an XPath query. For each match it adds a hero head inside a holder scaled to
					// 0.6, plus a patch icon when extendvalue1 is 1.
					XmlNodeList xmlNodeList = Configration.configXML.SelectNodes("Heros/Hero[@id=" + int.Parse(equipmentConfig2.GetAttribute("extendvalue0")) + "]");
					for (int i = 0; i < xmlNodeList.Count; i++)
					{
						XmlElement xmlElement2 = (XmlElement)xmlNodeList[i];
						GameObject gameObject = this.buyitemview.AddSprite(this.buymenug, "imgEquip", new Vector3(197f, 82f, 1f), Vector3.one * 0.6f);
						this.buyitemview.AddImage(gameObject, "heroicon", "soldierAtlas", "herohead_" + xmlElement2.GetAttribute("icon"), new Vector3(-460f, -48f, gameObject.transform.position.z - 1f), Vector3.one, UISprite.Type.Sliced, UIWidget.Pivot.Bottom);
						if (int.Parse(equipmentConfig2.GetAttribute("extendvalue1")) == 1)
						{
							this.buyitemview.AddImage(this.buymenug, "patchicon", "soldierAtlas", "patchicon", new Vector3(-93f, 100f, this.buymenug.transform.position.z - 5f));
						}
					}
				}
			}
			else
			{
				// Every remaining type shows a single icon named from the item's icon attribute.
				this.buyitemview.AddImage(this.buymenug, "equip_" + this.gameStatus.itemInfoID, this.atlasName, "equip_" + xmlElement.GetAttribute("icon"), new Vector3(-78f, 82f, -3f));
			}
		}

		/// <summary>
		/// Recomputes the price while the player types. Blank or whitespace-only text is ignored,
		/// so the last quantity and price stay on screen.
		/// </summary>
		public override void OnInputChanged(UIInput sender)
		{
			base.OnInputChanged(sender);
			string name = sender.name;
			if (name != null)
			{
				if (!(name == "txtnum"))
				{
					return;
				}
				if (!string.Empty.Equals(this.txtnum.text.Trim()))
				{
					this.buynum = byte.Parse(this.txtnum.text);
					this.totalPrice = this.unitPrice * (int)this.buynum;
					this.buyitemview.getLabel("itemprice").text = this.totalPrice.ToString();
				}
			}
		}

		/// <summary>
		/// When the input-send notification arrives, the buy button is disabled if the quantity
		/// text is blank, "0" or "00". Otherwise the button is enabled and buynum takes the typed
		/// value.
		/// </summary>
		public override void HandleNotification(INotification notification)
		{
			string name = notification.Name;
			if (name != null)
			{
				if (!(name == "NOTIFICATION_INPUT_SENDMSG"))
				{
					return;
				}
				if (string.Empty.Equals(this.itemnumlab.text.Trim()) || "0".Equals(this.itemnumlab.text.Trim()) || "00".Equals(this.itemnumlab.text.Trim()))
				{
					this.buyItemButton.enabled = false;
				}
				else
				{
					this.buyItemButton.enabled = true;
					this.buynum = byte.Parse(this.itemnumlab.text);
				}
			}
		}

		/// <summary>
		/// Repeats every 0.2 seconds while the button stays down, moving pressedCount up to at most
		/// 99 or down to at least 1. Each step copies the count into the input text, buynum and the
		/// price label. Releasing the button clears isPressed, which ends the loop at its next
		/// check.
		/// </summary>
		private IEnumerator countNumber(bool isAdd)
		{
			while (this.isPressed)
			{
				if (isAdd)
				{
					if (this.pressedCount < 99)
					{
						this.pressedCount += 1;
					}
				}
				else if (this.pressedCount > 1)
				{
					this.pressedCount -= 1;
				}
				this.txtnum.text = this.pressedCount + string.Empty;
				this.buynum = this.pressedCount;
				this.totalPrice = this.unitPrice * (int)this.buynum;
				this.buyitemview.getLabel("itemprice").text = this.totalPrice.ToString();
				yield return new WaitForSeconds(0.2f);
			}
			yield break;
		}

		/// <summary>
		/// Tells a hold apart from a tap. After 0.3 seconds, if the button is still down, it seeds
		/// pressedCount from the current quantity text and starts the repeat coroutine for the add
		/// or remove button.
		/// </summary>
		private IEnumerator testPress(GameObject sender)
		{
			yield return new WaitForSeconds(0.3f);
			if (this.isPressed)
			{
				this.pressedCount = byte.Parse(this.itemnumlab.text);
				if (sender.name.Equals("additemnum"))
				{
					this.buyitemview.StartCoroutine(this.countNumber(true));
				}
				else if (sender.name.Equals("removeitemnum"))
				{
					this.buyitemview.StartCoroutine(this.countNumber(false));
				}
			}
			yield break;
		}

		/// <summary>
		/// Coroutines run on the view component, a MonoBehaviour, and isPressed is the flag that
		/// the coroutines and the click handler share.
		/// </summary>
		public override void OnPress(GameObject sender, bool isDown)
		{
			base.OnPress(sender, isDown);
			if (isDown)
			{
				this.isPressed = true;
				this.buyitemview.StartCoroutine(this.testPress(sender));
			}
			else
			{
				this.isPressed = false;
			}
		}

		/// <summary>
		/// A "tovip" result clears gameStatus.IsVip, closes this dialog and opens the VIP view
		/// through the popup command; other results only reach the base handler.
		/// </summary>
		public override void OnDialogResult(string result)
		{
			string[] array = result.Split(new char[]
			{
				'_'
			});
			base.OnDialogResult(result);
			if (result.Equals("tovip"))
			{
				this.Facade.RemoveMediator("MEDIATOR_buyItemMediator2");
				this.gameStatus.IsVip = false;
				this.SendNotification("CMD_PopupMenuCommand", typeof(VipViewMediator));
			}
		}

		public override void OnClick(GameObject sender)
		{
			base.OnClick(sender);
			string[] array = sender.name.Split(new char[]
			{
				'_'
			});
			string name = sender.name;
			switch (name)
			{
			case "additemnum":
				// Single steps apply only while no hold is active, so clicks and the repeat
				// coroutine do not both change the count; the cap of 99 matches the coroutine's
				// limit.
				if (!this.isPressed && this.buynum < 99)
				{
					this.buynum += 1;
					this.txtnum.text = this.buynum.ToString();
					this.totalPrice = this.unitPrice * (int)this.buynum;
					this.buyitemview.getLabel("itemprice").text = this.totalPrice.ToString();
					this.buyItemButton.enabled = true;
				}
				break;
			case "removeitemnum":
				if (!this.isPressed && this.buynum > 1)
				{
					this.buynum -= 1;
					this.txtnum.text = this.buynum.ToString();
					this.totalPrice = this.unitPrice * (int)this.buynum;
					this.buyitemview.getLabel("itemprice").text = this.totalPrice.ToString();
				}
				break;
			case "addtenitemnum":
				// The ten-step buttons keep the count within 1 to 99: adding needs a count below
				// 90 (89 becomes 99), and removing needs a count above 10 (11 becomes 1).
				if (!this.isPressed && this.buynum < 90)
				{
					this.buynum += 10;
					this.txtnum.text = this.buynum.ToString();
					this.totalPrice = this.unitPrice * (int)this.buynum;
					this.buyitemview.getLabel("itemprice").text = this.totalPrice.ToString();
					this.buyItemButton.enabled = true;
				}
				break;
			case "removetenitemnum":
				if (!this.isPressed && this.buynum > 10)
				{
					this.buynum -= 10;
					this.txtnum.text = this.buynum.ToString();
					this.totalPrice = this.unitPrice * (int)this.buynum;
					this.buyitemview.getLabel("itemprice").text = this.totalPrice.ToString();
				}
				break;
			case "closeDialog":
				this.Facade.RemoveMediator("MEDIATOR_buyItemMediator2");
				break;
			case "buyItem":
				// A quantity below 1 shows a localized tip instead of buying. If a tips dialog is
				// already registered it is removed and SHOW_TIPS is sent; otherwise the tips
				// mediator is opened through the popup command.
				if (this.buynum < 1)
				{
					this.gameStatus.TipsType = 2;
					this.gameStatus.dialogTips = Common.getLocaleString("cs_BuyItemMediator2_280_0");
					if (this.Facade.HasMediator("MEDIATOR_DialogTipsMediator"))
					{
						this.Facade.RemoveMediator("MEDIATOR_DialogTipsMediator");
						this.SendNotification("SHOW_TIPS");
					}
					else
					{
						this.SendNotification("CMD_PopupMenuCommand", typeof(DialogTipsMediator));
					}
				}
				else if (this.gameStatus.ShopItem)
				{
					// Shop items skip the balance check and pass the purchase on through
					// MYSTERYSHOP_BUY before the dialog closes.
					this.SendNotification("MYSTERYSHOP_BUY");
					this.Facade.RemoveMediator("MEDIATOR_buyItemMediator2");
				}
				else
				{
					// Only gold-priced items are checked against the player's gold. When gold is
					// short, a yes/no dialog offers the VIP view, and its callback sends "yes" to
					// OnDialogResult as "tovip" and "cancel" as "cancel". Otherwise the quantity
					// is stored in gameStatus.buynum, sent with shop_buyitem, and the dialog
					// closes.
					if (this.isGold && this.myInfo.Gold < this.totalPrice)
					{
						this.SendNotification("CMD_PopupMenuCommand", new OpenWindowParmVO(OpenWindowParmVO.OpenMode.Popup, typeof(OptionDialogMediator), new object[]
						{
							OptionDialogMediator.DialogType.YesNo,
							new Action<object>(delegate (object dialogResult)
							{
								if (Convert.ToString(dialogResult).Equals("yes"))
								{
									this.OnDialogResult("tovip");
								}
								else if (Convert.ToString(dialogResult).Equals("cancel"))
								{
									this.OnDialogResult("cancel");
								}
							}),
							Common.getLocaleString("cs_SoldierMenuMediator_1344_0"),
							Common.getLocaleString("cs_BuyItemMediator2_300_0"),
							new string[]
							{
								"tovip",
								"cancel"
							}
						}));
					}
					else
					{
						this.gameStatus.buynum = (int)this.buynum;
						this.SendNotification("shop_buyitem", this.buynum);
						this.Facade.RemoveMediator("MEDIATOR_buyItemMediator2");
					}
				}
				break;
			}
		}

		public const string MEDIATOR_NAME = "MEDIATOR_buyItemMediator2";

		/// <summary>
		/// Starts true and stays true for shop items and gold-priced items; the money and offline
		/// branches clear it.
		/// </summary>
		private bool isGold = true;

		private GameStatusVO gameStatus;

		private DataInputStream dis = new DataInputStream();

		private MyInfoVo myInfo;

		private BuyItemView2 buyitemview;

		private GameObject buymenug;

		private UILabel namelab;

		private UILabel infolab;

		private UILabel itemnumlab;

		private UIImageButton buyItemButton;

		private UIInput txtnum;

		private string atlasName;

		private int unitPrice;

		private int totalPrice;

		private bool isPressed;

		/// <summary>
		/// Working counter for the press-and-hold coroutine, seeded from the quantity text when a
		/// hold begins.
		/// </summary>
		private byte pressedCount;

		/// <summary>
		/// The chosen quantity. The buttons keep it between 1 and 99, and it is widened to int
		/// before it is multiplied by unitPrice.
		/// </summary>
		private byte buynum;

		private UISprite diamond;

		private GameObject buyItemDialog2g;
	}
}
