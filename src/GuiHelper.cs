using UnityEngine;

namespace EvbetroStudios.GuiTools
{
	/// <summary>
	/// Where an area goes in its container, the screen when none is given. Top, TopCenter and
	/// UpperCenter all mean the top edge, centred.
	/// </summary>
	public enum ScreenAlignment
	{
		Top, TopCenter, UpperCenter, UpperRight,
		MiddleLeft, MiddleCenter, MiddleRight,
		BottomLeft, BottomCenter, BottomRight
	}

	/// <summary>
	/// Places GUI areas designed for an 800x480 screen. With scale, sizes, offsets and pixel rects
	/// are design pixels: horizontal ones are multiplied by Screen.width / 800 and vertical ones by
	/// Screen.height / 480.
	/// </summary>
	public static class GuiHelper
	{
		public const float nativeScreenWidth = 800;
		public const float nativeScreenHeight = 480;

		public static float GetScaledWidth(float width)
		{
			return width * Screen.width / nativeScreenWidth;
		}

		public static float GetScaledHeight(float height)
		{
			return height * Screen.height / nativeScreenHeight;
		}

		static Rect ScreenArea()
		{
			return new Rect(0, 0, Screen.width, Screen.height);
		}

		/// <summary>
		/// x and y are the fractions of the container where the area's centre goes.
		/// </summary>
		public static Rect GetArea(float x, float y, float width, float height, Rect container, bool scale = true)
		{
			if (scale)
			{
				width = GetScaledWidth(width);
				height = GetScaledHeight(height);
			}
			return new Rect(container.x + container.width * x - width * 0.5f, container.y + container.height * y - height * 0.5f, width, height);
		}

		public static Rect GetArea(float x, float y, float width, float height, bool scale = true)
		{
			return GetArea(x, y, width, height, ScreenArea(), scale);
		}

		public static Rect GetArea(Vector2 position, float width, float height, bool scale = true)
		{
			return GetArea(position.x, position.y, width, height, scale);
		}

		/// <summary>
		/// The rect's x and y are measured from the container's top-left corner.
		/// </summary>
		public static Rect GetArea(Rect area, Rect container, bool scale)
		{
			if (scale)
			{
				area = new Rect(GetScaledWidth(area.x), GetScaledHeight(area.y), GetScaledWidth(area.width), GetScaledHeight(area.height));
			}
			return new Rect(container.x + area.x, container.y + area.y, area.width, area.height);
		}

		public static Rect GetArea(Rect area, bool scale)
		{
			return GetArea(area, new Rect(0, 0, 0, 0), scale);
		}

		/// <summary>
		/// Placed at the edge or centre of the container that the alignment names, then moved by the
		/// offsets.
		/// </summary>
		public static Rect GetAlignedArea(float width, float height, ScreenAlignment alignment, Rect container, float offsetX = 0, float offsetY = 0, bool scale = true)
		{
			if (scale)
			{
				width = GetScaledWidth(width);
				height = GetScaledHeight(height);
				offsetX = GetScaledWidth(offsetX);
				offsetY = GetScaledHeight(offsetY);
			}

			float x = container.x + (container.width - width) * 0.5f;
			if (alignment == ScreenAlignment.MiddleLeft || alignment == ScreenAlignment.BottomLeft)
			{
				x = container.x;
			}
			else if (alignment == ScreenAlignment.UpperRight || alignment == ScreenAlignment.MiddleRight || alignment == ScreenAlignment.BottomRight)
			{
				x = container.x + container.width - width;
			}

			float y = container.y + (container.height - height) * 0.5f;
			if (alignment == ScreenAlignment.Top || alignment == ScreenAlignment.TopCenter || alignment == ScreenAlignment.UpperCenter || alignment == ScreenAlignment.UpperRight)
			{
				y = container.y;
			}
			else if (alignment == ScreenAlignment.BottomLeft || alignment == ScreenAlignment.BottomCenter || alignment == ScreenAlignment.BottomRight)
			{
				y = container.y + container.height - height;
			}

			return new Rect(x + offsetX, y + offsetY, width, height);
		}

		public static Rect GetAlignedArea(float width, float height, ScreenAlignment alignment, float offsetX, float offsetY, bool scale = true)
		{
			return GetAlignedArea(width, height, alignment, ScreenArea(), offsetX, offsetY, scale);
		}

		public static Rect GetAlignedArea(float width, float height, ScreenAlignment alignment, bool scale = true)
		{
			return GetAlignedArea(width, height, alignment, ScreenArea(), 0, 0, scale);
		}
	}
}
