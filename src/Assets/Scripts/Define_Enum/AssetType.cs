/// <summary>
/// Asset kinds numbered from zero; PREFAB aliases UNITY3D, so both are 0.
/// </summary>
public enum AssetType
{
    UNITY3D,
    TEXTURE,
    AUDIO,
    TEXT,
    MAT,
    FullPath,
    PREFAB = UNITY3D,
};
