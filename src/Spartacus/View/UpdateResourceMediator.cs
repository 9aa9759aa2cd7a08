/*
 * Runs the startup resource-update screen. Once the view is initialized, it animates a crystal
 * icon, adds black edge bars and starts a coroutine on the view. The coroutine checks the app
 * version, records the device UUID once, copies bundled assets on first launch, then compares a
 * stored resource summary with the server's and downloads listed files that are missing or whose
 * MD5 differs. Status text and progress go through the labstring and progress properties, which
 * write into labels cached before the coroutine starts. The coroutine waits for the allowUpdate
 * flag set in OnDialogResult and finally sends CMD_LoadConfigXMLCommand so start-up continues.
 */
using System;
using System.Collections;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using Assets.valdaren.framework.impl;
using Assets.valdaren.framework.IO;
using Assets.valdaren.Spartacus.Model.vo;
using System.Collections.Generic;
using Assets.valdaren.Spartacus.View.Component;
using Assets.valdaren.framework.util;
using PureMVC.Interfaces;
using UnityEngine;

namespace Assets.valdaren.Spartacus.View
{
    internal class UpdateResourceMediator : ValdarenMediator
    {
        /// <summary>
        /// One entry of the server resource list ("id|name|hash|size"), together with the MD5 of
        /// the local copy and whether that copy must be downloaded.
        /// </summary>
        struct ResFile
        {
            public uint id;
            public string filename;
            public string filehash;
            public string localhash;
            public int size;
            /// <summary>
            /// True when the local file is missing or its MD5 differs from filehash; entries that
            /// were skipped keep the default false.
            /// </summary>
            public Boolean needUpdate;
        }

        public new const string MEDIATOR_NAME = "MEDIATOR_UpdateResourceMediator";
        /// <summary>
        /// Both UI properties lock on this same constant, so progress and label writes are
        /// serialized against each other.
        /// </summary>
        const string STRINGLOCKER = "STRINGLOCKER";

        /// <summary>
        /// While updating, this holds the concatenated MD5s of verified files; at the end it is
        /// reduced to one MD5 and written to .download.hash. Before that, it holds the hash read
        /// back from that file.
        /// </summary>
        private string resFileHash = string.Empty;
        private UpdateResourceView updateResourceView;
        private UILabel labStatus;
        private UILabel percentStatus;
        private UISprite imgRedRing;
        private GameStatusVO gameStatus;
        private Thread updateThd;
        private UISprite imgCrystal;
        private UISprite rateUI;
        private bool isUpdated = false;

        public UpdateResourceMediator()
            : base(MEDIATOR_NAME, new UnityEngine.GameObject("panel").AddComponent<UpdateResourceView>())
        {
        }

        #region command method

        public override IList<string> ListNotificationInterests()
        {
            return base.ListNotificationInterests();
        }

        public override void HandleNotification(INotification notification)
        {
            base.HandleNotification(notification);
        }

        /// <summary>
        /// On mobile players the logo atlas is dropped from the cache before unused assets are
        /// unloaded, so its textures can be freed. gameStatus must be fetched here, because the
        /// Android copy step in the coroutine calls native helpers through it.
        /// </summary>
        public override void OnRegister()
        {
            base.OnRegister();
            if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
            {
                ResourceCache.Instance.RemoveResource("logoAtlas");
            }
            Resources.UnloadUnusedAssets();
            gameStatus = Facade.RetrieveProxy("PROXY_GAMESTATUS").Data as GameStatusVO;
        }

        #endregion

        #region local method

