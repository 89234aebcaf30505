using UnityEngine;

/// <summary>
/// Negative ids are system groups, 1 to 999 fixed project groups, and 1000 and up are free for use.
/// </summary>
public class AssetGroup
{
	//项目中 手工注入的分组 从1开始，项目id从1000开始，系统值 负值 从-1开始
	#region 系统级 分组
	/// <summary>
	/// 永久分组
	/// </summary>
	public const int Forever = -1;
	/// <summary>
	/// 自动释放组，一般分配一个用完的资源组
	/// </summary>
	public const int AutoFree = -2;
 
	#endregion
	#region 项目级 分组 [1000以下为固定组，1000及以上 随便分]
	/// <summary>
	/// 音效
	/// </summary>
	public const int Audio = 1;
	/// <summary>
	/// 场景音素
	/// </summary>
	public const int SceneElement = 2;
	#endregion
}
