/*
 * Saves a texture as a PNG under the app's persistent data folder and checks for one by key. Both
 * go through CachePath, which returns null when the resolved path leaves that folder (for example
 * a key containing "../"); Cache then writes nothing and isTextureCached returns false.
 */
using UnityEngine;
using System;
using System.IO;

public static class PGTextureExt
{
    public static void Cache(this Texture2D texture, string key)
    {
        string path = CachePath(key);
        if (path == null) return;
        byte[] textureData = texture.EncodeToPNG();
        File.WriteAllBytes(path, textureData);
    }
    public static bool isTextureCached(string key)
    {
        string path = CachePath(key);
        if (path == null) return false;
        return File.Exists(path);        
    }
    private static string CachePath(string key)
    {
        string baseDir = Path.GetFullPath(Application.persistentDataPath);
        string path = Path.GetFullPath(Path.Combine(baseDir, key + ".png"));
        // The trailing separator matters: with a base of "/data/app", a key resolving to
        // "/data/app2/x.png" would otherwise pass the prefix test.
        string prefix = baseDir.EndsWith(Path.DirectorySeparatorChar.ToString()) ? baseDir : baseDir + Path.DirectorySeparatorChar;
        return path.StartsWith(prefix, StringComparison.Ordinal) ? path : null;
    }
}
