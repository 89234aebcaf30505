public class GirlVoiceData
{
	/// <summary>
	/// 触发条件类型
	/// </summary>
	public GirlVoiceType type;
	/// <summary>
	/// 触发可触发的次数(一般为3)， -1 为无限次
	/// </summary>
	public int times;
	/// <summary>
	/// 剩余触发次数
	/// </summary>
	public int timesTemp;
	/// <summary>
	/// 触发概率
	/// </summary>
	public float percentage;
	/// <summary>
	/// 显示的话(可显示国际化的内容)
	/// </summary>
	public string msg;
	/// <summary>
	/// -1 copies back as -1, so unlimited lines stay unlimited.
	/// </summary>
	public void Restore()
	{
		timesTemp = times;
	}
}
/// <summary>
/// One slot per ';' group of a girl's Say text, in text order.
/// </summary>
public class GirlVoice
{
	public GirlVoiceData[] datas;
	public int girlID;
	public GirlVoice(int count)
	{
		datas = new GirlVoiceData[count];
	}
	public void Restore()
	{
		for (int i = 0; i < datas.Length; i++)
		{
			datas[i].Restore();
		}
	}
}
