/*
 * Fills the coin settlement labels. The collected count gets a bonus taken as a percentage from
 * the girl attributes, mission coins are added, and a running total that chest coins can later
 * raise through Add is shown.
 */
using UnityEngine;
public class UICoinSettlement : MonoBehaviour
{
    const string IncrementFormat = "(+{0})";
    public UILabel collectLabel;//donwload_num
    public UILabel passedLabel;//ambitious_detail
    public UILabel totalLabel;//detail_num
    int total;

    public void Own(int collect,int missionComplete)
    {
        string collectStr = collect.ToString();
        // The bonus is CoinAdd percent of collect, truncated. For example, CoinAdd 15 and collect
        // 40 give 6, shown as "40(+6)" and added to the saved coin count.
        int increment = (int)(GirlDispose.Instance.girlAtbs.CoinAdd *collect/ 100f);
        if (increment > 0)
        {
            collectStr += string.Format(IncrementFormat, increment);
            Save.GetPackData().CoinCount += increment;
        }
        this.collectLabel.text = LanguageManager.Instance.GetText(collectStr);
        total = collect + missionComplete+increment;
        if (passedLabel != null)
        {
            this.passedLabel.text = missionComplete.ToString();
        }
        totalLabel.text = total.ToString();
    }
    /// <summary> 如果有宝箱的话 </summary>
    public void Add(int chestCoins)
    {
        total += chestCoins;
        totalLabel.text = total.ToString();
    }
}
