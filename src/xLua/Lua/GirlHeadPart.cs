/*
 * Shows the selected girl's head sprite and property texts on a clickable panel. Load must run
 * first, because it caches the head object and wires the panel's button to open the girl screen.
 * Show hides the head when no girl is selected. It reloads the sprite and texts only when the girl
 * id or level differs from the cached pair.
 */
using UnityEngine;

public class GirlHeadPart : MonoBehaviour
{
    public UISprite head;
    GameObject headObj;
    public UILabel[] properties;

    public void Load()
    {
        headObj = head.gameObject;
        UIButton button = this.gameObject.GetComponent<UIButton>();
        EventDelegate.Add(button.onClick, EnterGirlUI);
    }

    /// <summary>
    /// Holds the last shown id and level. Both start at -1, so the first Show with a selected girl
    /// refreshes the panel.
    /// </summary>
    int id = -1;
    int lv = -1;
    string[] texts = new string[3];
    bool isUnlocked;
    public void Show(GirlSave save)
    {
        int id = save.selected;
        isUnlocked = id != -1;
        headObj.SetActive(isUnlocked);
        if (!isUnlocked)
        {
            return;
        }
        OwnGirl own = save.FindOwn(id);
        int lv = own.lv;
        if (IsGirlChanged(ref id, ref lv))
        {
            Girl girl = CsvTable<Girl>.GetRow(id);
            int img = girl.GirlHead;
            Img data = CsvTable<Img>.GetRow(img);
            if (data != null)
            {
                head.spriteName = data.Name;
            }

            UIGirl uIGirl= UIManager.GetUI<UIGirl>();
            uIGirl.Getproperties(id,lv,ref texts);
            // Each label takes the text at its own index, so properties may hold at most three
            // labels, the size of texts.
            for (int i = 0; i < properties.Length; i++)
            {
                properties[i].text = texts[i];
            }
        }
    }

    bool IsGirlChanged(ref int girlId, ref int curLv)
    {
        bool isChanged = this.id != girlId || this.lv != curLv;
        if (isChanged)
        {
            this.id = girlId;
            this.lv = curLv;
        }

        return isChanged;
    }

    void EnterGirlUI()
    {
        UIChange.instance.ChangeTo("Girl");
    }
}
