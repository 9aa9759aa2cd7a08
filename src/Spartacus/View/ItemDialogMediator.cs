/*
 * Fills an item dialog from a list of item records and closes it when the OK button is clicked.
 * The constructor stores the title, caption and items. Once the view finishes building, the
 * override lays out one prefab slot per item. For each slot it looks up the item's equipment XML
 * by config id, and the equipment type decides both the atlas and how the icon is drawn: a plain
 * sprite, a composed icon with job and star overlays, or hero heads. OnClick then removes the
 * mediator by its fixed name.
 */
using System;
using PureMVC.Interfaces;
using Assets.valdaren.framework.impl;
using UnityEngine;
using Assets.valdaren.Spartacus.View;
using Assets.valdaren.framework.ui;
using System.Collections.Generic;
using Assets.valdaren.Spartacus.View.Component;
using System.Xml;
using Assets.valdaren.Spartacus.Model.vo;

namespace Assets.valdaren.Spartacus.View
{
	/// <summary>
	/// Mediator for a reward or item list popup. It keeps the constructor arguments until the view
	/// reports that it is built.
	/// </summary>
	internal class ItemDialogMediator : ValdarenMediator
	{
		/// <summary>
		/// Selects the dialog variant. Only MyItem makes the constructor create an ItemDialogView;
		/// any other value passes a null view to the base mediator.
		/// </summary>
		public enum ItemDialog
		{
			MyItem
		}

		public const string MEDIATOR_NAME = "MEDIATOR_ItemDialogMediator";

		private List<ItemInfoVo> items;
		private string title;
		private string caption;
		private ItemDialog myItemDialog;
		
