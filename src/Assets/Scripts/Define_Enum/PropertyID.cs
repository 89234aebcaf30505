/// <summary>
/// 女郎属性ID(与GirlAtbType一致)
/// </summary>
public enum PropertyID
{
    超级控制 = 5,            //超车: 速度*时间,两个值
}
