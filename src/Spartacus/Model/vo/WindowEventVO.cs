#region 模块信息
/*----------------------------------------------------------------
    // 模块名：自制组件类
    // 文件名：WindowEventVO.cs
    // 文件功能描述：当子线程中要打开窗口时，就调用此类的方法加入事件。
 *  主线程中的WindowEventVO脚本的Update方法会检测是否有新的窗口要被打开。
 * 除了打开窗口事件以外，还包括Socket协议的处理事件。凡是在线程中执行的事件都要通过WindowEventVO脚本来调度。
 *----------------------------------------------------------------*/
#endregion

using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using PureMVC.Interfaces;
using PureMVC.Patterns;
using Assets.valdaren.Spartacus.Model.vo;
using System.Reflection;


namespace Assets.valdaren.Spartacus.Model.vo
{
    /// <summary>
    /// 表现层当有移动、切换、弹出菜单窗时，会调动该类的方法
    /// 此类将事件缓存。在该物体的Update方法中统一处理切换菜单窗、移入移除菜单窗等
    /// 因为如果在多线程中执行移入移除菜单操作会出现异常。
    /// </summary>
    class WindowEventVO : MonoBehaviour
    {
        /// <summary>
        /// Update builds and registers a mediator for Change and Popup. Change records it as the
        /// current mediator, Popup passes its name to the game status as a popup menu, and Remove
        /// tears down the menu layers and the named mediator.
        /// </summary>
        public enum Effect
        {
            Change = 0,//切换新窗口，此时前窗口关闭
            Popup = 1,//弹出新窗口，此时前窗口不变
            Remove = 2,//移除菜单页面
        }

        /// <summary>
        /// Must be assigned before any Update that has queued window events or sees Escape, since
        /// both paths call through it.
        /// </summary>
        private IFacade facade;

        public IFacade Facade
        {
            get { return facade; }
            // Assigning the facade also caches the game status taken from the proxy registered as
            // "PROXY_GAMESTATUS". That proxy must therefore exist before this setter runs, and the
            // cast yields null if its Data is not a GameStatusVO.
            set { facade = value; this.gameStatus = this.facade.RetrieveProxy("PROXY_GAMESTATUS").Data as GameStatusVO; }
        }
        /// <summary>
        /// Lock object for needToDo, created in Awake, so the add methods and Update only work
        /// after Awake has run.
        /// </summary>
        private string locker;
        /// <summary>
        /// Raw messages from the game socket thread, waiting for the main thread; guarded by
        /// locking the list itself.
        /// </summary>
        private List<byte[]> sockDatas = new List<byte[]>();
        /// <summary>
        /// Raw messages from the chat socket thread, guarded the same way as sockDatas.
        /// </summary>
        private List<byte[]> chatSockDatas = new List<byte[]>();
        /// <summary>
        /// Window events queued by any thread and run together in the next Update on the main
        /// thread.
        /// </summary>
        private List<WinEvent> needToDo;
        //游戏状态
        private GameStatusVO gameStatus;
        SocketProxy sockProxy;

        public SocketProxy SockProxy
        {
            get { return sockProxy; }
            set { sockProxy = value; }
        }
        ChatSocketProxy chatSockProxy;

        public ChatSocketProxy ChatSockProxy
        {
            get { return chatSockProxy; }
            set { chatSockProxy = value; }
        }

        void Awake()
        {
            // new string builds a separate instance rather than the interned literal, so no other
            // code that locks on the same text shares this lock.
            this.locker = new string("locker".ToCharArray());
            this.needToDo = new List<WinEvent>();
        }

        /// <summary>
        /// Can be called from a worker thread; the mediator of the given type is only built and
        /// registered on the next Update.
        /// </summary>
        public void addChangeEvent(System.Type type, object[] args = null)
        {
            this.addEvent(Effect.Change, type, args);
        }

        public void addPopupEvent(System.Type type, object[] args = null)
        {
            this.addEvent(Effect.Popup, type, args);
        }

        private void addEvent(Effect effect, System.Type type, object[] args)
        {
            lock (this.locker)
            {
                WinEvent wEvent = new WinEvent();
                wEvent.effectType = effect;
                wEvent.type = type;
                // A missing argument list becomes an empty array, so Update can read its Length
                // and look up the parameterless constructor.
                wEvent.args = args == null ? new object[0] : args;
                this.needToDo.Add(wEvent);
            }
        }

        /// <summary>
        /// A remove event carries only the mediator name; the type and args fields stay at their
        /// defaults.
        /// </summary>
        public void addRemoveEvent(string mediatorName)
        {
            lock (this.locker)
            {
                WinEvent wEvent = new WinEvent();
                wEvent.effectType = Effect.Remove;
                wEvent.winName = mediatorName;
                this.needToDo.Add(wEvent);
            }
        }

        /// <summary>
        /// Holds the message currently being handed to a proxy; only Update writes and reads it.
        /// </summary>
        private byte[] socketData;
        /// <summary>
        /// 由Socket将数据推到表现层处理
        /// </summary>
        /// <param name="data"></param>
        public void addSocketData(byte[] data)
        {
            lock (sockDatas)
            {
                sockDatas.Add(data);
            }
        }
        /// <summary>
        /// 由聊天Socket将数据推到表现层处理
        /// </summary>
        /// <param name="data"></param>
        public void addChatSocketData(byte[] data)
        {
            lock (chatSockDatas)
            {
                chatSockDatas.Add(data);
            }
        }
        /// <summary>
        /// winName is used only by Remove events, while type and args are used only by Change and
        /// Popup events.
        /// </summary>
        private struct WinEvent
        {
            public Effect effectType;
            public string winName;
            public System.Type type;
            public object[] args;
        }

