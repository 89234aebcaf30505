/*
 * Wraps JsonFx: ObjectToString writes an object as JSON, and the two StringToObject overloads read
 * it back. The lazily created instance holds no state, because every helper is static. The
 * overload with a fallback returns that object for null or empty text and for any deserialization
 * exception, logging the failure.
 */
using System;
using JsonFx.Json;
using UnityEngine;

public class JsonManager
{
    private static JsonManager m_Instance;
    public JsonManager()
    {

    }

    public static JsonManager GetInstance()
    {
        if (null == m_Instance)
        {
            m_Instance = new JsonManager();
        }
        return m_Instance;
    }

    /// <summary>
    /// 类转换成字符串
    /// </summary>
    public static string ObjectToString<T>(T pObject)
    {
        return JsonWriter.Serialize(pObject);
    }

    /// <summary>
    /// 字符串转类
    /// </summary>
    public static T StringToObject<T>(string pJsonStr)
    {
        if (pJsonStr == null)
        {
            // Null becomes an empty string before JsonReader sees it, so the result for missing
            // input is whatever JsonReader returns for empty text.
            pJsonStr = string.Empty;
        }
        return JsonReader.Deserialize<T>(pJsonStr);
    }

    /// <summary>
    /// 字符串转类
    /// </summary>
    public static T StringToObject<T>(string pJsonStr, object pNewObject)
    {
        if (pJsonStr == null || pJsonStr.Equals(string.Empty))
        {
            // pNewObject is cast to T, so it must be a T, or null for a reference type, or this
            // cast throws.
            return (T)pNewObject;
        }
        try
        {
            return JsonReader.Deserialize<T>(pJsonStr);
        }
        catch (Exception ex)
        {
            Debug.Log("error jsion name = " + pNewObject.ToString());
            Debug.Log("Deserialize obj erro, clear new object.ex = " + ex);
            return (T)pNewObject;
        }
    }
}