        /// <summary>
        /// The labels and the rate image must be fetched before the coroutine starts, because the
        /// progress and labstring setters write to them directly.
        /// </summary>
        public override void OnInitializeViewCompleted(ValdarenView view)
        {
            updateResourceView = (ViewComponent as UpdateResourceView);
            labStatus = updateResourceView.getLabel("statuslabel");
            percentStatus = updateResourceView.getLabel("percentlabel");
            #region
            imgCrystal = updateResourceView.getImage("imgCrystal");
            rateUI = updateResourceView.getImage("rate");
            // Queues a bob: the crystal eases 20 units down over 2.5 s, then back to its start
            // over 2 s. OnAllTweenOver queues the same pair again so it loops.
            addTween(TweenType.Position, imgCrystal.gameObject, UITweener.Method.EaseOut, 2.5f, imgCrystal.gameObject.transform.localPosition + Vector3.down * 20f);
            addTween(TweenType.Position, imgCrystal.gameObject, UITweener.Method.EaseOut, 2f, imgCrystal.gameObject.transform.localPosition);
            startTween(false);
            #endregion


            // With no network, an information dialog is shown whose result "NetworkERR" makes
            // OnDialogResult quit the app. The update coroutine is not started in that case.
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                SendNotification("command_ShowInformationCommand",
                    new InformationVO(eventDispatcher, Common.getLocaleString("cs_UpdateResourceMediator_networkerr_title"), Common.getLocaleString("cs_UpdateResourceMediator_networkerr_body"),
                    "NetworkERR"));
            }
            else
            {
                // The coroutine runs on the view's MonoBehaviour, so it keeps ticking only while
                // that view component is alive.
                updateResourceView.StartCoroutine(startCorDownload());
            }

            #region weird
            initFillSprite();
            #endregion
        }


        /// <summary>
        /// Adds two black sliced sprites on a panel of their own under the 2D scene root, to mask
        /// the area beyond the design frame. When stretching on width they sit at y = ±240, with
        /// pivots Top and Bottom so they extend away from the centre. Otherwise they sit at x =
        /// ±400, with pivots Right and Left. At z = -1000 they are in front, and the panel depth is
        /// set to int.MaxValue so they draw above every other panel.
        /// </summary>
        private void initFillSprite()
        {
            GameObject panel = NGUITools.AddChild(SpartacusMain.instance.scene2D);
            panel.name = "blankPanel";
            panel.AddComponent<UIPanel>();

            UIAtlas atlas = Resources.Load("Image/LoadResource/LoadResource", typeof(UIAtlas)) as UIAtlas;
            // The atlas is registered in the resource cache under "loadAtlas" so other code can
            // find and release it by that key.
            ResourceCache.Instance.AddResource("loadAtlas", atlas);

            UISprite downSp = NGUITools.AddSprite(panel, atlas, "black_rect");
            UISprite upSp = NGUITools.AddSprite(panel, atlas, "black_rect");

            downSp.name = "blank";
            upSp.name = "blank2";

            downSp.type = UISprite.Type.Sliced;
            upSp.type = UISprite.Type.Sliced;
            if (SpartacusMain.instance.stretchBase == Common.StretchBase.OnWidth)
            {

                downSp.pivot = UIWidget.Pivot.Top;
                downSp.transform.localPosition = new Vector3(0, -240, -1000);
                downSp.transform.localScale = SpartacusMain.instance.fillSizeV3;
                Debug.Log(SpartacusMain.instance.fillSizeV3);
                upSp.pivot = UIWidget.Pivot.Bottom;
                upSp.transform.localPosition = new Vector3(0, 240, -1000);
                upSp.transform.localScale = SpartacusMain.instance.fillSizeV3;

            }
            else
            {

                downSp.pivot = UIWidget.Pivot.Right;
                downSp.transform.localPosition = new Vector3(-400, 0, -1000);
                downSp.transform.localScale = SpartacusMain.instance.fillSizeV3;
                Debug.Log(SpartacusMain.instance.fillSizeV3);

                upSp.pivot = UIWidget.Pivot.Left;
                upSp.transform.localPosition = new Vector3(400, 0, -1000);
                upSp.transform.localScale = SpartacusMain.instance.fillSizeV3;

            }

            NGUIFix26To35.SetUIPanelDepthByValue(panel.GetComponent<UIPanel>(), int.MaxValue);

        }


        /// <summary>
        /// "QuitApp" comes from the new-version dialog and "NetworkERR" from the offline dialog;
        /// both quit. "GotoUpdate" only logs the update URL built from the channel id. "updata"
        /// comes from the resource-update dialog and releases the coroutine that is polling
        /// allowUpdate.
        /// </summary>
        public override void OnDialogResult(string result)
        {
            base.OnDialogResult(result);
            switch (result)
            {
                case "QuitApp":
                case "NetworkERR":
                    Debug.Log("Quit APP");
                    Application.Quit();
                    break;

                case "GotoUpdate":
                    string url = "http://portal.example/appver/Update/get/cid/" + Configration.QUDAOID;
                    Debug.Log(url);
                    break;
                case "updata":
                    allowUpdate = true;
                    break;
            }
        }

