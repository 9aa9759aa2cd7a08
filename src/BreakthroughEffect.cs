/*
 * Holds one breakthrough look: a detail color, a detail texture and a scroll velocity. It also
 * provides a static table of these looks plus the shader that displays them, both loaded from
 * Resources on first use. ActorRender picks an entry by breakthrough level minus one and writes
 * its values into material properties.
 */
using Assets.valdaren.Spartacus.Model.vo;
using Assets.valdaren.Spartacus;
using UnityEngine;
using PureMVC.Patterns;

public class BreakthroughEffect {
    private Color detailColor;
    private Texture detailTexture;
    private Vector2 velocity;

    public BreakthroughEffect(Color detailColor, Texture detailTexture, Vector2 velocity)
    {
        this.detailColor = detailColor;
        this.velocity = velocity;
        this.detailTexture = detailTexture;
    }

    public Color DetailColor
    {
        get { return detailColor; }
        set { detailColor = value; }
    }

    public Texture DetailTexture
    {
        get { return detailTexture; }
        set { detailTexture = value; }
    }

    public Vector2 Velocity
    {
        get { return velocity; }
        set { velocity = value; }
    }

    //****************************************************************
    //*********************Static Memeber*****************************
    //****************************************************************
    private static BreakthroughEffect[] breakthroughEffectList;
    private static Shader breakthroughEffectShader;

    /// <summary>
    /// Built once, on first read, with three entries in red, green and blue for levels 1 to 3. All
    /// three share the same detail texture and a velocity of 0.5 on both axes.
    /// </summary>
    public static BreakthroughEffect[] BreakthroughEffectList {
        get {
            if (null == breakthroughEffectList)
            {
                breakthroughEffectList = new BreakthroughEffect[3];
                breakthroughEffectList[0] = new BreakthroughEffect(Color.red, Resources.Load<Texture>("BreakthroughEffect/shadermapCS4"), Vector2.one * 0.5f);
                breakthroughEffectList[1] = new BreakthroughEffect(Color.green, Resources.Load<Texture>("BreakthroughEffect/shadermapCS4"), Vector2.one * 0.5f);
                breakthroughEffectList[2] = new BreakthroughEffect(Color.blue, Resources.Load<Texture>("BreakthroughEffect/shadermapCS4"), Vector2.one * 0.5f);
            }
            return breakthroughEffectList;
        }
    }

    public static Shader BreakthroughEffectShader { 
        get { 
            if (null == breakthroughEffectShader) {
                // Loaded only while still null, so later reads reuse the same shader.
                breakthroughEffectShader = Resources.Load<Shader>("BreakthroughEffect/Shader/AlphaTest-Diffuse-Detail-Color");
            }
            return breakthroughEffectShader;
        }
    }
}
