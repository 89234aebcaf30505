/*
 * Keeps the ids of bought non-consumable store items as string keys, which other code checks with
 * ContainsKey. Init must run before Save.
 */
using UnityEngine;
using System.Collections.Generic;

public class StoreSave : SaveBase {

    public Dictionary<string, bool> purchasedNonCosums;
    
    public override void Init()
    {
        base.Init();
        purchasedNonCosums = new Dictionary<string, bool>();
    }

    public void Save(int id)
    {
        string _id = id.ToString();
        // A repeated id is only logged, so Add never sees a duplicate key.
        if (purchasedNonCosums.ContainsKey(_id))
        {
            Debug.Log("不能重复购买相同的消费品id： " + _id);
        }
        else
        {
            purchasedNonCosums.Add(_id, true);
        }
    }

}
