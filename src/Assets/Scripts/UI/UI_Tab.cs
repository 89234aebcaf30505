/*
 * Simple tab control. Each UITab pairs a clickable tab with a content panel, tinting the tab white
 * when focused and grey otherwise. TabSelector numbers its tabs by array index and shows startTab,
 * clamped into range, on enable. A click hides the previously selected tab.
 */
using UnityEngine;
using System;


[Serializable]
public class UITab
{
    public event System.Action<int> selected;
    public GameObject tab;
    public GameObject content;
    UISprite tabImg;
    public int page { get; private set; }

    static Color focusColor = Color.white;
    static Color unFocusColor = Color.grey;
    public void Initial(int page)
    {
        this.page = page;
        UIEventListener.Get(tab).onClick += OnTabSelect;
        tabImg = tab.GetComponent<UISprite>();
    }

    void OnTabSelect(GameObject go)
    {
        Select(true);
        if (selected != null)
            selected(page);
    }
    
    public void Select(bool value)
    {
        Focus(value);
        content.SetActive(value);
    }

    void Focus(bool value)
    {
        tabImg.color = value ? focusColor : unFocusColor;
    }
}

public class TabSelector : MonoBehaviour
{
    public int startTab;
    public UITab[] tabs;

    public int page { get; private set; }

    int lastSelected = -1;

    void OnEnable()
    {
        for (int i = 0; i < tabs.Length; i++)
        {
            tabs[i].Initial(i);
            tabs[i].selected += SelectedTab;
        }

        startTab = Mathf.Clamp(startTab, 0, tabs.Length - 1);
        tabs[startTab].Select(true);
        lastSelected = startTab;
    }
    
    /// <summary>
    /// The clicked tab has already selected itself in OnTabSelect, so only the previous tab needs
    /// hiding.
    /// </summary>
    void SelectedTab(int page)
    {
        if (lastSelected != page)
            tabs[lastSelected].Select(false);
        lastSelected = page;
        this.page = page;
    }
}
