/*
 * Shared tuning numbers and lookup tables for the car scripts: wheel child names that CarWheel
 * searches for, the Car layer mask, display names for car types, and the child name of the
 * overtake boxes that CarDispose hides.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Plugins;

public class CarConst
{
    public const float CtrTurnAngle = 20;//转向的角度

    public const float InCenterSpeed = 30;

    public const float CenterDrag = 2000f;

    public const int HorMoveDrag = 50;


    /// <summary>
    /// CarMove divides incoming speeds by this and multiplies them back for display, so an input of
    /// 360 becomes 100 internally.
    /// </summary>
    public const float CarSpeedParam = 3.6f;

    public const float CarAccelerateParam = 1f;


    public static List<string> WheelList = new List<string>()
    {
        "WheelBL",
        "WheelBR",
        "WheelML",
        "WheelMR",
        "WheelFL",
        "WheelFR"
    };

    public static List<string> FrontWheelList = new List<string>()
    {
        "WheelFL",
        "WheelFR"
    };

    /// <summary>
    /// A mask with only the Car layer's bit set, made by shifting 1 by that layer's index.
    /// </summary>
    public static int CarLayer = 1 << LayerMask.NameToLayer("Car");


    public static Dictionary<CarType, string> CarTypeDict = new Dictionary<CarType, string>()
    {
        { CarType.AllCar, "全部车" }     
    };

    public static string OverTakeBox = "OverTake";
}
