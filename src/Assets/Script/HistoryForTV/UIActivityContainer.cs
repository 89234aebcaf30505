/*
 * Drives a vertical NGUI wrap list of activity banners. Sale activities come from the JSON in
 * Config.HuoDongJason and start a store purchase when clicked; jump activities are added at
 * runtime and open another UI. OnLoad must run first: it subscribes to purchase results, fills
 * datas and the wrap children, and creates the clock that Update polls to roll the list one item
 * at a time. Drags snap to the nearest item through the SpringPanel, and a bought non-consumable
 * is removed once the spring settles.
 */
using System.Collections.Generic;
using UnityEngine;

public class ActivityBase
{
    public int imgID;
    public GameObject pic;
}
public class SaleActivity : ActivityBase
{
    public int storeID;

    /// <summary>
    /// Filled from the StoreItem table after parsing, not read from the JSON.
    /// </summary>
    [JsonFx.Json.JsonIgnore]
    public bool isNonCosum;
}

public class JumpActivity : ActivityBase
{
    public bool isPopup;
    public string uiEntry = string.Empty;
}

public class UIActivityContainer : MonoBehaviour
{
    /// <summary>
    /// The backing sprite grows with the item count up to this many items.
    /// </summary>
    private const int MaxAtScreen = 3;
    /// <summary>
    /// Auto-roll and dragging stay off unless there are more children than this.
    /// </summary>
    private const int RollDisableCount = 1;

	public float autoRollDuration = 3f;
    public GameObject activityPrefab;
    private UIScrollView scroll;
    private UIPanel panel;
    private UIWrapContent wrapContent;
	public GameObject group;

    private bool isSameOne = true;
    private bool isRollEnable = true;
    private bool isCached;

    private SpringPanel sp;

    private int cur;
    private Clock clock;
    private float warpY;
    private Vector3 faPos;
    private List<ActivityBase> datas;
    public UISprite back;
    /// <summary>
    /// Set when a tracked non-consumable purchase succeeds; the spring's onFinished handler then
    /// removes buying and resets this flag.
    /// </summary>
    private bool isDel;
    /// <summary>
    /// The sale activity whose purchase is in progress, or null when none is; OnClick starts no new
    /// purchase until this is cleared.
    /// </summary>
    private SaleActivity buying;
    private JumpActivity exchangeA;

    public void OnLoad()
    {
        UIManager.GetUI<UIStore>().dealSuccess += UIActivityContainer_deal;

        AddActivities();

        warpY = wrapContent.transform.localPosition.y;

        clock = new Clock();

        ModifyClipRegion();
    }

    /// <summary>
    /// Hides the banner and resets the panel to y 0 with a zero clip offset. It then removes the
    /// banner from the wrap children and datas, resizes the backing and rechecks rolling.
    /// </summary>
    private void RemoveActivity(ActivityBase a)
    {
        GameObject obj = a.pic;
        obj.SetActive(false);
        Vector3 proundPos = panel.transform.localPosition;
        proundPos.y = 0;
        panel.transform.localPosition = proundPos;
        panel.clipOffset = Vector2.zero;
        wrapContent.Remove(obj);
        datas.Remove(a);

        ModifyClipRegion();
    }

    private void ModifyClipRegion()
    {
        int count =wrapContent.mChildren.size;

        // For example, 5 children give a backing height of 3 * itemSize, and 2 children give 2 *
        // itemSize.
        count = count < MaxAtScreen ? count : MaxAtScreen;

        back.height = count * wrapContent.itemSize;

        CheckRollEnable();
    }

    private void CheckRollEnable()
    {
        // With zero or one child, both auto-roll in Update and scroll-view dragging are turned
        // off.
        bool isEnable = wrapContent.mChildren.size > RollDisableCount;
        isRollEnable = isEnable;
        scroll.enabled = isEnable;
    }

