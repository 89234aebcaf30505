using UnityEngine;

//CG对象数据(挂在CG对象根节点上,碰撞时据此找回CG对象)
public class CgData : MonoBehaviour
{
    public string cgObjId;
    public CgType cgType;
}
