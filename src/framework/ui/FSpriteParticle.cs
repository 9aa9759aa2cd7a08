/*
 * Spawns short-lived NGUI sprite particles as children of this object, either plain sprites or
 * looping FSpriteAnimation instances, each using a random name from spriteNames. Update creates
 * one particle each time delayTime accumulates, up to maxCount alive, at a random point in the
 * range box around center. Line particles move by themselves through a gravity-free Rigidbody
 * velocity, while elliptic particles are repositioned every frame along an ellipse held in an
 * EllipticProperty. Each particle is destroyed after a random lifetime.
 */
using UnityEngine;
using System.Collections.Generic;
using Assets.valdaren.Spartacus.impl;


/************************************************
 * description : 精灵粒子
 * ***********************************************/
namespace Assets.valdaren.framework.ui
{
    class FSpriteParticle : MonoBehaviour
    {

        public enum ParticleType
        {
            Line,//直线
            Elliptic,//椭圆
        };

        public enum SpriteType
        {
            Sprite,//帧
            SpriteAnimation,//动画
        };

        public string[] spriteNames;
        public float speedoffset;
        public float sizeoffset;

        public Vector3 center = Vector3.zero;
        /// <summary>
        /// x and y size the spawn box around center; z spreads the random z scale around depth.
        /// </summary>
        public Vector3 range = new Vector3(50, 50, 0);//x为宽度,y为高度
        public int depth;
        public float speed = 100;
        public float size = 1;
        public int maxCount = 10;
        public float minLifeTime = 7;
        public float maxLifeTime = 10;
        public float delayTime = 0.2f;
        public Vector3 dir1 = Vector3.up;//粒子运动方向
        public Vector3 dir2 = Vector3.up;//粒子运动方向

        public Vector2 minWH = new Vector2(25, 25);
        public Vector2 maxWH = new Vector2(50, 50);

        private float time;
        private UIAtlas atlas;
        private string imagePartname;
        public bool isRandomDir = true;//代表椭圆方式运行是否是随机的方式
        public ParticleType particletype = ParticleType.Elliptic;
        public SpriteType spritetype = SpriteType.Sprite;
        public FSpriteAnimation.LoopType animationLoopType = FSpriteAnimation.LoopType.ToFirst;

        List<GameObject> allparticleContainer = new List<GameObject>();
        List<EllipticProperty> _ellipticProperties = new List<EllipticProperty>();
        // Use this for initialization
        void Start()
        {

        }

        public void SetSprite(string[] spriteNames, SpriteType type)
        {
            // Only empties the line-particle tracking list; existing particle objects stay and
            // stop counting toward maxCount.
            allparticleContainer.Clear();
            this.spriteNames = spriteNames;
            spritetype = type;
        }