        /// <summary>
        /// Called when the queued crystal tweens finish; it re-queues the same down-and-up pair
        /// from the current position, which keeps the idle animation repeating.
        /// </summary>
        public override void OnAllTweenOver()
        {
            base.OnAllTweenOver();
            addTween(TweenType.Position, imgCrystal.gameObject, UITweener.Method.EaseOut, 2.5f, imgCrystal.gameObject.transform.localPosition + Vector3.down * 20f);
            addTween(TweenType.Position, imgCrystal.gameObject, UITweener.Method.EaseOut, 2f, imgCrystal.gameObject.transform.localPosition);
            startTween(false);
        }

        public override void OnRemove()
        {
            base.OnRemove();
        }
        #endregion

        #region UI
        float _progress = 0;
        /// <summary>
        /// Progress is on a 0–1000 scale; values above 1000 are clamped. For example, 455 shows
        /// "45%" (integer division of 45.5) and fills the rate image to 0.455, while 1234 becomes
        /// 1000, shows "100%" and fills it to 1.0.
        /// </summary>
        public float progress
        {
            get
            {
                lock (STRINGLOCKER)
                {
                    return _progress;
                }
            }
            set
            {
                lock (STRINGLOCKER)
                {
                    _progress = value;
                    if (_progress > 1000)
                    {
                        _progress = 1000;
                    }
                    percentStatus.text = (int)(_progress / 10) + "%";
                    rateUI.fillAmount = _progress / 1000;
                }
            }
        }

        string _labstring;
        /// <summary>
        /// Setting this replaces the status label text at once, so each assignment in the coroutine
        /// is what the player sees until the next one.
        /// </summary>
        public string labstring
        {
            get
            {
                lock (STRINGLOCKER)
                {
                    return _labstring;
                }
            }
            set
            {
                lock (STRINGLOCKER)
                {
                    _labstring = value;
                    labStatus.text = _labstring;
                }
            }
        }

        private void onTick(object tick)
        {
            progress += 1;
        }
        #endregion

        #region File Tools
        private bool isNeedUpdate = false;
        private bool allowUpdate = false;
        private int resFileCount = 0;
        private bool NetworkError = false;

