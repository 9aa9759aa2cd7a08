/*
 * Shows a menu of "to_N" buttons that each jump to another screen, gated by player level.
 * Registration caches the game status and player info and shows the loading indicator. The
 * indicator is hidden again once the view is built and to_4 has been greyed for low levels. A
 * permitted click resets many gameStatus flags, closes a fixed set of other mediators if present,
 * removes this menu, and then opens the screen for N. A blocked click instead shows a tip dialog
 * and leaves everything open.
 */
using Assets.valdaren.framework.impl;
using Assets.valdaren.framework.util;
using Assets.valdaren.Spartacus.Model.vo;
using Assets.valdaren.Spartacus.View.Component;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


namespace Assets.valdaren.Spartacus.View
{
    class GetMoneyMediator : ValdarenMediator
    {
        public new const string MEDIATOR_NAME = "MEDIATOR_GetMoneyMediator";
        public const string SHOW_GETMONEYMEDIATOR = "SHOW_GETMONEYMEDIATOR";
        public const string HIDE_GETMONEYMEDIATOR = "HIDE_GETMONEYMEDIATOR";

        private GameStatusVO gameStatus;
        private MyInfoVo myInfo;
        private GameObject getMoney;
        private GetMoneyView getMoneyView;
        private UIImageButton to_3, to_2, to_4;

        /// <summary>
        /// Builds an unnamed GameObject carrying a GetMoneyView and passes it to the base mediator
        /// along with the mediator name.
        /// </summary>
        public GetMoneyMediator()
            : base(MEDIATOR_NAME, new GameObject().AddComponent<GetMoneyView>(), false)
        {

        }
        public override IList<string> ListNotificationInterests()
        {
            List<string> vi = new List<string>();
            vi.Add(SHOW_GETMONEYMEDIATOR);
            vi.Add(HIDE_GETMONEYMEDIATOR);

            return vi;
        }
        public override void OnRegister()
        {
            base.OnRegister();
            gameStatus = Facade.RetrieveProxy("PROXY_GAMESTATUS").Data as GameStatusVO;//初始化数据代理
            myInfo = Facade.RetrieveProxy("Proxy_MyInfoProxy").Data as MyInfoVo;
            // Paired with the HIDE_LOADING notification sent at the end of
            // OnInitializeViewCompleted.
            SendNotification("MEDIATOR_NAME_SHOW_LOADING");
        }
        public override void OnInitializeViewCompleted(ValdarenView valdarenView)
        {
            base.OnInitializeViewCompleted(valdarenView);
            getMoneyView = ViewComponent as GetMoneyView;
            // Switches to_2's child sprite to Simple drawing and sizes it to its source pixels.
            UISprite sprite = getMoneyView.getImageButton("to_2").GetComponentInChildren<UISprite>();
            sprite.type = UISprite.Type.Simple;
            sprite.MakePixelPerfect();
            to_4 = getMoneyView.getImageButton("to_4");
            // Both branches apply the same grey, so to_4 is tinted at any level below 20, the same
            // bound OnClick uses to block route 4. At level 20 or above it keeps its colour.
            if (myInfo.Level < 10)
            {
                to_4.GetComponentInChildren<UISprite>().color = new Color32(150, 150, 150, 255);
            }
            else if (myInfo.Level < 20)
            {
                to_4.GetComponentInChildren<UISprite>().color = new Color32(150, 150, 150, 255);
            }
            SendNotification("MEDIATOR_NAME_HIDE_LOADING");
        }

