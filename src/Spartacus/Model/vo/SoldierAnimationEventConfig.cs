using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;

namespace Assets.valdaren.Spartacus.Model.vo
{
    /// <summary>
    /// A soldier's or monster's animation config (config/&lt;job&gt;.xml, Monsters/&lt;model&gt;.xml)
    /// read from the data folder. Under the root element:
    /// &lt;Animation id start speed autoLoad&gt; with &lt;Event frame time function/&gt; children, one per
    /// clip "b_&lt;id&gt;"; &lt;AttachEffect effect pos/&gt; for effects the model always wears;
    /// &lt;BufferEffect buff effect/&gt; for the effect a buff shows; and the &lt;Skill id&gt; entries that
    /// SoldierView reads through skillConfig. Effects are named by their file under effects/, the
    /// names of Configration.EffectUrl.
    /// </summary>
    public class SoldierAnimationEventConfig
    {
        public class AnimationConfig
        {
            public int id;
            public int start;
            public float speed;
            public bool autoLoad;
            public AnimationEvent[] events;
        }

        public class AnimationEvent
        {
            public int eventFrame;
            public float eventTime;
            public string functionName;
        }

        public class AttachEffect
        {
            public int effectId;
            public string pos;
        }

        public string SourceFilePath;
        public Dictionary<int, AnimationConfig> animationConfig = new Dictionary<int, AnimationConfig>();
        /// <summary>
        /// The root element; its Skill children hold the effects of each behavior and skill.
        /// </summary>
        public XmlElement skillConfig;
        public AttachEffect[] AttachEffects;
        /// <summary>
        /// Effect id by buff id; 0 where the buff shows no effect.
        /// </summary>
        public int[] bufferEffect;

        public static SoldierAnimationEventConfig loadSoldierAnimationEventConfig(string path)
        {
            XmlDocument doc = new XmlDocument();
            doc.XmlResolver = null;
            doc.LoadXml(File.ReadAllText(Configration.getFileUrl(path), Encoding.UTF8));

            SoldierAnimationEventConfig config = new SoldierAnimationEventConfig();
            config.SourceFilePath = path;
            config.skillConfig = doc.DocumentElement;

            foreach (XmlElement e in config.skillConfig.SelectNodes("Animation"))
            {
                AnimationConfig ac = new AnimationConfig();
                ac.id = int.Parse(e.GetAttribute("id"));
                ac.start = int.Parse(e.GetAttribute("start"));
                ac.speed = float.Parse(e.GetAttribute("speed"));
                ac.autoLoad = bool.Parse(e.GetAttribute("autoLoad"));
                XmlNodeList eventNodes = e.SelectNodes("Event");
                ac.events = new AnimationEvent[eventNodes.Count];
                for (int i = 0; i < eventNodes.Count; i++)
                {
                    XmlElement ee = (XmlElement)eventNodes[i];
                    AnimationEvent ae = new AnimationEvent();
                    ae.eventFrame = int.Parse(ee.GetAttribute("frame"));
                    ae.eventTime = float.Parse(ee.GetAttribute("time"));
                    ae.functionName = ee.GetAttribute("function");
                    ac.events[i] = ae;
                }
                config.animationConfig.Add(ac.id, ac);
            }

            XmlNodeList attachNodes = config.skillConfig.SelectNodes("AttachEffect");
            config.AttachEffects = new AttachEffect[attachNodes.Count];
            for (int i = 0; i < attachNodes.Count; i++)
            {
                XmlElement e = (XmlElement)attachNodes[i];
                AttachEffect attach = new AttachEffect();
                attach.effectId = config.getEffectId(e.GetAttribute("effect"));
                attach.pos = e.GetAttribute("pos");
                config.AttachEffects[i] = attach;
            }

            // Sized by the highest buff id, so every buff up to it can be looked up.
            XmlNodeList bufferNodes = config.skillConfig.SelectNodes("BufferEffect");
            int maxBuff = 0;
            foreach (XmlElement e in bufferNodes)
            {
                maxBuff = System.Math.Max(maxBuff, int.Parse(e.GetAttribute("buff")));
            }
            config.bufferEffect = new int[maxBuff + 1];
            foreach (XmlElement e in bufferNodes)
            {
                config.bufferEffect[int.Parse(e.GetAttribute("buff"))] = config.getEffectId(e.GetAttribute("effect"));
            }
            return config;
        }

        /// <summary>
        /// The id of a named effect: its index in Configration.EffectUrl, or -1 when no effect has
        /// that name.
        /// </summary>
        public int getEffectId(string name)
        {
            return System.Array.IndexOf(Configration.EffectUrl, "effects/" + name);
        }
    }
}