    private void AddActivities()
    {
		// Component lookups and event hooks run only while isCached is false; datas is rebuilt on
		// every call.
		if (!isCached)
		{
			panel = NGUITools.FindInParents<UIPanel>(group);
            // Any clip movement, whether from dragging or from the spring, clears the clock that
            // Update polls.
            panel.onClipMove += (p) =>
                {
                    clock.Clear();
                };
			scroll = panel.GetComponent<UIScrollView>();
            scroll.onDragFinished += OnDragFinished;
            sp = panel.GetComponent<SpringPanel>();
            // A bought non-consumable is removed here, after the spring finishes, rather than in
            // the purchase callback.
            sp.onFinished += () =>
                {
                    if (isDel)
                    {
                        isDel = false;
                        RemoveActivity(buying);
                        buying = null;
                    }
                    if (sp.enabled)
                    {
                        return;
                    }
                };
			wrapContent = group.GetComponent<UIWrapContent>();
		}

        datas = new List<ActivityBase>(5);
        SaleActivity[] temp = JsonManager.StringToObject<SaleActivity[]>(Config.HuoDongJason);
        int count = temp.Length;
        bool canShow = true;
        int storeId = -1;
		for (int i = 0; i < count; i++)
        {
            storeId = temp[i].storeID;
            // Entries the store reports as not present are skipped and get no banner.
            canShow = UIStore.CheckPresent(storeId);

            if (!canShow)
            {
                continue;
            }

            GameObject clone = NGUITools.AddChild(group, activityPrefab);
            string icon = CsvTable<Img>.GetRow(temp[i].imgID).Name;
            temp[i].pic = clone;
            clone.name = icon;
            clone.GetComponent<UISprite>().spriteName = icon;
            UIButton btn = clone.GetComponent<UIButton>();
            btn.normalSprite = icon;
            EventDelegate.Add(btn.onClick, OnClick);

            temp[i].isNonCosum = CsvTable<StoreItem>.GetRow(storeId).IsNonCosum;

            datas.Add(temp[i]);
		}

		wrapContent.SortBasedOnScrollMovement();
    }

    private void UIActivityContainer_deal(bool success, int id)
    {
        // With no purchase from this list pending, a successful purchase made elsewhere removes
        // non-consumable sale activities with the same store id.
        if (buying == null && success)
        {
            for (int i = 0; i < datas.Count; i++)
            {
                SaleActivity sa = datas[i] as SaleActivity;

                if (sa != null)
                {
                    if (sa.storeID == id && sa.isNonCosum)
                    {
                        RemoveActivity(datas[i]);
                    }
                }
            }
            return;
        }

        if (success)
        {
            // A success for a different id leaves buying set. A matching non-consumable defers its
            // removal to the spring's onFinished through isDel, while a consumable just ends the
            // purchase.
            if (buying.storeID == id)
            {
                bool isNonCost = CsvTable<StoreItem>.GetRow(id).IsNonCosum;
                if (isNonCost)
                {
                    isDel = true;
                }
                else
                {
                    buying = null;
                }
            }
        }
        else
        {
            buying = null;
        }
    }

    /// <summary>
    /// Only sale activities respond here, and only while no purchase is pending; the clicked button
    /// is matched against each banner's pic.
    /// </summary>
    private void OnClick()
    {
        GameObject caller = UIButton.current.gameObject;
        for (int i = 0; i < datas.Count; i++)
        {
            SaleActivity sa = datas[i] as SaleActivity;

            if (sa == null)
            {
                continue;
            }

            if (buying == null)
            if (datas[i].pic == caller)
            {
                buying = sa;
                UIManager.GetUI<UIStore>().Item_buy(buying.storeID);
            }
        }
    }

