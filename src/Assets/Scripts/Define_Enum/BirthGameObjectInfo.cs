/*
 * Struct bundling settings for spawning a prop: id, counts, start position, rotation, scale, asset
 * path, parent and handling data; BuffFx separately lists two effect kinds.
 */
using UnityEngine;

public struct BirthGameObjectInfo
{
    public int PropId;
    public int PropCount;
    public int MaxCount;
    public int StartPos;
    public Vector3 PropRotation;
    public float PropScale;
    public bool IsOffset;
    public bool IsRotate;
    public string PropAssetPath;
    public string PropName;
    //道具的Y轴位置
    public float PropPosY;
    //道具处理方式
    public int HandleType;
    public string PropValue;
    public Transform Parent;
    public float roadOffset;
    public bool fix;
    public ActCreateProp actCreateProp;
}

public enum BuffFx
{
    Normal=1,
    Special=2,
}
