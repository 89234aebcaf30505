/*
 * Records an owned object's ID and level, with OwnGirl adding one level per enhanceable property.
 */
using UnityEngine;

/// <summary>
/// 已拥有对象
/// </summary>
public class Own
{
    public int id;
    public int lv;

    public Own()
    {

    }

    public Own(int id, int lv)
    {
        this.id = id;
        this.lv = lv;
    }

}

/// <summary>
/// 已拥有女神
/// </summary>
public class OwnGirl : Own
{
    public int[] propertyLvs;
    public OwnGirl()
    {

    }

    /// <summary>
    /// Only this constructor allocates propertyLvs, sizing it to EnhanceCount and starting each
    /// property at level 1; the parameterless constructor leaves it null.
    /// </summary>
    public OwnGirl(int id, int lv)
        : base(id, lv)
    {
        propertyLvs = new int[GirlDataLoader.EnhanceCount];
        for (int i = 0; i < propertyLvs.Length; i++)
        {
            propertyLvs[i] = 1;
        }
    }


    /// <summary>
    /// ps must hold at least EnhanceCount entries; its values are copied element by element rather
    /// than keeping the array.
    /// </summary>
    public void Update(ref int lv, ref int[] ps)
    {
        this.lv = lv;
        for (int i = 0; i < propertyLvs.Length; i++)
        {
            propertyLvs[i] = ps[i];
        }
    }
}
