/*
 * Lazily created singleton cache that maps asset path strings to CacheObject entries, each holding
 * either a Unity object or a text string plus an integer group number. Callers store entries with
 * AddAssetObject or AddAssetText and read them back through typed getters, which share
 * GetContainObject to look up the entry, log an error and return null when it is absent. Group
 * numbers let whole sets of entries be dropped at once with UnLoadGroup. A separate material
 * dictionary, filled only by ResetShader, reuses materials per parent and material name and is not
 * emptied by any unload method. Obtain the cache through GetInstance, because only Init creates
 * the dictionaries.
 */
using System.Collections.Generic;

using UnityEngine;
 
public class AssetCache
{
    //===========================单例=====================================
    private static AssetCache mInstance = null;

    //================================================================================
    // hash对象缓存池
    private Dictionary<string, CacheObject> mCacheObjectDict;

    // 材质缓存
    private Dictionary<string, Material> mMaterialDict;


    /// <summary>
    /// The constructor leaves both dictionaries null, so an instance made here without Init throws
    /// on its first lookup.
    /// </summary>
    public AssetCache()
    {

    }

    /***
     * 获取AssetCache 实例
     */
    public static AssetCache GetInstance()
    {
        if ( mInstance == null )
        {
            mInstance = new AssetCache();
            // Init runs only on first creation, so later calls reuse the same dictionaries.
            mInstance.Init();
        }

        return mInstance;
    }

    /***
     * 初始化
     */
    private void Init()
    {
        mCacheObjectDict = new Dictionary<string, CacheObject>();
        mMaterialDict = new Dictionary<string, Material>();
    }

    /***
     * 添加 资源对象
     * 
     * pAssetPath - 资源设备名称
     * pObject - 资源对象
     */
    public void AddAssetObject( string pAssetPath, Object pObject, int pAssetGroup )
    {
        // A duplicate path is only logged, and the assignment below still replaces the old entry.
        if( mCacheObjectDict.ContainsKey( pAssetPath ) )
        {
            Debug.LogError( "assetPath has exit, path = " + pAssetPath );
        }
        CacheObject _cache = new CacheObject( pObject, pAssetGroup );
        mCacheObjectDict[ pAssetPath ] = _cache;
    }

    /***
     * 添加 资源文本文件
     * 
     * pAssetPath - 资源设备名称
     * pText - 资源文本内容
     */
    public void AddAssetText( string pAssetPath, string pText, int pAssetGroup )
    {
        if( mCacheObjectDict.ContainsKey( pAssetPath ) )
        {
            Debug.LogError( "assetPath has exit, path = " + pAssetPath );
        }

        // Text entries hold no asset object, so GetContainObject reports them as null and only
        // GetText can read them.
        CacheObject _cache = new CacheObject( pText, pAssetGroup );
        mCacheObjectDict[ pAssetPath ] = _cache;
    }

    /***
     * 获取资源
     * 
     * pAssetPath - 资源对象名称
     */
    public GameObject CreateGameObject( string pAssetPath )
    {
        Object _obj = GetContainObject( pAssetPath );

        if( _obj == null )
        {
            return null;
        }

        // Returns a new clone each call, and the as cast gives null if the cached object is not a
        // GameObject.
        return Object.Instantiate( _obj ) as GameObject;
    }

    /***
     * 复位Shader 随复制的对象
     * 
     * pGObject - 对象
     * pParentName - 父名称
     */
    private void ResetShader( GameObject pGObject, string pParentName )
    {
        if( pGObject == null )
        {
            return;
        }

        // Materials are keyed by pParentName plus "_" plus the material name, so a parent "Hero"
        // with material "Skin" uses the key "Hero_Skin" and shares one material across every
        // renderer with that name.
        if( pGObject.transform.renderer != null )
        {
            Material _material = null;
            Material _newMaterial = null;
            Material[] _materials = pGObject.renderer.materials;

            for( int i = 0; i < _materials.Length; i++ )
            {
                _material = _materials[ i ];

                // 构建名称
                string _name = pParentName + "_" + _material.name;

                // 获取材质
                if( !mMaterialDict.TryGetValue( _name, out _newMaterial ) )
                {
                    // 保存材质
                    _newMaterial = _material;
                    // The shader is looked up again by its own name and assigned back, and the
                    // first material seen for a key is stored.
                    _newMaterial.shader = Shader.Find( _newMaterial.shader.name );
                    mMaterialDict.Add( _name, _newMaterial );
                }
                _materials[ i ] = _newMaterial;
            }

            // The array now holds the cached materials and is written back as shared materials, so
            // renderers with the same keys use the same instances.
            pGObject.renderer.sharedMaterials = _materials;
        }

        // Recurses through every child so the whole hierarchy is processed with the same parent
        // name.
        for( int i = 0, count =  pGObject.transform.childCount; i < count; i++ )
        {
            ResetShader( pGObject.transform.GetChild( i ).gameObject, pParentName );
        }
    }