		/// <summary>
		/// The view GameObject is created inside the base-constructor call, so it exists before the
		/// fields below are assigned. The fields are read later, in OnInitializeViewCompleted.
		/// </summary>
		public ItemDialogMediator(ItemDialog _myItem, string title, string caption,List<ItemInfoVo> items) 
			: base(MEDIATOR_NAME, _myItem == ItemDialog.MyItem?new GameObject().AddComponent<ItemDialogView>():null, true)
		{
				myItemDialog = _myItem;
				this.items = items;
				this.title = title;
				this.caption = caption;
				Debug.LogWarning("itemDialog");
		}

		
		/// <summary>
		/// Runs after the view's widgets exist, so every label and slot lookup by name must happen
		/// here and not in the constructor.
		/// </summary>
		public override void OnInitializeViewCompleted(ValdarenView valdarenView)
		{
			base.OnInitializeViewCompleted(valdarenView);
						
			(ViewComponent as ValdarenView).getLabel("labTitle").text = title;
			(ViewComponent as ValdarenView).getLabel("labCaption").text = caption;
			(ViewComponent as ValdarenView).getLabel("labCaption").spacingY = 2;
			// Only the MyItem variant narrows the caption to 280 units, before the overflow mode
			// below is applied.
			if((ItemDialog)myItemDialog == ItemDialog.MyItem)
			{
				(ViewComponent as ValdarenView).getLabel("labCaption").width = 280;
			}
			// ResizeHeight lets a long caption grow downward instead of being clipped at the new
			// width.
			NGUIFix26To35.SetUILabelOverflow((ViewComponent as ValdarenView).getLabel("labCaption"), "ResizeHeight");
			// Each item uses slot objects named with its index ("item"+i, "imgEquip_"+i, and so
			// on), so the view must provide one of each per item.
			for(int i = 0; i < items.Count; i++)
			{
				GameObject itemGO = valdarenView.getObject("item"+i);
				itemGO.SetActive (true);
				// Centres the row of slots with 100-unit spacing: for 3 items, x = -100, 0, 100;
				// for 1 item, x = 0.
				itemGO.transform.localPosition = new Vector3(-(items.Count-1)*50 + i*100,0,-1);
				
				if(i < items.Count)
				{
					itemGO.SetActive(true);
					ItemInfoVo item= items[i] as ItemInfoVo;
					// The config id is narrowed to short to match the dictionary key type used by
					// Configration.equipmentAllInfo.
					System.Xml.XmlElement equipmentInfo = Configration.equipmentAllInfo[(short)item.configId];					
					UISprite equipImg = valdarenView.getImage("imgEquip_"+i);
					string atlasType = null;
					// Picks the sprite atlas from the equipment type. A type not listed here
					// leaves the template atlas unchanged and atlasType null.
					switch(int.Parse(equipmentInfo.GetAttribute("type")))
					{
					case (int)Configration.EquipmentType.DRIVERLICENSE:
					case (int)Configration.EquipmentType.CLOTH :
					case (int)Configration.EquipmentType.FUNCTION:
					case (int)Configration.EquipmentType.SPECIALitem:
					case (int)Configration.EquipmentType.SPECIALcake:
					case (int)Configration.EquipmentType.SPECIALradio:
						equipImg.atlas = ResourceCache.Instance.GetResource ("equipAtlas") as UIAtlas;
						atlasType = "equipAtlas";
						break;
					case (int)Configration.EquipmentType.NUMBER :
					case (int)Configration.EquipmentType.NUMBERnocp :
					case (int)Configration.EquipmentType.SPECIALblueprint :
					case (int)Configration.EquipmentType.COUPON :
					case (int)Configration.EquipmentType.EQUIPMENT:
					case (int)Configration.EquipmentType.SPECIALengine:
						equipImg.atlas = ResourceCache.Instance.GetResource ("materialAtlas") as UIAtlas;
						atlasType = "materialAtlas";
						break;
					
					case (int)Configration.EquipmentType.NUMBEROTHNBR :
					case (int)Configration.EquipmentType.SPECIALshop:
					case (int)Configration.EquipmentType.BULL :
					case (int)Configration.EquipmentType.SPECIALback:
					case (int)Configration.EquipmentType.SPECIALhouse:
					case (int)Configration.EquipmentType.CONSUMABLE :
					case (int)Configration.EquipmentType.SPECIALjid :
					case (int)Configration.EquipmentType.number :
					case (int)Configration.EquipmentType.SPECIALtools:
						equipImg.atlas = ResourceCache.Instance.GetResource ("mallAtlas") as UIAtlas;
						atlasType = "mallAtlas";
						break;
					}
					// These three equipment ids draw from newgeneralAtlas instead; atlasType keeps
					// the group's name, so any sprites added later still use that atlas.
					if(int.Parse(equipmentInfo.GetAttribute("id")) == 395 || int.Parse(equipmentInfo.GetAttribute("id")) == 159 || int.Parse(equipmentInfo.GetAttribute("id")) == 321)
					{
						equipImg.atlas = ResourceCache.Instance.GetResource ("newgeneralAtlas") as UIAtlas;
					}
					// These three types are all in the materialAtlas group, so the composed icon
					// and its overlays below come from materialAtlas.
					if(int.Parse(equipmentInfo.GetAttribute("type")) == (int)Configration.EquipmentType.EQUIPMENT
					   ||int.Parse(equipmentInfo.GetAttribute("type")) == (int)Configration.EquipmentType.SPECIALengine
					   ||int.Parse(equipmentInfo.GetAttribute("type")) == (int)Configration.EquipmentType.COUPON)
					{
						// The template sprite is hidden and a fresh "equipimg" sprite is added
						// under the slot, so the overlays can be anchored to it.
						equipImg.gameObject.SetActive(false);
						UISprite containerImg = valdarenView.AddImage(itemGO, "equipimg", atlasType ,
						                                          "equip_"+ Configration.getEquipmentIcon(item.configId), 
					                                              new Vector3(0, 2, itemGO.transform.position.z-1), 
					                                              Vector3.one, 
					                                              UISprite.Type.Simple, UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
						
						XmlElement equipment = Configration.getEquipmentConfig(item.configId);
						if(equipment != null)
						{
							// extendvalue0 above zero adds a job overlay. Coupons show an "equip_"
							// sprite scaled to 33x32; the other two types show a "blueprintjob_"
							// sprite.
							if(int.Parse(equipment.GetAttribute("extendvalue0")) > 0)
							{
								if(int.Parse(equipmentInfo.GetAttribute("type")) == (int)Configration.EquipmentType.COUPON)
								{
									valdarenView.AddImage(itemGO, "jobimg", atlasType,
									                  "equip_"+ int.Parse(equipment.GetAttribute("extendvalue0")),
									                  new Vector3(0, 0, itemGO.transform.position.z-1),
									                  new Vector3(33,32,1), 
									                  UISprite.Type.Sliced, 
									                  UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
								}
								else
								{
									valdarenView.AddImage(itemGO, "jobimg", atlasType,
									                  "blueprintjob_"+ int.Parse(equipment.GetAttribute("extendvalue0")),
									                  new Vector3(0, 0, itemGO.transform.position.z-1), 
									                  Vector3.one, 
									                  UISprite.Type.Simple, 
									                  UIWidget.Pivot.Center, UISprite.FillDirection.Horizontal);
								}
							}
							
							
							// Values 1 to 4 place the star sprite left-pivoted at x=-30 and anchor
							// it with left-side offsets. Any other value, including 0, places it
							// right-pivoted at x=32 with right-side offsets.
							if(int.Parse(equipment.GetAttribute("extendvalue1")) > 0 && int.Parse(equipment.GetAttribute("extendvalue1")) < 5)
							{
								UISprite colorImg = valdarenView.AddImage(itemGO, "starimg", atlasType,
								                                      "blueprintstar_"+ int.Parse(equipment.GetAttribute("extendvalue1")),
								                                      new Vector3(-30, 1,  itemGO.transform.position.z-1),
								                                      Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Left);
								Configration.setAnchor(colorImg, containerImg, 0, colorImg.width, 3, 3+colorImg.height, 0, 0, 0, 0);
								
							}
							else
							{
								UISprite colorImg = valdarenView.AddImage(itemGO, "starimg",  atlasType,
								                                      "blueprintstar_"+ int.Parse(equipment.GetAttribute("extendvalue1")),
								                                      new Vector3(32, 1,  itemGO.transform.position.z-1),
								                                      Vector3.one, UISprite.Type.Simple, UIWidget.Pivot.Right);
								Configration.setAnchor(colorImg, containerImg, -colorImg.width, 0, 3, 3+colorImg.height, 1, 1, 0, 0);
							}
						}
					}
					else if(int.Parse(equipmentInfo.GetAttribute("type")) == (int)Configration.EquipmentType.SPECIALblueprint)
					{
						equipImg.gameObject.SetActive(false);
						XmlElement equipment = Configration.getEquipmentConfig(item.configId);
						if(equipment != null)
						{
							// extendvalue0 holds a hero id. Every matching Hero node gets a
							// 0.6-scaled container with its head sprite from soldierAtlas.
							XmlNodeList heroNodeList = Configration.configXML.SelectNodes("Heros/Hero[@id=" + int.Parse(equipment.GetAttribute("extendvalue0")) + "]");
							for(int j = 0; j < heroNodeList.Count; j++)
							{
								XmlElement hero = heroNodeList[j] as XmlElement;
								GameObject heroGO = valdarenView.AddSprite(itemGO, "equipimg", Vector3.zero, Vector3.one*0.6f);
								valdarenView.AddImage(heroGO, "heroicon", "soldierAtlas",
								                  "herohead_"+hero.GetAttribute("icon"),
								                  new Vector3(0, -48, heroGO.transform.position.z-1), 
								                  Vector3.one, 
								                  UISprite.Type.Sliced, UIWidget.Pivot.Bottom, UISprite.FillDirection.Horizontal);
								// When extendvalue1 equals 1, a patch icon is added at z-5, so it
								// draws in front of the hero head.
								if(int.Parse(equipment.GetAttribute("extendvalue1")) == 1)
								{
									valdarenView.AddImage(itemGO, "patchicon", "soldierAtlas",
										"patchicon",
										new Vector3(-15, 20, itemGO.transform.position.z-5), 
										Vector3.one, 
										UISprite.Type.Simple);
								}
							}
						}
					}
					else
					{
						// Ordinary items reuse the template sprite. MakePixelPerfect then resizes
						// it to the sprite's native size in the atlas chosen above.
						equipImg.spriteName = "equip_"+ equipmentInfo.GetAttribute("icon");
						Debug.Log("atlas :" + equipImg .atlas +  " spriteName:" + equipImg .spriteName);
						equipImg.MakePixelPerfect();
					}
					// The count label is written only for stacks above 1; otherwise it keeps
					// whatever text the view gave it.
					if(item.count > 1)
					{
						valdarenView.getLabel("labItemCount_"+i).text = item.count.ToString();
					}
					valdarenView.getLabel("labItemName_"+i).text = equipmentInfo.GetAttribute("name");
				}
				else
				{
					itemGO.SetActive(false);
				}
			}
		}

		/// <summary>
		/// Only the "butOK" button is handled here. Other senders go through the base handler
		/// alone.
		/// </summary>
		public override void OnClick(GameObject sender)
		{
			base.OnClick(sender);
			
			switch(sender.name)
			{
			case ("butOK"):
				Facade.RemoveMediator(MEDIATOR_NAME);
				break;
			}
		}
	}
}
