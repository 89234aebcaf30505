/*
 * Takes one scene from track data to a playable state. The constructor expands the track's road
 * list, lays out all anchor points and batch-loads every element asset, and once that completes an
 * initial set of roads is queued in LoadRoad. When LoadRoad first drains, the track skybox loads
 * with the first-enter flag, which enters the stage, releases held road-length notices and loads
 * CG objects. Road lengths queued by CreateNextRoad are handed out one per LoadRoad event, and
 * notices are suppressed until that first skybox load.
 */
using System;
using System.Collections.Generic;
using Holoville.HOTween.Plugins;
using UnityEngine;

public class SceneObject
{
    public int sceneId;

    private Track m_Track;
    private LoadRoad m_LoadRoad;
    private RoadPointData m_RoadPointData;
    private List<UseRoad> m_UseRoadList;

    private List<float> m_RoadLenList;

    private string m_SkyboxPath;

    private bool m_FirstLoad = true;

    public SceneObject(int pSceneId)
    {
        sceneId = pSceneId;

        m_RoadLenList = new List<float>();
        int trackID = CsvTable<Level>.GetRow(sceneId).TrackID;
        m_Track = TrackData.Instance.GetTrack(trackID);

        // Must be set before LoadRoad is constructed, since element creation reads it.
        LoadRoad.loadGKType = GetGKType();
        m_LoadRoad = new LoadRoad(OnFinishFirtLoad);

        m_RoadPointData = new RoadPointData();
        SetAllUseRoad();
    }

    private void SetAllUseRoad()
    {
        m_UseRoadList = new List<UseRoad>();

        List<UseRoad> useRoadList = ToolMath.CopyList(m_Track.useRoadList);

        List<string> pAssetPathList = new List<string>();
        List<int> pRoadIdList = new List<int>();
        foreach (UseRoad pUseRoad in useRoadList)
        {
            // Each entry is repeated roadCount times, e.g. roadId 5 with count 3 adds three
            // clones, while its asset paths are gathered only once per road id.
            for (int i = 0; i < pUseRoad.roadCount; i++)
            {
                m_UseRoadList.Add(pUseRoad.Clone());

                #region 获取所有Load路径
                if (pRoadIdList.Contains(pUseRoad.roadId)) { continue; }
                pRoadIdList.Add(pUseRoad.roadId);

                string roadName = CsvTable<Road>.GetRow(pUseRoad.roadId).RoadName;
                RoadItem pRoadItem = RoadData.Instance.GetRoadItem(roadName);
                SceneDispose.GetAllAssetPaths(pRoadItem.ser, ref pAssetPathList);
                #endregion
            }
        }

        // Anchors for the whole expanded list are created before any road is built.
        m_RoadPointData.CreateRoadPoint(m_UseRoadList);
        AssetManager.LoadBatchAsync(pAssetPathList, AssetGroup.SceneElement, FinishLoadAllPath);
    }

    private void FinishLoadAllPath(float pProgress, params object[] pArgs)
    {
        if (pProgress < 1) { return; }

        // Level mode starts with three roads, other modes with Config.RoadNum, and these initial
        // roads keep the older ones.
        int count = GetGKType() == GKType.Level ? 3 : Config.RoadNum;

        CreateNextRoad(count, false);
    }

    public void CreateNextRoad(int pCreateCount = 1, bool pDeleteOldRoad = true)
    {
        for (int i = 0; i < pCreateCount; i++)
        {
            if (m_UseRoadList.Count <= 0) { Debug.LogError("UseRoadList count is 0"); return; }

            // Roads and anchors are dequeued in lockstep, so road i is built at anchor i.
            UseRoad pUseRoad = m_UseRoadList[0];
            m_UseRoadList.RemoveAt(0);
            Transform roadPoint = m_RoadPointData.GetNextPoint();
            string roadName = CsvTable<Road>.GetRow(pUseRoad.roadId).RoadName;
            RoadItem roadItem = RoadData.Instance.GetRoadItem(roadName);
            m_LoadRoad.AddLoadRoad(roadItem, roadPoint, pDeleteOldRoad, pUseRoad.skyboxId);

            m_RoadLenList.Add(roadItem.rLen);
        }

        // One notice per call whatever pCreateCount is; it is dropped while m_FirstLoad is true,
        // but the lengths stay queued.
        NoticeLoadOneLoad(pDeleteOldRoad);
    }

    private void OnFinishFirtLoad()
    {
        SetSkybox(m_Track.skyboxId, true);
    }

