/*
 * Upgrade panel for one car. Three CarUpgradeBar stat bars each compare a current value with the
 * next level's value, and CarUpgradePart fills them along with the level labels and the cost, then
 * relays its buttons as events. ShowProperties stores the car id and shows the cost. UpgradeOneLv
 * later raises updateCar with that shown cost's type and count, while UpgradeToMax only raises
 * toMax. When isMax is set, the upgrade buttons and the cost hide and the max marker shows.
 */
using UnityEngine;

public class CarUpgradeBar : PropertyBar
{
    UILabel curLabel;
    UILabel nextLabel;
    public int cur { get; private set; }
    GameObject next;
    GameObject to;


    public override void Load()
    {
        base.Load();

        curLabel = transform.FindChild("Cur").GetComponent<UILabel>();
        nextLabel = transform.FindChild("Next").GetComponent<UILabel>();
        next = nextLabel.gameObject;
        to = transform.FindChild("To").gameObject;
    }

    public void UpdateProgress(int cur, int next)
    {
        this.cur = cur;
        curLabel.text = cur.ToString();

        foreground.width = logicToPx(cur);

        // When cur already reaches next, the next label, the increment sprite and the To object
        // are all hidden, leaving only the current value.
        isMax = cur >= next;
        if (!isMax)
        {
            nextLabel.text = next.ToString();
            hint.width = logicToPx(next);

        }
        else
        {
            foreground.width = logicToPx(cur);
        }

        SetVisible(isMax);

    }

    void SetVisible(bool max)
    {
        next.SetActive(!max);
        SetHintVisible(!max);
        to.SetActive(!max);
    }
}
public class CarUpgradePart : MonoBehaviour
{
    public CarUpgradeBar maxSpeedBar;
    public CarUpgradeBar turnBar;
    public CarUpgradeBar accBar;
    public GameObject btnMax;
    public GameObject btnOneLevel;
    public UILabel lvLabel;
    public UILabel maxLvLabel;

    /// <summary>
    /// Carries the money type and count currently shown in cost, not a value recomputed at click
    /// time.
    /// </summary>
    public event System.Action<MoneyType, int> updateCar;
    public event System.Action toMax;

    int carId;
    public Cost cost;
    public GameObject maxAchieved;

    public void Load()
    {
        maxSpeedBar.Load();
        accBar.Load();
        turnBar.Load();
    }

    public void ShowProperties(int id, int curlV, int maxLv, CarLevelData cur, CarLevelData next, ref bool isMax)
    {
        maxSpeedBar.UpdateProgress(cur.maxSpeed, next.maxSpeed);
        accBar.UpdateProgress(cur.acc, next.acc);
        turnBar.UpdateProgress(cur.cornerSpeed, next.cornerSpeed);

        carId = id;
        lvLabel.text = curlV.ToString();
        maxLvLabel.text = maxLv.ToString();
        maxAchieved.SetActive(isMax);

        SetBtnsVisible(!isMax);

        if (!isMax)
        {
            // The cost comes from the current level's row (cur), not from next.
            cost.Show(cur.costType, cur.cost);
        }
        cost.gameObject.SetActive(!isMax);
    }

    void SetBtnsVisible(bool value)
    {
        btnMax.SetActive(value);
        btnOneLevel.SetActive(value);
    }

    public void UpgradeToMax()
    {
        if (toMax != null)
        {
            toMax();
        }
    }


    public void UpgradeOneLv()
    {
        if (updateCar != null)
        {
            updateCar(cost.type, cost.count);
        }
    }
}
