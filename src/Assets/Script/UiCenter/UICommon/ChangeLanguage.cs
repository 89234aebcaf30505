/*
 * On start, replaces the attached UILabel's text with its translation unless the language is CH,
 * and zeroes its letter spacing for EN.
 */
using UnityEngine;

public class ChangeLanguage : MonoBehaviour
{

    void Start ()
    {
	    if(Config.LanguageType == "CH")
        {
            return;
        }
        UILabel label = GetComponent<UILabel>();
        label.text = LanguageManager.Instance.GetText(label.text);
        if(Config.LanguageType == "EN")
        {
            label.spacingX = 0;
        }

	}
}
