/*
 * Plays a frame-by-frame animation on an NGUI sprite by switching among atlas sprites named
 * "<animationName>_<number>". setAnimation stores the atlas and name, and SetSprites collects and
 * sorts the matching frame numbers. Update advances currectFrame by frameStep every timePerFrame
 * seconds and calls UpdateFrame to show that frame. LoopType decides what happens past the last
 * frame, isLoop decides whether playback stops at the end, and handler is told when a non-looping
 * animation finishes.
 */
using UnityEngine;

using System;
using System.Collections.Generic;
using Assets.valdaren.framework.util;

namespace Assets.valdaren.framework.ui
{
    /// <summary>
    /// 序列帧动画
    /// </summary>
    [RequireComponent(typeof(UISprite))]
    public class FSpriteAnimation : MonoBehaviour
    {
        /// <summary>
        /// Highest frame number found in the atlas, not a count; -1 means no frames, and Update
        /// then does nothing.
        /// </summary>
        public int lastFrame = -1;
        public int currectFrame;
        public string animationName;
        public float timePerFrame = 0.1f;
        public float time;
        public Assets.valdaren.framework.interfaces.AnimationHandler handler;
        public bool isPlay;

        public class SpriteInfo
        {
            public UIAtlas atlas;
            public string name;
            public float w;
            public float h;
        }

        /// <summary>
        /// 循环方式
        /// </summary>
        public enum LoopType
        {
            None,
            ToFirst,
            GoAndBack,

        }

        public LoopType type = LoopType.GoAndBack;
        /// <summary>
        /// 播放时的帧跳动数
        /// </summary>
        public int frameStep = 1;

        public bool istimeover = false;
        private GameObject overOBJ;
        public bool isLoop;
        Dictionary<string, SpriteInfo> allSprite = new Dictionary<string, SpriteInfo>();
        List<int> allFrames = new List<int>();

        public UISprite target;
        private UIAtlas atlas;
        // Use this for initialization
        void Start()
        {

        }

        public void setAnimation(UIAtlas atlas, string name, bool isLoop, int frame, UIWidget.Pivot align)
        {
            this.atlas = atlas;
            isPlay = true;
            animationName = name;
            // setFrame runs before SetSprites, so it compares against the previous animation's
            // lastFrame; on a fresh component that is -1 and any frame becomes 0.
            setFrame(frame);
            setLoop(isLoop);
            target = gameObject.GetComponent<UISprite>();
            SetAlign(align);
            SetSprites();
            time = 0;
            UpdateFrame(currectFrame);
        }


        public void setAnimation(UIAtlas atlas, string name, bool isLoop)
        {
            setAnimation(atlas, name, isLoop, 0, UIWidget.Pivot.Center);
        }

        public void SetFps(float fps)
        {
            // For example 12 fps gives about 0.083 seconds per frame; zero fps gives infinity and
            // the frame never advances.
            timePerFrame = 1.0f / fps;
        }


        public void SetAlign(UIWidget.Pivot align)
        {
            target.pivot = align;
        }

        public void setFrame(int frame)
        {
            currectFrame = frame;
            if (frame > lastFrame)
            {
                currectFrame = 0;
            }

        }

        public int getFrame()
        {
            return currectFrame;
        }

        public void setLoop(bool isLoop)
        {
            this.isLoop = isLoop;
        }

        /// <summary>
        /// Returns the name of the largest existing frame number not above frame, so gaps in
        /// numbering hold the previous sprite: with frames 0, 2, 5, frame 3 gives "_2" and frame 7
        /// gives "_5". A frame below the first one falls through to the last frame's name.
        /// </summary>
        private string getSpriteName(int frame)
        {
            for (int i = 0; i < allFrames.Count; i++)
            {
                if (allFrames[i] > frame)
                {
                    if (i == 0)
                    {
                        break;
                    }
                    return animationName + "_" + allFrames[i - 1];
                }
            }
            return animationName + "_" + lastFrame;

        }

