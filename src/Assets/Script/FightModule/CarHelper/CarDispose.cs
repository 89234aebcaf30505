/*
 * Static helpers for car objects. HideOverTakeBox deactivates every child found under the
 * CarConst.OverTakeBox name. The car paint shader and the sky texture are loaded on first request
 * and kept in static fields, so later calls reuse them.
 */
using System.Collections.Generic;
using UnityEngine;

public class CarDispose
{
    private static Shader m_FlashShader = null;

    private static Texture m_SkyMap;
    private static bool isCached;

    public static void HideOverTakeBox(GameObject pParent)
    {
        if (pParent == null)
        {
            return;
        }


        List<Transform> lst = new List<Transform>();

        ToolDispose.GetChilds(pParent.transform, CarConst.OverTakeBox, ref lst);

        foreach (Transform trans in lst)
        {
            trans.gameObject.SetActive(false);
        }
    }


    //获取Flash的shader
    public static Shader GetFlashShader()
    {
        // Shader.Find returns null when the shader is missing, so a failed lookup is tried again
        // on the next call.
        if (m_FlashShader == null)
        {
            m_FlashShader = Shader.Find("SM/CarPaint");
        }

        return m_FlashShader;
    }



    public static Texture GetSkyTexture()
    {
        if (m_SkyMap == null)
        {
            m_SkyMap = Resources.Load("Cars/Map") as Texture;
        }


        return m_SkyMap;
    }



    public static void ToFlashShader(Transform trans)
    {
    }
}
