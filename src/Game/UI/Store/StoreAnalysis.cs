/*
 * Splits the StoreItem table into two lists when constructed. exchanges holds every coin and
 * diamond offer, sorted by ascending Count. stores holds the items flagged IsShowInStore of the
 * listed types whose ids are not yet recorded as bought non-consumables. Both lists reflect the
 * save only at construction time.
 */
using System.Collections.Generic;

public class StoreAnalysis {

    public List<StoreItem> exchanges;
    public List<StoreItem> stores;

    public StoreAnalysis()
    {
        // These capacities are only initial sizes. The lists grow as needed.
        exchanges = new List<StoreItem>(6);
        stores = new List<StoreItem>(12);

        Dictionary<int, StoreItem> tab = CsvTable<StoreItem>.GetTable();
        StoreSave store = Save.GetStoreData();

        //商品进货
        foreach (var item in tab)
        {
            // Items of any other CosumType go into neither list.
            PropType cosumType = (PropType)item.Value.CosumType;
            StoreItem si = item.Value;

            switch (cosumType)
            {
                case PropType.Coin:
                case PropType.Diamond:
                    //兑换
                    exchanges.Add(si);
                    if (si.IsShowInStore)
                    {
                        string tempID = item.Key.ToString();
                        if (!store.purchasedNonCosums.ContainsKey(tempID))
                        {
                            stores.Add(si);
                        }
                    }
                    break;
                case PropType.Common:
                case PropType.Girl:
                case PropType.Car:
                case PropType.Pack:
                    if (si.IsShowInStore)
                    {
                        string tempID = item.Key.ToString();
                        if (!store.purchasedNonCosums.ContainsKey(tempID))
                        {
                            stores.Add(si);
                        }
                    }
                    break;
            }


        }

        //排序
        exchanges.Sort((one, other) => 
            {
                // Orders offers by ascending Count, and never returns 0 for equal counts. For
                // example, counts 500, 100, 1000 become 100, 500, 1000. UIExchange relies on this
                // order for its top offers and for FindRightPay.
                return one.Count >= other.Count ? 1 : -1;
            });
        
        
    }

}
