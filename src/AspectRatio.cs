using System;
using System.Linq;
using UnityEngine;

namespace EvbetroStudios.GuiTools
{
	public enum AspectRatioType
	{
		fourThree, threeTwo, sixteenTen, fiveThree, sixteenNine
	}

	public static class AspectRatio
	{
		static readonly float[] ratios = { 4f / 3f, 3f / 2f, 16f / 10f, 5f / 3f, 16f / 9f };

		/// <summary>
		/// The listed ratio nearest to the screen's long side over its short side.
		/// </summary>
		public static AspectRatioType Current
		{
			get
			{
				float ratio = (float)Math.Max(Screen.width, Screen.height) / Math.Min(Screen.width, Screen.height);
				return (AspectRatioType)Array.IndexOf(ratios, ratios.OrderBy(r => Math.Abs(r - ratio)).First());
			}
		}
	}
}
