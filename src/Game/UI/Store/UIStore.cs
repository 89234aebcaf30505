/*
 * Main store screen. OnLoad creates a UIStoreItem for each entry in StoreSystem.analysis.stores.
 * It skips bought non-consumables and, when Pay.IsDX is set, items costing under 1. Each item's
 * buy leads to Item_buy, which blocks overlapping purchases with a static flag, remembers the
 * item, and either charges coins or diamonds through PackData or starts an RMB payment through
 * Pay.TryPay. Both paths end in PurchasedCallback, which raises dealSuccess, runs PurchaseSuccess
 * on success, and clears the flag. TV-remote navigation shows four items at a time, and the arrow
 * buttons slide the grid and rebuild focus group 2.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class UIStore : UIBase {

    public GameObject storeItemPrefab;
    public UIGrid grid;

    UISinglePopup singlePopup;
    UIBagPopup bagPopup;

    TweenPosition tween;
    StoreItem item;
    Vector3 tempPos;

    UIExchange exchangePart;

    /// <summary>
    /// Set when a purchase starts and cleared only at the end of PurchasedCallback. While it is
    /// set, Item_buy ignores further requests.
    /// </summary>
    static bool isPurchasing = false;

    /// <summary>
    /// These are Prop table rows whose name and image are shown when a coin or diamond offer is
    /// bought.
    /// </summary>
    const int CoinProp = 1002000;
    const int DiamondProp = 1002001;

    //是否需要更新
    bool isNeedHide;

    /// <summary>
    /// Index 0 is the left arrow and index 1 the right arrow. arrowClicks is parallel to this
    /// array.
    /// </summary>
    Transform[] arrowBtns = new Transform[2];

    TVController.click[] arrowClicks = new TVController.click[2];

    //每次展示几个item
    int shownum = 4;

    //每次移动的距离
    float movedis = 250f;

    int itemcount;

    /// <summary>
    /// Index of the first visible item. ItemMove shifts it by 1 or 2 and keeps it between 0 and
    /// itemcount - shownum.
    /// </summary>
    int Index;

    bool canMove = true;

    /// <summary>
    /// Holds the step chosen by ItemMove. It stays 0 when no move is possible and is reset to 0
    /// after each completed move.
    /// </summary>
    int movecount;

    /// <summary>
    /// Localized in OnLoad. It is appended to the count in the coin or diamond popup on the first
    /// exchange.
    /// </summary>
    string doubleStr = "(首充双倍)";

    /// <summary>
    /// Raised with the success flag and the item ID. It fires on every success, but on failure only
    /// for RMB purchases.
    /// </summary>
    public event Action<bool, int> dealSuccess;

    List<UIStoreItem> itemLst = new List<UIStoreItem>();

    /// <summary>
    /// Applies the same visibility rules as the OnLoad filter to a single sale id.
    /// </summary>
    public static bool CheckPresent(int saleID)
    {
        StoreItem si = CsvTable<StoreItem>.GetRow(saleID);

        bool isShow = true;
        string id = si.ID.ToString();

        if (si.IsNonCosum)
        {
            bool isPurchased = Save.GetStoreData().purchasedNonCosums.ContainsKey(id);
            isShow = !isPurchased;
        }

        // When IsDX is set, items costing under 1 (a cost of 0, for example) are not offered.
        if (isShow && Pay.IsDX && si.Cost < 1)
        {
            isShow = false;
        }

        return isShow;
    }

    public override void OnLoad()
    {
        base.OnLoad();

        doubleStr = LanguageManager.Instance.GetText(doubleStr);

        StoreSave store = Save.GetStoreData();

        List<StoreItem> storeData = StoreSystem.analysis.stores;

        GameObject parent = grid.gameObject;
        for (int i = 0; i < storeData.Count; i++)
        {
            StoreItem si = storeData[i];

            bool isShow = true;
            string id = si.ID.ToString();

            //是否显示为按钮
            if (si.IsNonCosum)
            {
                bool isPurchased = store.purchasedNonCosums.ContainsKey(id);
                isShow = !isPurchased;
            }

            //是否显示
            //与sdk相关，充值相关
            if (isShow)
            {
                if (Pay.IsDX && si.Cost < 1)
                {
                    isShow = false;
                }
            }

            if (!isShow)
            {
                continue;
            }

            GameObject item = NGUITools.AddChild(parent, storeItemPrefab);
            // Naming the object after the item ID lets PurchaseSuccess find it with
            // grid.transform.Find.
            item.name = id;
            UIStoreItem sitem = item.GetComponent<UIStoreItem>();
			// This shared counter goes up once per created item and down once per non-consumable
			// bought.
			ArrowManager.StoreItemNum ++;

            string imgName = GetImg(si.ImgID);
            string markImgName = string.Empty;
            bool isMark = si.MarkImgID > 0;
            if(isMark)
            {
                markImgName = GetImg(si.MarkImgID);
            }
    
            sitem.Load(imgName, markImgName, si);
            // Subscribes the one-argument Item_buy, which pauses the game and plays the click
            // sound.
            sitem.buy += Item_buy;
            
            itemLst.Add(sitem);
        }
        itemcount = itemLst.Count;


        //排序
        grid.repositionNow = true;

        tween = gameObject.GetComponent<TweenPosition>();

        singlePopup = UIManager.GetUI<UISinglePopup>();
        // These are assignments, so any earlier closed handler on either popup is replaced.
        singlePopup.closed = PopupClosed;

        UIBagPopup bp = UIManager.GetUI<UIBagPopup>();
        bp.closed = PopupClosed;

        // This position is restored in OnHide.
        tempPos = transform.position;

        exchangePart = UIManager.GetUI<UIExchange>();


        arrowBtns[0] = transform.FindChild("Btns/Left");
        arrowBtns[1] = transform.FindChild("Btns/Right");

        arrowClicks[0] = ItemMoveLeft;
        arrowClicks[1] = ItemMoveRight;


    }

    void ItemMoveLeft()
    {
        if (!canMove)
        {
            return;
        }
        StartCoroutine(ItemMove(true));
    }

    void ItemMoveRight()
    {
        if (!canMove)
        {
            return;
        }
        StartCoroutine(ItemMove(false));
    }

    /// <summary>
    /// A left move goes back by 2 items, or by 1 when Index is 1. A right move goes forward by 2
    /// while that stays within itemcount - shownum, or by 1 to reach it exactly. For example, with
    /// 9 items and Index 3, a right move goes to 5 (dis -500). Another right move at 5 finds no
    /// step, so nothing moves.
    /// </summary>
    IEnumerator ItemMove(bool isLeft)
    {
        // Arrow presses are ignored until the tween's wait finishes.
        canMove = false;
        float dis = 0;
        if (isLeft)
        {
            if (Index > 1)
            {
                movecount = 2;
            }
            else if (Index == 1)
            {
                movecount = 1;
            }
            dis = movedis * movecount;
            Index -= movecount;
        }
        else
        {
            if (Index + 2 <= itemcount - shownum)
            {
                movecount = 2;
            }
            else if (Index + 1 == itemcount - shownum)
            {
                movecount = 1;
            }
            dis = -movedis * movecount;
            Index += movecount;
        }
        if (movecount > 0)
        {
            // Clears the item buttons (TV group 2) before the grid moves. RefreshButton registers
            // the newly visible items after the wait.
            TVController.ClearOneTVbutton(2);
        }
        // The tween lasts 0.3 seconds per step. With movecount 0 it has no length and no
        // displacement.
        Holoville.HOTween.HOTween.To(grid.transform, 0.3f * movecount, new Holoville.HOTween.TweenParms().Prop("localPosition", new Vector3(grid.transform.localPosition.x + dis, grid.transform.localPosition.y)));
        yield return new WaitForSeconds(0.3f * movecount);
        if (movecount > 0)
        {
            movecount = 0;
            RefreshButton();
        }
        canMove = true;
    }

    public override void OnShow()
    {
        base.OnShow();

        WindowPop.instance.poping = LoseFocus;

        TVController.SetPageState(TVController.PageState.Page_Store);
    }

    public override void GetButtonTrans()
    {
        base.GetButtonTrans();

        // The arrow buttons are registered first. The item buttons follow with isdelete false, so
        // group 2 is not cleared at this point.
        TVController.AddTVbutton(arrowBtns, arrowClicks, false);

        RefreshButton(false);
    }

    void RefreshButton(bool isdelete = true)
    {
        if (isdelete)
        {
            TVController.ClearOneTVbutton(2);
        }
        
        // Fills up to four slots from Index onward. With 6 items and Index 4, slots 0 and 1 are
        // filled and slots 2 and 3 stay null.
        Transform[] itemBtns = new Transform[4];
        TVController.click[] itemClicks = new TVController.click[4];
        for (int i = Index; i < itemLst.Count; i++)
        {
            if (i < Index + 4)
            {
                
                itemBtns[i - Index] = itemLst[i].button.transform;
                itemClicks[i - Index] = itemLst[i].ClickBuy;
            }
        }
        
        TVController.AddTVbutton(itemBtns, itemClicks, false);
    }

    void OnEnable()
    {
        if (isNeedHide)
        {
            grid.repositionNow = true;
        }

    }

    public static bool inPurchase
    {
        get
        {
            return isPurchasing;
        }
    }

    /// <summary>
    /// Set by the two-argument overload. It runs only after a successful purchase while UIGirl or
    /// UICarPurchase is showing, and is then cleared.
    /// </summary>
    System.Action thirdBuyCallback;

    //第三方
	public void Item_buy(int id, Action successCallback)
	{
		thirdBuyCallback = successCallback;
		Item_buy(id);
		
	}
	public void Item_buy(int id, bool isPause)
	{
		if (!isPurchasing)
		{
			isPurchasing = true;

			// item stays as the current purchase until the next Item_buy, and both callbacks read
			// it.
			item = CsvTable<StoreItem>.GetRow(id);

			
		
			// Any CostType other than these three does nothing.
			MoneyType moneyType = (MoneyType)item.CostType;
			switch (moneyType)
			{
				case MoneyType.RMB:
					BillingCode bc = CsvTable<BillingCode>.GetRow(item.BillID);
					if (bc != null)
					{
						string jdCode = bc.JD_CODE;
						// No options are passed here. PurchasedCallback reads only the current
						// item.
						Pay.TryPay(isPause, PurchasedCallback, jdCode);
					}
					break;
				case MoneyType.Coin:
                case MoneyType.Diamond:
					PackData pd = Save.GetPackData();
					bool isSucess = false;
					// The cost is truncated to an int. The result is reported synchronously with
					// null arguments.
					pd.Cost(moneyType, (int)item.Cost, out isSucess);
					PurchasedCallback(isSucess, null);
					
					break;
			}
		}
		
	}
	
    public void Item_buy(int id)
    {
		// The default overload pauses the game. The click sound plays even when the request is
		// ignored because a purchase is running.
		Item_buy(id, true);

        //点击音效
        AudioManager.Instance.PlayAudio(203);
    }

    void PurchaseSuccess()
    {
        int id = item.ID;

   
        // A non-consumable is recorded in the save and its grid entry hidden. The grid is laid out
        // now if the screen is showing, or marked for OnEnable otherwise.
        if (item.IsNonCosum)
        {
            Save.GetStoreData().Save(id);

            GameObject target = grid.transform.Find(id.ToString()).gameObject;
            target.SetActive(false);

            if (InShowing())
            {
                UIButton btn = target.GetComponent<UIStoreItem>().button; 
                grid.repositionNow = true;
            }
            else
            {
                isNeedHide = true;
            }
			
			ArrowManager.StoreItemNum --;
			// The paging count and itemLst shrink together. ItemMoveLeft then shifts the view back
			// by up to two items and rebuilds the TV buttons, unless a move is already running.
			itemcount --;
			for (int i = 0; i < itemLst.Count; i++) 
			{
				if (itemLst[i].id == id)
				{
					itemLst.RemoveAt(i);
					break;
				}
			}
			ItemMoveLeft();
        }

        //数值处理
        //配置表数据处理
        PropType saleType = (PropType)item.CosumType;

        switch (saleType)
        {
            case PropType.Coin:
            case PropType.Diamond:
                //兑换
                int pID = (saleType == PropType.Coin) ? CoinProp : DiamondProp;
                Prop prop = CsvTable<Prop>.GetRow(pID);

                string countStr = string.Empty;
                if (Save.GetPackData().isFirstExchange)
                {
                    // For example, Count 100 on the first exchange shows "200" followed by the
                    // localized double note. This is computed before Refresh, because Refresh
                    // clears isFirstExchange.
                    countStr = string.Format("{0}" + doubleStr, item.Count * UIExchange.TimesRewardFirstTime);
                }
                else
                {
                    countStr = item.Count.ToString();
                }
                
				singlePopup.Set((PropType)prop.Type, prop.Name, prop.ImgID, countStr);
                Popup(singlePopup.gameObject);
                // Refresh credits the pack, doubled on the first exchange, and updates the
                // exchange labels if that screen is showing.
                exchangePart.Refresh(saleType, item.Count);
                           
                break;
            case PropType.Common:
            case PropType.Girl:
            case PropType.Car:
                int saleID = item.ContentID;

                // Cars and girls are always shown as a count of 1. Common props use the item's
                // Count.
                int count = 1;
                Prop prop2 = CsvTable<Prop>.GetRow(saleID);

                if (saleType == PropType.Car)
                {
                    int carID = -1;
                    if (int.TryParse(prop2.Value, out carID))
                    {
                        Save.GetCarData().Own(carID);
                    }
                }
                else if (saleType == PropType.Girl)
                {
                    int girlID = -1;
                    if (int.TryParse(prop2.Value, out girlID))
                    {
                        Save.GetGirlData().Own(girlID);

                        //全新角色
                        if (!CsvTable<Girl>.GetRow(girlID).IsShow)
                        {
                            UIGirl girl = UIManager.GetUI<UIGirl>();
                            girl.switcher.Extend(girlID);
                        }
                    }
                }
                else
                {
                    count = item.Count;
                    Save.GetPackData().PickProp(saleID, count);
                }

                singlePopup.Set((PropType)prop2.Type, prop2.Name, prop2.ImgID, count);
                Popup(singlePopup.gameObject);
                
                break;
            case PropType.Pack:
                // The pack is granted later, when UIBagPopup.OnShow reads packID.
                int packID = item.ContentID;
                if (bagPopup == null)
                {
                    bagPopup = UIManager.GetUI<UIBagPopup>();
                }
                bagPopup.packID = packID;
                Popup(bagPopup.gameObject);

                break;
        }
		

		// Only RMB purchases are reported to the VIP spending total.
		if(item.CostType == (int)MoneyType.RMB)
		{
			//消费统计
			VipSystem.instance.Cost(item.Cost);
		}
		
		//从Store界面购买车和角色完成之后调用
		if (UIManager.GetUI<UIGirl>().InShowing() || UIManager.GetUI<UICarPurchase>().InShowing())
		{
			if (thirdBuyCallback != null)
			{
				thirdBuyCallback();
				thirdBuyCallback = null;
			}
			
		}
		
		// Updates the item counts and car list on the ready screen when it is open.
		if (UIManager.GetUI<UIReady>().InShowing())
		{
			UIManager.GetUI<UIReady>().UpdateItemCount();
			UIManager.GetUI<UICarUpgrade>().SetCars();
		}
    }

	void Popup(GameObject obj)
    {
        WindowPop.instance.PopIn(obj);
    }

    static string GetImg(int id)
    {
        return CsvTable<Img>.GetRow(id).Name;
    }

    void PopupClosed()
    {
    }

    void LoseFocus(bool value)
    {
    }

    public override void OnHide()
    {
        base.OnHide();

        transform.position = tempPos;
    }

    void PurchasedCallback(bool pSucceed, object[] pArgs)
    {
		// Coin and diamond failures raise nothing. RMB failures are still reported with false.
		if (dealSuccess != null && (pSucceed || item.CostType == (int)MoneyType.RMB))
		{
			dealSuccess(pSucceed, item.ID);
		}
        if (pSucceed)
        {
            PurchaseSuccess();
        }
		
        // The flag is cleared only after PurchaseSuccess, so any Item_buy triggered during it is
        // ignored.
        isPurchasing = false;
    }

    /// <summary>
    /// Does nothing when the pack id is not a known prop. Otherwise it shows the bag popup, which
    /// grants the pack, clears the customer-service popup if present, and saves.
    /// </summary>
    public void GetGiftPack(int packID)
    {
        if (!PropManager.IsExistProp(packID))
        {
            return;
        }

        if (bagPopup == null)
        {
            bagPopup = UIManager.GetUI<UIBagPopup>();
        }
        bagPopup.packID = packID;
        Popup(bagPopup.gameObject);

        UIKeFuPopup ui = UIManager.GetUI<UIKeFuPopup>();
        if (ui != null)
        {
            UIManager.GetUI<UIKeFuPopup>().Clear();
        }


        Save.SaveData();
    }

}
