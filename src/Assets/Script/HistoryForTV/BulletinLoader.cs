/*
 * Loads bulletin XML (id, title, content, fontSize) and hands it to InfoPopControl for display.
 * Begin always runs LoadOffline first. LoadOffline reads a copy in persistentDataPath, seeding it
 * from a bundled asset when absent, sets offlineID, and compares that id with the saved gongGaoVer
 * to decide whether a pop is due. When the network is reachable, Begin then starts GetNetContent,
 * which fetches Config.GongGaoUrl and, on a different id, replaces the content and the local file.
 * Pop shows only when an update is due; DirectPop shows once loading has finished.
 */
using System.Collections;
using System.Xml;
using UnityEngine;

public class BulletinLoader : MonoBehaviour
{
    /// <summary>
    /// Sentinel id for "no id read"; offlineID starts here, and LoadOffline falls back to it when
    /// the id cannot be read.
    /// </summary>
    private const int None = -1;
    public static BulletinLoader Instance = null;
    /// <summary>
    /// Set when the loaded id differs from the last one seen; Pop shows nothing while it is false.
    /// </summary>
    private bool isNeedReflesh;
    private bool isBtnEnable;
    private int offlineID = None;
    private string gongGaoFile = string.Empty;
    private bool isLoaded;

    void Awake()
    {
        Instance = this;
    }

    IEnumerator GetNetContent()
    {
        WWW www = new WWW(Config.GongGaoUrl);
        yield return www;

        if (!string.IsNullOrEmpty(www.error))
        {
            ToolLog.LogError(LogUser.All, "加载公告错误: " + www.error);
            yield return null;
            //不做特殊处理
        }
        else
        {
            string xml = AssetDispose.GetTextWithoutBOM(www.bytes);

            if (string.IsNullOrEmpty(xml))
            {
                yield return null;
            }

            XmlNode root = XMLManager.GetRootNode(xml);

            if (root == null)
            {
                yield return null;
            }
            else
            {
                int onlineID = XMLManager.GetInt(root, "id", 0);
                // This assignment replaces the value LoadOffline set. With offlineID 4, an online
                // id of 5 sets the flag, and an online id of 4 clears it.
                isNeedReflesh = onlineID != offlineID;

                if (isNeedReflesh)
                {
                    AnalysisXml(root);
                    SaveToBendi(xml);
                }

                isLoaded = true;
            }
        }
    }

    private void AnalysisXml(XmlNode root)
    {
        // A missing fontSize gives 30; the ContentFontSize setter turns zero or negative values
        // into 25.
        UIManager.GetUI<UIBulletin>().ContentFontSize = XMLManager.GetInt(root, "fontSize", 30);

        PopInfo info = new PopInfo();
        info.title = XMLManager.GetStr(root, "title", string.Empty);
        info.content = XMLManager.GetStr(root, "content", string.Empty);

        InfoPopControl.instance.Load(info, InfoPopType.Bulletin);
    }

    private void LoadOffline()
    {
        gongGaoFile = Application.persistentDataPath + "/GongGao.xml";

        bool isExists = System.IO.File.Exists(gongGaoFile);

        string xml = string.Empty;
        // Seeds the persistent copy from the bundled asset on first run, so later runs read and
        // rewrite the single file in persistentDataPath.
        if (!isExists)
        {
            string path = "GongGao/GongGao.xml";
            AssetResout asset = AssetManager.GetFinishLoadAsset(path);

            if (asset != null)
            {
                xml = asset.GetText();

                System.IO.File.WriteAllText(gongGaoFile, xml);
            }
        }

        xml = System.IO.File.ReadAllText(gongGaoFile, System.Text.Encoding.UTF8);
        XmlNode root = XMLManager.GetRootNode(xml);

        if (root != null)
        {
            offlineID = XMLManager.GetInt(root, "id", None);

            AnalysisXml(root);
        }

        LoginSave ls = Save.GetLoginData();
        // Comparing against the id kept in the login data makes each new id pop once. For example,
        // gongGaoVer 3 and file id 4 set the flag and store 4, so a later comparison against the
        // same data finds them equal.
        isNeedReflesh = offlineID != ls.gongGaoVer;

        isLoaded = true;

        if (isNeedReflesh)
        {
            ls.gongGaoVer = offlineID;
        }
    }

    public void Begin()
    {
        // Both branches read the local copy first, so offlineID and gongGaoFile are set before the
        // online fetch compares ids and writes the file.
        if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            LoadOffline();
        }
        else
        {
            LoadOffline();
            StartCoroutine(GetNetContent());
        }
    }

    public void Pop()
    {
        if (!isNeedReflesh)
        {
            return;
        }

        PopNow();
    }

    private static void PopNow()
    {
        InfoPopControl.instance.Pop(InfoPopType.Bulletin);
    }

    /// <summary>
    /// Ignores isNeedReflesh and shows whatever InfoPopControl holds for Bulletin, but only after a
    /// load has finished.
    /// </summary>
    public void DirectPop()
    {
        if (isLoaded)
        {
            PopNow();
        }
    }

    private void SaveToBendi(string xml)
    {
        // gongGaoFile is set only in LoadOffline, so the online copy is written only after
        // LoadOffline has run.
        if (!string.IsNullOrEmpty(gongGaoFile))
        {
            System.IO.File.WriteAllText(gongGaoFile, xml, System.Text.Encoding.UTF8);
        }
    }
}
public class PopInfo
{
    public string title;
    public string content;
}
