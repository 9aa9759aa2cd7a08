using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Tweens the colour of every material under an object on the player loop. The colours the
/// object had when its tween was first asked for are kept: ColorLoop tints towards a colour and
/// back to them again and again, and ColorReturn puts them back.
/// </summary>
public class MaterialColorTween : MonoBehaviour
{
	private Material[] materials;
	private Color[] originalColors;
	private Color[] fromColors;
	private Color[] toColors;
	private float duration;
	private float elapsed;
	private bool running;

	// Loop: 0 tints (toTime), 1 holds the tint (stayTime), 2 goes back (backTime).
	private bool looping;
	private int loopStep;
	private Color[] loopColors;
	private float toTime;
	private float stayTime;
	private float backTime;

	/// <summary>
	/// The object's tween, added on first use.
	/// </summary>
	public static MaterialColorTween GetTween(GameObject go)
	{
		MaterialColorTween tween = go.GetComponent<MaterialColorTween>();
		if (tween == null)
		{
			tween = go.AddComponent<MaterialColorTween>();
			tween.collectMaterials();
		}
		return tween;
	}

	private void collectMaterials()
	{
		List<Material> list = new List<Material>();
		foreach (Renderer r in gameObject.GetComponentsInChildren<Renderer>(true))
		{
			list.AddRange(r.materials);
		}
		materials = list.ToArray();
		originalColors = currentColors();
	}

	private Color[] currentColors()
	{
		Color[] colors = new Color[materials.Length];
		for (int i = 0; i < materials.Length; i++)
		{
			colors[i] = materials[i].color;
		}
		return colors;
	}

	/// <summary>
	/// Fades every material to the alpha over time seconds, keeping its colour.
	/// </summary>
	public void AlphaTo(float alpha, float time)
	{
		looping = false;
		Color[] to = currentColors();
		for (int i = 0; i < to.Length; i++)
		{
			to[i].a = alpha;
		}
		play(currentColors(), to, time);
	}

	/// <summary>
	/// Tints every material by the colour over toTime, holds it for stayTime, returns to the kept
	/// colours over backTime, and starts again until ColorReturn.
	/// </summary>
	public void ColorLoop(Color color, float toTime, float stayTime, float backTime)
	{
		loopColors = new Color[originalColors.Length];
		for (int i = 0; i < originalColors.Length; i++)
		{
			Color o = originalColors[i];
			loopColors[i] = new Color(o.r * color.r, o.g * color.g, o.b * color.b, o.a);
		}
		this.toTime = toTime;
		this.stayTime = stayTime;
		this.backTime = backTime;
		looping = true;
		loopStep = 0;
		play(currentColors(), loopColors, toTime);
	}

	/// <summary>
	/// Stops any tween and puts the kept colours back at once.
	/// </summary>
	public void ColorReturn()
	{
		looping = false;
		running = false;
		apply(originalColors);
	}

	private void play(Color[] from, Color[] to, float time)
	{
		fromColors = from;
		toColors = to;
		duration = time;
		elapsed = 0f;
		running = true;
	}

	private void apply(Color[] colors)
	{
		for (int i = 0; i < materials.Length; i++)
		{
			materials[i].color = colors[i];
		}
	}

	void Update()
	{
		if (!running)
		{
			return;
		}
		elapsed += Time.deltaTime;
		float t = duration > 0f ? Mathf.Clamp01(elapsed / duration) : 1f;
		for (int i = 0; i < materials.Length; i++)
		{
			materials[i].color = Color.Lerp(fromColors[i], toColors[i], t);
		}
		if (t < 1f)
		{
			return;
		}
		running = false;
		if (looping)
		{
			loopStep = (loopStep + 1) % 3;
			switch (loopStep)
			{
				case 0:
					play(originalColors, loopColors, toTime);
					break;
				case 1:
					play(loopColors, loopColors, stayTime);
					break;
				case 2:
					play(loopColors, originalColors, backTime);
					break;
			}
		}
	}
}
