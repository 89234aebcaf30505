/*
 * Singleton that owns the single active SceneObject and forwards scene calls to it. Init loads
 * prefab, road and track data, which every scene reads, so it must run before EnterScene. The
 * forwarders return null or 0, or do nothing, when no scene is active.
 */
using System;
using Holoville.HOTween.Plugins;
using UnityEngine;

public class SceneManager : ManagerBase
{
    public static readonly SceneManager Instance = new SceneManager();

    private SceneObject m_ActiveScene;

    public override void Init()
    {
        // 1.场景初始化
        PrefabData.Instance.SetPrefabDict();
        RoadData.Instance.SetRoadDataDict();
        TrackData.Instance.SetTrackData();
    }

    #region 功能函数

    public static void EnterScene(int pSceneId)
    {
        // The previous scene is released before the new one starts loading its roads.
        if (Instance.m_ActiveScene != null)
        {
            Instance.m_ActiveScene.Release();
        }

        Instance.m_ActiveScene = new SceneObject(pSceneId);
    }

    public static void LevelScene()
    {
        //设置没有在刷NPC
        NPCBirthMgr.SetInNpcBirth(false);

        // Leaving a scene releases it first, then resets props, audio, coins, the stage and the
        // skybox.
        if (Instance.m_ActiveScene != null)
        {
            Instance.m_ActiveScene.Release();
        }

        PBManager.DestroyAllProps();

        AudioManager.Instance.StopAudio(Config.DriftAudio);
        AudioManager.Instance.StopAll();
        AudioManager.Instance.PlayAudio(Config.BgMusic);
        PackManager.Coin = 0;
        GKManager.StopCurGK();
        RenderSettings.skybox = null;

        // Unloading runs only if a scene was active, checked before the reference is cleared.
        if(Instance.m_ActiveScene != null)
            AssetManager.UnloadAllNotUserAsset();

        Instance.m_ActiveScene = null;
    }

    public static void CreateNextRoad()
    {
        if (Instance.m_ActiveScene == null)
        {
            return;
        }

        Instance.m_ActiveScene.CreateNextRoad(1);
    }

    public static PlugVector3Path GetPlugVector3Path()
    {
        if (Instance.m_ActiveScene == null)
        {
            return null;
        }

        return Instance.m_ActiveScene.GetPlugVector3Path();
    }

    public static int GetRoadAllLen()
    {
        if (Instance.m_ActiveScene == null)
        {
            return 0;
        }

        return Instance.m_ActiveScene.GetRoadAllLen();
    }

    public static Transform GetPoint(float pRoadLen)
    {
        if (Instance.m_ActiveScene == null)
        {
            return null;
        }

        return Instance.m_ActiveScene.GetPoint(pRoadLen);
    }

    public static void SetSkybox(int pSkyboxId)
    {
        if (Instance.m_ActiveScene == null)
        {
            return;
        }

        // Passes false, so the skybox loads without the first-enter sequence.
        Instance.m_ActiveScene.SetSkybox(pSkyboxId, false);
    }

    public static SceneObject GetCurSceneObj()
    {
        return Instance.m_ActiveScene;
    }
    #endregion

    public static void FinishLoadPlayer()
    {
        if (Instance.m_ActiveScene == null)
        {
            return;
        }

        Instance.m_ActiveScene.FinishLoadPlayer();
    }


    public static void FinishLoadCG()
    {
        if (Instance.m_ActiveScene == null)
        {
            return;
        }

        Instance.m_ActiveScene.FinishLoadCG();
    }
}
