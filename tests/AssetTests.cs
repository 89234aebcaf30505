using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class AssetTests
{
    [Fact]
    public void AssetPathsAndTypesFollowTheFileName()
    {
        Assert.Equal("Road01", AssetDispose.GetAssetName("Scene/Road/Road01.unity3d"));
        Assert.Equal("Level", AssetDispose.GetAssetName("Level"));
        Assert.Equal("Config/Track", AssetDispose.GetNoSuffixPath("Config/Track.xml"));
        Assert.Equal("file:///" + Application.streamingAssetsPath + "/Csv/Level.csv", AssetDispose.GetFullAssetPath("Csv\\Level.csv"));

        Assert.Equal(AssetType.TEXT, AssetDispose.GetAssetType("Task/1.xml"));
        Assert.Equal(AssetType.TEXT, AssetDispose.GetAssetType("Scene/SceneData/RoadData.data"));
        Assert.Equal(AssetType.TEXTURE, AssetDispose.GetAssetType("Girl/head.PNG"));
        Assert.Equal(AssetType.AUDIO, AssetDispose.GetAssetType("Audio/bgm.mp3"));
        Assert.Equal(AssetType.MAT, AssetDispose.GetAssetType("Sky/sky.mat"));
        Assert.Equal(AssetType.PREFAB, AssetDispose.GetAssetType("Car/Car01.unity3d"));
    }

    [Fact]
    public void BomIsStrippedFromTextAssets()
    {
        byte[] bytes = { 0xEF, 0xBB, 0xBF, (byte)'<', (byte)'a', (byte)'/', (byte)'>' };
        Assert.Equal("<a/>", AssetDispose.GetTextWithoutBOM(bytes));
    }

    [Fact]
    public void BatchLoadReadsTextFilesThroughWwwOnTheFrameLoop()
    {
        string dir = Path.Combine(Path.GetTempPath(), "asset-tests-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Path.Combine(dir, "StreamingAssets", "Config"));
        File.WriteAllText(Path.Combine(dir, "StreamingAssets", "Config", "A.xml"), "\uFEFF<a>1</a>");
        File.WriteAllText(Path.Combine(dir, "StreamingAssets", "Config", "B.csv"), "ID,Name\n1,x\n");
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", dir);
        try
        {
            Engine.Reset();
            List<float> progress = new List<float>();
            AssetManager.LoadBatchAsync(new List<string> { "Config/A.xml", "Config/B.csv", "Config/Missing.xml" }, AssetGroup.AutoFree,
                (p, args) => progress.Add(p));
            Engine.Run(30);

            Assert.Equal(1f, progress[progress.Count - 1]);
            Assert.Equal(3, progress.Count);
            Assert.Equal("<a>1</a>", AssetCache.GetInstance().GetText("Config/A.xml"));
            Assert.Equal("ID,Name\n1,x\n", AssetCache.GetInstance().GetText("Config/B.csv"));
            Assert.Empty(Engine.Exceptions);
        }
        finally
        {
            Environment.SetEnvironmentVariable("GAME_DATA_PATH", null);
            Directory.Delete(dir, true);
        }
    }
    // a path unloaded while it loads and asked for again reaches the new request
    [Fact]
    public void AnAssetAskedForAgainAfterItsUnloadReachesTheNewRequest()
    {
        NewProcess.Run(typeof(AssetTests), nameof(LoadAgainAfterUnload));
    }

    static void LoadAgainAfterUnload()
    {
        List<string> answers = new List<string>();
        AssetManager.LoadAsync(null, "Config/Track.xml", (r, args) => answers.Add("first"), AssetGroup.AutoFree);
        AssetManager.UnLoad("Config/Track.xml");
        AssetManager.LoadAsync(null, "Config/Track.xml", (r, args) => answers.Add("again"), AssetGroup.AutoFree);
        Engine.Run(30);

        Assert.Contains("again", answers);
        Assert.StartsWith("<", AssetCache.GetInstance().GetText("Config/Track.xml"));
        Assert.Empty(Engine.Exceptions);
    }

    // a batch whose last asset is unloaded before its turn still reports its end
    [Fact]
    public void ABatchWhoseLastAssetIsUnloadedStillEnds()
    {
        NewProcess.Run(typeof(AssetTests), nameof(BatchWithItsLastAssetUnloaded));
    }

    static void BatchWithItsLastAssetUnloaded()
    {
        List<float> progress = new List<float>();
        AssetManager.LoadBatchAsync(new List<string> { "Config/Track.xml", "GongGao/GongGao.xml" }, AssetGroup.AutoFree,
            (p, args) => progress.Add(p));
        AssetManager.UnLoad("GongGao/GongGao.xml");
        Engine.Run(30);

        Assert.Equal(1f, progress[progress.Count - 1]);
        Assert.Empty(Engine.Exceptions);
    }
}
