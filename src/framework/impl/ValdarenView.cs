/*
 * Builds NGUI screens for the game's views, either from an XML layout or through the Add*
 * builders, and keeps every element it makes in a per-view dictionary keyed by element name. Each
 * view joins a static list in Awake and leaves it in OnDestroy. MakeUIWithXML holds the layout
 * until Start has run, then build parses it and walks it depth-first through makeElement.
 * makeElement maps each tag to one Add* builder, applies the shared collider and visible
 * attributes, and then recurses into the child elements. Every builder passes through register,
 * which parents, names, positions and records the object. Colliders copy the dispatcher held at
 * that moment into their EventHandler, so InitializeView must come before building for clicks to
 * reach the mediator.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml;
using UnityEngine;
using Assets.valdaren.framework.ui;
using Assets.valdaren.framework.util;
using Assets.valdaren.Spartacus.Model.vo;
using Assets.valdaren.Spartacus.impl;

namespace Assets.valdaren.framework.impl
{
	/// <summary>
	/// Base of every screen component. InitializeView keeps the mediator's dispatcher; MakeUIWithXML builds the
	/// layout's elements as named child objects (README, "Layouts"), wires each clickable one to the dispatcher
	/// through an EventHandler, then tells the mediator that the view is ready. The Add* builders make the same
	/// elements at run time, and every element built either way can be looked up by its name.
	/// </summary>
	public class ValdarenView : MonoBehaviour
	{
		/// <summary>
		/// Shared by all views: each view is added in Awake and removed in OnDestroy, so the list
		/// holds only views that still exist.
		/// </summary>
		private static List<ValdarenView> viewList = new List<ValdarenView>();

		/// <summary>
		/// Starts as NulDispatcher, so a collider built before InitializeView keeps that
		/// dispatcher, because AddBoxCollider copies the current value into its EventHandler.
		/// </summary>
		protected EventDispatcher eventDispatcher = EventDispatcher.NulDispatcher;
		/// <summary>
		/// Element name to object. register writes through the indexer, so a second element with
		/// the same name replaces the first in lookups, while the first object stays in the scene.
		/// </summary>
		private Dictionary<string, GameObject> elements = new Dictionary<string, GameObject>();
		private int depth;
		/// <summary>
		/// Layout XML that has not been built yet; build clears it, so one MakeUIWithXML call leads
		/// to one build.
		/// </summary>
		private string layout;
		private bool started;

		public static IEnumerable<ValdarenView> ViewList
		{
			// Returns a copy, so callers can iterate it while views are being created or
			// destroyed.
			get { return viewList.ToArray(); }
		}

		/// <summary>
		/// The stacking depth given by ApplicationMediator; ViewDepth is the panel band worked out from it.
		/// </summary>
		public int Depth
		{
			get { return depth; }
			set { depth = value; }
		}

		public int ViewDepth { get; set; }

		public int getDepth()
		{
			return depth;
		}

		protected virtual void Awake()
		{
			// Runs before InitializeView and Start, so a view is listed even before its UI exists.
			viewList.Add(this);
		}

		protected virtual void OnDestroy()
		{
			viewList.Remove(this);
		}

		public virtual void InitializeView(EventDispatcher eventDispatcher)
		{
			// Only colliders added after this call use the new dispatcher; EventHandlers that
			// already exist keep the one they were given.
			this.eventDispatcher = eventDispatcher;
		}

		protected virtual void onUICreateCompleted()
		{
		}

		/// <summary>
		/// Keeps the layout; the view builds it under this object when it starts (at once if it has started), then
		/// calls onUICreateCompleted and the mediator's OnInitializeViewCompleted, so that these come after the
		/// mediator's OnRegister.
		/// </summary>
		public void MakeUIWithXML(string xml)
		{
			// Before Start, a second call replaces the first layout. After Start, each call builds
			// at once and adds its elements beside any built earlier.
			layout = xml;
			if (started)
			{
				build();
			}
		}

		protected virtual void Start()
		{
			started = true;
			// Start builds only if a layout was handed over before it ran.
			if (layout != null)
			{
				build();
			}
		}

		private void build()
		{
			// The mediators tell their views apart by name: a built view is named after its class.
			gameObject.name = GetType().Name;
			XmlDocument doc = new XmlDocument();
			// LoadXml throws on malformed text; layout is then still set and neither completion
			// callback runs.
			doc.LoadXml(Common.replaceXMLWithLocale(layout));
			// Cleared before the elements are made, so that a later Start does not build the same
			// layout a second time.
			layout = null;
			// The root element makes nothing itself; only its element children become top-level
			// elements under this object, and comments or text nodes are skipped.
			foreach (XmlNode node in doc.DocumentElement.ChildNodes)
			{
				if (node is XmlElement)
				{
					makeElement((XmlElement)node, gameObject);
				}
			}
			// This order lets the view finish its own set-up first. The mediator hears about the
			// view last, when every element already exists.
			onUICreateCompleted();
			NGUIFix26To35.ViewCreateCompleted(this);
			eventDispatcher.OnInitInitializeViewCompleted(this);
		}

		private void makeElement(XmlElement e, GameObject parent)
		{
			// A missing name gives an empty string, so unnamed elements all share one dictionary
			// key.
			string name = e.GetAttribute("name");
			Vector3 position = NGUIFix26To35.GetPositionByXML(e);
			// Both default to one. A two-value text such as "200,40" becomes (200,40,0).
			Vector3 scale = e.HasAttribute("scale") ? parseVector3(e.GetAttribute("scale")) : Vector3.one;
			Vector3 size = e.HasAttribute("size") ? parseVector3(e.GetAttribute("size")) : Vector3.one;
			GameObject go;
			// A tag that is not listed here becomes a plain container object made by AddSprite.
			switch (e.Name)
			{
			case "Pane":
				UIPanel panel = AddPane(parent, name, position, scale);
				// Either clip attribute turns clipping on, but the clipping mode is read from the
				// separate "clipping" attribute.
				if (e.HasAttribute("clip") || e.HasAttribute("clip2"))
				{
					NGUIFix26To35.SetUIPanelClipping(panel, e.GetAttribute("clipping"));
					NGUIFix26To35.SetUIPanelClippingRectByXml(panel, e);
				}
				if (e.HasAttribute("drag"))
				{
					NGUIFix26To35.SetDraggablePanelScale(panel.gameObject.AddComponent<UIScrollView>(), parseVector3(e.GetAttribute("drag")));
				}
				go = panel.gameObject;
				break;
			case "Image":
				// Here size is passed as AddImage's scale. Leaving it out keeps Vector3.one, so
				// the sprite is made pixel-perfect. "200,40" instead sizes it through SetSize.
				UISprite sprite = AddImage(parent, name, e.GetAttribute("atlas"), e.GetAttribute("sprite"), position, size,
					parseEnum(e, "type", UISprite.Type.Simple), parseEnum(e, "pivot", UIWidget.Pivot.Center),
					parseEnum(e, "fill", UISprite.FillDirection.Horizontal));
				if (e.HasAttribute("aspect"))
				{
					NGUIFix26To35.SetKeepAspect(sprite, int.Parse(e.GetAttribute("aspect")));
				}
				go = sprite.gameObject;
				break;
			case "Label":
				// For labels, a missing scale falls back to 18 on every axis rather than one.
				UILabel label = AddLabel(parent, name, e.GetAttribute("font"), e.GetAttribute("text"),
					e.HasAttribute("color") ? parseColor(e.GetAttribute("color")) : Color.white, position,
					e.HasAttribute("scale") ? scale : Vector3.one * 18, parseEnum(e, "effect", UILabel.Effect.None),
					parseEnum(e, "pivot", UIWidget.Pivot.Center));
				NGUIFix26To35.SetUIlabelLine(label);
				if (e.HasAttribute("overflow"))
				{
					NGUIFix26To35.SetUILabelOverflow(label, e.GetAttribute("overflow"));
				}
				if (e.HasAttribute("width"))
				{
					label.width = int.Parse(e.GetAttribute("width"));
				}
				go = label.gameObject;
				break;
			case "ImageButton":
				// Hover, pressed and disabled fall back to the normal sprite, so a button with
				// only "normal" shows the same image in every state.
				UIImageButton button = AddImageButton(parent, name, e.GetAttribute("atlas"), e.GetAttribute("normal"),
					attributeOr(e, "hover", e.GetAttribute("normal")), attributeOr(e, "pressed", e.GetAttribute("normal")),
					attributeOr(e, "disabled", e.GetAttribute("normal")), position, size);
				NGUIFix26To35.AutoUpgradeUIImageButton(button);
				go = button.gameObject;
				break;
			case "Text":
				UIInput input = AddText(parent, name, e.GetAttribute("font"), e.GetAttribute("text"),
					e.HasAttribute("color") ? parseColor(e.GetAttribute("color")) : Color.white, position,
					e.HasAttribute("scale") ? scale : Vector3.one * 18, size);
				// Only the exact text "1" makes the input a password field.
				if (e.GetAttribute("password") == "1")
				{
					NGUIFix26To35.SetInputIsPassword(input);
				}
				if (e.HasAttribute("maxchars"))
				{
					NGUIFix26To35.SetUIInputMaxChars(input, int.Parse(e.GetAttribute("maxchars")));
				}
				go = input.gameObject;
				break;
			case "Animation":
				// Loops unless loop is exactly "0". A missing attribute reads as an empty string,
				// so the animation loops.
				go = AddAnimation(parent, name, position, scale, e.GetAttribute("atlas"), e.GetAttribute("sprite"), e.GetAttribute("loop") != "0").gameObject;
				break;
			case "ScrollBar":
				// The one size serves both foreground and background. depth 0 puts the back at 0
				// and the fore at 1, and direction defaults to 0.
				UIScrollBar bar = AddBar(name, e.GetAttribute("atlas"), e.GetAttribute("fore"), e.GetAttribute("back"), position,
					scale, size, size, Vector3.zero, e.HasAttribute("direction") ? int.Parse(e.GetAttribute("direction")) : 0, parent, 0);
				go = bar.gameObject;
				break;
			default:
				go = AddSprite(parent, name, position, scale);
				break;
			}
			// AddBoxCollider reuses a collider that is already there. On an ImageButton or Text,
			// this attribute therefore resizes the collider its builder made instead of adding a
			// second one.
			if (e.HasAttribute("collider"))
			{
				AddBoxCollider(go, Vector3.zero, parseVector3(e.GetAttribute("collider")));
			}
			// Only "0" hides the element. Its children are still built, and they stay hidden with
			// it.
			if (e.GetAttribute("visible") == "0")
			{
				go.SetActive(false);
			}
			// Children are parented to this element's object, so their positions are relative to
			// it; for an ImageButton that is the button object, not its image.
			foreach (XmlNode node in e.ChildNodes)
			{
				if (node is XmlElement)
				{
					makeElement((XmlElement)node, go);
				}
			}
		}

		private static string attributeOr(XmlElement e, string attribute, string otherwise)
		{
			return e.HasAttribute(attribute) ? e.GetAttribute(attribute) : otherwise;
		}

		private static T parseEnum<T>(XmlElement e, string attribute, T otherwise) where T : struct
		{
			// Enum.Parse is case-sensitive here, so a name that does not match exactly throws
			// ArgumentException instead of using the default.
			return e.HasAttribute(attribute) ? (T)Enum.Parse(typeof(T), e.GetAttribute(attribute)) : otherwise;
		}

		/// <summary>
		/// Every builder ends here, and this is the only place that records elements for the get*
		/// lookups.
		/// </summary>
		private GameObject register(GameObject go, GameObject parent, string name, Vector3 position)
		{
			go.name = name;
			// Objects made by NGUITools already sit under the parent. New GameObjects start at the
			// scene root and are moved here.
			if (go.transform.parent != parent.transform)
			{
				go.transform.parent = parent.transform;
			}
			// The element takes its parent's layer, so it is drawn by the same camera as the rest
			// of the view.
			go.layer = parent.layer;
			// Set after parenting, so the position is relative to the parent.
			go.transform.localPosition = position;
			elements[name] = go;
			return go;
		}

		private T lookup<T>(string name) where T : Component
		{
			GameObject go;
			// Unity's null check makes a destroyed element give null. GetComponent also gives null
			// when the element lacks that component, for example getLabel on an Image.
			if (elements.TryGetValue(name, out go) && go != null)
			{
				return go.GetComponent<T>();
			}
			return null;
		}

		public UILabel getLabel(string name)
		{
			return lookup<UILabel>(name);
		}

		public UISprite getImage(string name)
		{
			return lookup<UISprite>(name);
		}

		public UIImageButton getImageButton(string name)
		{
			return lookup<UIImageButton>(name);
		}

		public UIPanel getPane(string name)
		{
			return lookup<UIPanel>(name);
		}

		public UIInput getText(string name)
		{
			return lookup<UIInput>(name);
		}

		public UIScrollBar getScrollBar(string name)
		{
			return lookup<UIScrollBar>(name);
		}

		public GameObject getSprite(string name)
		{
			return getObject(name);
		}

		public GameObject getObject(string name)
		{
			GameObject go;
			if (elements.TryGetValue(name, out go) && go != null)
			{
				return go;
			}
			return null;
		}

		/// <summary>
		/// The depth given to colliders, so that they face the 2D camera.
		/// </summary>
		public float getBoxColliderZValue()
		{
			return 1f;
		}

		/// <summary>
		/// An atlas that the game has loaded into the cache, else the one that the resources give.
		/// </summary>
		private static UIAtlas findAtlas(string atlasName)
		{
			// The as casts give null for a resource that is not a UIAtlas. When neither source has
			// the atlas, null is handed on to the sprite.
			UIAtlas atlas = ResourceCache.Instance.GetResource(atlasName) as UIAtlas;
			return atlas != null ? atlas : Resources.Load(atlasName, typeof(UIAtlas)) as UIAtlas;
		}

		private static UIFont defaultFont()
		{
			// Null when there is no SpartacusMain instance or it has no FONT, and then labels get
			// no font.
			return SpartacusMain.instance != null && SpartacusMain.instance.FONT != null ? SpartacusMain.instance.FONT.GetComponent<UIFont>() : null;
		}

		public GameObject AddSprite(GameObject parent, string name, Vector3 position)
		{
			return AddSprite(parent, name, position, Vector3.one);
		}

		public GameObject AddSprite(GameObject parent, string name, Vector3 position, Vector3 scale)
		{
			GameObject go = register(new GameObject(name), parent, name, position);
			go.transform.localScale = scale;
			return go;
		}

		public UIPanel AddPane(GameObject parent, string name)
		{
			return AddPane(parent, name, Vector3.zero, Vector3.one);
		}

		public UIPanel AddPane(GameObject parent, string name, Vector3 position, Vector3 scale)
		{
			return AddPane(parent, name, position, scale, UIDrawCall.Clipping.None, Vector4.zero);
		}

		public UIPanel AddPane(GameObject parent, string name, Vector3 position, Vector3 scale, UIDrawCall.Clipping clipping, Vector4 clip)
		{
			GameObject go = register(new GameObject(name), parent, name, position);
			UIPanel panel = go.AddComponent<UIPanel>();
			NGUIFix26To35.SetSize(panel, scale);
			NGUIFix26To35.SetUIPanelClppingRegion(panel, clipping, clip);
			return panel;
		}

		public UISprite AddImage(GameObject parent, string name, string atlasName, string spriteName, Vector3 position)
		{
			return AddImage(parent, name, atlasName, spriteName, position, Vector3.one);
		}

		public UISprite AddImage(GameObject parent, string name, string atlasName, string spriteName, Vector3 position, Vector3 scale, UISprite.Type type = UISprite.Type.Simple, UIWidget.Pivot pivot = UIWidget.Pivot.Center, UISprite.FillDirection fillDirection = UISprite.FillDirection.Horizontal)
		{
			// NGUITools.AddSprite creates the sprite already under the parent; register only
			// names, positions and records it.
			UISprite spr = NGUITools.AddSprite(parent, findAtlas(atlasName), spriteName);
			register(spr.gameObject, parent, name, position);
			spr.pivot = pivot;
			spr.type = type;
			// The fill direction is applied only to Filled sprites; for other types the argument
			// is ignored.
			if (type == UISprite.Type.Filled)
			{
				spr.fillDirection = fillDirection;
			}
			// Exactly (1,1,1) means the sprite's own pixel size. Any other value, even (1,1,0), is
			// taken as a size.
			if (scale == Vector3.one)
			{
				spr.MakePixelPerfect();
			}
			else
			{
				NGUIFix26To35.SetSize(spr, scale);
			}
			return spr;
		}

		public UILabel AddLabel(GameObject parent, string name, string fontName, string text, Color32 color, Vector3 position, Vector3 scale, UILabel.Effect effectStyle, UIWidget.Pivot pivot = UIWidget.Pivot.Center)
		{
			return AddLabelEx(parent, name, fontName, text, color, position, scale, effectStyle, false, pivot);
		}

		/// <summary>
		/// As AddLabel; with delaySetting the position is set again on the next frame.
		/// </summary>
		public UILabel AddLabelEx(GameObject parent, string name, string fontName, string text, Color32 color, Vector3 position, Vector3 scale, UILabel.Effect effectStyle, bool delaySetting = false, UIWidget.Pivot pivot = UIWidget.Pivot.Center)
		{
			UILabel lab = NGUITools.AddWidget<UILabel>(parent);
			register(lab.gameObject, parent, name, position);
			lab.font = defaultFont();
			lab.color = color;
			lab.pivot = pivot;
			lab.text = text;
			lab.effectStyle = effectStyle;
			// The position was already set by register; this asks for it to be set again on the
			// following frame.
			if (delaySetting)
			{
				NGUIFix26To35.UILableDelayPosition(lab, position);
			}
			// Runs after the text is assigned, so the sizing step sees the final text.
			NGUIFix26To35.UILableSetting(lab, scale);
			return lab;
		}

		/// <summary>
		/// A text input: an UIInput with the label that shows its text, clickable over the given size.
		/// </summary>
		private UIInput AddText(GameObject parent, string name, string fontName, string text, Color32 color, Vector3 position, Vector3 scale, Vector3 size)
		{
			GameObject go = AddSprite(parent, name, position);
			UIInput input = go.AddComponent<UIInput>();
			// The label is recorded too, under name + "_label", so getLabel can find it as well as
			// getText(name).
			input.label = AddLabel(go, name + "_label", fontName, text, color, Vector3.zero, scale, UILabel.Effect.None);
			input.value = text;
			// The clickable area is the given size around the object's origin. Sizes from XML with
			// two values have z 0.
			AddBoxCollider(go, Vector3.zero, size);
			return input;
		}

		public UIImageButton AddImageButton(GameObject parent, string name, string atlasName, string normal, string hover, string pressed, string disabled, Vector3 position, Vector3 scale)
		{
			GameObject go = AddSprite(parent, name, position);
			// The image is a Sliced sprite recorded as name + "_image". The scale argument is its
			// size, so the collider that follows matches it.
			UISprite target = AddImage(go, name + "_image", atlasName, normal, Vector3.zero, scale, UISprite.Type.Sliced);
			UIImageButton button = go.AddComponent<UIImageButton>();
			button.target = target;
			button.normalSprite = normal;
			button.hoverSprite = hover;
			button.pressedSprite = pressed;
			button.disabledSprite = disabled;
			// Made after the image, so it takes the image's width and height, with depth
			// getBoxColliderZValue() = 1.
			AddBoxCollider(go, Vector3.zero, new Vector3(target.width, target.height, getBoxColliderZValue()));
			return button;
		}

		/// <summary>
		/// An image button with a text on it.
		/// </summary>
		public UIImageButton AddColorButton(GameObject parent, string name, string atlasName, string text, Color32 textColor, string normal, string hover, string pressed, string disabled, Vector3 position, Vector3 size, Vector3 labelPosition, Vector3 labelScale)
		{
			UIImageButton button = AddImageButton(parent, name, atlasName, normal, hover, pressed, disabled, position, size);
			// The label is a child of the button, so labelPosition is relative to the button.
			AddLabel(button.gameObject, name + "_label", "MSYH", text, textColor, labelPosition, labelScale, UILabel.Effect.None);
			return button;
		}

		public BoxCollider AddBoxCollider(GameObject go, Vector3 center, Vector3 size)
		{
			// Reuses any collider and EventHandler already on the object. Calling this again
			// resizes the collider and points the handler at the current dispatcher.
			BoxCollider box = go.GetComponent<BoxCollider>();
			if (box == null)
			{
				box = go.AddComponent<BoxCollider>();
			}
			box.center = center;
			box.size = size;
			EventHandler handler = go.GetComponent<EventHandler>();
			if (handler == null)
			{
				handler = go.AddComponent<EventHandler>();
			}
			handler.EventDispatcher = eventDispatcher;
			return box;
		}

		public void AddCapsuleCollider(GameObject go, Vector3 center, float radius, float height)
		{
			Unity_Ex.AddCapsuleCollider(go, center, radius, height, eventDispatcher);
		}

		/// <summary>
		/// A sprite animation: the atlas's sprites whose names start with the prefix, played in turn.
		/// </summary>
		public FSpriteAnimation AddAnimation(GameObject parent, string name, Vector3 position, Vector3 scale, string atlasName, string spritePrefix, bool isLoop)
		{
			// The image is first made with the prefix as its sprite name and recorded under name;
			// the animation component goes on that same object.
			UISprite target = AddImage(parent, name, atlasName, spritePrefix, position, scale);
			FSpriteAnimation animation = target.gameObject.AddComponent<FSpriteAnimation>();
			animation.target = target;
			animation.setAnimation(findAtlas(atlasName), spritePrefix, isLoop);
			return animation;
		}

		/// <summary>
		/// A label counting down from the given seconds.
		/// </summary>
		public UITimerLabel AddCountDown(GameObject parent, string name, string fontName, int seconds, Color color, Vector3 position, Vector3 scale, UILabel.Effect effectStyle, UIWidget.Pivot pivot)
		{
			// Unlike AddLabel, scale goes on the object's transform.
			GameObject go = AddSprite(parent, name, position, scale);
			UITimerLabel timer = go.AddComponent<UITimerLabel>();
			timer.font = defaultFont();
			timer.color = color;
			timer.pivot = pivot;
			timer.effectStyle = effectStyle;
			timer.Second = seconds;
			// Called last, after font, colour, pivot, effect and seconds are all in place.
			timer.ShowCountDown();
			return timer;
		}

		public FGrid AddFGrid(GameObject parent, string name, float perWidth, float perHeight, float cellWidth, float cellHeight, int maxPerLine, FGrid.Arrange arrange)
		{
			// The grid sits at the parent's origin with scale one; its cell layout comes from the
			// fields set below.
			GameObject go = AddSprite(parent, name, Vector3.zero);
			FGrid grid = go.AddComponent<FGrid>();
			grid.PerWidth = perWidth;
			grid.PerHeight = perHeight;
			grid.CellWidth = cellWidth;
			grid.CellHeight = cellHeight;
			grid.MaxPerLine = maxPerLine;
			grid.Arrangement = arrange;
			return grid;
		}

		/// <summary>
		/// A scroll bar with its background and foreground sprites, each clickable; direction 0 is horizontal.
		/// </summary>
		public UIScrollBar AddBar(string name, string atlasName, string foreSprite, string backSprite, Vector3 position, Vector3 scale, Vector3 foreSize, Vector3 backSize, Vector3 colliderCenter, int direction, GameObject parent, int depth)
		{
			GameObject go = AddSprite(parent, name, position);
			UIScrollBar bar = go.AddComponent<UIScrollBar>();
			NGUIFix26To35.SetSize(bar, scale);
			UISprite back = AddImage(go, name + "_back", atlasName, backSprite, Vector3.zero, backSize, UISprite.Type.Sliced);
			UISprite fore = AddImage(go, name + "_fore", atlasName, foreSprite, Vector3.zero, foreSize, UISprite.Type.Sliced);
			// The foreground is one step above the background, so it draws over it.
			back.depth = depth;
			fore.depth = depth + 1;
			NGUIFix26To35.SetUIScrollBarBackground(bar, back);
			NGUIFix26To35.SetUIScrollBarForeground(bar, fore);
			NGUIFix26To35.SetUIScrollBarDirection(bar, direction);
			NGUIFix26To35.AddUIScrollBarBackgroundBoxCollider(bar, colliderCenter);
			NGUIFix26To35.AddUIScrollBarForegroundBoxCollider(bar, colliderCenter);
			return bar;
		}

		/// <summary>
		/// A progress bar (slider) with its background and foreground sprites.
		/// </summary>
		public UISlider AddProgressBar(GameObject parent, string name, string atlasName, string foreSprite, string backSprite, Vector3 position, Vector3 scale, Vector3 foreSize, Vector3 backSize, Vector3 forePosition)
		{
			GameObject go = AddSprite(parent, name, position);
			UISlider slider = go.AddComponent<UISlider>();
			NGUIFix26To35.SetSize(slider, scale);
			// Only the foreground is handed to the slider; the background is a plain image
			// recorded as name + "_back".
			AddImage(go, name + "_back", atlasName, backSprite, Vector3.zero, backSize, UISprite.Type.Sliced);
			UISprite fore = AddImage(go, name + "_fore", atlasName, foreSprite, forePosition, foreSize, UISprite.Type.Sliced);
			NGUIFix26To35.SetUISliderForeground(slider, fore);
			return slider;
		}

		/// <summary>
		/// "x,y,z" from the attribute; a missing attribute gives (0,0,0).
		/// </summary>
		public static Vector3 parsePositionEx(XmlElement e, string attribute)
		{
			// Unlike makeElement's scale and size, which fall back to one, this falls back to
			// zero.
			return e.HasAttribute(attribute) ? parseVector3(e.GetAttribute(attribute)) : Vector3.zero;
		}

		/// <summary>
		/// "x,y" or "x,y,z".
		/// </summary>
		public static Vector3 parseVector3(string text)
		{
			string[] values = text.Split(',');
			// Fewer than two values throws IndexOutOfRangeException, and values past the third are
			// ignored. For example, " 10, -5" gives (10,-5,0).
			return new Vector3(parseFloat(values[0]), parseFloat(values[1]), values.Length > 2 ? parseFloat(values[2]) : 0f);
		}

		/// <summary>
		/// "r,g,b" or "r,g,b,a", each from 0 to 255.
		/// </summary>
		public static Color parseColor(string text)
		{
			string[] values = text.Split(',');
			// Each channel is parsed as a float and cast to byte, so "12.7" gives 12. Without a
			// fourth value the colour is opaque, for example "255,128,0" gives alpha 255.
			return new Color32((byte)parseFloat(values[0]), (byte)parseFloat(values[1]), (byte)parseFloat(values[2]),
				values.Length > 3 ? (byte)parseFloat(values[3]) : (byte)255);
		}

		private static float parseFloat(string text)
		{
			// Trim allows spaces around commas. The invariant culture makes "1.5" parse the same
			// on devices whose locale uses a comma for decimals.
			return float.Parse(text.Trim(), CultureInfo.InvariantCulture);
		}
	}
}
