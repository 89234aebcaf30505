/*
 * Maps an internal car speed to the speed the game actually uses, with a piecewise scale. Init
 * reads Config.SpeedSection as a band width, then ';', then a comma list of ratios. ChangeSpeed
 * multiplies each full band of the speed by its own ratio, and the last ratio covers everything
 * beyond the final band. Init must succeed before ChangeSpeed is called, because the ratio array
 * stays null otherwise.
 */
using System;
using UnityEngine;




/// <summary>
/// 变化速度管理
/// </summary>
public class CarSpeedChange : ManagerBase
{
    public static readonly CarSpeedChange Instance = new CarSpeedChange();


    private float m_SectionLen;
    private float[] m_SectionBLs;


    public override void Init()
    {
        string[] speedArry = Config.SpeedSection.Split(';');

        if (speedArry.Length != 2)
        {
            ToolLog.LogError(LogUser.All, "速度区间间隔和比例出错.");
            return;
        }


        float.TryParse(speedArry[0], out m_SectionLen);
        m_SectionBLs = CsvDispose.StringToFloats(speedArry[1], ',');
    }


    public static float ChangeSpeed(float pSpeed)
    {
        float readspeed = 0;

        // Example: width 50 with ratios 1 and 0.5 maps 120 to 50*1 + 70*0.5 = 85.
        for (int i = 0; i < Instance.m_SectionBLs.Length; i++)
        {
            if (pSpeed <= Instance.m_SectionLen || i == Instance.m_SectionBLs.Length - 1)
            {
                readspeed += pSpeed * Instance.m_SectionBLs[i];
                break;
            }

            pSpeed -= Instance.m_SectionLen;
            readspeed += Instance.m_SectionLen * Instance.m_SectionBLs[i];
        }

        return readspeed;
    }
}
