/*
 * Popup data types are filled from a TrialCar row. A static check offers a car sale after the
 * trial popup has appeared. A serializable helper swaps a car sprite between a bee presentation
 * and a normal one.
 */
using System;
using UnityEngine;
using Holoville.HOTween;

public class PopUpData
{
    public string title;
    public string intro;
}

public class TrialPopupData:PopUpData
{
    public int PropCarID;
    public int propID;
    public int propCount;
    public int lv;
    public TrialCar car;
    /// <summary>
    /// Trial title and intro are localized through LanguageManager, whereas SalePopupData.Fill
    /// copies its text as is.
    /// </summary>
    public void Fill(TrialCar car)
    {
        this.car = car;
        intro = LanguageManager.Instance.GetText(car.TrialIntro);
        title = LanguageManager.Instance.GetText(car.TrialTitle);
        lv = car.UseLevel;
        PropCarID = car.PropCarID;
        propID = car.BuffPropID;
        propCount = car.BuffPropCount;
    }
}

public class SalePopupData : PopUpData
{
    public int pack_car_id;
    public bool enable=true;
    public void Fill(TrialCar car)
    {
        title = car.SaleTitle;
        intro = car.SaleIntro;
        pack_car_id = car.StoreID;
    }
}

public static class CarSaleControl
{
    private static SalePopupData data;
    /// <summary>
    /// Acts only after the trial popup has been shown, and reuses one static SalePopupData. The
    /// sale is shown only when the prop's Value parses as an integer car ID that the player does
    /// not own; a non-numeric value does nothing.
    /// </summary>
    public static void Check()
    {
        CarTrialControl cr = CarTrialControl.instance;
        if (cr.isPoped)
        {
            TrialCar car = cr.data.car;
            if(data==null)
            {
                data = new SalePopupData();
            }
            data.Fill(car);
            string propValue = CsvTable<Prop>.GetRow(car.PropCarID).Value;
            int carID;
            if (int.TryParse(propValue, out carID))//can convert
            {
                if(!Save.GetCarData().IsOwn(carID))
                {
                    ResultControl.instance.ShowSalePopup(data);
                }
            }
        }
    }
}

[Serializable]
public class CarSaleThings
{
    public GameObject[] beeThings;
    public Animator animator;
    public Transform normalPoint;
    Vector3 normalPos;
    Vector3 beePos;
    Transform carTrans;
    string beeImg;
    public float normalScale = 1.5f;

    /// <summary>
    /// Records the bee sprite name and the bee position (the car's current position) plus the
    /// normal position from normalPoint; it must run before SetBee.
    /// </summary>
    public void Init(UISprite car)
    {
        beeImg = car.spriteName;
        carTrans = car.transform;
        normalPos = normalPoint.localPosition;
        beePos = carTrans.localPosition;
    }

    /// <summary>
    /// True restores the recorded bee sprite at scale 1 and the bee position with the animator on.
    /// False uses imgName at normalScale and normalPoint's position. Any object named "Bee" is
    /// always hidden, while the others follow value.
    /// </summary>
    public void SetBee(bool value,UISprite car,string imgName)
    {
        car.spriteName = value ? beeImg : imgName;
        car.MakePixelPerfect();
        carTrans.localScale = value ? Vector3.one : Vector3.one * normalScale;
        for (int i = 0; i < beeThings.Length; i++)
        {
            if (beeThings[i].name.Equals("Bee"))
            {
                beeThings[i].SetActive(false);
            }
            else
            {
                beeThings[i].SetActive(value);
            }
        }
        animator.enabled = value;
        carTrans.localPosition = value ? beePos : normalPos;
    }
}
