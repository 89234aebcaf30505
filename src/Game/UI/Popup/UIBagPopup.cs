/*
 * Shows the contents of a gift pack, up to six entries, and grants them to the save as they are
 * displayed. On the first OnShow it builds six BagContent slots from the prefab under group. Later
 * shows reuse those slots. When packID is positive at show time, the pack's props come from
 * PropManager, and Set grants each one and fills a slot. packID is then reset so that showing the
 * popup again grants nothing. GetAltas is a static atlas cache that UISinglePopup also uses.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class UIBagPopup : UIPopup {

    const int preloadAmount = 6;

    /// <summary>
    /// The cache is static, so it is shared by every caller and lives as long as the class. A
    /// failed load is not stored, so it is retried on the next call.
    /// </summary>
    static Dictionary<string, UIAtlas> loadedAltas = new Dictionary<string, UIAtlas>();

    public GameObject group;
    public GameObject bagPartPrefab;

    public UILabel titile;
    string titleStr = "恭喜您获得";

    bool isCached;

    BagContent[] contents;

    /// <summary>
    /// Callers set this before showing the popup. A value of 0 or less shows the slots without
    /// granting anything.
    /// </summary>
    public int packID = -1;

    public override void OnLoad()
    {
        base.OnLoad();

        // The Chinese default is used as the localization key and then replaced by the translated
        // text.
        titleStr = LanguageManager.Instance.GetText(titleStr);
        titile.text = titleStr;

        isWindow = true;
    }

    void OnEnable()
    {
        Congratulations();
    }

    public override void OnShow()
    {
        base.OnShow();

        // The slots are built once. Later shows only refill or hide them.
        if (!isCached)
        {
            isCached = true;

            contents = new BagContent[preloadAmount];

            for (int i = 0; i < preloadAmount; i++)
            {

                GameObject bpObj = NGUITools.AddChild(group, bagPartPrefab);
                BagContent con = bpObj.AddComponent<BagContent>();
                contents[i] = con;
                

            }

            UIGrid grid = group.GetComponent<UIGrid>();
            grid.Reposition();
        }

        // packID returns to -1 whether or not the pack was found, so each request is granted at
        // most once.
        if (packID > 0)
        {
            var props = PropManager.GetPack(packID);
            if (props != null)
            {
                Set(props);
            }
            props = null;
            packID = -1;
        }
    }

    public override void GetButtonTrans()
    {
        base.GetButtonTrans();
        TVController.AddOneButton(closeBtn.transform, Close);
    }


    /// <summary>
    /// Returns null for an empty name or when no GameObject exists at Resources path "Altas/"+name.
    /// Otherwise it returns the cached or newly loaded UIAtlas.
    /// </summary>
    public static UIAtlas GetAltas(string name)
    {
        UIAtlas altas = null;

        if (!string.IsNullOrEmpty(name))
        {
            if (!loadedAltas.ContainsKey(name))
            {
                GameObject go = Resources.Load("Altas/" + name) as GameObject;
                if (go == null)
                {
                    ToolLog.Log(LogUser.All, "不存在altas: " + name);
                    return altas;
                }
                altas = go.GetComponent<UIAtlas>();
                loadedAltas.Add(name, altas);
            }
            else
            {
                altas = loadedAltas[name];
            }


        }

        

        return altas;
    }

    void Set(List<PropInfo> props)
    {
        Dictionary<int, Prop> tabProp = CsvTable<Prop>.GetTable();
        Dictionary<int, Img> tabImg = CsvTable<Img>.GetTable();

        // For example, a pack of 8 props gives count 6. Props 6 and 7 are neither shown nor
        // granted, because granting happens only inside the display branch.
        int count = props.Count;
        //最多显示六种物品
        if (count >= contents.Length)
        {
            count = contents.Length;
        }



        bool isShow = false;
        for (int i = 0; i < contents.Length; i++)
        {
            #region 隐藏或者设置数据
            // With 3 props, slots 0 to 2 are filled and slots 3 to 5 are hidden.
            isShow = (i < count);
            //设置数据
            if (isShow)
            {

                //获取道具数据
                int id = props[i].PropId;
                // These are Dictionary indexers, so a prop or image id missing from its table
                // throws KeyNotFoundException.
                Prop prop = tabProp[id];
                int imgID = prop.ImgID;
                Img img = tabImg[imgID];

                //获取图片
                UIAtlas altas = GetAltas(img.Altas);

                //道具数据保存
                PropType type = (PropType)prop.Type;
                // Prop types not listed here are displayed but grant nothing.
                switch (type)
                {
                    case PropType.Car:
                        int carID = -1;
                        // For cars and girls, Value holds the numeric id. A non-numeric value is
                        // skipped without granting.
                        if (int.TryParse(prop.Value, out carID))
                        {
                            Save.GetCarData().Own(carID);
                        }
                        break;
                    case PropType.Girl:
                        int girlID = -1;
                        if (int.TryParse(prop.Value, out girlID))
                        {
                            Save.GetGirlData().Own(girlID);
                        }
                        break;
                    case PropType.Common:
                        Save.GetPackData().PickProp(id, props[i].PropCount);
                        break;
                    case PropType.Diamond:
                        Save.GetPackData().Earn(MoneyType.Diamond, props[i].PropCount);
                        break;
                    case PropType.Coin:
                        Save.GetPackData().Earn(MoneyType.Coin, props[i].PropCount);
                        break;
                }


                //设置显示
                contents[i].Set(type, altas, img, prop.Name, props[i].PropCount);
            }
            //是否隐藏
            contents[i].gameObject.SetActive(isShow);
            #endregion

        }


    }


}
