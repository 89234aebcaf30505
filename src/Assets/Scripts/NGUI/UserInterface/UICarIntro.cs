/*
 * Shows a car's localized description in the info label.
 */
using UnityEngine;

public class UICarIntro : UIBase
{
    public UISprite girl;
    public UILabel info;

    public void Show(string description)
    {
        info.text = LanguageManager.Instance.GetText(description);
    }
}
