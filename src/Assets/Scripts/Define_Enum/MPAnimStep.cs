using UnityEngine;

public enum MPAnimStep
{
    /// <summary>
    /// None is 0, and the steps follow as 1 to 3.
    /// </summary>
    None=0,
    ScaleIn=1,  //扔进来
    Stay=2, //停留
    Disappear=3,    //扔出去
}
