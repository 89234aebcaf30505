using System.Xml;
using UnityEngine;

public class XMLManager:ManagerBase
{
    public static readonly XMLManager Instance = new XMLManager();

    public static XmlNode GetRootNode(string pXMLText)
    {
        if (string.IsNullOrEmpty(pXMLText))
        {
            return null;
        }

        XmlDocument xmlDocument = Instance.LoadXMLFile(pXMLText);
        return xmlDocument.SelectSingleNode("definitions");
    }

    public XmlDocument LoadXMLFile(string pXMLText)
    {
        XmlDocument xmlDocument = new XmlDocument();
        xmlDocument.XmlResolver = null;
        try
        {
            xmlDocument.LoadXml(pXMLText);
        }
        catch (System.Exception e)
        {
            Debug.LogError(e.ToString() + ",XML解析出错:" + pXMLText);
        }

        return xmlDocument;
    }

    public static string GetNodeText(XmlNode pNode, string pChildName, string pDefause = "")
    {
        if (pNode == null)
        {
            return pDefause;
        }
        XmlNode tempNode = pNode.SelectSingleNode(pChildName);
        if (tempNode == null)
        {
            return pDefause;
        }
        return tempNode.InnerText;
    }

    public static string GetStr(XmlNode pNode, string pChildName, string pDefause = "")
    {
        if (pNode == null)
        {
            return pDefause;
        }

        XmlNode xmlNode = pNode.SelectSingleNode(pChildName);
        if (xmlNode == null)
        {
            return pDefause;
        }
        return xmlNode.InnerText;
    }
    public static int GetInt(XmlNode pNode, string pChildName, int pDefause = 0)
    {
        return CsvDispose.StringToInt(GetStr(pNode, pChildName, pDefause.ToString()), 0);
    }
    public static float GetFloat(XmlNode pNode, string pChildName, float pDefause = 0)
    {
        return CsvDispose.StringToFloat(GetStr(pNode, pChildName, pDefause.ToString()), 0);
    }
}
