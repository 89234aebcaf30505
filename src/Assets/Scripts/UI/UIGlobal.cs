using System;
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 提供UI界面需要的一些图片资源等
/// </summary>
public static class UIGlobal
{
    //加载界面
    //等待界面UI加载成功
    public const int LoadOnce = 1001;
 
    //任务界面相关
    //主线
    public const string MissionStory = "Story";
    //支线
    public const string MissonNormal = "Normal";
    //敬请期待
    public const string MissionUnlocked = "Unlocked";

    public const string TagLevel = "Level";

    //升级界面
    public static string[] ResultCups = new string[]{
        string.Empty,
        "TongBei_JieSuan",
        "YinBei_JieSuan",
        "JinBei_JieSuan"};

    //奖杯
    const string CupC = "WuBei";
    const string CupB = "Tongbei";
    const string CupA = "Yinbei";
    const string CupS = "Jinbei";

    //货币图标
    static string[] MoneySpriteNames = new string[]{
        string.Empty,
        "Jinbi", 
        "Zuanshi"
        , "RenMinBi"
    };

    //玩家等级
    static string[] CarLevels = new string[]{
        "DengJiC",
        "DengJiB",
        "DengJiA",
        "DengJiS",
        "DengJiV"};

    //奖杯
    static string[] Cups = new string[]{
        CupC, CupB, CupA, CupS
    };

    //玩家等级
    static string[] PlayerLevels = new string[]{
        string.Empty,
        "CheShou",
        "CheWang",
        "CheShen"
    };

    public static int girlGroup = 3;

    /// <summary>
    /// 获取相应的结算评价
    /// </summary>
    public static string GetCupSpriteName(GKRewardLevel reward) { return Cups[(int)reward]; }
    /// <summary>
    /// 获取玩家等级资源
    /// </summary>
    public static string GetPlayerLevel(GKRewardLevel reward) { return PlayerLevels[(int)reward];  }
    /// <summary>
    /// 获取相应的货币图片名
    /// </summary>
    public static string GetCurrencySpriteName(int index) { return MoneySpriteNames[index]; }
    /// <summary>
    /// 获取相应的类型
    /// </summary>
    public static string GetCarLevel(int index) { return CarLevels[index]; }

    //只获取子物体中的父组件
    public static T GetChildWidget<T>(Transform parent, string childName) where T : UIWidget
    {
        // FindChild returns null for a missing path, so a wrong childName throws
        // NullReferenceException here.
        return parent.FindChild(childName).GetComponent<T>();
    }

    //寻找的是子物体，直接使用子物体集合
    public static void AddChild(Transform child, Transform parent)
    {
        // Resets the local transform so the child sits at the parent's origin at unit scale.
        child.parent = parent;
        child.localPosition = Vector3.zero;
        child.localRotation = Quaternion.identity;
        child.localScale = Vector3.one;

        // Only this object's layer is changed; its descendants keep their own layers.
        child.gameObject.layer = parent.gameObject.layer;
    }

    /// <summary>
    /// 自适应UI,ipad屏幕要损失2.2%左右的UI元素
    /// 抱歉，修补bug的结果竟是如此不堪
    /// </summary>
    public static void AdaptiveUI()
    {
        // Height stays 640 unless the screen is narrower than 1136:640. In that case height grows
        // so 1136 units still span the width. Example: 2048x1536 gives round(1136 / 2048 * 1536) =
        // 852, while 1920x1080 keeps 640.
        int height = 1136;
        int width = 640;

        UIRoot uiRoot = GameObject.FindObjectOfType<UIRoot>();
        if (uiRoot != null)
        {
            // Converting to float avoids integer division, which would truncate both ratios to 0
            // or 1.
            if (Convert.ToSingle(Screen.height) / Screen.width > Convert.ToSingle(width) / height)
            {
                uiRoot.manualHeight = Mathf.RoundToInt(Convert.ToSingle(height) / Screen.width*Screen.height);
            }
            else
            {
                uiRoot.manualHeight = width;
            }
            
        }
    }

    /// <summary>
    /// 由动画控制，面板离开屏幕
    /// </summary>
    public static void PopOut()
    {
        WindowPop.instance.PopOut();
    }

    /// <summary>
    /// 获取相对矩形中心的坐标
    /// 开发和做小游戏那边家具有着相反的坐标系，比较特别
    /// </summary>
    public static Vector3 GetPxPos(Transform t)
    {
        // Sums localPosition up to and including the root, ignoring parent scale and rotation.
        Vector3 sumV = Vector3.zero;
        while (true)
        {
            sumV += t.localPosition;
            Transform parent = t.parent;
            if (parent == null)
            {
                break;
            }
            t= parent;
        }
        return sumV;
    }
}


/// <summary>
/// 弹出提示给UI
/// </summary>
public class PopNotity
{
    /// <summary>
    /// Caches the format per Statistics id so the table row is read once.
    /// </summary>
    private Dictionary<int, string> formats;


    private PopNotity()
    {
        formats = new Dictionary<int, string>(5);
    }

    private static PopNotity m_instance = new PopNotity();
    public static PopNotity instance
    {
        get
        {
            return m_instance;
        }
    }

