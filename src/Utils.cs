using UnityEngine;

public class Utils
{
    public static bool debug = false;

    /// <summary>
    /// The resource's own bundle in StreamingAssets.
    /// </summary>
    public static string GetPath(string name)
    {
        return Application.streamingAssetsPath + "/" + name + ".u3d";
    }
}
