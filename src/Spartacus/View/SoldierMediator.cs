using System.Collections.Generic;
using UnityEngine;
using PureMVC.Interfaces;
using Assets.valdaren.framework.impl;
using Assets.valdaren.Spartacus.impl;
using Assets.valdaren.Spartacus.Model.vo;
using Assets.valdaren.Spartacus.View.Component;

namespace Assets.valdaren.Spartacus.View
{
    /// <summary>
    /// Shows one soldier's 3D model inside another screen. Its SoldierView sits under the screen's
    /// object at the given position and builds the model from the config; the screen turns the
    /// model with drags and makes it pose when tapped, through notifications. Only one is
    /// registered at a time, under MEDIATOR_NAME, and removing it destroys the model.
    /// </summary>
    class SoldierMediator : ValdarenMediator
    {
        public new const string MEDIATOR_NAME = "MEDIATOR_SoldierMediator";
        public const string SOLDIER_ON_CLICK = "SOLDIER_ON_CLICK";

        /// <summary>
        /// Degrees the model turns for each ROTATE_SOLDIER_LEFT or ROTATE_SOLDIER_RIGHT.
        /// </summary>
        private const float ROTATE_STEP = 10f;

        private GameObject parent;
        private string soldierConfig;
        private Configration.SoldierShowType showType;
        private SoldierData soldierData;
        private Vector3 position;
        private GameObject model;
        private SoldierView modelView;

        public SoldierMediator(GameObject parent, string soldierConfig, Configration.SoldierShowType showType, SoldierData soldierData, Vector3 position)
            : base(MEDIATOR_NAME, new GameObject("SoldierView").AddComponent<SoldierView>())
        {
            this.parent = parent;
            this.soldierConfig = soldierConfig;
            this.showType = showType;
            this.soldierData = soldierData;
            this.position = position;
        }

        /// <summary>
        /// The church's form; recruitType is the tier of the recruit that brought the soldier. As
        /// with every In_Church model, it is built when the recruit effect ends.
        /// </summary>
        public SoldierMediator(GameObject parent, string soldierConfig, Configration.SoldierShowType showType, SoldierData soldierData, Vector3 position, int recruitType)
            : this(parent, soldierConfig, showType, soldierData, position)
        {
        }

        public override IList<string> ListNotificationInterests()
        {
            IList<string> list = new List<string>();
            list.Add("SHOW_SOLDIER_LOADING");
            list.Add("ON_ChurchMediator_BOOST_EFFECT_OVER");
            list.Add(SOLDIER_ON_CLICK);
            list.Add("ROTATE_SOLDIER_LEFT");
            list.Add("ROTATE_SOLDIER_RIGHT");
            list.Add("HIDE_SOLDIER");
            list.Add("SHOW_SOLDIER");
            list.Add("REMOVE_SOLDIER_VIEW");
            return list;
        }

        /// <summary>
        /// The view goes under the screen that shows it, not onto the 2D scene as a screen of its
        /// own.
        /// </summary>
        public override void OnRegister()
        {
            SoldierView soldierView = (SoldierView)ViewComponent;
            Unity_Ex.GameObjectToParent(soldierView.gameObject, position, Vector3.one, Quaternion.identity, parent);
            soldierView.SoldierData = soldierData;
            soldierView.InitializeView(eventDispatcher);
        }

        public override void HandleNotification(INotification notification)
        {
            SoldierView soldierView = (SoldierView)ViewComponent;
            switch (notification.Name)
            {
                // Screens send SHOW_SOLDIER_LOADING right after registering; the church's soldier
                // is built when its recruit effect ends.
                case "SHOW_SOLDIER_LOADING":
                case "ON_ChurchMediator_BOOST_EFFECT_OVER":
                    soldierView.StartCoroutine(soldierView.showFBX(soldierView.name, soldierConfig, soldierView.gameObject.layer, eventDispatcher));
                    break;
                // The model may still be loading, and then there is nothing to pose or turn.
                case SOLDIER_ON_CLICK:
                    if (modelView != null)
                    {
                        modelView.PlayBehavior(SoldierView.BEHAVIOR_VICTORY);
                    }
                    break;
                case "ROTATE_SOLDIER_LEFT":
                    if (model != null)
                    {
                        model.transform.Rotate(new Vector3(0f, ROTATE_STEP, 0f));
                    }
                    break;
                case "ROTATE_SOLDIER_RIGHT":
                    if (model != null)
                    {
                        model.transform.Rotate(new Vector3(0f, -ROTATE_STEP, 0f));
                    }
                    break;
                // A dialog laid over the soldier hides the model until it closes.
                case "HIDE_SOLDIER":
                    soldierView.gameObject.SetActive(false);
                    break;
                case "SHOW_SOLDIER":
                    soldierView.gameObject.SetActive(true);
                    break;
                case "REMOVE_SOLDIER_VIEW":
                    Facade.RemoveMediator(MEDIATOR_NAME);
                    break;
            }
        }

        /// <summary>
        /// The built model faces the camera at the size SelectFourSoldiersMediator gives its
        /// models, in the same poses: the church shows its new soldier with the show pose (and
        /// then its details), every other screen stands the soldier idle.
        /// </summary>
        public override void OnLoadCompleted(GameObject obj)
        {
            model = obj;
            Unity_Ex.GameObjectToParent(model, Vector3.zero, Vector3.one * 370f, Quaternion.Euler(new Vector3(0f, 180f, 0f)), ((SoldierView)ViewComponent).gameObject);
            modelView = model.GetComponent<SoldierView>();
            if (showType == Configration.SoldierShowType.In_Church)
            {
                modelView.initInShop(soldierData);
                SendNotification(ChurchMediator.SHOW_SOLDIER_DETAILS);
            }
            else
            {
                modelView.initInFormation(soldierData);
            }
        }
    }
}
