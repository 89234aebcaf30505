/*
 * Manual test scene for the asset system. OnGUI draws buttons that load models, textures and
 * audio, synchronously, singly or in batches, and buttons that destroy spawned objects or unload
 * assets. Every requested path is recorded once in mAssetPathList so one button can unload them
 * all. Loaded models spawn at random positions, and textures and clips are applied to a cube
 * created in Start.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AssetTest : MonoBehaviour
{
	private List<string> mAssetPathList;
    List<GameObject> mGameObjectList;
    GameObject mCubeObject;

    void Start()
    {
        mAssetPathList = new List<string>();
        mGameObjectList = new List<GameObject>();
        // The primitive cube has a renderer to show loaded textures, and the added AudioSource
        // plays loaded clips.
        mCubeObject = GameObject.CreatePrimitive(PrimitiveType.Cube);
        mCubeObject.transform.position = new Vector3(-1.5f, 1.0f, -5.7f);
        mCubeObject.transform.Rotate(65.0f, 1.0f, 0);
        mCubeObject.AddComponent<AudioSource>();
    }
    void Update()
    {

    }
	private void AddToPathList(string pAssetPath)
	{
		// Duplicates are skipped so each path is unloaded only once.
		if (mAssetPathList.Contains(pAssetPath))
		{
			return;
		}
		mAssetPathList.Add(pAssetPath);
	}
    private void DeletAllGameObject()
    {
		foreach (GameObject tObject in mGameObjectList)
		{
			GameObject.DestroyObject(tObject);
		}
        // Clearing the texture and clip drops the scene's references to them before an unload.
        mCubeObject.renderer.material.mainTexture=null;
		mCubeObject.GetComponent<AudioSource> ().clip = null;
    }
	private void UnloadAllAssetPath()
	{
		foreach (string tPath in mAssetPathList)
		{
			AssetManager.UnLoad(tPath);
		}
	}
	private void LoadModelAsync(string pAssetPath)
	{
		AddToPathList(pAssetPath);
		// The trailing arguments come back in pArgs, which FinishLoadModel ignores.
		AssetManager.LoadAsync(this,pAssetPath,FinishLoadModel,AssetGroup.AutoFree,1001,"myName");
	}
	private void LoadBatchAsync()
	{
		List<string> tPathList = new List<string> ();
		tPathList.Add("Mesh_BOSS_cathrrina.unity3d");
		tPathList.Add("Mesh_BOSS_francesco.unity3d");
		tPathList.Add("Mesh_BOSS_giuliano.unity3d");
		tPathList.Add("Mesh_BOSS_lucrezia.unity3d");
		tPathList.Add("Mesh_palazzo guard.unity3d");
		foreach (string tPath in tPathList)
		{
			AddToPathList(tPath);
		}
		// The path list is passed as the extra argument so the progress callback knows which paths
		// to spawn.
		AssetManager.LoadBatchAsync (tPathList , AssetGroup.AutoFree , LoadAssetBatchProgress , tPathList);
	}
	private void LoadBatchAsyncShiWu()
	{
		// PrepareBatchAsync must come first. Without it, AddBatchAsync logs an error and
		// StartBatchAsync only reports completion.
		AssetManager.PrepareBatchAsync ();
		List<string> tPathList = new List<string> ();
		tPathList.Add("Mesh_BOSS_cathrrina.unity3d");
		tPathList.Add("Mesh_BOSS_francesco.unity3d");
		tPathList.Add("Mesh_BOSS_giuliano.unity3d");
		tPathList.Add("Mesh_BOSS_lucrezia.unity3d");
		tPathList.Add("Mesh_palazzo guard.unity3d");
		foreach (string tPath in tPathList)
		{
			AddToPathList(tPath);
			AssetManager.AddBatchAsync(tPath , AssetGroup.AutoFree);
		}
		AssetManager.StartBatchAsync (LoadAssetBatchProgress , tPathList);
	}
	private void LoadModelRightNow(string pAssetPath)
	{
		AddToPathList(pAssetPath);
		AssetResout tAssetResout = AssetManager.LoadRightNow(pAssetPath , AssetGroup.AutoFree);
		// The synchronous load reuses the async callback with no arguments.
		FinishLoadModel (tAssetResout );
	}
	private void FinishLoadModel(AssetResout pAssetResout ,params object[] pArgs)
	{
		GameObject tObject = pAssetResout.CreateGameObject();
		if (tObject != null)
		{
			// With ints Random.Range excludes the maximum, so x falls in -50..49 and y in -60..29.
			int x = UnityEngine.Random.Range(-50, 50);
			int y = UnityEngine.Random.Range(-60, 30);
			int z = 100;
			tObject.transform.position = new Vector3(x,y,z);
			mGameObjectList.Add(tObject);
		}
	}
	private void LoadAssetBatchProgress(float pProgress, object[] pArgs)
	{
		// Partial progress values are ignored, and spawning happens only at 1.
		if (pProgress < 1f)
		{
			return;
		}
		// pArgs[0] is the path list passed when the batch was started.
		List<string> tList = (List<string>)pArgs [0];
		foreach (String tPath in tList)
		{
			// GetFinishLoadAsset falls back to the suffix-free path, so models cached either way
			// are found.
			FinishLoadModel(AssetManager.GetFinishLoadAsset(tPath));
		}
	}
	private void LoadTextureAsync(string pAssetPath)
	{
		AddToPathList (pAssetPath);
		AssetManager.LoadAsync(this,pAssetPath , LoadTextureCallBack , AssetGroup.AutoFree );
	}
	private void LoadBatchTextureAsync()
	{
		List<string> tPathList = new List<string> ();
		tPathList.Add("Attack0 00.unity3d");
		tPathList.Add("Attack0 01.unity3d");
		tPathList.Add("Attack0 02.unity3d");
		tPathList.Add("Attack0 03.unity3d");
		tPathList.Add("Attack0 04.unity3d");
		tPathList.Add("Attack0 05.unity3d");
		foreach (string tPath in tPathList)
		{
			AddToPathList(tPath);
		}
		AssetManager.LoadBatchAsync (tPathList , AssetGroup.AutoFree  , LoadBatchTextureProgress , tPathList);
	}
	private void LoadTextureCallBack(AssetResout pAssetResout ,params object[] pArgs)
	{
		if (pAssetResout == null)
		{
			Debug.LogError("asset resout is null");
			return;
		}
		if ((mCubeObject.renderer != null) && (mCubeObject.renderer.material != null))
		{
			mCubeObject.renderer.material.mainTexture  = pAssetResout.GetTexture();
		}
	}
	private void LoadBatchTextureProgress(float pProgress, object[] pArgs)
	{
		if (pProgress < 1f)
		{
			return;
		}
		List<string> tList = (List<string>)pArgs[0];
		// Only the first texture of the batch is applied to the cube.
		AssetResout tAssetResout = AssetManager.GetFinishLoadAsset(tList[0]);
		LoadTextureCallBack(tAssetResout , null);
	}
	private void LoadAudioAsync(string pAssetPath)
	{
		AddToPathList(pAssetPath);
		AssetManager.LoadAsync (this,pAssetPath , FinishLoadAudio , AssetGroup.AutoFree );
	}
	private void FinishLoadAudio(AssetResout pAssetResout ,params object[] pArgs)
	{
		AudioSource tAudioSource = mCubeObject.GetComponent<AudioSource>();
		tAudioSource.clip = pAssetResout.GetAudioClip();
		tAudioSource.Play();
		
	}
	void OnGUI()
	{
		if (GUILayout.Button("同步加载一个模型"))
		{
			string tPath = "Mesh_BOSS_cathrrina.unity3d";
			LoadModelRightNow(tPath);
		}
		if (GUILayout.Button("异步加载一个模型"))
		{
            string tPath = "Mesh_BOSS_cathrrina.unity3d";
			LoadModelAsync(tPath);
		}
		if (GUILayout.Button("异步加载一批资源"))
		{
			LoadBatchAsync();
		}
		if (GUILayout.Button("异步加载一批资源-事务加载方式"))
		{
			LoadBatchAsyncShiWu();
		}
		if (GUILayout.Button("加载一张图片"))
		{
			string tPath = "Attack0 00.unity3d";
			LoadTextureAsync(tPath);
		}
		if (GUILayout.Button("加载一批图片"))
		{
			LoadBatchTextureAsync();
		}
		if (GUILayout.Button("加载一个音频"))
		{
			// Picks bg1 to bg5, because the int upper bound 6 is excluded.
			string tPath = "bg" + UnityEngine.Random.Range(1,6).ToString() + ".unity3d";
			LoadAudioAsync(tPath);
		}
        if (GUILayout.Button("删除加载的模型"))
        {
            DeletAllGameObject();
        }
        if (GUILayout.Button("删除指定路径资源"))
        {
            UnloadAllAssetPath();
        }
        if (GUILayout.Button("删除没引用的资源"))
        {
            AssetManager.UnloadAllNotUserAsset();
        }
		// The status lines for waiting downloads and the cache are drawn on every GUI pass.
		AssetManager.PringMsg ();
		AssetCache.GetInstance ().PringMsg ();
	}
}
