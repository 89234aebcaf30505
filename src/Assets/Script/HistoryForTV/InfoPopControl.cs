/*
 * Holds one PopInfo per InfoPopType and shows it in the shared UIBulletin window. Entries come
 * from callers such as BulletinLoader through Load, which replaces any existing entry. Otherwise
 * they are built lazily on the first Pop from the MainConfig row whose id is the type's numeric
 * value. Pop(string, string) bypasses the cache and shows the text it is given.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class InfoPopControl : MonoBehaviour
{
    private UIBulletin bulletin;
    private Dictionary<InfoPopType, PopInfo> infos;

    public static InfoPopControl instance = null;

    void Awake()
    {
        instance = this;
        infos = new Dictionary<InfoPopType, PopInfo>(3);
    }

    /// <summary>
    /// Localizes the row's Des as the title and StrValue plus extra as the content key, then turns
    /// literal backslash-n sequences into line breaks. For About, the extra is the bundle version,
    /// appended to the key before lookup.
    /// </summary>
    private PopInfo Load(MainConfig config, string extra)
    {
        PopInfo info = new PopInfo();

        info.title = LanguageManager.Instance.GetText(config.Des);

        string text = LanguageManager.Instance.GetText(config.StrValue + extra);

        text = text.Replace("\\n", "\n");

        info.content = text;

        return info;
    }

    public void Load(PopInfo info, InfoPopType type)
    {
        if (infos.ContainsKey(type))
        {
            infos[type] = info;
        }
        else
        {
            infos.Add(type, info);
        }
    }

    public void Pop(InfoPopType type)
    {
        if (bulletin == null)
        {
            bulletin = UIManager.GetUI<UIBulletin>();
        }

        // Missing entries are built once and cached, so later Pops of the same type reuse the
        // first result.
        if (!infos.ContainsKey(type))
        {
            MainConfig mc = CsvTable<MainConfig>.GetRow((int)type);

            string extra = string.Empty;

            if (type == InfoPopType.About)
            {
                extra = CurrentBundleVersion.version;
            }

            PopInfo info = Load(mc, extra);

            infos.Add(type, info);
        }

        PopInfo info2 = infos[type];

        // Cached text goes through GetText again at display time, whether it came from the table
        // or from Load.
        bulletin.titleLabel.text = LanguageManager.Instance.GetText(info2.title);
        bulletin.contentLabel.text = LanguageManager.Instance.GetText(info2.content);

        WindowPop.instance.PopIn(bulletin.gameObject);

        bulletin.FixCollider();
    }

    public void Pop(string title, string content)
    {
        // Nothing is shown while the quit dialog is visible; otherwise other windows are popped
        // out first.
        if (UIManager.GetUI<UIQuitDialog>().InShowing())
        {
            return;
        }

        if (bulletin == null)
        {
            bulletin = UIManager.GetUI<UIBulletin>();
        }

        UIGlobal.PopOut();

        bulletin.titleLabel.text = title;
        bulletin.contentLabel.text = content;
        bulletin.FixCollider();

        WindowPop.instance.PopIn(bulletin.gameObject);
    }

    public void HidePurchaseFail()
    {
        if (bulletin == null)
        {
            bulletin = UIManager.GetUI<UIBulletin>();
        }

        if (bulletin.InShowing())
        {
            bulletin.gameObject.SetActive(false);
        }
    }

}
