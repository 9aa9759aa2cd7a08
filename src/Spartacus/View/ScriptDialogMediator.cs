/*
 * Builds a script-choice dialog from the game status data, with one row per script entry showing
 * an optional equipment icon, a name and a selection marker. The first row starts out selected.
 * Clicking a row moves the marker to it and records its index. "selectOk" sends that index in a
 * MSG_SCRIPT_DIALOG message, "closeDialog" sends -1 instead, and both then remove this mediator.
 * Row building reads gameStatus, which OnRegister fills from the game status proxy.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Assets.valdaren.framework.interfaces;
using Assets.valdaren.framework.Net;
using Assets.valdaren.framework.impl;
using Assets.valdaren.Spartacus.impl;
using Assets.valdaren.Spartacus.Model.vo;
using Assets.valdaren.Spartacus.View.Component;

namespace Assets.valdaren.Spartacus.View
{
    class ScriptDialogMediator : ValdarenMediator
    {
        /// <summary>
        /// Used both to register this mediator and to remove it from the facade when the dialog is
        /// closed or confirmed.
        /// </summary>
        public const string MEDIATOR_NAME = "MEDIATOR_ScriptDialogMediator";

        private GameStatusVO gameStatus;
        private ScriptDialogView scriptView;
        private GameObject ScriptDialogg;

        /// <summary>
        /// Index of the highlighted row, sent on confirm. It starts at 0 to match row 0, which is
        /// highlighted when the rows are built.
        /// </summary>
        private byte selectID = 0;
        private GameObject selectObj;

        /// <summary>
        /// Creates a fresh GameObject carrying a ScriptDialogView and hands it to the base class as
        /// this mediator's view.
        /// </summary>
        public ScriptDialogMediator()
            : base(MEDIATOR_NAME, new GameObject("ScriptDialogView").AddComponent<ScriptDialogView>(), false)
        {
        }
        public override void OnRegister()
        {
            base.OnRegister();
            gameStatus = Facade.RetrieveProxy("PROXY_GAMESTATUS").Data as GameStatusVO;
        }

        public override IList<string> ListNotificationInterests()
        {
            List<string> msgList = new List<string>();
            msgList.Add(MSG_Define.MSG_HEADER_NAME[MSG_Define.MSG_SCRIPT]);

            return msgList;
        }

        public override void OnInitializeViewCompleted(ValdarenView view)
        {
            base.OnInitializeViewCompleted(view);

            scriptView = ViewComponent as ScriptDialogView;
            scriptView.getLabel("labTitle").text = gameStatus.ScriptTitle;
            ScriptDialogg = scriptView.getPane("ScriptDialog").gameObject;

            // Rows stack downward 70 units apart: row i sits at y = 125 - i*70, so row 0 is at 125
            // and row 2 at -15.
            for (int i = 0; i < gameStatus.ScriptID.Length; i++)
            {
                GameObject item = scriptView.AddSprite(ScriptDialogg, "script_" + i, new Vector3(-20, 125 - i * 70, 0), Vector3.one);
                GameObject equipBox = scriptView.AddSprite(item, "script_" + i, new Vector3(-60, 0, 0), Vector3.one * 0.8f);
                scriptView.AddImage(equipBox, "box", "generalAtlas", "box_0", Vector3.zero);
                // An icon is drawn only for positive IDs. The atlas comes from the
                // Configration.equiptype entry for that ID: mallAtlas when it equals 10,
                // equipAtlas otherwise.
                if (gameStatus.ScriptID[i] > 0)
                {
                    if (Configration.equiptype[(int)gameStatus.ScriptID[i]] == 10)
                    {
                        scriptView.AddImage(equipBox, "equipImg", "mallAtlas", "equip_" + gameStatus.ScriptID[i], new Vector3(-1, 1, 0));
                    }
                    else
                    {
                        scriptView.AddImage(equipBox, "equipImg", "equipAtlas", "equip_" + gameStatus.ScriptID[i], new Vector3(-1, 1, 0));
                    }
                     
                }

                scriptView.AddLabel(item, "name", string.Empty, gameStatus.ScriptItemName[i], Color.white, new Vector3(-20, 0, -1), Vector3.one * 20, UILabel.Effect.Shadow);
                // Both marker images share one position. scriptponit_1 lies over scriptponit_0 and
                // is enabled only on the selected row.
                scriptView.AddImage(item,"scriptponit_0", "generalAtlas", "scriptponit_0",new Vector3(-130,0,0));
                if (i == 0)
                {
                    scriptView.AddImage(item, "scriptponit_1", "generalAtlas", "scriptponit_1", new Vector3(-130, 0, 0));
                    selectObj = item;
                    selectID = 0;
                }
                else
                {
                    scriptView.AddImage(item, "scriptponit_1", "generalAtlas", "scriptponit_1", new Vector3(-130, 0, 0)).enabled = false;
                }
                // The collider makes the row clickable, and OnClick reads the row's "script_i"
                // name to find its index.
                scriptView.AddBoxCollider(item, new Vector3(20, 0, -1), new Vector3(340, 56, 1));
            }
        }
        //清空选中的物体
        private void emptySelectObject()
        {
            if (selectObj != null)
            {
                // Only sprites named scriptponit_1 under the previously selected row are turned
                // off, which leaves its base marker visible.
                UISprite[] Sprs = selectObj.GetComponentsInChildren<UISprite>();
                foreach (UISprite s in Sprs)
                {
                    if (s.name.Equals("scriptponit_1"))
                    {
                        s.enabled = false;
                    }
                }
                selectObj = null;
            }
        }

        public override void OnClick(GameObject sender)
        {
            base.OnClick(sender);
            // Splitting on underscores turns "script_3" into ["script", "3"]. Names with no
            // underscore give a single element.
            string[] senderName = sender.name.Split(new char[] { '_' });

            switch (sender.name)
            {
                case "closeDialog":
                    Message closeClient = new Message(MSG_Define.MSG_SCRIPT, MSG_Define.MSG_SCRIPT_DIALOG);
                    // Closing sends -1 in the slot where a selection index would go.
                    closeClient.writeByte(-1);
                    // Assigning the message to the socket proxy's Data is how it gets sent.
                    Facade.RetrieveProxy("PROXY_SocketProxy").Data = closeClient;
                    Facade.RemoveMediator(MEDIATOR_NAME);
                    break;
                case "selectOk":
                    Message selectMsg = new Message(MSG_Define.MSG_SCRIPT, MSG_Define.MSG_SCRIPT_DIALOG);
                    selectMsg.writeByte(selectID);
                    Facade.RetrieveProxy("PROXY_SocketProxy").Data = selectMsg;
                    Facade.RemoveMediator(MEDIATOR_NAME);
                    break;
                default:
                    if (senderName[0].Equals("script"))
                    {
                        // The old marker is cleared before the new one is lit, so only one row
                        // shows scriptponit_1.
                        emptySelectObject();
                        UISprite[] o = sender.GetComponentsInChildren<UISprite>();
                        foreach (UISprite s in o)
                        {
                            if (s.name.Equals("scriptponit_1"))
                            {
                                s.enabled = true; break;
                            }
                        }
                        selectObj = sender;
                        // The index comes from the name suffix, so "script_2" gives 2, matching
                        // the i used when the row was built.
                        selectID = Convert.ToByte(senderName[1]);
                        Debug.Log("selectID =" + selectID);
                    }
                    break;
            }
        }
    }
}
