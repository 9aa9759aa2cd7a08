/*
 * Shows the reward panel after a tower fight. Once the view finishes initializing, the mediator
 * caches its labels and reward container, then assigns a request Message to the socket proxy. A
 * later "MSG_FIGHTINGTOWER" notification carries reply bytes. processTower parses those bytes into
 * item ids, counts and a star total, and setItem builds one icon per item. One DataInputStream is
 * shared and re-pointed at each incoming buffer, and the "return" button removes the mediator.
 */
namespace Assets.valdaren.Spartacus.View
{
    using Assets.valdaren.framework.impl;
    using Assets.valdaren.framework.IO;
    using Assets.valdaren.framework.Net;
    using Assets.valdaren.framework.util;
    using Assets.valdaren.Spartacus.impl;
    using Assets.valdaren.Spartacus.Model.vo;
    using Assets.valdaren.Spartacus.View.Component;
    using PureMVC.Interfaces;
    using PureMVC.Patterns;
    using System.Collections.Generic;
    using UnityEngine;

    internal class FightResultMediator : ValdarenMediator
    {
        public const string HIDE_FIGHTRESULTMEDIATOR = "HIDE_FIGHTRESULTMEDIATOR";
        /// <summary>
        /// Reused reader; each handler sets a new buffer and moves the position to 1 before
        /// reading, so no state carries over between messages.
        /// </summary>
        private DataInputStream dis;
        private FightResultView fightResultView;
        private GameObject rewardInfog;
        private GameStatusVO gamestatus;
        public const string MEDIATOR_NAME = "MEDIATOR_FightResultMediator";
        private UILabel showOneLabel;
        private UILabel showAllLabel;
        private UILabel showFiveLabel;
        /// <summary>
        /// Filled from the last value of a successful subtype-11 reply and shown in showFiveLabel.
        /// </summary>
        private int getstar;
        public const string SHOW_FIGHTRESULTMEDIATOR = "SHOW_FIGHTRESULTMEDIATOR";

     
        public FightResultMediator() : base("MEDIATOR_FightResultMediator", new GameObject("FightResultView").AddComponent<FightResultView>(), false)
        {
            this.dis = new DataInputStream();
        }

        public override IList<string> ListNotificationInterests()
        {
            List<string> list = new List<string> {
                "SHOW_FIGHTRESULTMEDIATOR",
                "HIDE_FIGHTRESULTMEDIATOR",
                MSG_Define.MSG_HEADER_NAME[0x1a]
            };
            return list;
        }

        public override void OnInitializeViewCompleted(ValdarenView view)
        {
            base.OnInitializeViewCompleted(view);
            // ViewComponent is the FightResultView created in the constructor. The widgets cached
            // here are used by setItem, so a reply handled before this method runs would find them
            // unset.
            this.fightResultView = base.ViewComponent as FightResultView;
            this.rewardInfog = this.fightResultView.getSprite("rewardInfo");
            this.showOneLabel = this.fightResultView.getLabel("showOneLabel");
            this.showAllLabel = this.fightResultView.getLabel("showAllLabel");
            this.showFiveLabel = this.fightResultView.getLabel("showFiveLabel");
            // Message type 0x1a with subtype 11 goes to the socket proxy's Data; processTower's
            // case 11 reads the matching reply.
            Message sentData = new Message(0x1a, 11);
            base.Facade.RetrieveProxy("PROXY_SocketProxy").Data = sentData;
        }

        public override void OnRegister()
        {
            base.OnRegister();
            // gamestatus is read in setItem and OnClick, so both rely on registration having
            // happened first.
            this.gamestatus = base.Facade.RetrieveProxy("PROXY_GAMESTATUS").Data as GameStatusVO;
        }

        public override void OnRemove()
        {
            base.OnRemove();
        }

