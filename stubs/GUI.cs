// Stand-in for Unity's immediate-mode GUI (GUI, GUISkin, GUIStyle): nothing is rendered; each
// frame keeps what it drew (kind, rectangle on the screen after the groups' offsets, text or
// texture name, style) for the start to show. A click at a point makes the first Button under it
// return true on that frame, once; a click on a slider sets its value from the point.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }

	public class GUIStyleState
	{
		public Texture2D background;
	}

	public class GUIStyle
	{
		public string name;
		public Font font;
		public GUIStyleState normal = new GUIStyleState();
		public GUIStyleState active = new GUIStyleState();
	}

	public class GUISkin : Object
	{
		public Font font;
		readonly Dictionary<string, GUIStyle> mEstilos = new Dictionary<string, GUIStyle>();

		/// <summary>The skin's style of that name; a skin holds one of every name asked for.</summary>
		public GUIStyle GetStyle(string styleName)
		{
			GUIStyle estilo;
			if (!mEstilos.TryGetValue(styleName, out estilo))
				mEstilos[styleName] = estilo = new GUIStyle { name = styleName };
			return estilo;
		}
	}

	/// <summary>One element that a frame drew.</summary>
	public class GUIDrawn
	{
		public string kind;
		public Rect rect;
		public string text;
		public string style;

		public override string ToString()
		{
			string s = kind + " [" + rect.x.ToString("0") + "," + rect.y.ToString("0") + " " + rect.width.ToString("0") + "x" + rect.height.ToString("0") + "]";
			if (!string.IsNullOrEmpty(text)) s += " " + text.Replace("\n", "\n    ");
			if (!string.IsNullOrEmpty(style)) s += "  (" + style + ")";
			return s;
		}
	}

	public static class GUI
	{
		public static GUISkin skin = new GUISkin();
		public static int depth;
		static readonly Stack<Vector2> mGrupos = new Stack<Vector2>();
		static Vector2 mDesplazamiento;

		internal static void NuevoFrame()
		{
			mGrupos.Clear();
			mDesplazamiento = Vector2.zero;
			Engine.dibujado.Clear();
		}

		public static void BeginGroup(Rect position)
		{
			mGrupos.Push(mDesplazamiento);
			mDesplazamiento = mDesplazamiento + new Vector2(position.x, position.y);
		}

		public static void EndGroup() { mDesplazamiento = mGrupos.Pop(); }

		static Rect Dibujar(string kind, Rect r, string text, GUIStyle style)
		{
			Rect abs = new Rect(r.x + mDesplazamiento.x, r.y + mDesplazamiento.y, r.width, r.height);
			if (string.IsNullOrEmpty(text) && style != null && style.normal.background != null)
				text = Nombre(style.normal.background);
			Engine.dibujado.Add(new GUIDrawn { kind = kind, rect = abs, text = text, style = style == null ? null : style.name });
			return abs;
		}

		static string Nombre(Texture t) { return t == null ? null : "<" + t.name + ">"; }

		static bool Pulsado(Rect abs)
		{
			if (Engine.clic.HasValue && abs.Contains(Engine.clic.Value))
			{
				Engine.clic = null;
				return true;
			}
			return false;
		}

		public static void Box(Rect position, string text) { Dibujar("Box", position, text, null); }
		public static void Box(Rect position, string text, GUIStyle style) { Dibujar("Box", position, text, style); }
		public static void Box(Rect position, Texture image) { Dibujar("Box", position, Nombre(image), null); }

		public static void Label(Rect position, string text) { Dibujar("Label", position, text, null); }
		public static void Label(Rect position, string text, GUIStyle style) { Dibujar("Label", position, text, style); }

		public static bool Button(Rect position, string text) { return Pulsado(Dibujar("Button", position, text, null)); }
		public static bool Button(Rect position, string text, GUIStyle style) { return Pulsado(Dibujar("Button", position, text, style)); }
		public static bool Button(Rect position, Texture image) { return Pulsado(Dibujar("Button", position, Nombre(image), null)); }
		public static bool Button(Rect position, Texture image, GUIStyle style) { return Pulsado(Dibujar("Button", position, Nombre(image), style)); }

		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode = ScaleMode.StretchToFill, bool alphaBlend = true)
		{
			Dibujar("Texture", position, Nombre(image), null);
		}

		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue)
		{
			Rect abs = Dibujar("Slider", position, value.ToString("0.00"), null);
			if (Engine.clic.HasValue && abs.Contains(Engine.clic.Value))
			{
				value = leftValue + (rightValue - leftValue) * (Engine.clic.Value.x - abs.x) / abs.width;
				Engine.clic = null;
				Engine.dibujado[Engine.dibujado.Count - 1].text = value.ToString("0.00");
			}
			return value;
		}
	}
}
