using System;
using UnityEngine;

public static class EvbetroSystemInfo
{
	/// <summary>
	/// A screen diagonal of 7 inches or more; an unknown dpi (0) counts as a phone.
	/// </summary>
	public static bool IsTablet()
	{
		if (Screen.dpi <= 0)
		{
			return false;
		}
		double diagonalInInches = Math.Sqrt((double)Screen.width * Screen.width + (double)Screen.height * Screen.height) / Screen.dpi;
		return diagonalInInches >= 7;
	}
}