        public override void OnClick(GameObject sender)
        {
            base.OnClick(sender);
            // The part of the name after the first underscore picks the route: "to_3" gives
            // split[1] = "3".
            string[] split = sender.name.Split('_');
            switch (sender.name)
            {
                // closeButton only removes this mediator; none of the gameStatus resets below run.
                case "closeButton":
                    Facade.RemoveMediator(MEDIATOR_NAME);
                    break;

                default:
                    // Any name starting with "to" must have an integer after the underscore,
                    // because int.Parse has no fallback here.
                    if (split[0].Equals("to"))
                    {
                        int type = int.Parse(split[1]);

                        // Level gates: route 4 needs level 20 and route 3 needs level 11. Example:
                        // at level 15, to_4 shows a tip while to_3 goes through.
                        if (type == 4 && myInfo.Level < 20)
                        {
                            // Tip flow: TipsType and dialogTips are set on the shared status
                            // first. If a tips dialog already exists, it is removed and SHOW_TIPS
                            // is sent; otherwise a new DialogTipsMediator is opened through
                            // CMD_PopupMenuCommand.
                            gameStatus.TipsType = 2;
                            gameStatus.dialogTips = Common.getLocaleString("cs_GetMoneyMediator_87_0");
                            if (Facade.HasMediator("MEDIATOR_DialogTipsMediator"))
                            {
                                Facade.RemoveMediator("MEDIATOR_DialogTipsMediator");
                                SendNotification("SHOW_TIPS");
                            }
                            else
                            {
                                SendNotification("CMD_PopupMenuCommand", typeof(DialogTipsMediator));
                            }
                        }
                        else if (type == 3 && myInfo.Level < 11)
                        {
                            gameStatus.TipsType = 2;
                            gameStatus.dialogTips = Common.getLocaleString("cs_GetMoneyMediator_99_0");
                            if (Facade.HasMediator("MEDIATOR_DialogTipsMediator"))
                            {
                                Facade.RemoveMediator("MEDIATOR_DialogTipsMediator");
                                SendNotification("SHOW_TIPS");
                            }
                            else
                            {
                                SendNotification("CMD_PopupMenuCommand", typeof(DialogTipsMediator));
                            }
                        }
                        else
                        {
                            // Clears formation, breakthrough, inherit and jump state in gameStatus
                            // before leaving, so the screens opened next see these reset values.
                            gameStatus.SetFormation = false;
                            gameStatus.IsFormation = false;
                            gameStatus.IsSetFormation = false;
                            gameStatus.IsLearnUp = false;
                            gameStatus.BreakthroughSoldierid = 0;
                            gameStatus.BreakthroughSoldierTempID = 0;
                            gameStatus.SoldierToBreakthrough = false;
                            gameStatus.IsInherit = false;
                            gameStatus.IsBreakthrough = false;
                            gameStatus.IsInheritSoldier = false;
                            gameStatus.IsInheritSoldierNext = false;
                            gameStatus.IsInheritNext = false;
                            gameStatus.InheritSoldierid = 0;
                            gameStatus.InheritAfterSoldierid = 0;
                            gameStatus.IsJumpSmith = false;
                            gameStatus.IsTskJump = false;
                            // Each removal is guarded by HasMediator, so mediators that are not
                            // registered are skipped.
                            if (Facade.HasMediator("MEDIATOR_SoldierMediator"))
                            {
                                Facade.RemoveMediator("MEDIATOR_SoldierMediator");
                            }
                            if (Facade.HasMediator("MEDIATOR_BreakthroughMediator"))
                            {
                                Facade.RemoveMediator("MEDIATOR_BreakthroughMediator");
                            }
                            if (Facade.HasMediator("MEDIATOR_NewFormationMediator"))
                            {
                                Facade.RemoveMediator("MEDIATOR_NewFormationMediator");
                            }
                            if (Facade.HasMediator("MEDIATOR_ComposeMediator"))
                            {
                                Facade.RemoveMediator("MEDIATOR_ComposeMediator");
                            }
                            if (Facade.HasMediator("MEDIATOR_SmithMediator"))
                            {
                                Facade.RemoveMediator("MEDIATOR_SmithMediator");
                            }
                            if (Facade.HasMediator("Mediator_BagItemMSGMediator"))
                            {
                                Facade.RemoveMediator("Mediator_BagItemMSGMediator");
                            }
                            if (Facade.HasMediator("MEDIATOR_SoldierMenuMediator"))
                            {
                                Facade.RemoveMediator("MEDIATOR_SoldierMenuMediator");
                            }
                            if (Facade.HasMediator("MEDIATOR_TrainMediator"))
                            {
                                Facade.RemoveMediator("MEDIATOR_TrainMediator");
                            }
                            if (Facade.HasMediator("MEDIATOR_IncreaseEquipmentMediator"))
                            {
                                Facade.RemoveMediator("MEDIATOR_IncreaseEquipmentMediator");
                            }
                            if (Facade.HasMediator("MEDIATOR_BagMediator"))
                            {
                                Facade.RemoveMediator("MEDIATOR_BagMediator");
                            }
                            if (Facade.HasMediator("MEDIATOR_AllSoldierListMediator"))
                            {
                                Facade.RemoveMediator("MEDIATOR_AllSoldierListMediator");
                            }
                            // This menu is removed before the destination opens. For route 1 that
                            // happens even when the level check below then blocks the shop.
                            Facade.RemoveMediator(MEDIATOR_NAME);
                            // Routes: 1 opens MysteryShopMediator, 2 WorldMapMediator, 3
                            // ExploreDialogMediator and 4 BabelMediator. Any other number opens
                            // nothing, although the resets and removals above have already run.
                            switch (int.Parse(split[1]))
                            {
                                case 1://商城
                                    // Route 1 needs level 7. Below that, the tip dialog is shown
                                    // and the method returns without opening the shop.
                                    if (myInfo.Level < 7)
                                    {
                                        gameStatus.TipsType = 2;
                                        gameStatus.dialogTips = Common.getLocaleString("cs_GameHallMediator_788_0");
                                        if (Facade.HasMediator("MEDIATOR_DialogTipsMediator"))
                                        {
                                            Facade.RemoveMediator("MEDIATOR_DialogTipsMediator");
                                            SendNotification("SHOW_TIPS");
                                        }
                                        else
                                        {
                                            SendNotification("CMD_PopupMenuCommand", typeof(DialogTipsMediator));
                                        }
                                        return;
                                    }
                                    SendNotification("CMD_PopupMenuCommand", typeof(MysteryShopMediator));
                                    break;
                                case 2://七雄传
                                    SendNotification("CMD_PopupMenuCommand", typeof(WorldMapMediator));
                                    break;
                                case 4://百战
                                    SendNotification("CMD_PopupMenuCommand", typeof(BabelMediator));
                                    break;
                                case 3://拼酒
                                    SendNotification("CMD_PopupMenuCommand", typeof(ExploreDialogMediator));
                                    break;
                            }
                        }
                    }
                    break;
            }
        }

    }
}
