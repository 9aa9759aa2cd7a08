using System.IO;
using Assets.valdaren.Spartacus;
using GameServerStandIn;
using UnityEngine;

namespace SpartacusHost
{
    /// <summary>
    /// Does Unity's part: the scene objects whose fields SpartacusMain reads, the paths and the settings that point
    /// the code's server names and URLs at the servers' stand-in, then SpartacusMain itself.
    /// </summary>
    public static class Scene
    {
        /// <summary>
        /// The run folder holds the editor's Assets folder and, beside it, the data folder spartacus_mvc: a working
        /// copy of the shipped data, so that no run writes anywhere else.
        /// </summary>
        public static SpartacusMain Build(string runFolder, GameServer server)
        {
            Application.platform = RuntimePlatform.WindowsEditor;
            Application.dataPath = Path.Combine(runFolder, "Assets");
            Application.streamingAssetsPath = Path.Combine(runFolder, "Assets", "StreamingAssets");
            Application.persistentDataPath = Path.Combine(runFolder, "persistent");
            Directory.CreateDirectory(Application.dataPath);
            string data = Path.Combine(runFolder, Configration.GAME_NAME);
            if (!Directory.Exists(data))
            {
                CopyFolder(Path.Combine(System.AppContext.BaseDirectory, Configration.GAME_NAME), data);
            }

            string http = GameServer.Host + ":" + server.HttpPort;
            Configration.loginGateHost = GameServer.Host;
            Configration.loginGatePort = server.LoginPort;
            Configration.RES_URI = "http://" + http + "/resource/index.php/";
            Configration.BULLETIN_URL = "http://" + http + "/logingate/bulletin/server/";
            WWW.HostMap["version.example"] = http;
            WWW.HostMap["tracking.example"] = http;

            GameObject scene2D = new GameObject("scene2D");
            scene2D.AddComponent<UIPanel>();
            GameObject anchor2D = new GameObject("anchor2D");
            anchor2D.transform.parent = scene2D.transform;
            GameObject camera2D = new GameObject("camera2D");
            Camera camera = camera2D.AddComponent<Camera>();
            camera2D.AddComponent<UICamera>();
            GameObject font = new GameObject("FONT");
            font.AddComponent<UIFont>().dynamicFont = new Font("MSYH");
            GameObject projector = new GameObject("blobShadowProjector");
            projector.AddComponent<Projector>();

            GameObject mainCamera = new GameObject("MainCamera");
            Camera cam = mainCamera.AddComponent<Camera>();
            cam.fieldOfView = 60;
            Animation cameraAnimation = mainCamera.AddComponent<Animation>();
            foreach (string clip in new[] { "appear1", "appear2", "appear3", "appear4", "appear5", "win" })
            {
                cameraAnimation.AddClip(new AnimationClip { name = clip, length = 1f }, clip);
            }
            // The camera's inspector references: the orbit control around a pivot object, and the transition player
            // of skill camera clips (the clips it knows are the camera Animation's).
            GameObject cameraTarget = new GameObject("CameraTarget");
            MouseOrbitEx orbit = mainCamera.AddComponent<MouseOrbitEx>();
            orbit.target = cameraTarget.transform;
            orbit.objectsToFade = new System.Collections.Generic.List<Renderer>();
            CameraTransition transition = mainCamera.AddComponent<CameraTransition>();
            transition.mouseOrbitEx = orbit;
            CameraController controller = mainCamera.AddComponent<CameraController>();
            controller.mainCamera = cam;
            controller.mouseOrbitEx = orbit;
            controller.cameraTransition = transition;

            GameObject main = new GameObject("SpartacusMain");
            SpartacusMain spartacus = main.AddComponent<SpartacusMain>();
            spartacus.scene2D = scene2D;
            spartacus.anchor2D = anchor2D;
            spartacus.camera2D = camera;
            spartacus.FONT = font;
            spartacus.blobShadowProjector = projector;
            return spartacus;
        }

        static void CopyFolder(string from, string to)
        {
            Directory.CreateDirectory(to);
            if (!Directory.Exists(from))
            {
                return;
            }
            foreach (string file in Directory.GetFiles(from, "*", SearchOption.AllDirectories))
            {
                string target = Path.Combine(to, Path.GetRelativePath(from, file));
                Directory.CreateDirectory(Path.GetDirectoryName(target));
                File.Copy(file, target);
            }
        }
    }
}