        /// <summary>
        /// Returns true once for each rise in version code and stores the new code. For example,
        /// with 3 stored, passing 5 stores 5 and returns true; passing 5 again returns false. With
        /// nothing stored, the stored value counts as 0.
        /// </summary>
        bool checkVersionNeed2Copy(int newVersionCode)
        {
            int lastVersionCode = PlayerPrefs.GetInt("versioncode",0);
            if (lastVersionCode < newVersionCode)
            {
                PlayerPrefs.SetInt("versioncode",newVersionCode);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns true when the "isCopied" preference is 1, meaning the first-launch asset copy
        /// has already finished; the caller negates it to decide whether to copy.
        /// </summary>
        bool checkNeed2Copy()
        {
            bool isCopied = PlayerPrefs.GetInt("isCopied", 0) == 1 ? true : false;  //第一次启动时候copy
            return isCopied;
        }

        void setCopyStatus(bool copyStatus)
        {
            PlayerPrefs.SetInt("isCopied", copyStatus? 1 : 0);
        }

        /// <summary>
        /// True once a UUID string has been stored; that happens after the first tracking post on a
        /// mobile player.
        /// </summary>
        bool isStoredUUID()
        {
            string sysUUID = PlayerPrefs.GetString("UUID", string.Empty);
            if (sysUUID != string.Empty) //第一次登录的时候里面是没有的
                return true;
            return false;
        }

        /// <summary>
        /// Walks the folder tree breadth-first with a queue and collects every file path relative
        /// to streamingAssetsPath, using forward slashes. Files with the listed metadata extensions
        /// are skipped. stream.list gets the file count on its first line and one path per line
        /// after it. The Substring call requires sPathName to lie inside streamingAssetsPath.
        /// </summary>
        public void listFiles( string sPathName )
        {
            StringBuilder btr = new StringBuilder();
            Queue<string> allFolders = new Queue<string>();
            allFolders.Enqueue(sPathName);
            int fileCount = 0;

            while( allFolders.Count > 0 )
            {
                DirectoryInfo drs = new DirectoryInfo( allFolders.Dequeue() );
                foreach( var dr in drs.GetDirectories() )
                {
                    allFolders.Enqueue(dr.FullName);
                }
                foreach( var fr in drs.GetFiles())
                {
                    if(fr.Extension == ".meta" || fr.Extension == ".db"||
                        fr.Extension == ".list" || fr.Extension == ".DS_Store"||
                        fr.Extension == ".svn")
                        continue;
                    string FullPath = fr.FullName.Substring(Application.streamingAssetsPath.Length+1);
                    btr.AppendLine(FullPath.Replace("\\","/"));
                    fileCount++;
                }
            }
            btr.Insert( 0 , fileCount + "\n" );
            File.WriteAllText(Application.streamingAssetsPath+"/stream.list",btr.ToString());
        }

        /// <summary>
        /// Each phase updates labstring or progress and yields so the frame can redraw. A newer
        /// server version shows the update dialog and ends the coroutine without sending the load
        /// command.
        /// </summary>
        IEnumerator startCorDownload()
        {
            progress = 0;
            labstring = Common.getLocaleString("cs_UpdateResourceMediator_112_0");

            WWWForm newVelifyForm = new WWWForm();
            newVelifyForm.AddField("cid", Configration.QUDAOID);

            WWW newVelify = new WWW("http://version.example/appver/check", newVelifyForm);
            yield return newVelify;

            int newVersion = 0;

            try
            {
                // If the response is not an integer (for example an error page or an empty body),
                // newVersion stays 0, so no new version is reported and start-up goes on.
                newVersion = int.Parse(newVelify.text);
                Debug.Log(">>>>>>>>>>>>>>>>>>>>>>>>>>>>new version = " + newVersion);
            }
            catch (Exception ex)
            {
                Debug.Log(newVelify.error);
                Debug.Log(ex.ToString());
            }

            bool hasNewVersion = newVersion > Configration.clientVersion?true:false;

            if (hasNewVersion)
            {
                SendNotification("CMD_PopupMenuCommand", new OpenWindowParmVO(OpenWindowParmVO.OpenMode.Popup,
                             typeof(OptionDialogMediator), OptionDialogMediator.DialogType.YesNo, eventDispatcher,
                             Common.getLocaleString("cs_BagMediator_98_0"), Common.getLocaleString("cs_UpdateResourceMediator_newversion_detected"),
                             new string[] { "GotoUpdate", "QuitApp" }));

            }
            else
            {
                if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
                {
                    // The tracking post happens only while no UUID is stored. The UUID is saved
                    // whatever the post returns, so it is sent at most once per install.
                    if (!isStoredUUID())
                    {
                        newVelifyForm = new WWWForm();
                        newVelifyForm.AddField("uuid", SystemInfo.deviceUniqueIdentifier);
                        newVelifyForm.AddField("platform_string", Configration.QUDAOID);
                        newVelify = new WWW("http://tracking.example/record/login", newVelifyForm);
                        yield return newVelify;

                        Debug.Log(newVelify.error);
                        Debug.Log(SystemInfo.deviceUniqueIdentifier);

                        PlayerPrefs.SetString("UUID", SystemInfo.deviceUniqueIdentifier);
                    }
                }

                if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android)
                {
                    // The first-launch copy runs only on iOS and Android. Native code reports
                    // progress from 0 to 1, which is scaled to the 0–1000 progress range and
                    // polled every 0.1 s. The flag is set only after the copy reports done, plus a
                    // one-second pause, so if the app is killed during the copy, it is repeated on
                    // the next launch.
                    bool isNeed2CopyAssetsFile = !checkNeed2Copy();         //first time copy
                    if (isNeed2CopyAssetsFile)
                    {
                        labstring = Common.getLocaleString("cs_UpdateResourceMediator_112_0");
                        string assetsPath = "assets";
                        if (Application.platform == RuntimePlatform.IPhonePlayer)
                        {
                            Unity3DStreamingAssets.CopyStreamAssetNoWait(Application.streamingAssetsPath + "/" + assetsPath, Configration.getRootUrl());
                            while (!Unity3DStreamingAssets.CopyStreamAssetIsDone())
                            {
                                progress = (Unity3DStreamingAssets.CopyStreamAssetGetPrgess() * 1000);
                                yield return new WaitForSeconds(0.1f);
                            }
                        }
                        else if (Application.platform == RuntimePlatform.Android)
                        {
                            gameStatus.AJCMiscTools.CallStatic("CopyStreamAssetNoWait_FromUnity", gameStatus.AJO, assetsPath, Configration.getRootUrl());

                            while (!gameStatus.AJCMiscTools.CallStatic<bool>("IsCopyCompleted_FromUnity"))
                            {
                                progress = gameStatus.AJCMiscTools.CallStatic<float>("GetCopyStatus_FromUnity") * 1000;
                                yield return new WaitForSeconds(0.1f);
                            }
                        }

                        yield return new WaitForSeconds(1);
                        setCopyStatus(true);        //记录是否创建过文件夹
                    }
                }

                if (Configration.isNeedToUpdate)
                {

                    labstring = Common.getLocaleString("cs_UpdateResourceMediator_113_0");
                    yield return new WaitForEndOfFrame();

                    DirectoryInfo dataPath = new DirectoryInfo(Configration.getFileUrl(string.Empty));

                    if (!dataPath.Exists)
                    {
                        Directory.CreateDirectory(Configration.getFileUrl(string.Empty));
                    }
                    Debug.Log("Resources updating...");
                    // .download.hash holds "count|hash" from the last update run. For example,
                    // "120|ab12…" sets resFileCount to 120 and resFileHash to "ab12…". If parsing
                    // fails, the hash is cleared, so the comparison below fails and an update is
                    // offered.
                    if (File.Exists(Configration.getFileUrl(".download.hash")))
                    {
                        byte[] hashFile = File.ReadAllBytes(Configration.getFileUrl(".download.hash"));
                        string rhashstring = Encoding.UTF8.GetString(hashFile);
                        string[] hashvalue = rhashstring.Split('|');

                        try
                        {
                            resFileCount = short.Parse(hashvalue[0]);
                            resFileHash = hashvalue[1];
                            
                        }
                        catch (Exception e)
                        {
                            Debug.Log(e.ToString());
                            resFileHash = string.Empty;
                        }
                    }

                    labstring = Common.getLocaleString("cs_UpdateResourceMediator_129_0");
                    yield return new WaitForEndOfFrame();

                    string hashString = null;
                    WWW www;
                    // The overview request asks for "count|hash"; the p parameter is 2 for the
                    // Windows editor and Android and 5 for Apple platforms. Any other platform
                    // leaves hashString null and takes the network-error branch.
                    switch (Application.platform)
                    {
                        case RuntimePlatform.WindowsEditor:
                        case RuntimePlatform.Android:
                            www = new WWW(Configration.RES_URI + "Check/overview/p/2/g/3");
                            yield return www;
                            hashString = www.text;
                            break;
                        case RuntimePlatform.IPhonePlayer:
                        case RuntimePlatform.OSXEditor:
                        case RuntimePlatform.OSXPlayer:
                            www = new WWW(Configration.RES_URI + "Check/overview/p/5/g/3");
                            yield return www;
                            hashString = www.text;
                            break;
                    }

                    if ((hashString == null) || (hashString.Length == 0))
                    {
                        labstring = Common.getLocaleString("cs_UpdateResourceMediator_148_0");
                        SendNotification("APPLICATION_NEWWORKERROR", -404);
                    }
                    else
                    {
                        string[] hashvalue = hashString.Split('|');
                        int fileCount = short.Parse(hashvalue[0]);
                        string hash = hashvalue[1];
                        Debug.Log("fileCount :" + fileCount + " Hash :" + hash);

                        // An update is needed when the server's file count differs from the stored
                        // count or the lowercased stored hash differs from the server hash. A
                        // missing .download.hash file leaves count 0 and an empty hash, so a first
                        // run always updates.
                        if (fileCount != resFileCount || !resFileHash.ToLower().Equals(hash))//res size and hash check failed(ResLostWarning)；
                        {

                            SendNotification("CMD_PopupMenuCommand", new OpenWindowParmVO(OpenWindowParmVO.OpenMode.Popup,
                             typeof(OptionDialogMediator), OptionDialogMediator.DialogType.Information, eventDispatcher,
                             Common.getLocaleString("cs_ChurchMediator_710_0"), "检测到新内容需要更新，\n建议在wifi环境下进行更新，\n点击确认继续。。。", new string[] { "updata" }));

                            while (!allowUpdate) yield return new WaitForSeconds(0.5f);
                            // The loop above holds the coroutine, polling every 0.5 s, until the
                            // player confirms the dialog.
                            isNeedUpdate = true;

                            // The count and hash are rebuilt from scratch during this pass: the
                            // count covers files found valid or downloaded and verified, the hash
                            // covers their MD5s in list order.
                            resFileCount = 0;   //stat by file count ,not byte size(make server busy)
                            resFileHash = string.Empty;

                            labstring = Common.getLocaleString("cs_UpdateResourceMediator_166_0");
                            string reslistString = null;
                            Debug.Log("localFileChecking2....");
                            switch (Application.platform)
                            {
                                case RuntimePlatform.WindowsEditor:
                                case RuntimePlatform.Android:
                                    www = new WWW(Configration.RES_URI + "Check/listres/p/2/g/3");
                                    yield return www;
                                    reslistString = www.text;
                                    break;
                                case RuntimePlatform.IPhonePlayer:
                                case RuntimePlatform.OSXEditor:
                                case RuntimePlatform.OSXPlayer:
                                    www = new WWW(Configration.RES_URI + "Check/listres/p/5/g/3");
                                    yield return www;
                                    reslistString = www.text;
                                    break;
                            }

                            Debug.Log("localFileChecking1....");

                            ArrayList localFiles = new ArrayList();
                            // Collects the full paths of all local files in the data folder,
                            // skipping names that start with ".".
                            listFile(localFiles, Configration.getFileUrl(string.Empty));

                            bool[] need = new bool[localFiles.Count];

                            Debug.Log("localFileChecking....");
                            labstring = Common.getLocaleString("cs_UpdateResourceMediator_194_0");
                            yield return new WaitForEndOfFrame();

                            // List lines are "id|name|hash|size", with '#' standing for '/' in
                            // names. At least fileCount lines must be present, since each index up
                            // to fileCount is read. The local MD5 is computed for each entry and
                            // compared with the listed hash.
                            string[] files = reslistString.Split('\n');
                            ResFile[] resFiles = new ResFile[fileCount];
                            float needUpdate = (float)0;
                            float cc = Math.Max(1, fileCount / 10);
                            for (int i = 0; i < fileCount; i++)
                            {

                                if (files[i].Length <= 0)
                                    continue;

                                files[i] = files[i].Replace('#', '/');
                                hashvalue = files[i].Split('|');

                                // Names that resolve outside the data folder leave their slot as a
                                // default ResFile, so the download loop neither fetches nor writes
                                // them.
                                if (!isInsideDataFolder(hashvalue[1]))
                                {
                                    Debug.Log("Res[" + i + "] skipped, path outside data folder: " + hashvalue[1]);
                                    continue;
                                }

                                Debug.Log("Res[" + i + "]\t" + files[i]);

                                resFiles[i] = new ResFile();
                                resFiles[i].id = uint.Parse(hashvalue[0]);
                                resFiles[i].filename = hashvalue[1];
                                resFiles[i].filehash = hashvalue[2];
                                resFiles[i].size = int.Parse(hashvalue[3]);

                                FileInfo fileInfo = new FileInfo(Configration.getFileUrl(resFiles[i].filename));
                                resFiles[i].localhash = HashHelper.ComputeMD5(Configration.getFileUrl(resFiles[i].filename));
                                // Integer progress over the checking pass. For example, entry 3 of
                                // 8 gives 3*1000/8 = 375, shown as "37%".
                                progress = i * 1000 / fileCount;
                                yield return new WaitForEndOfFrame();
                                resFiles[i].needUpdate = !fileInfo.Exists || !resFiles[i].localhash.Equals(resFiles[i].filehash);
                                if (resFiles[i].needUpdate)
                                {
                                    needUpdate++;
                                }
                                else
                                {
                                    resFileCount++;
                                }

                                // Marks the first local file whose path equals this entry's name.
                                for (int j = 0; j < need.Length; j++)
                                {
                                    if (resFiles[i].filename.Equals(localFiles[j] as string))
                                    {
                                        need[j] = true;
                                        break;
                                    }
                                }

                                Debug.Log("Res[" + i + "/" + resFiles.Length + "] " +
                                            "id:" + resFiles[i].id + " " +
                                            "fn:" + resFiles[i].filename + " " +
                                            "hash:" + resFiles[i].filehash + " " +
                                            "filesize:" + resFiles[i].size + " " +
                                            "needupdate " + resFiles[i].needUpdate);
                            }

                            labstring = Common.getLocaleString("cs_UpdateResourceMediator_241_0");
                            // uIndex counts downloads attempted so far, from 1; needUpdate is the
                            // total to download. Together they give the "[n/total]" prefix and the
                            // progress, e.g. uIndex 2 of 4 is 500.
                            int uIndex = 1;
                            DateTime time = DateTime.Now;
                            byte[] downloadBuff = new byte[0x10000];    //64K
                            int downloadedBytes = 0;
                            bool retried = false;
                            for (int i = 0; i < resFiles.Length; i++)
                            {

                                Debug.Log("download " + i + "/" + resFiles.Length);
                                if (resFiles[i].needUpdate)
                                {

                                    progress = (int)((uIndex * (double)1 / needUpdate) * 1000);

                                    Stream stream;
                                    MemoryStream ms = new MemoryStream();
                                    using (WebClient webclient = new WebClient())
                                    {
                                        // The file is read synchronously in 64K chunks into
                                        // memory. After each chunk the coroutine yields 5 ms so
                                        // the label can redraw. Speed is the total of bytes
                                        // downloaded since this phase began, divided by the
                                        // elapsed seconds with at least 1 second, so 204800 bytes
                                        // after 4 s shows 50.00KB/S.
                                        stream = webclient.OpenRead(Configration.RES_URI + "Download/get/id/" + resFiles[i].id);
                                        for (int rv = stream.Read(downloadBuff, 0, 0x10000); rv > 0; rv = stream.Read(downloadBuff, 0, 0x10000))
                                        {
                                            TimeSpan span = (DateTime.Now - time);
                                            ms.Write(downloadBuff, 0, rv);
                                            downloadedBytes += rv;
                                            labstring = "[" + uIndex + "/" + needUpdate + "] " +
                                                String.Format("{0:F}% {1:F}KB/S",
                                                ((double)ms.Length / resFiles[i].size * 100),
                                                (double)downloadedBytes / 1024 / Math.Max( 1 , span.TotalSeconds));
                                            yield return new WaitForSeconds(0.005f);
                                        }
                                        stream.Close();
                                    }

                                    TimeSpan span1 = (DateTime.Now - time);
                                    // After the stream ends, the label shows 100% and a speed
                                    // based on the listed size. size/1024 is integer division, so
                                    // a 1500-byte file counts as 1 KB.
                                    labstring = "[" + uIndex + "/" + needUpdate + "] " +
                                        String.Format("{0:F}% {1:F}KB/S", 100,
                                        (double)(resFiles[i].size / 1024) / Math.Max( 1 , span1.TotalSeconds));
                                    // Any existing file is deleted and the whole buffer is written
                                    // to a new file, after the parent folder is created if needed.
                                    var destFileInfo = new FileInfo(Configration.getFileUrl(resFiles[i].filename));
                                    if (!Directory.Exists(destFileInfo.DirectoryName))
                                    {
                                        Directory.CreateDirectory(destFileInfo.DirectoryName);
                                    }
                                    if (destFileInfo.Exists)
                                    {
                                        destFileInfo.Delete();
                                    }
                                    Debug.Log("createfile:[" + resFiles[i].filename + "]" + Configration.getFileUrl(resFiles[i].filename));

                                    var fs = destFileInfo.Create();
                                    byte[] fileBuffer = ms.ToArray();
                                    fs.Write(fileBuffer, 0, fileBuffer.Length);
                                    fs.Close();
                                    fs.Dispose();
                                    ms.Dispose();
                                    string hashValue = HashHelper.ComputeMD5(Configration.getFileUrl(resFiles[i].filename));
                                    // A verified file adds to the count and hash record. On a
                                    // mismatch the written file is deleted; the first failure
                                    // decrements i so the same entry is fetched again, and a
                                    // second failure moves on without counting it. That leaves the
                                    // stored count below the server's, so the next launch offers
                                    // the update again.
                                    if (resFiles[i].filehash.Equals(hashValue))
                                    {
                                        resFileCount++;
                                        resFileHash += hashValue;
                                        progress = ((float)uIndex / needUpdate) * 1000;
                                        uIndex++;
                                        retried = false;
                                        Debug.Log("downloaded " + progress + " " + uIndex + " " + (uIndex / (float)needUpdate) + " " + (int)((uIndex / (float)needUpdate) * 1000));
                                    }
                                    else
                                    {
                                        Debug.Log("//下载文件校验失败");
                                        File.Delete(Configration.getFileUrl(resFiles[i].filename));
                                        if (!retried)
                                        {
                                            retried = true;
                                            i--;
                                        }
                                        else
                                        {
                                            retried = false;
                                            uIndex++;
                                        }
                                    }
                                }
                                else
                                {
                                    // Up-to-date files add their local MD5, keeping the
                                    // concatenation in list order; skipped entries add nothing,
                                    // because their hash is null.
                                    resFileHash += resFiles[i].localhash;
                                }
                            }

                            // Stores "count|md5 of the concatenated hashes", which the next launch
                            // reads back and compares with the server overview.
                            File.WriteAllText(Configration.getFileUrl(".download.hash"), resFileCount + "|" + HashHelper.md5(resFileHash));

                            labstring = Common.getLocaleString("cs_UpdateResourceMediator_340_0");
                            progress = 1000;
                            SendNotification("CMD_LoadConfigXMLCommand");
                            isUpdated = true;
                        }
                        else
                        {
                            labstring = Common.getLocaleString("cs_UpdateResourceMediator_340_0");
                            progress = 1000;
                            SendNotification("CMD_LoadConfigXMLCommand");
                            isUpdated = true;
                        }
                    }
                }
                else
                {
                    // With updating turned off in the configuration, no checks are made beyond the
                    // version and first-copy steps, and loading continues straight away.
                    SendNotification("CMD_LoadConfigXMLCommand");
                    yield return null;
                }
            }
        }

        /// <summary>
        /// Recursive depth-first listing: files of a folder come before those of its subfolders,
        /// and dot-prefixed names are left out.
        /// </summary>
        private void listFile(ArrayList files, string path)
        {
            DirectoryInfo folder = new DirectoryInfo(path);
            FileInfo[] file = folder.GetFiles();
            for (int i = 0; i < file.Length; i++)
            {
                if (!file[i].Name.StartsWith("."))
                {
                    files.Add(file[i].FullName);
                }
            }

            DirectoryInfo[] fileFolder = folder.GetDirectories();
            for (int i = 0; i < fileFolder.Length; i++)
            {
                listFile(files, fileFolder[i].FullName);
            }
        }

        /// <summary>
        /// Resolves both paths to absolute form and checks an ordinal prefix. The base gets exactly
        /// one trailing separator, so a sibling folder whose name merely starts the same way does
        /// not match. Names containing ".." that climb out of the base fail the check. A path that
        /// Path.GetFullPath rejects with ArgumentException counts as outside.
        /// </summary>
        private static bool isInsideDataFolder(string filename)
        {
            try
            {
                string basePath = Path.GetFullPath(Configration.getFileUrl(string.Empty))
                    .TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
                string fullPath = Path.GetFullPath(Configration.getFileUrl(filename));
                return fullPath.StartsWith(basePath, StringComparison.Ordinal);
            }
            catch (ArgumentException)
            {
                return false;
            }
        }
        #endregion
    }
}
