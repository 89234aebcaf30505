/*
 * Refreshes the goal text for the current race level each time the object is enabled.
 */
using UnityEngine;

public class WinOption : MonoBehaviour
{
    public UILabel label;
    void OnEnable()
    {
        label.text = LanguageManager.Instance.GetText(RaceLevel.instance.goal);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