        /// <summary>
        /// Clears the old frames and lastFrame before the loop, so a second call starts fresh.
        /// allSprite.Add throws if the atlas holds the same sprite
        /// name twice.
        /// </summary>
        private void SetSprites()
        {
            allSprite.Clear();
            allFrames.Clear();
            lastFrame = -1;
            List<SpriteInfo> allSpriteInfo = NGUIFix26To35.GetSpriteInfoList(atlas);
            foreach (SpriteInfo info in allSpriteInfo)
            {
                string spriteName = getSpriteHead(info.name);
                if (spriteName.Equals(animationName))
                {
                    // Each matching sprite's trailing number becomes a frame; a non-numeric suffix
                    // makes Convert.ToInt32 throw.
                    allFrames.Add(getSpriteFrame(info.name));
                    allSprite.Add(info.name, info);
                }
            }

            // Frames are sorted ascending, so lastFrame is the largest number, for example 5 for
            // frames 0, 1, 2, 5.
            int[] temps = Common.Sort(allFrames.ToArray(), Common.SortType.ASC);
            allFrames.Clear();
            allFrames.AddRange(temps);
            if (allFrames.Count > 0)
            {
                lastFrame = allFrames[allFrames.Count - 1];

            }
        }

        /// <summary>
        /// Drops the last underscore-separated part: "hero_run_03" gives "hero_run". Names with no
        /// underscore give an empty head and never match.
        /// </summary>
        private string getSpriteHead(string spriteName)
        {
            string[] temps = spriteName.Split('_');
            if (temps.Length < 2)
            {
                return string.Empty;

            }

            string head = string.Empty;
            for (int i = 0; i < temps.Length - 2; i++)
            {
                head += temps[i] + "_";
            }
            head += (temps[temps.Length - 2]);

            return head;
        }

        private int getSpriteFrame(string spriteName)
        {

            string frame = spriteName.Split('_')[spriteName.Split('_').Length - 1];
            return Convert.ToInt32(frame);
        }
        private void UpdateFrame(int frame)
        {
            if (target == null)
            {
                return;
            }
            string spriteNamestr = getSpriteName(frame);
            // Skips reassigning when the sprite is already shown, so an unchanged frame costs no
            // atlas or scale update.
            if (target.spriteName != null && target.spriteName.Equals(spriteNamestr))
            {
                return;
            }
            // Frame names absent from the loaded sprites, such as when none matched, leave the
            // current sprite in place.
            if (!allSprite.ContainsKey(spriteNamestr))
            {
                return;
            }

            target.atlas = allSprite[spriteNamestr].atlas;
            target.spriteName = spriteNamestr;
            target.transform.localScale = new Vector3(allSprite[spriteNamestr].w, allSprite[spriteNamestr].h, 1);
            target.MakePixelPerfect();

        }

        void Update()
        {
            // Retries loading frames every frame while an atlas is set but no sprite has matched
            // yet.
            if (allSprite.Count==0 && atlas!=null)
            {
                SetSprites();
            }

            if (lastFrame < 0)
            {
                return;
            }
            if (isPlay)
            {
                time = time + Time.deltaTime;
                // Advances at most one step per Update; subtracting timePerFrame below keeps the
                // leftover time.
                if (time > timePerFrame)
                {

                    currectFrame += frameStep;
                    if (currectFrame > lastFrame)
                    {
                        //设置来回走的方式
                        if (type == LoopType.GoAndBack)
                        {
                            // GoAndBack trace with lastFrame 3: frames go 0, 1, 2, 3, then 4
                            // becomes 2 with step -1, then 1, 0, then -1 becomes 1 with step +1.
                            // With only frame 0, the clamp keeps it at 0.
                            currectFrame = lastFrame - 1;
                            if (currectFrame < 0)
                            {
                                currectFrame = 0;
                            }
                            frameStep = -1;

                        }
                        else if (type == LoopType.None)//设置动画播完不再播放 
                        {
                            // currectFrame stays past lastFrame, which getSpriteName maps to the
                            // last sprite, so the animation holds its final image.
                            isPlay = false;
                        }
                        else
                        {
                            currectFrame = 0;
                        }
                    }
                    else if (currectFrame < 0)
                    {
                        currectFrame = 1;
                        if (currectFrame > lastFrame)
                        {
                            currectFrame = lastFrame;
                        }
                        frameStep = 1;
                    }
                    time = time - timePerFrame;
                    // Non-looping playback stops and notifies handler once: GoAndBack ends on
                    // reaching frame 0 while stepping back, the other types on reaching lastFrame.
                    if (!isLoop)
                    {
                        if (type == LoopType.GoAndBack)
                        {
                            if (currectFrame == 0 && frameStep == -1)
                            {
                                //播放完毕
                                if (handler != null)
                                {
                                    handler.lastFrame(gameObject);
                                }

                                isPlay = false;
                            }
                        }
                        else
                        {
                            if (currectFrame == lastFrame)
                            {
                                if (handler != null)
                                {
                                    handler.lastFrame(gameObject);
                                }

                                isPlay = false;
                            }
                        }
                    }
                }
            }
            UpdateFrame(currectFrame);
        }
    }
}
