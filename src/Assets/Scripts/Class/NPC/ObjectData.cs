using UnityEngine;

/// <summary>
/// 碰撞体所属对象的数据
/// </summary>
public class ObjectData : MonoBehaviour
{
    //对象ID(NPC的ID，道路上为天空盒ID)
    public int objectId;

    public ObjectType objectType;

    //NPC: 0 正常，1 已撞毁
    public int param;
}
