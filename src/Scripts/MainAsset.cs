/*
 * Runs the two asynchronous load batches that come before game start: first the CSV config files,
 * then a main asset list built from the newly loaded tables. After the second batch,
 * Main.StartGame takes over.
 */
using System.Collections.Generic;


public class MainAsset
{
    public static void LoadMainAsset()
    {        
        AssetManager.LoadBatchAsync(CsvDispose.GetCsvFilePaths(),
            AssetGroup.AutoFree,
            FinishLoadConfigFile);
    }

    private static void FinishLoadConfigFile(float pProgress, object[] pArgs)
    {
        // Batch callbacks also fire with partial progress; only the final call at 1.0 continues.
        if (pProgress < 1.0f) return;

        // 加载csv的数据表
        CsvManager.Instance.LoadAllCsvFile();

        // 等待载入的ui加入队列
        UIseLoader.LoadBeforeUILoads();

        EventManager.TriggerEvent(EventKey.LoadAsset, false, LoadAssetType.Csv);

        // The second batch is built only now because GetMainAssetList reads the Level and Story
        // tables loaded just above.
        AssetManager.LoadBatchAsync(GetMainAssetList(),
            AssetGroup.AutoFree,
            FInishLoadMainAsset);
    }

    private static void FInishLoadMainAsset(float pProgress, object[] pArgs)
    {
        if (pProgress < 1.0f) return;

        Main.StartGame();
    }

    /// <summary>
    /// Lists five fixed files, then one Task/&lt;ID&gt;.xml per Level row (ID 12 gives
    /// Task/12.xml), then the StoryPath of each Story row.
    /// </summary>
    static List<string> GetMainAssetList()
    {
        List<string> result = new List<string>();

        result.Add("Scene/SceneData/RoadData.data");
        result.Add("Scene/SceneData/PrefabData.data");
        result.Add("Config/Track.xml");
        result.Add("Achievement/Achievement.xml");
        result.Add("GongGao/GongGao.xml");

        string assetPath;
        Dictionary<int, Level> level = CsvTable<Level>.GetTable();
        foreach (Level value in level.Values)
        {
            assetPath = "Task/" + value.ID.ToString() + ".xml";
            result.Add(assetPath);
        }
        Dictionary<int, Story> story = CsvTable<Story>.GetTable();
        foreach (Story value in story.Values)
        {
            result.Add(value.StoryPath);
        }
        
        return result;                   
    }
}