        private void setItem(short[] itemid, int[] itemcount)
        {
            // Each item becomes a child of rewardInfog, placed 140 units apart from x = -140:
            // index 0 at -140, 1 at 0, 2 at 140. After the last item the three summary labels are
            // filled, even when there are no items.
            int index = 0;
            while (true)
            {
                if (index >= itemid.Length)
                {
                    this.showOneLabel.text = "1 X 500" + Common.getLocaleString("cs_FightResultMediator_80_0");
                    // Shows the range of the five floors below the current one: with BabelTowerNum
                    // 10 the text starts "5-9".
                    this.showAllLabel.text = this.gamestatus.BabelTowerNum - 5 + "-" + (this.gamestatus.BabelTowerNum - 1) + Common.getLocaleString("cs_FightResultMediator_81_0");
                    this.showFiveLabel.text = string.Empty + this.getstar;
                    return;
                }
                GameObject parent = this.fightResultView.AddSprite(this.rewardInfog, "item_" + index, new Vector3((float) (-140 + (index * 140)), -30f, -1f), Vector3.one);
                this.fightResultView.AddImage(parent, "box", "newgeneralAtlas", "box", new Vector3(0f, 0f, 0f), Vector3.one);
                string atlas = null;
                Debug.LogWarning("type=" + Configration.equiptype[itemid[index]]);
                // The item's equipment type from Configration picks the atlas; a type missing from
                // every case leaves atlas null.
                switch (Configration.equiptype[itemid[index]])
                {
                    case 0:
                    case 1:
                    case 2:
                    case 3:
                    case 4:
                    case 5:
                        atlas = "equipAtlas";
                        break;

                    case 6:
                    case 7:
                    case 10:
                    case 0x12:
                    case 20:
                    case 0x16:
                        atlas = "materialAtlas";
                        break;

                    case 8:
                    case 9:
                    case 11:
                    case 14:
                    case 15:
                    case 0x10:
                    case 0x11:
                    case 0x13:
                    case 0x15:
                        atlas = "mallAtlas";
                        break;
                }
                // These two ids use newgeneralAtlas whatever their type says.
                if ((itemid[index] == 0x9f) || (itemid[index] == 0x141))
                {
                    atlas = "newgeneralAtlas";
                }
                // The sprite name is built from the id, so id 42 looks up "equip_42" in the chosen
                // atlas.
                this.fightResultView.AddImage(parent, "equipbg", atlas, "equip_" + itemid[index], new Vector3(0f, 0f, 0f), Vector3.one);
                this.fightResultView.AddLabel(parent, "itemCount", string.Empty, string.Empty + itemcount[index], Color.yellow, new Vector3(28f, -25f, -1f), Vector3.one * 16f, UILabel.Effect.Shadow, UIWidget.Pivot.Right);
                this.fightResultView.AddLabel(parent, "itemName", string.Empty, Configration.allequipmentName[itemid[index]], Color.white, new Vector3(0f, -55f, -1f), Vector3.one * 16f, UILabel.Effect.Shadow, UIWidget.Pivot.Center);
                index++;
            }
        }

        public override void OnClick(GameObject sender)
        {
            base.OnClick(sender);
            string name = sender.name;
            if (name != null)
            {
                // Only the sender named "return" acts; any other click stops after the base
                // handling.
                if (!(name == "return"))
                {
                    return;
                }
                base.Facade.RemoveMediator("MEDIATOR_FightResultMediator");
                // The status is read after removal; the field still holds the GameStatusVO fetched
                // at registration.
                if (this.gamestatus.BabelStaus == 5)
                {
                    this.SendNotification("CMD_PopupMenuCommand", typeof(ChooseUpMediator));
                }
            }
        }

        public void processTower(byte[] data)
        {
            // Byte 0 is skipped and byte 1 selects the subtype; 0, 3, 4 and any unlisted subtype
            // read nothing further.
            this.dis.setBuffer(data);
            this.dis.setPosition(1);
            switch (this.dis.readByte())
            {
                case 0:
                case 3:
                case 4:
                    break;

                case 11:
                {
                    short num = this.dis.readShort();
                    Debug.LogWarning("result=" + num);
                    // A nonzero result short stops parsing, so no items, labels or stars change.
                    if (num != 0)
                    {
                        break;
                    }
                    // After the result comes a one-byte count n (0 to 255), then n pairs of a
                    // short id and a readNumber count, then a readNumber star total.
                    byte num2 = this.dis.readByte();
                    Debug.LogWarning("len=" + num2);
                    short[] itemid = new short[num2];
                    int[] itemcount = new int[num2];
                    for (int i = 0; i < num2; i++)
                    {
                        itemid[i] = this.dis.readShort();
                        itemcount[i] = this.dis.readNumber();
                        Debug.Log("itemid[" + i + "] =" + itemid[i]);
                        Debug.Log("itemcount[" + i + "] =" + itemcount[i]);
                    }
                    this.getstar = this.dis.readNumber();
                    this.setItem(itemid, itemcount);
                    break;
                }
            }
        }

        public override void HandleNotification(INotification notification)
        {
            // The body is loaded before the name is checked; processTower then reloads the same
            // bytes itself.
            this.dis.setBuffer(notification.Body as byte[]);
            this.dis.setPosition(1);
            string name = notification.Name;
            if ((name != null) && (name.Length != 0))
            {
                // Only a notification named "MSG_FIGHTINGTOWER" is processed; every other name
                // returns here.
                if (!(name == "MSG_FIGHTINGTOWER"))
                {
                    return;
                }
                this.processTower(notification.Body as byte[]);
            }
        }

     
    }
}
