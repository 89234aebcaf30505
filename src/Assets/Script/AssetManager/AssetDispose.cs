/*
 * Static helpers for asset paths and loaded bytes. They reduce a path to its bare name or drop its
 * extension, build the URL a loader fetches from the streaming assets folder, classify a file by
 * extension, and turn raw bytes into text. No state is kept beyond the three extension tables.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// 资源处理
/// </summary>
public class AssetDispose
{
    /// <summary>
    /// The tables hold upper case entries because GetAssetType upper-cases the suffix before
    /// looking it up.
    /// </summary>
    private static List<string> TEXTURE_LIST = new List<string>()
    {
        "PNG","TGA","JPG","BMP"
    };
    private static List<string> AUDIO_LIST = new List<string>()
    {
        "OGG","MP3","MS"
    };
    private static List<string> TEXT_LIST = new List<string>()
    {
        "CSV","DATA","XML"
    };

    /// <summary>
    /// 获取资源名字
    /// </summary>
    /// <param name="pAssetPath">资源路径</param>
    public static string GetAssetName(string pAssetPath)
    {
        // Example: "ui/icon.png" has its last '/' at 2, so the substring from 3 is "icon.png". Its
        // last '.' is at 4, which gives "icon". With no separator at all the index stays -1 and
        // the whole string is kept.
        int vLastLashMarkIndex = pAssetPath.LastIndexOf("/");
        if (vLastLashMarkIndex <= 0)
        {
            vLastLashMarkIndex = pAssetPath.LastIndexOf("\\");
        }
        pAssetPath = pAssetPath.Substring(vLastLashMarkIndex + 1, pAssetPath.Length - vLastLashMarkIndex - 1);
        vLastLashMarkIndex = pAssetPath.LastIndexOf(".");
        if (vLastLashMarkIndex <= -1)
        {
            return pAssetPath;            
        }
        return pAssetPath.Substring(0, vLastLashMarkIndex);
    }

    /// <summary>
    /// 获取无扩展名的资源路径
    /// </summary>
    /// <param name="pAssetPath">资源路径</param>
    public static string GetNoSuffixPath(string pAssetPath)
    {
        int vLastLashMarkIndex = pAssetPath.LastIndexOf(".");
        if (vLastLashMarkIndex <= -1)
        {
            return pAssetPath;
        }
        return pAssetPath.Substring(0, vLastLashMarkIndex);
    }

    /// <summary>
    /// 获取资源全路径
    /// </summary>
    /// <param name="pAssetPath">资源路径</param>
    public static string GetFullAssetPath(string pAssetPath)
    {
        // Backslashes become forward slashes for the URL. On Android the data path is the packaged
        // APK, so assets are reached through a jar:file URL. On other platforms a file URL into
        // the streaming assets folder is used.
        pAssetPath = pAssetPath.Replace("\\", "/");
        if (Application.platform == RuntimePlatform.Android)
            return "jar:file://" + Application.dataPath + "!/assets/" + pAssetPath;
        else
            return "file:///" + Application.streamingAssetsPath + "/" + pAssetPath;
    }

    /// <summary>
    /// 获取文件类型
    /// </summary>
    public static AssetType GetAssetType(string pAssetPath)
    {
        // The suffix is everything after the last dot, so "bgm/Theme.ogg" gives "OGG" and maps to
        // AUDIO. With no dot the whole path is compared. Any suffix not listed, such as "unity3d",
        // falls through to UNITY3D.
        int vLastLashMarkIndex = pAssetPath.LastIndexOf(".");
        string vSuffixStr = pAssetPath.Substring(vLastLashMarkIndex + 1, pAssetPath.Length - vLastLashMarkIndex -1);
        vSuffixStr = vSuffixStr.ToUpper();
        if (TEXTURE_LIST.Contains(vSuffixStr))
        {
            return AssetType.TEXTURE;
        }
        else if (AUDIO_LIST.Contains(vSuffixStr))
        {
            return AssetType.AUDIO;
        }
        else if (TEXT_LIST.Contains(vSuffixStr))
        {
            return AssetType.TEXT;
        }
        else if (vSuffixStr == "MAT")
        {
            return AssetType.MAT;
        }
        return AssetType.UNITY3D;
    }

    public static string GetTextWithoutBOM(byte[] pBytes)
    {
        System.IO.MemoryStream vStream = new System.IO.MemoryStream(pBytes);
        // Passing true lets the reader detect a byte order mark, choose the encoding from it and
        // skip it, so the returned text doesn't start with the mark.
        StreamReader vReader = new StreamReader(vStream, true);
        string vText = vReader.ReadToEnd();
        vReader.Close();
        vStream.Close();
        return vText;
    }
}
