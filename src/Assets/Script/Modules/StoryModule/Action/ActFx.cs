/*
 * Spawns one or more copies of an effect from the Effect table. EntryAction starts fxCount async
 * loads. Each completed load positions the new object, sets its lifetime, hides listed children,
 * applies the active flag and finishes the action. When fxId has no table row, the action finishes
 * at once. The "@" birth point scatters the copies over bands under the UI camera.
 */
using System.Xml;
using UnityEngine;

public class ActFx : ActionBase
{
    /// <summary>
    /// 特效ID
    /// </summary>
    public int fxId
    {
        get;
        private set;
    }

    /// <summary>
    /// 特效出生点
    /// </summary>
    public string birthPoint
    {
        get;
        private set;
    }

    public bool isFollow
    {
        get;
        private set;
    }

    public Vector3 offset
    {
        get;
        private set;
    }

    public float liveTime
    {
        get;
        private set;
    }

    public int fxCount
    {
        get;
        private set;
    }

    public string[] childNames
    {
        get;
        private set;
    }

    public Vector3 rotation
    {
        get;
        private set;
    }

    public bool active
    {
        get;
        private set;
    }

    public ActFx(int pStoryId, int pIndex, XmlNode pNode)
    {
        this.Init(pStoryId, pIndex, pNode);
        this.fxId = XMLManager.GetInt(pNode, "fxId", 0);
        this.birthPoint = XMLManager.GetStr(pNode, "birthPoint", string.Empty);
        this.isFollow = XMLManager.GetInt(pNode, "isFollow", 0) == 1;
        this.offset = CsvDispose.StringToVector3(XMLManager.GetStr(pNode, "offset", "0,0,0"), ',');
        this.liveTime = XMLManager.GetFloat(pNode, "liveTime", 1f);
        this.fxCount = XMLManager.GetInt(pNode, "fxCount", 1);
        // An empty childs value splits into a single empty name, which HideChild skips.
        this.childNames = XMLManager.GetStr(pNode, "childs", string.Empty).Split(',');
        this.rotation = CsvDispose.StringToVector3(XMLManager.GetStr(pNode, "rotation", "0,0,0"), ',');
        // active is true when the value is 0 or missing, so writing 1 makes spawned effects start
        // inactive.
        this.active = XMLManager.GetInt(pNode, "active", 0) == 0;
    }

    public override void EntryAction()
    {
        base.EntryAction();
        Effect fxObj = CsvTable<Effect>.GetRow(fxId);
        if (fxObj == null)
        {
            FinishAction();
            return;
        }
        // Each copy gets its own load, so FinishLoadFx, and with it FinishAction, runs once per
        // copy.
        for (int i = 0; i < fxCount; i++)
        {
            AssetManager.LoadAsync(this, fxObj.AssetPath, FinishLoadFx, 2, i + 1);
        }
    }

    private void FinishLoadFx(AssetResout pAssetResout, object[] pArgs)
    {
        GameObject go = pAssetResout.CreateGameObject();
        UnityEngine.Transform birPoint = null;

        if (birthPoint.Equals("@"))
        {
            // Integer division splits a 1000 by 500 area into fxCount steps: fxCount 2 gives 500
            // by 250, and fxCount 3 gives 333 by 166.
            float widthSpace = 1000 / fxCount;
            float heightSpace = 500 / fxCount;
            UnityEngine.Transform root = UnityEngine.GameObject.Find("UI Root/Camera").transform;
            if (root)
            {
                birPoint = UnityEngine.GameObject.Find("UI Root/Camera").transform;
            }
            // With fxCount 2 and a pArgs[0] of 1, both ranges end at 0, so the copy lands between
            // -500 and 0 in x and between -250 and 0 in y. A value of 2 gives 0 to 500 and 0 to
            // 250.
            float widthRange = -500 + (int)pArgs[0] * widthSpace;
            float heightRang = -250 + (int)pArgs[0] * heightSpace;
            float width = Random.Range(widthRange - widthSpace, widthRange);
            float height = Random.Range(heightRang - heightSpace, heightRang);
            offset = new Vector3(width, height, 0);
        }
        else
        {
            birPoint = CGManager.GetTransform(birthPoint);
        }
        if (go != null && birPoint != null)
        {
            // Following effects become children and use offset and rotation locally. Other effects
            // are placed once in world space and take the birth point's rotation, not the
            // configured one.
            if (isFollow)
            {
                go.transform.parent = birPoint;
                go.transform.localPosition = offset;
                go.transform.localRotation = Quaternion.Euler(rotation);
            }
            else
            {
                go.transform.position = birPoint.position + offset;
                go.transform.rotation = birPoint.rotation;
            }

            // liveTime goes to EfffectDestroy, which is added if the prefab does not already have
            // it.
            EfffectDestroy efd = go.GetComponent<EfffectDestroy>();
            if (efd == null)
            {
                efd = go.AddComponent<EfffectDestroy>();
            }
            efd.DesTime = liveTime;
        }
        HideChild(go);

        CGManager.AddToNotParent(go);

        if (!active)
        {
            go.SetActive(false);
        }
        else
        {
            go.SetActive(true);
        }

        FinishAction();
    }

    private void HideChild(GameObject pFxObj)
    {
        for (int i = 0; i < childNames.Length; i++)
        {
            if (!string.IsNullOrEmpty(childNames[i]))
            {
                UnityEngine.Transform tran = ToolDispose.GetChild(pFxObj.transform, childNames[i]);
                if (!tran)
                {
                    Debug.Log("Not found this child");
                    // The loop stops at the first name that is not found, so names after it are
                    // not hidden.
                    return;
                }
                tran.gameObject.SetActive(false);
            }
        }
    }
}
