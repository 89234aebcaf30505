/*
 * Handles a missile hitting NPCs. An actor NPC hit by the missile is marked MissileOverTake and
 * has its speed reduced. Its Mesh material flashes from dark red to white, and a 3-second timer
 * and a trailing effect are started. Complete later restores the flag and the material and removes
 * the timer. A non-actor NPC is killed instead. One missile affects only one NPC at a time, since
 * Shoot first completes the previous target.
 */
using Holoville.HOTween;
using UnityEngine;

public class MissileEvent : MonoBehaviour
{
    Shader m_RepShader;
    Material m_CurMat;
    Transform m_MatTrans;
    Tweener m_Teweener;
    GameObject m_TimerObj;
    NPCObject m_ShotNpc;
    /// <summary>
    /// Static, so it is shared by every missile: it holds the last actor NPC id hit by any missile.
    /// </summary>
    static int CurObjectId;
    float m_Time = 0.2f;
    string m_Shader = "Transparent/Diffuse";

    //碰撞处理
    void OnCollisionEnter(Collision pCollision)
    {
        // ObjectData is read from the root object, so a hit on any child collider counts for the
        // whole object.
        ObjectData objData = pCollision.gameObject.transform.root.GetComponent<ObjectData>();
        if (objData == null)
            return;

        if (objData.objectType == ObjectType.NPC)
        {
            NPCObject npcObject = NPCManager.GetNpcObject(objData.objectId);

            if (npcObject != null && npcObject.IsActor)
            {
                // A repeat hit on the same id completes the running effect before Shoot starts it
                // again, which restarts the 3-second timer.
                if (objData.objectId == CurObjectId)
                {
                    Complete(npcObject);
                    Shoot(npcObject);

                }
                else
                {
                    CurObjectId = objData.objectId;
                    Shoot(npcObject);
                }
            }
            else 
            {
                if (npcObject != null)
                {
                    npcObject.DoDie(true);
                }
            }
        
        }
    }

    void Shoot(NPCObject pNPCObject)
    {
        //先复原这颗导弹上一个击中的NPC
        if (m_TimerObj) Complete(m_ShotNpc);
        m_ShotNpc = pNPCObject;
        pNPCObject.MissileOverTake = true;
        ReplaceShader(pNPCObject.NpcModel);
        pNPCObject.ReduceCurSpeed(0);

        m_TimerObj = TimerManager.CreateTimer();
        TimerEndHandle completeCallBack = new TimerEndHandle(Complete);
        // After 3 seconds the timer calls Complete with this NPC as pArgs[0].
        m_TimerObj.GetComponent<Timer>().StartTimer(3, completeCallBack, pNPCObject);

        string file = CsvTable<Effect>.GetRow(1003).AssetPath;
        AssetManager.LoadAsync(this, file, FinishBirthFx, AssetGroup.SceneElement);
    }

    void ReplaceShader(GameObject pCarObj)
    {
        m_MatTrans = ToolDispose.GetChild(pCarObj.transform, "Mesh");
        if (m_MatTrans)
        {
            m_RepShader = Shader.Find(m_Shader);
            m_MatTrans.renderer.material.shader = m_RepShader;
            ChangeColor(m_MatTrans, new Color(0.3f, 0, 0, 1), new Color(1, 1, 1, 1), m_Time);
        }
    }

    void ChangeColor(Transform pTrans, Color pStart, Color pEnd, float pAnimTime)
    {
        {
            pTrans.renderer.material.color = pStart;
            // Fifteen yoyo loops of 0.2 s last about 3 seconds, matching the timer; AutoKill
            // removes the tween when it ends.
            m_Teweener = HOTween.To(pTrans.renderer.material, pAnimTime, new TweenParms()
                .Prop("color", pEnd)
                .AutoKill(true)
                .Ease(EaseType.EaseInCubic)
                .Loops(15, LoopType.Yoyo));
        }
    }

    /// <summary>
    /// Called by the timer and directly by OnCollisionEnter and Shoot; it clears MissileOverTake,
    /// kills the flash tween, puts the NPC's stored NpcMat back on the Mesh renderer and destroys
    /// the timer object.
    /// </summary>
    void Complete(params object[] pArgs)
    {
        NPCObject objData= (NPCObject)pArgs[0];
        if (objData!=null)
        {
            objData.MissileOverTake = false;
        }

          if (m_Teweener != null) m_Teweener.Kill();

        //complete时将材质复原
        if (m_MatTrans)
        {
            m_MatTrans.renderer.material = objData.NpcMat;
        }

        if (m_TimerObj)
        {
            Destroy(m_TimerObj);
            m_TimerObj = null;
        }
    }



    /// <summary>
    /// Skipped when ReplaceShader found no Mesh child; otherwise the effect is parented under the
    /// Box child found from the Mesh's parent, given a local identity placement and removed after 1
    /// second by EfffectDestroy.
    /// </summary>
    void FinishBirthFx(AssetResout pAssetResout, params object[] pArgs)
    {
        if (!m_MatTrans) return;
        GameObject Tail = pAssetResout.CreateGameObject();
        if (Tail != null)
        {
            Transform parent = ToolDispose.GetChild(m_MatTrans.parent, "Box");
            if (!parent) return;
            Tail.transform.parent = parent;
            Tail.transform.localPosition = Vector3.zero;
            Tail.transform.localRotation = Quaternion.Euler(0, 0, 0);
            Tail.transform.localScale = Vector3.one;
            Tail.AddComponent<EfffectDestroy>();
            Tail.GetComponent<EfffectDestroy>().DesTime = 1f;
        }
    }
}