    private void OnDragFinished()
    {
        if (sp.enabled)
        {
            return;
        }

        // Picks the child whose y minus the clip offset is nearest zero and below itemSize; if no
        // child is that close, index 0 is used.
        int nearIndex = 0;
        float nearDis = wrapContent.itemSize;
        for (int i = 0; i < wrapContent.mChildren.size; i++)
        {
            float wDy = wrapContent.mChildren[i].localPosition.y;
            wDy -= panel.clipOffset.y;
            wDy = Mathf.Abs(wDy);
            if (wDy < nearDis)
            {
                nearDis = wDy;
                nearIndex = i;
            }
        }

        float dy = wrapContent.mChildren[nearIndex].localPosition.y;
        float cy = dy - panel.clipOffset.y;

        // Example: child y -200 and clipOffset.y -180 give cy -20, so the target raises the panel
        // by 20 and that child lines up with the clip offset.
        Vector3 target = panel.transform.localPosition - cy * Vector3.up;

        isSameOne = cur == nearIndex;

        if (!isSameOne)
        {
            cur = nearIndex;
        }

        sp.target = target;
        sp.enabled = true;
    }

    void Update()
    {
        if (isRollEnable)
        {
            // When the clock reports that the duration has passed, steps the panel to the next
            // whole item.
            if (clock.isDone(ref autoRollDuration))
            {
                int itemSize = wrapContent.itemSize;
                Vector3 target = panel.transform.localPosition;
                // y is truncated to int before the integer division. With itemSize 100, y 250
                // gives 2 then 3, so the target is 300; y 299 also lands on 300.
                int yc = (int)target.y / itemSize;
                yc = yc + 1;
                target.y = yc * itemSize;
                sp.target = target;
                sp.enabled = true;
            }
        }
    }

    public void Reset()
    {
        panel.clipOffset = Vector2.zero;
        panel.transform.localPosition = Vector3.zero;
    }

    public void AddDoubleReward()
    {
        // 1305 serves both as this activity's image id and as the key that stops it from being
        // added twice.
        if (IsExists(1305))
        {
            return;
        }
        exchangeA = new JumpActivity();
        exchangeA.imgID = 1305;
        exchangeA.uiEntry = "UIExchange";
        exchangeA.isPopup = true;
        Add(exchangeA);
    }

    public void AddAiPai()
    {
        if (IsExists(1306))
        {
            return;
        }
        JumpActivity ap = new JumpActivity();
        ap.imgID = 1306;
        ap.uiEntry = "UIAiPai";
        ap.isPopup = true;
        Add(ap);
    }

    /// <summary>
    /// exchangeA is kept so that this removes the same banner AddDoubleReward created.
    /// </summary>
    public void RemoveDoubleReward()
    {
        if (exchangeA != null)
        {
            RemoveActivity(exchangeA);
        }
    }

    private GameObject AddActivityObj(int imgID, EventDelegate.Callback click)
    {
        GameObject clone = NGUITools.AddChild(group, activityPrefab);
        string icon = CsvTable<Img>.GetRow(imgID).Name;
        clone.name = icon;
        clone.GetComponent<UISprite>().spriteName = icon;
        UIButton btn = clone.GetComponent<UIButton>();
        btn.normalSprite = icon;
        EventDelegate.Add(btn.onClick, click);

        return clone;
    }

    public void Add(JumpActivity data)
    {
        // The UI is looked up by name now; the banner click either pops its object as a window or
        // calls Show, depending on isPopup.
        UIBase ui = UIManager.GetUIObject(data.uiEntry);

        GameObject obj;
        if (data.isPopup)
        {
            GameObject uiObj = ui.gameObject;
            obj = AddActivityObj(data.imgID, () => { WindowPop.instance.PopIn(uiObj); });
        }
        else
        {
            obj = AddActivityObj(data.imgID, () => { ui.Show(); });
        }

        data.pic = obj;

        datas.Add(data);

        // New banners go to the end of datas; the wrap children are then re-sorted and the backing
        // resized.
        wrapContent.SortBasedOnScrollMovement();

        ModifyClipRegion();
    }

    public bool IsExists(int imgID)
    {
        // A linear search on imgID over datas, which OnLoad must already have created.
        return datas.Find((ActivityBase one) =>
            {
                return imgID == one.imgID;
            }) != null;
    }
}
