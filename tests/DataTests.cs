using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// The data layer (JOBS.md 1.2 steps 2-5, 1.5): the CSV tables, task, track, road and story files as a boot
/// loads and parses them, and the rules by which CsvManager and CsvDispose read a cell.
/// </summary>
public class DataTests
{
    static void Has<T>(int pId, string pNamedBy) where T : CsvRow
    {
        Assert.True(CsvTable<T>.GetRow(pId) != null, pNamedBy + " names " + typeof(T).Name + " " + pId + ", which is not there");
    }

    [Fact]
    public void BootLoadsEveryTableAndTheRowsTheyNameExist()
    {
        NewProcess.Run(typeof(DataTests), nameof(LoadedDataHoldsTogether));
    }

    static void LoadedDataHoldsTogether()
    {
        Boot.Start();
        Assert.Empty(Engine.Exceptions);
        foreach (Type rowType in CsvManager.CsvTypes)
        {
            Assert.True(CsvManager.Instance.GetTable(rowType).Count > 0, rowType.Name + " has no rows");
        }

        // each level: its task parsed (all 11 GK types among them), its track's roads, the rows its task names
        HashSet<GKType> gkTypes = new HashSet<GKType>();
        foreach (Level level in CsvTable<Level>.GetTable().Values)
        {
            string name = "Level " + level.ID;
            GKObject gk = GKManager.GetGKObject(level.ID);
            Assert.True(gk != null, name + " has no task");
            gkTypes.Add(gk.gkType);
            Has<Audio>(level.Music, name);
            Has<Img>(level.ThumbnailID, name);
            Track track = TrackData.Instance.GetTrack(level.TrackID);
            Has<Model>(track.skyboxId, name + "'s track");
            foreach (UseRoad road in track.useRoadList)
            {
                Has<Road>(road.roadId, name + "'s track");
                Assert.NotNull(RoadData.Instance.GetRoadItem(CsvTable<Road>.GetRow(road.roadId).RoadName));
            }
            foreach (int storyId in gk.storyIds)
            {
                Assert.NotNull(StoryManager.GetStoryObject(storyId));
            }
            foreach (CGObjectData cg in gk.cgData.cgObjectList)
            {
                Has<Model>(cg.modelId, name + "'s CG");
            }
            foreach (ActorNpc npc in gk.actorNpcList)
            {
                Has<Npc>(npc.npcId, name + "'s rivals");
            }
            foreach (NpcBD npc in gk.npcBirth.npcBDList ?? new List<NpcBD>())
            {
                Has<Npc>(npc.NpcTemplateId, name + "'s traffic");
            }
            foreach (List<int> props in gk.GetRewardData().Values)
            {
                props.ForEach(id => Has<Prop>(id, name + "'s reward"));
            }
        }
        Assert.Equal(11, gkTypes.Count);

        // every story file loaded and parsed (a fresh save has closed none)
        foreach (int storyId in CsvTable<Story>.GetTable().Keys)
        {
            Assert.NotNull(StoryManager.GetStoryObject(storyId));
        }

        // the models, pictures and bills that cars, girls, traffic, items and store items name
        foreach (Car car in CsvTable<Car>.GetTable().Values)
        {
            Has<Model>(car.ModelID, "Car " + car.ID);
            Has<Model>(car.TransformID, "Car " + car.ID);
            if (car.InStoreID > 0) Has<StoreItem>(car.InStoreID, "Car " + car.ID);
        }
        foreach (Girl girl in CsvTable<Girl>.GetTable().Values)
        {
            Has<Model>(girl.ModelID, "Girl " + girl.ID);
            Has<Img>(girl.GirlHead, "Girl " + girl.ID);
            if (girl.InStoreID > 0) Has<StoreItem>(girl.InStoreID, "Girl " + girl.ID);
        }
        foreach (Npc npc in CsvTable<Npc>.GetTable().Values)
        {
            Has<Model>(npc.ModelID, "Npc " + npc.ID);
        }
        foreach (Prop prop in CsvTable<Prop>.GetTable().Values)
        {
            Has<Img>(prop.ImgID, "Prop " + prop.ID);
            if (prop.ModelId > 0) Has<Model>(prop.ModelId, "Prop " + prop.ID);
        }
        foreach (StoreItem item in CsvTable<StoreItem>.GetTable().Values)
        {
            Has<Img>(item.ImgID, "StoreItem " + item.ID);
            Has<Prop>(item.ContentID, "StoreItem " + item.ID);
            if (item.BillID > 0) Has<BillingCode>(item.BillID, "StoreItem " + item.ID);
        }

        // MainConfig read into Config
        Has<Audio>(Config.BgMusic, "MainConfig BgMusic");
        Assert.StartsWith("http://", Config.GongGaoUrl);
    }

    [Fact]
    public void CsvCellsReadAsListsPairsAndDefaults()
    {
        NewProcess.Run(typeof(DataTests), nameof(ReadCells));
    }

    static void ReadCells()
    {
        string dir = Path.Combine(Path.GetTempPath(), "data-tests-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(Path.Combine(dir, "StreamingAssets", "Csv"));
        File.WriteAllText(Path.Combine(dir, "StreamingAssets", "Csv", "Level.csv"),
            "\uFEFFID|Chapter|LevelName|UnlockCars|UnlockGirls|Note\r\n" +
            "1001|x| First |1; 2;;3||a column the row class has not\r\n" +
            "1001|2|Again|||\r\n");
        File.WriteAllText(Path.Combine(dir, "StreamingAssets", "Csv", "Prop.csv"), "ID|Value\n1004|6:40; 7:30;1005\n");
        Environment.SetEnvironmentVariable("GAME_DATA_PATH", dir);
        try
        {
            bool loaded = false;
            AssetManager.LoadBatchAsync(CsvDispose.GetCsvFilePaths(), AssetGroup.AutoFree, (p, args) => loaded = p >= 1);
            Assert.True(Boot.RunUntil(() => loaded));
            CsvManager.Instance.LoadAllCsvFile();

            // a list cell: trimmed items, empty ones dropped, an empty cell an empty list; a bad number reads
            // as 0; a repeated ID keeps the first row
            Level level = CsvTable<Level>.GetRow(1001);
            Assert.Equal(new[] { 1, 2, 3 }, level.UnlockCars);
            Assert.Empty(level.UnlockGirls);
            Assert.Equal(0, level.Chapter);
            Assert.Equal("First", level.LevelName);
            Assert.Single(CsvTable<Level>.GetTable());

            // a pair cell, read where it is used: a pair without its value is left out
            Dictionary<int, int> box = CsvDispose.StrToDictIntInt(CsvTable<Prop>.GetRow(1004).Value);
            Assert.Equal(new Dictionary<int, int> { { 6, 40 }, { 7, 30 } }, box);

            // a table whose file is missing is empty
            Assert.Empty(CsvTable<Car>.GetTable());
            Assert.Null(CsvTable<Car>.GetRow(1));
        }
        finally
        {
            Environment.SetEnvironmentVariable("GAME_DATA_PATH", null);
            Directory.Delete(dir, true);
        }
    }
}