    /***
     * 获取资源文本
     * 
     * pAssetPath - 文本资源路径
     */
    public string GetText( string pAssetPath )
    {
        CacheObject _cache = null;
        if( !mCacheObjectDict.TryGetValue( pAssetPath, out _cache ) )
        {
            // A missing path gives an empty string, not null and not a logged error.
            return string.Empty;
        }

        return _cache.text;
    }

    /***
     * 获取纹理
     * 
     * pAssetPath - 纹理路径
     */
    public Texture GetTexture( string pAssetPath )
    {
        Object _obj = GetContainObject( pAssetPath );
        if( _obj == null )
        {
            return null;
        }

        // Yields null when the cached object is not a Texture, and AudioClip below works the same
        // way.
        return _obj as Texture;
    }

    /***
     * 获取AudioClip
     * 
     * pAssetPath - AudioClip
     */
    public AudioClip GetAudioClip( string pAssetPath )
    {
        Object _obj = GetContainObject( pAssetPath );
        if( _obj == null )
        {
            return null;
        }

        return _obj as AudioClip;
    }

    /***
     * 获取指定类型
     */
    public T GetObject<T>(string pAssetPath) where T : Object
    {
        T _obj = default(T);
        Object _object = GetContainObject(pAssetPath);
        if (_object == null)
        {
            return _obj;
        }

        try
        {
            // The as cast returns null instead of throwing when the object is not a T.
            _obj = _object as T;
        }
        catch (System.Exception e)
        {
            Debug.LogException(e);
        }

        return _obj;
    }

    /***
     * 包含资源
     * 
     * pPath - 相对路径
     */
    public bool InAssetCache( string pAssetPath )
    {
        return mCacheObjectDict.ContainsKey( pAssetPath );
    }

    /***
     * 改变资源组
     * 
     * pAssetPath - 资源路径
     * pAssetGroup - 资源组
     */
    public void ChangeAssetGroup( string pAssetPath, int pAssetGroup )
    {
        if( !mCacheObjectDict.ContainsKey( pAssetPath ) )
        {
            return;
        }

        // Paths that are not cached are ignored silently.
        mCacheObjectDict[ pAssetPath ].assetGroup = pAssetGroup;
    }

    /***
     * 获取资源组
     */
    public int GetAssetGroup( string pAssetPath )
    {
        if( !mCacheObjectDict.ContainsKey( pAssetPath ) )
        {
            // -1 marks a path that is not cached.
            return -1;
        }

        return mCacheObjectDict[ pAssetPath ].assetGroup;
    }

    /***
     * 释放资源
     * 
     * pAssetPath - 资源路径
     */
    public void UnLoad( string pAssetPath )
    {
        if( mCacheObjectDict.ContainsKey( pAssetPath ) )
        {
            mCacheObjectDict.Remove( pAssetPath );
        }
    }

    /***
     * 卸载 资源组
     * 
     * pAssetGroup - 资源组
     */
    public void UnLoadGroup( int pAssetGroup )
    {
        // Keys are gathered first because removing entries while enumerating the dictionary would
        // throw.
        List<string> _temp = new List<string>();
        foreach( KeyValuePair<string, CacheObject> item in mCacheObjectDict )
        {
            if( item.Value.assetGroup == pAssetGroup )
            {
                _temp.Add( item.Key );
            }
        }

        foreach( string item in _temp )
        {
            mCacheObjectDict.Remove( item );
        }
    }

    /***
     * 卸载全部资源
     */
    public void UnLoadAssetAll()
    {
        // Only asset entries are cleared, and the material dictionary keeps its contents.
        mCacheObjectDict.Clear();
    }

    public void PringMsg()
    {
        // GUILayout calls only work during an OnGUI pass.
        GUILayout.Label( "Asset Cache count = " + mCacheObjectDict.Count.ToString() );
    }

    /// <summary>
    /// 得到指定的 EXIT 缓存资源
    /// </summary>
    private Object GetContainObject( string pAssetPath )
    {
		CacheObject _cache = null;

        // A missing key and a key whose entry has no object are logged with different messages,
        // and both cases return null.
        if (!mCacheObjectDict.TryGetValue(pAssetPath, out _cache))
        {
			Debug.LogError( "AssetCache is not contain:" + pAssetPath );

            return null;
        }
        else if (_cache == null || _cache.assetObject == null)
        {
			Debug.LogError( "AssetObject is null(AssetPath = " + pAssetPath + ")" );

            return null;
        }
        else
        {
			return _cache.assetObject;
        }
    }
}
