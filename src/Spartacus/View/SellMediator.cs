/*
 * Runs the sell dialog for the one equipment entry picked by gameStatus.SellID. During setup it
 * reads the player's stack count and the item's XML configuration to show the name, unit price,
 * total, frame and icon art. The player chooses a quantity, held in sellnum, by typing, by tapping
 * add/remove, or by holding those buttons. Each of these paths caps the quantity at the stack
 * count shown in labitemnum, and every change recomputes totalPrice. Selling sends the item ID and
 * quantity to the server and closes the dialog.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using Assets.valdaren.Spartacus.impl;
using Assets.valdaren.Spartacus.Model.vo;
using Assets.valdaren.framework.impl;
using Assets.valdaren.Spartacus.Model;
using UnityEngine;
using PureMVC.Interfaces;
using Assets.valdaren.Spartacus.View.Component;
using Assets.valdaren.framework.Net;
using Assets.valdaren.framework.IO;

namespace Assets.valdaren.Spartacus.View
{
	class SellMediator : ValdarenMediator
	{
		public new const string MEDIATOR_NAME = "MEDIATOR_SellMediator";
		GameStatusVO gameStatus;
		MyInfoVo myInfo;
		SellView sellView;
		GameObject sell;
		/// <summary>
		/// unitPrice is the price of one item, read from the sellmoney attribute; totalPrice is for
		/// the chosen quantity, for example 40 each times 3 gives 120.
		/// </summary>
		int unitPrice, totalPrice;
		/// <summary>
		/// isPressed is true while an add or remove button is held down; pressedCount is the
		/// running quantity during such a hold.
		/// </summary>
		bool isPressed;
		short pressedCount;
		short sellnum;
		UIInput txtnum;
		UILabel namelab, infolab, itemnumlab;
		UIImageButton sellItemButton;
		DataInputStream dis = new DataInputStream();
		public SellMediator () : base(MEDIATOR_NAME, new GameObject("SellView").AddComponent<SellView>(), false)
		{
			
		}
		public override void OnRegister ()
		{
			base.OnRegister ();
			// The loading indicator shown here is hidden at the end of OnInitializeViewCompleted,
			// once the item art is built.
			SendNotification("MEDIATOR_NAME_SHOW_LOADING");

			gameStatus = Facade.RetrieveProxy("PROXY_GAMESTATUS").Data as GameStatusVO;
			myInfo = Facade.RetrieveProxy("Proxy_MyInfoProxy").Data as MyInfoVo;
		}
		
		public override IList<string> ListNotificationInterests ()
		{
			IList<string> interests = new List<string>();
			//就添加你要监听的消息
			interests.Add(MSG_Define.MSG_HEADER_NAME[2]);
			return interests;
		}
		public override void OnInitializeViewCompleted (ValdarenView valdarenView)
		{
			base.OnInitializeViewCompleted (valdarenView);
			sellView = ViewComponent as SellView;
			sell = sellView.getPane("SellView").gameObject;
			sellItemButton = sellView.getImageButton("butSell");
			namelab = sellView.getLabel("itemname");
			txtnum = sellView.getText("txtnum");
			itemnumlab = txtnum.GetComponentInChildren<UILabel>();
			itemnumlab.maxLineCount = 1;
			// The starting quantity is taken from the input label's text; Convert.ToByte limits it
			// to 0 to 255 and throws on text that is not a number.
			sellnum = Convert.ToByte(itemnumlab.text);
			txtnum.gameObject.GetComponent<BoxCollider>().size = new Vector3(60, 36, 1);
			// SellID indexes the player's equipment. The count written to labitemnum is later
			// parsed back as the upper limit by every quantity check.
			var tempEquipment = myInfo.Equipments[gameStatus.SellID];				
			sellView.getLabel("labitemnum").text = tempEquipment.count.ToString();
			var temp = Configration.equipmentAllInfo[tempEquipment.configId];
			// The name is prefixed with a colour chosen by property level and closed with NGUI's
			// [-] colour end tag.
			namelab.text = Configration.equipnameColor[tempEquipment.property_lv] + temp.GetAttribute("name") + "[-]";

			unitPrice = int.Parse(temp.GetAttribute("sellmoney"));
			sellView.getLabel("sellmoneylab").text = unitPrice.ToString();
			sellView.getLabel("sellmoneylab1").text = sellnum.ToString();
			totalPrice = unitPrice * sellnum;
			sellView.getLabel("itemprice").text = totalPrice.ToString();
			
			string atlas = null;
			// The config type picks the icon atlas; types not listed leave atlas null.
			switch (int.Parse(temp.GetAttribute("type")))
			{
			case 0:
			case 1:
			case 2:
			case 3:
			case 4:
			case 5:
				atlas = "equipAtlas";break;
			case 6:
			case 7:
			case 10:
			case 18:
			case 20:
			case 22:
				atlas = "materialAtlas";break;
			case 8:
			case 9:
			case 11:
			case 14:
			case 15:
			case 16:
			case 17:
			case 19:
			case 21:
				atlas = "mallAtlas";break;
			}

			XmlNodeList node = Configration.EquipmentXmlConfig.SelectNodes("Equipment[@id=" + tempEquipment.configId + "]");
			XmlElement output = (XmlElement)node[0];
			// Frame sprite: type 5 always uses box_3. Otherwise a nonzero minpropertylv n picks
			// box_(n-1), so 3 gives box_2, and 0 leaves the existing frame as it is.
			if (int.Parse(output.GetAttribute("type")) == 5)
			{
				((UISprite)sellView.getImage
				 ("box")).spriteName = "box_3";
				((UISprite)sellView.getImage
				 ("box")).MakePixelPerfect();
			}
			else if (int.Parse(output.GetAttribute("minpropertylv")) != 0)
			{
				((UISprite)sellView.getImage
				 ("box")).spriteName = "box_" + (int.Parse(output.GetAttribute("minpropertylv")) - 1);
				((UISprite)sellView.getImage
				 ("box")).MakePixelPerfect();
			}
			// Type 18 shows hero heads instead of an item icon. extendvalue0 is the hero id looked
			// up in the config XML, and an extendvalue1 of 1 adds a patch icon once per matching
			// hero.
			if (tempEquipment.type == 18)
			{
				var equip = Configration.getEquipmentConfig(tempEquipment.configId);
				if (equip != null)
				{
					XmlNodeList heroNode = Configration.configXML.SelectNodes
						("Heros/Hero[@id=" + int.Parse(equip.GetAttribute("extendvalue0"))+"]");
					for (int i = 0; i < heroNode.Count; i++)
					{
						var hero = (XmlElement)heroNode[i];
						GameObject icon = sellView.AddSprite(sell, "equipimg", Vector3.zero, Vector3.one * 0.6f);
						sellView.AddImage(icon, "heroicon", "soldierAtlas", "herohead_" + hero.GetAttribute("icon"),
						                  new Vector3(-200, 60, icon.transform.position.z - 1), Vector3.one, UISprite.Type.Sliced,
						                  UIWidget.Pivot.Bottom, UISprite.FillDirection.Horizontal);
						if (int.Parse(equip.GetAttribute("extendvalue1")) == 1)
						{
							//伙伴花
							sellView.AddImage(sell, "patchicon", "soldierAtlas", "patchicon", new Vector3(-135, 85, sell.transform.position.z - 5), 
							                 Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
						} 
					}
				}
			}
			else
			{
				// Other types get their icon from the chosen atlas; final is kept as the anchor
				// target for the star overlay.
				UISprite final = sellView.AddImage(sell, "equip_" + gameStatus.SellID, atlas, "equip_" + temp.GetAttribute("icon"), 
				                 new Vector3(-120, 65, -3), Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
				//装备进阶，解锁白图
				if (tempEquipment.type == 22 || 
					tempEquipment.type == 20 ||
					tempEquipment.type == 10)
				{
					var equip = Configration.getEquipmentConfig(tempEquipment.configId);
					if (equip != null)
					{
						if (int.Parse(equip.GetAttribute("extendvalue0"))>0)
						{
							if(tempEquipment.type == 10)
							{
								sellView.AddImage(sell, "jobimg", atlas, "equip_" + int.Parse(equip.GetAttribute("extendvalue0")),
								                  new Vector3(-115, 65, -2), new Vector3(33, 32, 1), UISprite.Type.Sliced,
								                  UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
							}
							else
							{
								sellView.AddImage(sell, "jobimg", atlas, "blueprintjob_" + int.Parse(equip.GetAttribute("extendvalue0")),
							                  new Vector3(-120, 65, -2), Vector3.one, 
								                  UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
							}
						}
						// A star value of 1 to 4 is anchored to the left edge of the icon; any
						// other value, including 0 or 5 and above, is anchored to the right edge.
						if (int.Parse(equip.GetAttribute("extendvalue1")) > 0 && int.Parse(equip.GetAttribute("extendvalue1")) < 5)
						{
							UISprite star = sellView.AddImage(sell, "starimg", atlas, "blueprintstar_" + int.Parse(equip.GetAttribute("extendvalue1")),
							                  new Vector3(-145, 67, -2), Vector3.one, 
							                  UISprite.Type.Simple, UIWidget.Pivot.Left, UISprite.FillDirection.Horizontal);
							Configration.setAnchor(star, final,0, star.width, 3, 3 + star.height, 0, 0, 0, 0);
						}
						else 
						{
							UISprite star = sellView.AddImage(sell, "starimg", atlas, 
							                      "blueprintstar_" + int.Parse(equip.GetAttribute("extendvalue1")),
							                      new Vector3(-90, 66, -2), Vector3.one, 
							                      UISprite.Type.Simple, UIWidget.Pivot.Right, UISprite.FillDirection.Horizontal);
							Configration.setAnchor(star, final, - star.width, 0, 3, 3 + star.height, 1, 1, 0, 0);
						}
					}
				}
			}
				
			SendNotification("MEDIATOR_NAME_HIDE_LOADING");
		}

		/// <summary>
		/// Blank input and "0", "00" or "000" are ignored, so sellnum keeps its last value. A typed
		/// value above the stack count is replaced by the count: typing 9 with 5 in stock sets
		/// sellnum and the label to 5.
		/// </summary>
		public override void OnInputChanged (UIInput sender)
		{
			base.OnInputChanged (sender);
			switch (sender.name)
			{
			case "txtnum":
				if (!string.Empty.Equals(txtnum.text.Trim()) && !"0".Equals(txtnum.text.Trim()) && 
				    !"00".Equals(txtnum.text.Trim()) && !"000".Equals(txtnum.text.Trim()))
				{
					sellnum = short.Parse(txtnum.text);
					if (sellnum > short.Parse(sellView.getLabel("labitemnum").text))
					{
						sellnum = short.Parse(sellView.getLabel("labitemnum").text);
						itemnumlab.text = sellView.getLabel("labitemnum").text;
					}
					else
					{
						itemnumlab.text = txtnum.text;
					}
					totalPrice = unitPrice * sellnum;
					sellView.getLabel("sellmoneylab1").text = sellnum.ToString();
					sellView.getLabel("itemprice").text = totalPrice.ToString();
				}
				break;
			}
		}

		/// <summary>
		/// Enables the sell button only when the input label holds a nonzero quantity, and then
		/// takes sellnum from that label.
		/// </summary>
		public override void HandleNotification (PureMVC.Interfaces.INotification notification)
		{
			switch (notification.Name)
			{
			case "NOTIFICATION_INPUT_SENDMSG":
				if (string.Empty.Equals(itemnumlab.text.Trim()) || "0".Equals(itemnumlab.text.Trim()) || "00".Equals(itemnumlab.text.Trim()) || "000".Equals(itemnumlab.text.Trim()))
				{
					sellItemButton.isEnabled = false;
				}
				else
				{
					sellItemButton.isEnabled = true;
					sellnum = short.Parse(itemnumlab.text);
				}
				break;
			}
		}

		/// <summary>
		/// Every 0.2 s while the button stays held, steps pressedCount by one, never above the
		/// stack count and never below 1. Each step is mirrored into the input, sellnum and both
		/// price labels.
		/// </summary>
		IEnumerator countNumber(bool isAdd)
		{
			while (isPressed)
			{
				if (isAdd)
				{
					if (pressedCount < short.Parse(sellView.getLabel("labitemnum").text)) 
					{
						pressedCount++;
					}
				}
				else
				{
					if (pressedCount > 1){ pressedCount--; }
				}
				txtnum.text = pressedCount + string.Empty;
				sellnum = pressedCount;
				totalPrice = unitPrice * sellnum;
				sellView.getLabel("sellmoneylab1").text = sellnum.ToString();
				sellView.getLabel("itemprice").text = totalPrice.ToString();
				yield return new WaitForSeconds(.2f);
			}
		}
		
		/// <summary>
		/// Waits 0.3 s so a quick tap is left to OnClick. If the button is still held, seeds
		/// pressedCount from the label and starts repeated stepping; adding starts only while below
		/// the stack count.
		/// </summary>
		IEnumerator testPress(GameObject sender)
		{
			yield return new WaitForSeconds(.3f);
			if (isPressed)
			{
				pressedCount = byte.Parse(itemnumlab.text);
				if (sender.name.Equals("additemnum"))
				{
					if (sellnum  < short.Parse(sellView.getLabel("labitemnum").text))
					{
						sellView.StartCoroutine(countNumber(true));
					}
				}
				else if (sender.name.Equals("removeitemnum"))
				{
					sellView.StartCoroutine(countNumber(false));
				}
			}
		}

		/// <summary>
		/// Pressing starts the hold check; releasing clears isPressed, which stops any running
		/// countNumber loop at its next wake-up.
		/// </summary>
		public override void OnPress (GameObject sender, bool isDown)
		{
			base.OnPress (sender, isDown);
			if (isDown)
			{
				isPressed = true;
				sellView.StartCoroutine(testPress(sender));
			}
			else
			{
				isPressed = false;
			}
		}
		public override void OnClick (GameObject sender)
		{
			base.OnClick (sender);
			string[] tempString = sender.name.Split ('_');
			switch (sender.name)
			{
			case "closeMenu":
				// Closing also removes any open tips dialog.
				Facade.RemoveMediator (MEDIATOR_NAME);
				Facade.RemoveMediator ("MEDIATOR_DialogTipsMediator");
				break;
			case "butSell":
				Debug.LogWarning("卖出：" + gameStatus.SellID);
				// Sends the item ID as an int and the quantity as a short, then closes the dialog
				// at once without waiting for a reply.
				Message msg = new Message(2, 3);
				msg.writeInt(gameStatus.SellID);
				msg.writeShort(sellnum);
				Facade.RetrieveProxy("PROXY_SocketProxy").Data = msg;
				Facade.RemoveMediator (MEDIATOR_NAME);
				break;
			case "additemnum":
				// Single steps apply only when no hold is in progress and keep sellnum between 1
				// and the stack count; adding also re-enables the sell button.
				if (!isPressed)
				{
					if (sellnum  < short.Parse(sellView.getLabel("labitemnum").text))
					{
						sellnum++;
						txtnum.text = sellnum + string.Empty;
						totalPrice = unitPrice * sellnum;
						sellView.getLabel("sellmoneylab1").text = sellnum.ToString();
						sellView.getLabel("itemprice").text = totalPrice.ToString();
						sellItemButton.isEnabled = true;
					}
				}
				break;
			case "removeitemnum":
				if (!isPressed)
				{
					if (sellnum > 1)
					{
						sellnum--;
						txtnum.text = sellnum + string.Empty;
						totalPrice = unitPrice * sellnum;
						sellView.getLabel("sellmoneylab1").text = sellnum.ToString();
						sellView.getLabel("itemprice").text = totalPrice.ToString();
					}
				}
				break;
			}
		}
	}
}
