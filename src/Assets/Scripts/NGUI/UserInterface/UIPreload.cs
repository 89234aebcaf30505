/*
 * Preloads UI by path: Awake publishes the instance, and Load passes each path in preloads to
 * UIManager.LoadUI with false. A null array does nothing.
 */
using UnityEngine;

class UIPreload : MonoBehaviour
{
    public static UIPreload instance = null;
    void Awake()
    {
        instance = this;
    }

    public string[] preloads;
    public void Load()
    {
        if (preloads == null)
        {
            return;
        }
        for (int i = 0; i < preloads.Length; i++)
        {
            LoadUIAt(preloads[i]);
        }


    }

    public void LoadUIAt(string path)
    {
        UIManager.Instance.LoadUI(path, false);
    }

}
