/*
 * A clickable settlement chest that wobbles periodically until opened, switches to its "_open"
 * sprite on click and notifies listeners. The file also has a bonus display child.
 */
using System;
using UnityEngine;
using Holoville.HOTween;

/// <summary>
/// Damped sine wobble on the z rotation: the angle is sin(w*t) * Magnitude, with w falling linearly
/// from 90 to 45 over duration.
/// </summary>
public class ChestShake
{
    Transform trans;
    
    float Magnitude;//抖动幅度
    float duration;//震动时长
    static float initW = 90f;
    float w;
    float t = 0;
    Vector3 euler;
    public bool enabled;
    float defZ;
    public ChestShake(Transform chest,float duration, float px)
    {
        trans = chest;
        euler = trans.eulerAngles;
        defZ = euler.z;
        this.duration = duration;
        this.Magnitude = px;
        w = initW;
    }

    public void Update()
    {
        if(enabled)
        {
            t += Time.deltaTime;
            w= Mathf.Lerp(initW, initW/2, t / duration);
            float delta = Mathf.Sin(w * t) * Magnitude;
         
            // Checked after the angle is computed, so the final frame restores the original z
            // instead of applying a last offset.
            if (t >= duration)
            {
                Stop();
                return;
            }
            
            euler.z = delta;
            trans.eulerAngles = euler;
        }
    }

    public void Stop()
    {
        t = 0;
        enabled = false;
        euler.z = defZ;
        trans.eulerAngles = euler;
    }
}

[RequireComponent(typeof(UISprite))]
public class UIChest : MonoBehaviour
{
    public UISprite sprite;
    private string openFrame;
    static string openSuffix = "_open";
    public UIChestBonus bonus;

    public Vector3 pos
    {
        get
        {
            return transform.position;
        }
    }

    public int seq { get; private set; }

    ChestShake shake;
    const float shakeTime = 2f;
    const float delay = 2f;//在震动shakeTime时长后n秒继续震动
    const float shakePx = 3f;
    float next;

    /// <summary>
    /// The open frame name is derived by suffix (for example "box" becomes "box_open"). The shake
    /// is created once and reused, and isOpened is reset so shaking resumes.
    /// </summary>
    public void SetFace(int seq,string closeFrame, Vector3 localPos, Transform parent)
    {
        this.seq = seq;
        sprite.spriteName = closeFrame;
        sprite.MakePixelPerfect();
        this.openFrame = closeFrame + openSuffix;
        if (shake == null)
        {
            shake = new ChestShake(sprite.transform, shakeTime, shakePx);
        }
        UIGlobal.AddChild(transform, parent);
        transform.localPosition = localPos;
        isOpened = false;
    }
    public event Action<int> opening;
    public event Action opened;
    bool isOpened = false;

    public void Opened()
    {
        sprite.spriteName = openFrame;
        sprite.MakePixelPerfect();
        shake.Stop();
        isOpened = true;
        AudioManager.Instance.PlayAudio(221);
    }

    /// <summary>
    /// Comparing against openFrame ignores clicks on a chest that is already open; opening fires
    /// with seq before opened.
    /// </summary>
    public void OnClick()
    {
        if (sprite.spriteName != openFrame)
        {
            Opened();
            if(opening!=null)
            {
                opening(seq);
            }
            if (opened != null)
            {
                opened();
            }
        }
    }

    public void Hide()
    {
        gameObject.SetActive(false);
        bonus.SetVisible(false);
    }
    public void Show()
    {
        gameObject.SetActive(true);
    }
    void Update()
    {
        shake.Update();
        // While unopened, a 2-second shake starts every shakeTime + delay = 4 seconds.
        if(!isOpened && Time.time > next)
        {
            next = Time.time + shakeTime + delay;
            shake.enabled = true;
        }
    }
}

public class UIChestBonus : MonoBehaviour
{
    UISprite icon;
    UILabel countLabel;
    bool isCached = false;
    /// <summary>
    /// The Icon and Count children are looked up once, and the count is shown with an "x" prefix,
    /// such as "x3".
    /// </summary>
    public void Set(string propImg, int count)//prop:ID,Img_ID:Name
    {
        if (!isCached)
        {
            isCached = true;
            icon = UIGlobal.GetChildWidget<UISprite>(transform, "Icon");
            countLabel = UIGlobal.GetChildWidget<UILabel>(transform, "Count");
        }
        countLabel.text = "x" + count;
        icon.spriteName = propImg;
        SetVisible(true);
    }
    public void SetVisible(bool value)
    {
        gameObject.SetActive(value);
    }

}
