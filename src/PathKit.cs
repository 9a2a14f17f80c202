/*
 * Builds a file path by joining the streaming-assets folder and the given name with a slash.
 */
using UnityEngine;

public static class PathKit
{
    public static string GetStreamingAssetsPath(string name)
    {
        return Application.streamingAssetsPath + "/" + name;
    }
}