    public void SetSkybox(int pSkyboxId, bool pFirtsEnter)
    {
        Model checkSkyBoxModel = CsvTable<Model>.GetRow(pSkyboxId);
        if (checkSkyBoxModel == null)
            ToolLog.LogError(LogUser.All, "SkeyBox:Model is null of ", pSkyboxId);

        string skyboxPath = String.Empty;
        if (checkSkyBoxModel != null)
            skyboxPath = checkSkyBoxModel.AssetPath;

        // The old skybox asset is unloaded only when the path changes.
        if (!string.IsNullOrEmpty(m_SkyboxPath) && !m_SkyboxPath.Equals(skyboxPath))
        {
            AssetManager.UnLoad(m_SkyboxPath);
        }
        m_SkyboxPath = skyboxPath;

		// pFirtsEnter travels as the callback argument that FinishLoadSkybox reads back.
		AssetManager.LoadAsync(this, m_SkyboxPath, FinishLoadSkybox, AssetGroup.SceneElement, pFirtsEnter);
    }

    private void FinishLoadSkybox(AssetResout pAssetResout, params object[] pArgs)
    {
        Material checkMat = pAssetResout.GetObject<Material>();
        RenderSettings.skybox = checkMat;

        // Later skybox changes stop here, after the material is set.
        if (!(bool)pArgs[0])
        {
            return;
        }

        GKObject gkObject = GKManager.GetGKObject(sceneId);

        GKManager.EnterGK(sceneId);
       
        m_FirstLoad = false;

        // These three notices deliver the first three queued road lengths that were held back
        // during the first load.
        NoticeLoadOneLoad(false);
        NoticeLoadOneLoad(false);
        NoticeLoadOneLoad(false);

        m_LoadRoad.LoadCanNotice = true;

        Save.GetGKData().firstEnter = false;

        CGManager.LoadCGObjs(gkObject.cgData.cgObjectList);
    }

    public void FinishLoadCG()
    {
        OverTakeCar.ResetOverTake();
        PlayBgMusic();
        SetGirlInfo();
        PlayerManager.ResetPlayer();
    }

    public void FinishLoadPlayer()
    {
        CamerFollow.ResetCamera();

        GKObject GKObject = GKManager.GetGKObject(sceneId);

        //如果是闯关，选择隐藏玩家
        if (GKObject.gkType == GKType.Level)
        {
            PlayerManager.GetPlayer().HidePlayer();
        }

        GKObject.ActiveStory();

        EventManager.TriggerEvent(EventKey.EnterScene, true, this.sceneId);
    }

    /// <summary>
    /// Each notice pops one queued road length, or sends 0 when none is left.
    /// </summary>
    private void NoticeLoadOneLoad(bool pDeleteOld)
    {
        if (m_FirstLoad) { return; }

        float pRoadLen = 0;
        if (m_RoadLenList.Count > 0)
        {
            pRoadLen = m_RoadLenList[0];
            m_RoadLenList.RemoveAt(0);
        }

        EventManager.TriggerEvent(EventKey.LoadRoad, false, pRoadLen, pDeleteOld);
    }

    public PlugVector3Path GetPlugVector3Path()
    {
        return m_RoadPointData.GetPlugVector3Path();
    }

    public int GetRoadAllLen()
    {
        return m_RoadPointData.GetRoadAllLen();
    }

    public Transform GetPoint(float pRoadLen)
    {
        return m_RoadPointData.GetPoint(pRoadLen);
    }

    public void Release()
    {
		CamerFollow.SetEnable(true);
        m_LoadRoad.Release();
        m_RoadPointData.Release();
        NPCManager.ClearAllNpc();
        PlayerManager.ClearPlayer();
        AssetManager.UnloadGroup(AssetGroup.SceneElement);
        CGManager.ClearCG();
    }

    public void PlayBgMusic()
    {
        AudioManager.Instance.StopAll();
        int currentMusic = CsvTable<Level>.GetRow(sceneId).Music;
        AudioManager.Instance.PlayAudio(currentMusic);
        AudioManager.Instance.CurSenceId = this.sceneId;
    }

    public void SetGirlInfo()
    {
        GirlDispose.Instance.Init();
    }

    private GKType GetGKType()
    {
        return GKManager.GetGKObject(sceneId).gkType;
    }

	#region [Load/Create Scene]
	public void CreateOneElement(SceneElement pElement, Transform pParent)
	{
		m_LoadRoad.CreateOneElement(pElement, pParent);
	}

	public void FinishOneLoadAsset()
	{
		m_LoadRoad.FinishOneLoadAsset();
	}
	#endregion
}

public class UseRoad
{
    public int roadId;
    public int roadCount;
    public int skyboxId;

    /// <summary>
    /// Copies the three fields into a new instance.
    /// </summary>
    public UseRoad Clone()
    {
        UseRoad pUseRoad = new UseRoad();
        pUseRoad.roadId = this.roadId;
        pUseRoad.roadCount = this.roadCount;
        pUseRoad.skyboxId = this.skyboxId;

        return pUseRoad;
    }
}
