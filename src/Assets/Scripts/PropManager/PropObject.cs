/*
 * Handles a spawned prop once the car reaches it. Entering a trigger named magnet, or a collision
 * of a candy prop while MagnetBuff.isAttract is false, parents the prop to the car body and moves
 * it onto the car step by step. On arrival the pickup is credited only if MagnetBuff.isAttract is
 * true; otherwise the prop is just removed. Pooled props are hidden and flagged in
 * PropDispose.CoinObjDict, and others are destroyed. SetPropValue turns the configured string into
 * Prop, either a plain number or a weighted pick for chests.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PropObject : MonoBehaviour
{
    public int PropId;
    public int PropHandleType;
	
	
    public string value;
    /// <summary>
    /// Amount added to PackManager.Coin on pickup. For chests it holds the chosen buff key instead.
    /// </summary>
    public int Prop;

    public GameObject CarObject;

    public bool isRoate = true;
	
	
    /// <summary>
    /// Table of buff key to weight, parsed from value for chests.
    /// </summary>
    private Dictionary<int, int> m_Probality = new Dictionary<int, int>();

    void OnTriggerEnter(Collider pCollision)
    {
        // pCollision.collider is the other collider itself, so only a collider named magnet starts
        // the pull.
        string temStr = pCollision.collider.name;
        if (temStr.Equals("magnet"))
        {
            Attract();
        }
     
    }

 

    void OnCollisionEnter(Collision pCollision)
    {
        if (PropHandleType == (int)PropHandleEvent.Candy)
        {
            if (!MagnetBuff.isAttract)
            {
                Attract();
            }
        }
        
        
    }

    void Attract()
    {
        CarObject = PlayerManager.GetPlayer().CarBody;
        if (CarObject == null)
        {
            return;
        }
        // Parenting makes the prop follow the car, while ObjectMove closes the remaining gap.
        transform.parent = CarObject.transform;

        SphereCollider tempBoxCol = gameObject.GetComponent<SphereCollider>();
        if (tempBoxCol)
        {
            // Making the sphere collider a trigger stops the prop from physically colliding during
            // the pull.
            tempBoxCol.isTrigger = true;
        }
        StartCoroutine(ObjectMove());
    }

    private IEnumerator ObjectMove()
    {
        // MoveTowards lands exactly on the target once it is within one step, so the loop ends.
        // Each step covers at most Time.deltaTime * 50 units.
        while (transform.position != CarObject.transform.position)
        {
            transform.position = Vector3.MoveTowards(transform.position, CarObject.transform.position, Time.deltaTime * 50f);
            yield return new WaitForSeconds(0.01f);
        }
        AttractCoin();
    }

    private void AttractCoin()
    {
        // Credit is given only while the magnet buff is active. Otherwise the prop just
        // disappears.
        if (MagnetBuff.isAttract)
        {
            PropCanGat type = (PropCanGat)CsvTable<Prop>.GetRow(PropId).Type;
            AchDispose.GatProp(type, 1);
            if (type == PropCanGat.BigCoin || type == PropCanGat.PileCoin)
            {
                if (GirlVoiceControl.instance)
                {
                    GirlVoiceControl.instance.Speak(GirlVoiceType.GetCoins);
                }
            }
            int coinEffect = CsvTable<Prop>.GetRow(PropId).Sound;
            if (coinEffect != 0)
            {
                AudioManager.Instance.PlayAudio(coinEffect);
            }
            // Prop comes from SetPropValue, and a value of 0 adds nothing.
            PackManager.Coin += Prop;


            int t = PackManager.Coin;
            
            UIManager.GetUI<UIGame>().UpdateCollectedCoins(ref t);
            GKManager.PickupProp(PropId);
            GatFxManager.ShowCoinFx();
            HandleObj();
        }
        else
        {
            HandleObj();
        }
    }

    private void HandleObj()
    {
        if (PropDispose.CoinObjDict.ContainsKey(gameObject))
        {
            // Pooled objects are flagged true and deactivated for reuse instead of being
            // destroyed.
            PropDispose.CoinObjDict[gameObject] = true;
            gameObject.SetActive(false);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public void SetPropValue()
    {
        if (PropHandleType == (int)PropHandleEvent.Chest)
        {
            // The chest format is key:weight entries separated by ';', for example '1:30;2:70'.
            // Empty entries, such as one after a trailing ';', are skipped and malformed ones are
            // logged.
            string[] temdatas = value.Split(';');
            for (int i = 0; i < temdatas.Length; i++)
            {
                if (!temdatas[i].Equals(string.Empty))
                {
                    string[] dicStr = temdatas[i].Split(':');
                    if (dicStr.Length == 2)
                    {
                        m_Probality.Add(int.Parse(dicStr[0]), int.Parse(dicStr[1]));
                    }
                    else
                    {
                        Debug.Log("csv is wrong!");
                    }
                }

            }

            GetBuffId();

        }
        else
        {
            if (string.IsNullOrEmpty(value))
            {
                Prop = 0;
            }
            else
            {
                // int.Parse throws on non-numeric text.
                Prop = int.Parse(value);
            }
        }

       


    }

    private void GetBuffId()
    {
        Prop = GetProbability(m_Probality);
    }


    private int GetProbability(Dictionary<int, int> pDict)
    {
        // Nitrogen and Shield weights are raised by the girl attributes in both passes, so the sum
        // and the scan agree. Example {Nitrogen 30, other 70} with NitrogenProb 20: the sum is
        // 120, points 0..49 pick Nitrogen and 50..119 pick the other key.
        int sum = 0;
        foreach (KeyValuePair<int, int> kvp in pDict)
        {
            if (kvp.Key == (int)BuffType.Nitrogen)
            {
                sum += kvp.Value + GirlDispose.Instance.girlAtbs.NitrogenProb;
            }
            else if (kvp.Key == (int)BuffType.Shield)
            {
                sum += kvp.Value + GirlDispose.Instance.girlAtbs.ShieldProb;
            }
            else
            {
                sum += kvp.Value;
            }
        }
        int randomPoint = Random.Range(0, sum);
        int index = 0;
        foreach (KeyValuePair<int, int> kvp in pDict)
        {
            int weight = kvp.Value;
            if (kvp.Key == (int)BuffType.Nitrogen)
            {
                weight += GirlDispose.Instance.girlAtbs.NitrogenProb;
            }
            else if (kvp.Key == (int)BuffType.Shield)
            {
                weight += GirlDispose.Instance.girlAtbs.ShieldProb;
            }
            if (randomPoint < weight)
            {
                index = kvp.Key;
                break;
            }
            else
            {
                randomPoint -= weight;
            }
        }
        // Returns 0 if nothing matched, for example with an empty table.
        return index;
    }
}