        /// <summary>
        /// Picks the first constructor whose parameter count matches and whose every parameter
        /// accepts its argument. For args {null, 5}, a (string, int) constructor matches, because
        /// string is a reference type and 5 is an int. An (int, int) constructor does not, because
        /// null cannot fill int. Returns null when nothing fits.
        /// </summary>
        private static ConstructorInfo findConstructor(Type type, object[] args)
        {
            foreach (ConstructorInfo ci in type.GetConstructors())
            {
                ParameterInfo[] ps = ci.GetParameters();
                if (ps.Length != args.Length) continue;
                bool ok = true;
                for (int i = 0; i < ps.Length && ok; i++)
                {
                    Type pt = ps[i].ParameterType;
                    // A null argument is allowed for reference types and Nullable<T>; otherwise
                    // the argument's runtime type must be assignable to the parameter type.
                    ok = args[i] == null ? (!pt.IsValueType || Nullable.GetUnderlyingType(pt) != null) : pt.IsInstanceOfType(args[i]);
                }
                if (ok) return ci;
            }
            return null;
        }





        public void Update()
        {
            // The lock is held for the whole pass, so add calls from other threads wait until the
            // batch finishes.
            lock (this.locker)
            {
                if (this.needToDo != null && this.needToDo.Count > 0)
                {
                    try
                    {
                    foreach (WinEvent effect in this.needToDo)
                    {
                        switch (effect.effectType)
                        {
                            case Effect.Change:
                            case Effect.Popup:

                                // The constructor is looked up by the runtime types of the
                                // arguments, so each argument must match a parameter type in the
                                // same position.
                                Type[] types = new Type[effect.args.Length];
                                for (int i = 0; i < effect.args.Length; i++)
                                {
                                    object o = effect.args[i];
                                    if (o == null)
                                    {
                                        Debug.Log("CreateWIndow params can not be null!!!");
                                    }
                                    // A null argument has no runtime type, so the constructor is
                                    // then chosen by parameter count and assignability.
                                    types[i] = o == null ? null : o.GetType();
                                }

                                // If any argument is null, the exact type lookup cannot be built
                                // and findConstructor matches by assignability instead. Otherwise
                                // GetConstructor is asked for the types gathered above.
                                ConstructorInfo c = Array.IndexOf(types, null) >= 0 ? findConstructor(effect.type, effect.args) : effect.type.GetConstructor(types);
                                if (c == null)
                                {
                                    Debug.Log("Error mediator Constructor!!!!!!!!!!!!!");
                                }
                                else
                                {
                                    // The constructed object is cast with as and registered with
                                    // the facade before the game status is updated.
                                    Mediator mediator = c.Invoke(effect.args) as Mediator;
                                    facade.RegisterMediator(mediator);
                                    // Opening the mediator with this name also sends the
                                    // notification that hides the loading display.
                                    if (mediator.MediatorName.Equals("MEDIATOR_OptionDialogMediator"))
                                    {
                                        facade.SendNotification("MEDIATOR_NAME_HIDE_LOADING");
                                    }
                                    if (effect.effectType == Effect.Change)
                                    {
                                        this.gameStatus.CurrentMediatorName = mediator.MediatorName;
                                        Debug.Log("changeMediator:" + mediator + "[" + mediator.MediatorName + "]");
                                    }
                                    else
                                    {
                                        this.gameStatus.PopupMenu(mediator.MediatorName);
                                        Debug.Log("popMediator:" + mediator + "[" + mediator.MediatorName + "]");
                                    }
                                }
                                break;
                            case Effect.Remove:
                                    // Remove first removes every mediator still registered under a
                                    // menu layer, then calls PopupAllMenu, and finally removes the
                                    // named mediator if it is still registered.
                                    List<String> layers = this.gameStatus.Menulayers;
                                    foreach (String mName in layers)
                                    {
                                        if (this.facade.HasMediator(mName))
                                        {
                                            this.facade.RemoveMediator(mName);
                                            Debug.Log("removeMediator:[" + mName + "]");
                                        }
                                    }
                                    this.gameStatus.PopupAllMenu();
                                    if (this.facade.HasMediator(effect.winName))
                                    {
                                        this.facade.RemoveMediator(effect.winName);
                                    }
                                    Debug.Log("removeMediator:[" + effect.winName + "]");
                                break;
                        }
                    }
                    }
                    finally
                    {
                        // The batch is cleared once the pass ends, also when an event throws, so
                        // handled events are not run again on the next frame.
                        this.needToDo.Clear();
                    }
                }
            }

            // Escape is forwarded as a KEY_EVENT notification on the frame the key goes down,
            // independent of any queued events.
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                this.facade.SendNotification("KEY_EVENT", KeyCode.Escape);
            }
            lock (sockDatas)
            {
                // Drains the queue in arrival order. Each message is removed even when no proxy is
                // set, so without a SocketProxy it is discarded.
                while (sockDatas.Count > 0)//处理Socket层发来的事件
                {
                    socketData = sockDatas.First();
                    sockDatas.RemoveAt(0);
                    if (sockProxy != null)
                    {
                        sockProxy.processMessage(socketData);
                    }
                }
            }
            lock (chatSockDatas)
            {
                // Same draining as for game socket data, but messages go to the chat proxy and are
                // discarded when none is set.
                while (chatSockDatas.Count > 0)//处理Socket层发来的事件（聊天服务器端）
                {
                    socketData = chatSockDatas.First();
                    chatSockDatas.RemoveAt(0);
                    if (chatSockProxy != null)
                    {
                        chatSockProxy.processMessage(socketData);
                    }
                }
            }
        }
    }

}
