/*
 * Moves one CG object along a named path. EntryAction looks up the object by cgObjId, gives it
 * this action so it can read MovePathTransform and speed, and starts the move. Stopping is left to
 * DoFinish, called when the next action starts, or to OverGK on a win.
 */
using System.Xml;

public class ActCgMove : ActionBase
{
    private string movePath;

    public ActCgMove(int pStoryId, int pIndex, XmlNode pNode)
    {
        this.Init(pStoryId, pIndex, pNode);
        this.cgObjId = XMLManager.GetStr(pNode, "cgObjId", string.Empty);
        this.movePath = XMLManager.GetStr(pNode, "movePath", string.Empty);
        this.speed = XMLManager.GetFloat(pNode, "speed", 1f);
    }

    /// <summary>
    /// CG物体ID
    /// </summary>
    public string cgObjId
    {
        get;
        private set;
    }

    /// <summary>
    /// 速度
    /// </summary>
    public float speed
    {
        get;
        private set;
    }

    /// <summary>
    /// 进入事件
    /// </summary>
    public override void EntryAction()
    {
        base.EntryAction();
        CgObject cgObj = CGManager.GetCGObject(cgObjId);
        // A missing object is only logged; FinishAction is not called here.
        if (cgObj == null)
        {
            UnityEngine.Debug.Log("_cgObj is null!");
            return;
        }
        cgObj.SetAnimPathObj(this);
        cgObj.StartMove();
    }

    /// <summary>
    /// 获得运动路径
    /// </summary>
    public UnityEngine.Transform MovePathTransform
    {
        get
        {
            return CgPoint.GetPoint(movePath);
        }
    }

    /// <summary>
    /// 告诉下一个事件的类型告诉这个行为上一个结束了可以进行收尾工作了
    /// </summary>
    public override void DoFinish()
    {
        // With notReturn set, the move keeps running after the next action starts; OverGK can
        // still stop it.
        if (notReturn)
            return;
        OverGK();
    }

    /// <summary>
    /// 结束行为
    /// </summary>
    public override void OverGK()
    {
        CgObject cgObj = CGManager.GetCGObject(cgObjId);
        // The object may already have been deleted, for example by ActDeleteCG, so a null lookup
        // is skipped.
        if (cgObj != null)
            cgObj.StopMove();
    }
}
