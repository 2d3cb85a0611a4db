// Stand-in for the Unity engine (UnityEngine.dll): the immediate-mode GUI. Nothing is drawn: each
// frame's controls are recorded with their screen rect (groups, areas and windows offset what they
// hold), text or texture name and style, for the host to print. A button is pressed in the frame
// where touch 0 ends inside it, unless a window lies over it. Only the members that the game, the
// example and the tests call.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum ScaleMode { ScaleAndCrop }

	public class GUIStyleState
	{
		public Texture2D background;
	}

	public class GUIStyle
	{
		public string name;
		public int fontSize;
		public GUIStyleState normal = new GUIStyleState();

		public GUIStyle() { }

		public GUIStyle(GUIStyle other)
		{
			name = other.name;
			fontSize = other.fontSize;
			normal.background = other.normal.background;
		}

		/// <summary>A style name stands for the current skin's style of that name.</summary>
		public static implicit operator GUIStyle(string styleName) { return GUI.skin.GetStyle(styleName); }
	}

	public class GUISkin : Object
	{
		readonly Dictionary<string, GUIStyle> styles = new Dictionary<string, GUIStyle>();

		/// <summary>The named style, made on first use.</summary>
		public GUIStyle GetStyle(string styleName)
		{
			if (!styles.TryGetValue(styleName, out GUIStyle style)) styles[styleName] = style = new GUIStyle { name = styleName };
			return style;
		}
	}

	/// <summary>One control drawn in a frame, as the host prints it.</summary>
	public class GuiControl
	{
		public string kind, content, style;
		public Rect rect;
		public override string ToString() { return string.Format("{0} {1} ({2}) {3}", kind, content == "" ? "\"\"" : content, rect, style); }
	}

	public static class GUI
	{
		static readonly GUISkin defaultSkin = new GUISkin();
		static GUISkin currentSkin = defaultSkin;
		static readonly Stack<Vector2> offsets = new Stack<Vector2>();
		internal static List<GuiControl> controls = new List<GuiControl>();
		static Rect[] lastWindows = new Rect[0];
		static int windowDepth;

		public static GUISkin skin { get { return currentSkin; } set { currentSkin = value ?? defaultSkin; } }
		public static Color color = Color.white;
		public static Matrix4x4 matrix = Matrix4x4.identity;

		internal static void BeginFrame()
		{
			lastWindows = controls.Where(c => c.kind == "window").Select(c => c.rect).ToArray();
			controls = new List<GuiControl>();
			offsets.Clear();
			offsets.Push(Vector2.zero);
			skin = null;
			color = Color.white;
			matrix = Matrix4x4.identity;
			GUILayout.stack.Clear();
		}

		/// <summary>
		/// Records a control; true when touch 0 ended inside it this frame. A window lies above the
		/// other controls: a touch inside one drawn in the last frame is for its own controls only.
		/// </summary>
		internal static bool Record(string kind, string content, Rect rect, GUIStyle style)
		{
			Vector2 offset = offsets.Peek();
			rect.x += offset.x;
			rect.y += offset.y;
			string styleName = style == null ? "" : style.name + (style.normal.background != null ? ":" + style.normal.background.name : "");
			controls.Add(new GuiControl { kind = kind, content = content, rect = rect, style = styleName });
			if (Input.touchCount == 0 || Input.GetTouch(0).phase != TouchPhase.Ended) return false;
			var touch = new Vector2(Input.GetTouch(0).position.x, Screen.height - Input.GetTouch(0).position.y);
			return rect.Contains(touch) && (windowDepth > 0 || !lastWindows.Any(w => w.Contains(touch)));
		}

		static string Name(Texture texture) { return texture == null ? "none" : texture.name; }

		public static void DrawTexture(Rect position, Texture image) { Record("texture", Name(image), position, null); }
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) { DrawTexture(position, image); }
		public static void Label(Rect position, string text) { Label(position, text, "label"); }
		public static void Label(Rect position, string text, GUIStyle style) { Record("label", text, position, style); }
		public static bool Button(Rect position, string text) { return Button(position, text, "button"); }
		public static bool Button(Rect position, string text, GUIStyle style) { return Record("button", text, position, style); }
		public static bool Button(Rect position, Texture image, GUIStyle style) { return Record("button", Name(image), position, style); }

		public static void BeginGroup(Rect position)
		{
			Vector2 offset = offsets.Peek();
			offsets.Push(new Vector2(offset.x + position.x, offset.y + position.y));
		}

		public static void EndGroup() { offsets.Pop(); }

		public delegate void WindowFunction(int id);

		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text, GUIStyle style)
		{
			Record("window", text, clientRect, style);
			BeginGroup(clientRect);
			windowDepth++;
			func(id);
			windowDepth--;
			EndGroup();
			return clientRect;
		}
	}

	public static class GUIUtility
	{
		public static void RotateAroundPivot(float angle, Vector2 pivotPoint)
		{
			GUI.matrix = Matrix4x4.RotationAround(angle, pivotPoint) * GUI.matrix;
		}
	}

	public sealed class GUILayoutOption
	{
		internal float? width, height;
	}

	/// <summary>
	/// Places controls one after another, down a column or across a row; FlexibleSpace takes no
	/// room. Without options a control is as wide as a column, or 100 pixels in a row, and 40 high.
	/// </summary>
	public static class GUILayout
	{
		internal class Flow
		{
			public float x, y, startX, startY, width, extent;
			public bool across;
		}

		internal static readonly Stack<Flow> stack = new Stack<Flow>();

		public static void BeginArea(Rect screenRect)
		{
			stack.Push(new Flow { x = screenRect.x, y = screenRect.y, startX = screenRect.x, startY = screenRect.y, width = screenRect.width });
		}

		public static void EndArea() { stack.Pop(); }
		public static void BeginVertical() { Begin(false); }
		public static void EndVertical() { End(); }
		public static void BeginHorizontal() { Begin(true); }
		public static void EndHorizontal() { End(); }
		public static void FlexibleSpace() { }

		static void Begin(bool across)
		{
			Flow parent = stack.Peek();
			stack.Push(new Flow { x = parent.x, y = parent.y, startX = parent.x, startY = parent.y, width = parent.width, across = across });
		}

		static void End()
		{
			Flow flow = stack.Pop();
			Place(flow.across ? flow.x - flow.startX : flow.extent, flow.across ? flow.extent : flow.y - flow.startY);
		}

		static Rect Place(float width, float height)
		{
			Flow flow = stack.Peek();
			var rect = new Rect(flow.x, flow.y, width, height);
			if (flow.across) { flow.x += width; flow.extent = System.Math.Max(flow.extent, height); }
			else { flow.y += height; flow.extent = System.Math.Max(flow.extent, width); }
			return rect;
		}

		static Rect Next(GUILayoutOption[] options)
		{
			float? width = options.Select(o => o.width).FirstOrDefault(w => w != null);
			float? height = options.Select(o => o.height).FirstOrDefault(h => h != null);
			return Place(width ?? (stack.Peek().across ? 100 : stack.Peek().width), height ?? 40);
		}

		public static GUILayoutOption Width(float width) { return new GUILayoutOption { width = width }; }
		public static GUILayoutOption Height(float height) { return new GUILayoutOption { height = height }; }

		public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { GUI.Label(Next(options), text, style); }

		public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) { return GUI.Button(Next(options), text, style); }

		/// <summary>One segment a text, side by side; returns the touched one, else the selected one.</summary>
		public static int Toolbar(int selected, string[] texts, GUIStyle style, params GUILayoutOption[] options)
		{
			Rect rect = Next(options);
			float segment = rect.width / texts.Length;
			int touched = selected;
			for (int i = 0; i < texts.Length; i++)
				if (GUI.Record(i == selected ? "toolbar*" : "toolbar", texts[i], new Rect(rect.x + i * segment, rect.y, segment, rect.height), style))
					touched = i;
			return touched;
		}
	}
}
