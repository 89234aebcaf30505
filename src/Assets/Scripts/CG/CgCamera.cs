using UnityEngine;

//剧情镜头:主摄像机沿CG路径移动(看向目标),或停在CG点,可跟随CG对象
public class CgCamera
{
    public static readonly CgCamera Instance = new CgCamera();

    private ActCgCamera m_ActCgCamera;
    private CameraPathAnimator m_CameraPathAnimator;
    private CgCameraLookAt m_CgCameraLookAt;

    public void SetCameraPath(ActCgCamera pActCgCamera)
    {
        StopPath();
        m_ActCgCamera = pActCgCamera;

        Transform _Camera = Camera.main.transform;
        //跟随CG对象(回到游戏镜头时CamerFollow会解除父节点)
        _Camera.parent = pActCgCamera.FollowTransform;

        Transform _MovePath = pActCgCamera.MovePathTransform;
        Transform _LookAt = pActCgCamera.LookAtTransform;
        CameraPath _CameraPath = _MovePath.GetComponentInChildren<CameraPath>();
        if (_CameraPath)
        {
            m_CameraPathAnimator = _MovePath.GetComponentInChildren<CameraPathAnimator>();
            if (m_CameraPathAnimator == null)
            {
                GameObject _SourceObj = _CameraPath.gameObject;
                if (_SourceObj != null)
                {
                    m_CameraPathAnimator = _SourceObj.AddComponent<CameraPathAnimator>();
                }
            }
            SetLookAt(_LookAt);
            m_CameraPathAnimator.animationObject = _Camera;
            if (_LookAt != null)
            {
                m_CameraPathAnimator.orientationMode = CameraPathAnimator.orientationModes.none;
            }
            else
            {
                m_CameraPathAnimator.orientationMode = CameraPathAnimator.orientationModes.followpath;
            }
            m_CameraPathAnimator.pathSpeed = pActCgCamera.speed;
            m_CameraPathAnimator.AnimationFinishedEvent += FinishPath;
            m_CameraPathAnimator.Play();
        }
        else
        {
            _Camera.position = _MovePath.position;
            _Camera.rotation = _MovePath.rotation;
            if (_LookAt != null)
            {
                _Camera.LookAt(_LookAt);
            }
            StoryManager.FinishAction(m_ActCgCamera, 0);
        }
    }

    //删除CG对象前,摄像机离开该对象
    public void LeaveCGObject(Transform pCgTrans)
    {
        Transform _Camera = Camera.main.transform;
        if (pCgTrans != null && _Camera.parent == pCgTrans)
        {
            _Camera.parent = null;
        }
    }

    //释放
    public void Release()
    {
        StopPath();
        m_ActCgCamera = null;
    }

    //路径走完,摄像机停在终点
    private void FinishPath()
    {
        m_CameraPathAnimator.AnimationFinishedEvent -= FinishPath;
        m_CameraPathAnimator = null;
        SetLookAt(null);
        StoryManager.FinishAction(m_ActCgCamera, 0);
    }

    //中断路径
    private void StopPath()
    {
        if (m_CameraPathAnimator != null)
        {
            m_CameraPathAnimator.AnimationFinishedEvent -= FinishPath;
            m_CameraPathAnimator.Stop();
        }
        m_CameraPathAnimator = null;
        SetLookAt(null);
    }

    private void SetLookAt(Transform pTarget)
    {
        if (m_CgCameraLookAt == null)
        {
            m_CgCameraLookAt = Camera.main.gameObject.GetComponent<CgCameraLookAt>();
            if (m_CgCameraLookAt == null)
            {
                m_CgCameraLookAt = Camera.main.gameObject.AddComponent<CgCameraLookAt>();
            }
        }
        m_CgCameraLookAt.Target = pTarget;
        m_CgCameraLookAt.lookAt = pTarget != null;
    }
}
