// Stand-in for the Google Play expansion file (OBB) downloader; the expansion folder comes from the
// OBB_FOLDER setting, and the main OBB is the main.*.obb file in it, if any. It downloads nothing.
using System.IO;
using UnityEngine;

public class GooglePlayDownloader
{
    // The expansion folder: the OBB_FOLDER setting, else a folder under the system temp folder.
    public static string GetExpansionFilePath()
    {
        return Engine.Setting("OBB_FOLDER", Path.Combine(Path.GetTempPath(), "game-obb"));
    }

    // The path of the first (by name) main.*.obb file in expansionFilePath, or null when there is
    // none.
    public static string GetMainOBBPath(string expansionFilePath)
    {
        if (string.IsNullOrEmpty(expansionFilePath) || !Directory.Exists(expansionFilePath))
        {
            return null;
        }
        string[] files = Directory.GetFiles(expansionFilePath, "main.*.obb");
        if (files.Length == 0)
        {
            return null;
        }
        System.Array.Sort(files, System.StringComparer.Ordinal);
        return files[0];
    }

    // Prints a line; nothing is downloaded.
    public static void FetchOBB()
    {
        Debug.Log("Downloading expansion file...");
    }
}
