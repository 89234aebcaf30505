/*
 * Car detail panel: Show fills the title, type and weight labels with localized text for a Car
 * row, and sets the level badge sprite from its Level.
 */
using UnityEngine;

public class UICarDetail : UIBase
{
    public UILabel weightInfo;
    public UILabel typeInfo;
    public UILabel titleInfo;

    public UISprite level;
    public UISprite faction;

    public void Show(Car data)
    {
        titleInfo.text = LanguageManager.Instance.GetText(data.Name);
        typeInfo.text = LanguageManager.Instance.GetText(data.Type);
        weightInfo.text = LanguageManager.Instance.GetText(data.Weight);
        level.spriteName = UIGlobal.GetCarLevel(data.Level);
    }
}