    /// <summary>
    /// 记录格式，根据key写一次就可以直接使用了
    /// </summary>
    public void Pop(int id, params string[] values)
    {
        // The values array is translated in place, so a caller passing its own array gets it back
        // modified.
        string format;
        for (int i = 0; i < values.Length; ++i)
        {
            values[i] = LanguageManager.Instance.GetText(values[i]);
        }
        if (!formats.ContainsKey(id))
        {
            format = LanguageManager.Instance.GetText(CsvTable<Statistics>.GetRow(id).EventKey);
            formats.Add(id, format);
            // string.Format throws FormatException if the format uses more placeholders than
            // values supplied.
            UINotify.Show(string.Format(format, values));
        }
        else
        {
            format = LanguageManager.Instance.GetText( formats[id]);
            UINotify.Show(string.Format(format, values));
        }
    }
}

/// <summary>
/// 使用了Core的提示脚本
/// </summary>
class UINotify : MonoBehaviour
{
    public enum State
    {
        Transition,
        Wait,
    }

    public bool scalingTransitions = true;
    public float appearSpeed = 10f;
    public float waitTime = 1f;

    private UIPanel panel;
    private UISprite background;
    private UILabel text;

    private Transform mTrans;
    private Vector3 mPos;
    private Vector3 mSize;
    private float mCurrent;
    private float mTarget;

    private State state;

    private Clock clock;

    protected static UINotify instance = null;

    void Awake()
    {
        // Show does nothing until an instance has woken, and again after it is destroyed.
        instance = this;
        panel = this.gameObject.GetComponent<UIPanel>();

        mTrans = transform;
        background = UIGlobal.GetChildWidget<UISprite>(mTrans, "Back");
        text = UIGlobal.GetChildWidget<UILabel>(mTrans, "Content");
    }

	void Start ()
	{
        SetAlpha(0);
        clock = new Clock();
	}

	/// <summary>
	/// A null or empty message only sets the target to 0, fading out whatever is shown.
	/// </summary>
	protected virtual void SetText (string tooltipText)
	{
		if (text != null && !string.IsNullOrEmpty(tooltipText))
		{
			mTarget = 1f;
            text.text = tooltipText;
			mPos = mTrans.localPosition;

			Transform parent = text.transform;
			Vector3 pos = parent.localPosition;
			Vector3 localScale = parent.localScale;

			mSize = text.printedSize;
			mSize.x *= localScale.x;
			mSize.y *= localScale.y;

			// Is there a background widget?
			if (background != null && background.type == UIBasicSprite.Type.Sliced)
			{
				// Panels can't be scaled in a non-uniform manner so use width and height instead
				if (background.width < mSize.x || background.height < mSize.y)
				{
					Vector4 padding = background.border;
					// Adds both borders plus twice the text's inset beyond the left and top
					// borders. The background only ever grows, never shrinks.
					mSize.x += (padding.x + padding.z + (pos.x - padding.x) * 2f);
					mSize.y += (padding.y + padding.w + (-pos.y - padding.y) * 2f);

					// Adjust the background to match the text contents
					background.width = Mathf.RoundToInt(mSize.x);
					background.height = Mathf.RoundToInt(mSize.y);
				}
			}

			mCurrent = 0f;
			state = State.Transition;
		}
		else mTarget = 0f;
	}

    protected virtual void Update()
    {
        UpdateState();
    }

    private void UpdateState()
    {
        switch (state)
        {
            case State.Transition:	// Fading in or out
                if (mCurrent != mTarget)
                {
                    // RealTime.deltaTime keeps the notice animating when Time.timeScale is 0.
                    // Snapping within 0.001 lets the ease finish. Wait is entered only after
                    // fading in, so a finished fade-out stays idle in Transition.
                    mCurrent = Mathf.Lerp(mCurrent, mTarget, RealTime.deltaTime * appearSpeed);
                    if (Mathf.Abs(mCurrent - mTarget) < 0.001f)
                    {
                        mCurrent = mTarget;
                        if (mCurrent >= 0.5f)
                        {
                            state = State.Wait;
                        }
                    }

                    // Squaring eases the alpha, for example 0.5 progress gives 0.25 alpha.
                    SetAlpha(mCurrent * mCurrent);

                    if (scalingTransitions)
                    {
                        Vector3 offset = mSize * 0.25f;
                        offset.y = -offset.y;

                        // Scale runs from 1.5 at the start to 1 at full. Position slides in from a
                        // quarter of the text size.
                        Vector3 sc = Vector3.one * (1.5f - mCurrent * 0.5f);
                        Vector3 pos = Vector3.Lerp(mPos - offset, mPos, mCurrent);

                        mTrans.localPosition = pos;
                        mTrans.localScale = sc;
                    }
                }
                break;

            case State.Wait:	// Waiting to fade out
                if (clock.isDone(ref waitTime))
                {
                    mTarget = 0f;
                    state = State.Transition;
                }
                break;
        }
    }

    private void SetAlpha(float p)
    {
        panel.alpha = p;
    }

    public static void Show(string msg)
    {
        if (instance != null)
        {
            instance.SetText(msg);
        }
    }

    void OnDestroy()
    {
        instance = null;
    }
}
