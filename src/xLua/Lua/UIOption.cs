/*
 * Option is one clickable choice row that shows localized text and reports its choice number.
 * UIOption spawns Option rows from a pool into a table, forwards any row's click through its own
 * onClick event, and despawns the rows in Unload. Start looks up the pool and prefab by name and
 * generates three sample options.
 */
using UnityEngine;
using System;
using PathologicalGames;
using System.Collections.Generic;


public class Option : MonoBehaviour
{
    public UILabel label;
    public int choice
    {
        get;
        private set;
    }

    public event Action<int> onClick;

    void Awake()
    {
    }

    public string content
    {
        set { label.text = LanguageManager.Instance.GetText(value); }
    }

    public void Set(string info, int choice)
    {
        content = info;
        this.choice = choice;
    }

    public void Set(OptionData data)
    {
        Set(data.content, data.choice);
    }

    public void OnClick()
    {
        if (onClick != null)
        {
            onClick(choice);
        }
    }
}

public class UIOption : MonoBehaviour
{
    SpawnPool pool;
    public string prefabName = "Option";
    public string poolName = "UIPool";
    Transform prefab;
    List<Transform> widgets;
    public event Action<int> onClick;
    public UITable table;

    void Start()
    {
        pool = PoolManager.Pools[poolName];
        prefab = pool.prefabs[prefabName];
        if (table == null)
        {
            table = transform.Find("Table").GetComponent<UITable>();
        }
        OptionData[] data = new OptionData[]
        {
            new OptionData { choice = 1, content = "choose to follow" },
            new OptionData { choice = 2, content = "kill the enemey" },
            new OptionData { choice = 3, content = "screaming and escape!" }
        };
        GenerateOptions(data);
    }

    void Update()
    {

    }

    public void GenerateOptions(OptionData[] datas)
    {
        // The list is created once and later calls append to it, so Unload is needed to drop rows
        // from an earlier set.
        if (widgets == null)
            widgets = new List<Transform>(datas.Length);
        for (int i = 0; i < datas.Length; i++)
        {
            Transform t = pool.Spawn(prefab);
            // Pooled instances keep their old transform values, so each is reset to identity under
            // the table and moved to the table's layer.
            Addchild(t, table.transform);
            t.gameObject.name = "Option" + i;
            Option op = t.GetComponent<Option>();
            op.onClick += OnClickOption;
            op.Set(datas[i]);
            widgets.Add(t);
        }
        // Tells the table to lay out the new children on its next update.
        table.repositionNow = true;
    }

    void Addchild(Transform child, Transform parent)
    {
        child.parent = parent;
        child.localPosition = Vector3.zero;
        child.localRotation = Quaternion.identity;
        child.localScale = Vector3.one;
        child.gameObject.layer = parent.gameObject.layer;
    }

    void OnClickOption(int choice)
    {
        if (onClick != null)
        {
            onClick(choice);
        }
    }

    public void Unload()
    {
        for (int i = 0; i < widgets.Count; i++)
        {
            // Unsubscribing before despawning stops a reused pooled row from forwarding each click
            // twice when it is spawned again.
            widgets[i].GetComponent<Option>().onClick -= OnClickOption;
            pool.Despawn(widgets[i]);
        }
        widgets.Clear();
    }
}
