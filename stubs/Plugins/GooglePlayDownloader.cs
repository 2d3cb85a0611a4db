// Stand-in for the expansion-file (OBB) downloader plug-in: the expansion folder is the one in the
// environment variable EXTERNAL_STORAGE; the store's download itself is not rebuilt.
using System;
using System.IO;
using System.Linq;
using UnityEngine;

public class GooglePlayDownloader
{
	public static bool RunningOnAndroid() { return Application.platform == RuntimePlatform.Android; }

	/// <summary>Null when external storage is unset or missing.</summary>
	public static string GetExpansionFilePath()
	{
		string path = Environment.GetEnvironmentVariable("EXTERNAL_STORAGE");
		return path != null && Directory.Exists(path) ? path : null;
	}

	/// <summary>The first main.*.obb file in the folder, or null.</summary>
	public static string GetMainOBBPath(string expansionFilePath)
	{
		return Directory.GetFiles(expansionFilePath, "main.*.obb").OrderBy(f => f).FirstOrDefault();
	}

	public static void FetchOBB() { Debug.Log("obb download requested"); }
}
