/*
 * Parses XML text and reads child node values with defaults. GetRootNode returns the top
 * definitions element, or null for empty text; LoadXMLFile logs parse errors and still returns the
 * document, which may then be empty. GetInt and GetFloat parse the text that GetStr finds.
 */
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
        // If parsing failed the document has no definitions element, so this returns null.
        return xmlDocument.SelectSingleNode("definitions");
    }

    public XmlDocument LoadXMLFile(string pXMLText)
    {
        XmlDocument xmlDocument = new XmlDocument();
        // A null XmlResolver stops external entities and DTDs from being fetched during parsing.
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

    public static string GetNodeText(XmlNode pNode, string pChildName, string pDefault = "")
    {
        if (pNode == null)
        {
            return pDefault;
        }
        // pChildName is an XPath expression, so paths such as a/b also work.
        XmlNode tempNode = pNode.SelectSingleNode(pChildName);
        if (tempNode == null)
        {
            return pDefault;
        }
        return tempNode.InnerText;
    }

    public static string GetStr(XmlNode pNode, string pChildName, string pDefault = "")
    {
        if (pNode == null)
        {
            return pDefault;
        }

        XmlNode xmlNode = pNode.SelectSingleNode(pChildName);
        if (xmlNode == null)
        {
            return pDefault;
        }
        return xmlNode.InnerText;
    }
    public static int GetInt(XmlNode pNode, string pChildName, int pDefault = 0)
    {
        return CsvDispose.StringToInt(GetStr(pNode, pChildName, pDefault.ToString()), 0);
    }
    public static float GetFloat(XmlNode pNode, string pChildName, float pDefault = 0)
    {
        return CsvDispose.StringToFloat(GetStr(pNode, pChildName, pDefault.ToString()), 0);
    }
}
