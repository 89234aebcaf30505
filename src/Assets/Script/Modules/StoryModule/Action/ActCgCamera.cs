/*
 * Gives the CG camera a path to follow. The three string keys are resolved through the Transform
 * properties, so each lookup happens when the property is read, not when the action loads.
 * EntryAction stops the follow camera and passes this action to CgCamera, which can read speed and
 * the transforms from it.
 */
using System.Xml;

public class ActCgCamera : ActionBase
{
    private string movePath;

    private string lookAt;

    private string foollow;

    public ActCgCamera(int pStoryId, int pIndex, XmlNode pNode)
    {
        this.Init(pStoryId, pIndex, pNode);
        this.movePath = XMLManager.GetStr(pNode, "movePath", string.Empty);
        this.lookAt = XMLManager.GetStr(pNode, "lookAt", string.Empty);
        this.stopTime = XMLManager.GetFloat(pNode, "stopTime", 0);
        this.speed = XMLManager.GetFloat(pNode, "speed", 1f);
        this.foollow = XMLManager.GetStr(pNode, "foollow", string.Empty);
    }

    /// <summary>
    /// 速度
    /// </summary>
    public float speed
    {
        get;
        private set;
    }

    public override void EntryAction()
    {
        base.EntryAction();

        // If no path point is found, the action logs and returns without finishing and without
        // touching the camera.
        if (MovePathTransform == null)
        {
            ToolLog.LogError(LogUser.All, "can not find BirthTransform of " + movePath);
            return;
        }
        // Player following is switched off first so it does not move the camera during the path;
        // ActGameCamera switches it back on.
        CamerFollow.SetEnable(false);
        CgCamera.Instance.SetCameraPath(this);
    }

    public UnityEngine.Transform MovePathTransform
    {
        get
        {
            return CgPoint.GetPoint(movePath);
        }
    }

    public UnityEngine.Transform LookAtTransform
    {
        get
        {
            return CGManager.GetTransform(lookAt);
        }
    }

    public UnityEngine.Transform FollowTransform
    {
        get
        {
            return CGManager.GetCGTransform(foollow);
        }
    }
}