        public void setAtlas(UIAtlas atlas)
        {
            this.atlas = atlas;
        }
        private void NewSprite(UIAtlas atlas)
        {
            int count = ParticleCount();
            if (count >= maxCount)
            {
                return;
            }

            if (spriteNames.Length == 0)
            {
                return;
            }

            string imageName = spriteNames[UnityEngine.Random.Range(0, spriteNames.Length)];
            imagePartname = imageName;
            // Uniform point in the box: center (0,0,0) with range (50,50,0) gives x and y between
            // -25 and 25.
            Vector3 containerPosition = new Vector3(Random.Range(center.x - range.x / 2, center.x + range.x / 2), Random.Range(center.y - range.y / 2, center.y + range.y / 2), center.z);
            GameObject particleContainer = Unity_Ex.CreateGameObject("pContainer", containerPosition, gameObject);

            if (spritetype == SpriteType.Sprite)
            {
                UISprite sprite = NGUITools.AddSprite(particleContainer, atlas, imagePartname);
                sprite.depth = 1000;
                sprite.transform.localScale = new Vector3(0, 0, Random.Range(depth - (int)range.z / 2, depth + (int)range.z / 2));
                sprite.MakePixelPerfect();
            }
            else if (spritetype == SpriteType.SpriteAnimation)
            {
                FSpriteAnimation animation = NGUITools.AddChild(particleContainer).AddComponent<FSpriteAnimation>();
                animation.name = "AnimationParticle";
                GameObject o = animation.gameObject;
                o.transform.parent = particleContainer.transform;
                o.layer = particleContainer.layer;
                o.transform.localPosition = Vector3.zero;
                o.transform.localScale = new Vector3(0, 0, Random.Range(depth - (int)range.z / 2, depth + (int)range.z / 2));
                o.transform.localRotation = Quaternion.identity;
                UISprite sprite = o.GetComponent<UISprite>();
                sprite.depth = depth;
                // setAnimation runs after depth and scale are set; its first UpdateFrame sets the
                // child's scale to the sprite size, replacing the scale set above.
                animation.setAnimation(atlas, imagePartname, true);
            }

            if (particletype == ParticleType.Line)
            {
                particleContainer.AddComponent<Rigidbody>();
                particleContainer.rigidbody.useGravity = false;
                // Lerp is not normalized, so speed varies with the blend: dir1 up and dir2 right
                // at t 0.5 give (0.5,0.5), about 0.71 times the speed.
                Vector3 randDir = Vector3.Lerp(dir1, dir2, UnityEngine.Random.Range(0, 1.0f));
                particleContainer.rigidbody.velocity = randDir * (speed + UnityEngine.Random.Range(-speedoffset, speedoffset));

                allparticleContainer.Add(particleContainer);

            }
            else if (particletype == ParticleType.Elliptic)
            {
                EllipticProperty p = new EllipticProperty();
                p.angle = UnityEngine.Random.Range(0f, 360f);
                Vector3 vp = particleContainer.transform.localPosition;
                Vector2 wh = new Vector2(UnityEngine.Random.Range(minWH.x, maxWH.x), UnityEngine.Random.Range(minWH.y, maxWH.y));

                // The ellipse's rect has a random size within minWH and maxWH and is offset
                // randomly from the spawn point; DoElliptic places the orbit center relative to
                // this rect.
                p.rect = new Rect(vp.x + UnityEngine.Random.Range(-wh.x / 2, wh.x / 2), vp.y + UnityEngine.Random.Range(-wh.y / 2, wh.y / 2), wh.x, wh.y);
                if (isRandomDir)
                {
                    // step is in degrees per second; with isRandomDir, about half the particles
                    // orbit the opposite way.
                    p.step = UnityEngine.Random.Range(0, 2) == 0 ? speed + UnityEngine.Random.Range(-speedoffset, speedoffset) : -speed - UnityEngine.Random.Range(-speedoffset, speedoffset);
                }
                else
                {
                    p.step = (speed + UnityEngine.Random.Range(-speedoffset, speedoffset));
                }

                p.z = vp.z;
                p.o = particleContainer;

                _ellipticProperties.Add(p);
            }


            // Uniform x and y scale for the whole particle: size 1 with sizeoffset 0.2 gives
            // between 0.8 and 1.2.
            float scale = size + UnityEngine.Random.Range(-sizeoffset, sizeoffset);
            particleContainer.transform.localScale = new Vector3(scale, scale, 1);
            // A negative maxLifeTime skips the timed destroy, so particles persist.
            if (maxLifeTime >= 0)
            {
                Destroy(particleContainer, UnityEngine.Random.Range(minLifeTime, maxLifeTime));
            }
        }

        private int ParticleCount()
        {
            // Unity reports destroyed objects as null, so orbits whose object was destroyed are
            // marked null here.
            for (int i = 0; i < _ellipticProperties.Count; i++)
            {
                if (_ellipticProperties[i] != null && _ellipticProperties[i].o == null)
                {
                    _ellipticProperties[i] = null;
                }
            }

            // List.Remove drops only the first null in each list, so stale entries are cleared one
            // per call; Update calls this every frame and skips any remaining nulls.
            _ellipticProperties.Remove(null);
            allparticleContainer.Remove(null);
            return allparticleContainer.Count + _ellipticProperties.Count;
        }

        void Update()
        {
            time += Time.deltaTime;

            // At most one particle spawns per frame; subtracting delayTime keeps the leftover
            // time.
            if (time > delayTime)
            {
                NewSprite(atlas);
                time -= delayTime;
            }
            ParticleCount();
            if (particletype == ParticleType.Line)
            {
            }
            else if (particletype == ParticleType.Elliptic)
            {
                foreach (EllipticProperty p in _ellipticProperties)
                {
                    if (p != null)
                    {
                        // Advances the stored angle by step degrees per second and repositions the
                        // particle on its ellipse.
                        p.o.transform.localPosition = DoElliptic(p.rect, p.z, p.angle += (p.step * Time.deltaTime));
                    }
                }
            }
        }
        private Vector3 DoElliptic(Rect rect, float z,
        float angle)
        {
            angle = 0.0174532925f * angle;//转换到弧度
            // Center x is the rect's midpoint and y is rect.y plus the full height; with rect
            // (0,0,40,20) at 90 degrees the result is (20,30).
            Vector3 center = new Vector3(rect.x + rect.width / 2,
            rect.y + rect.height, z);

            Vector3 vector3 = Vector3.zero;
            vector3.x = rect.width / 2 * Mathf.Cos(angle);
            vector3.y = rect.height / 2 * Mathf.Sin(angle);
            return (center + vector3);
        }

        /// <summary>
        /// Per-particle orbit state: o is the particle, rect the ellipse, z the fixed depth
        /// coordinate, angle the current degrees and step the angular speed.
        /// </summary>
        private class EllipticProperty
        {
            public GameObject o;
            public Rect rect;
            public float z;
            public float angle;
            public float step;
        }

    }
}
