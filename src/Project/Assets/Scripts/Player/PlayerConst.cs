using System.Collections.Generic;

/// <summary>
/// 主角常量
/// </summary>
public class PlayerConst {
	
	//喷火特效
	public static int jetId = 1001;
	
	//漂移喷火特效
	public static int driftId = 1002;
	
	//行驶特效(直行/漂移)
	public static Dictionary<CarFxType,int> CarFxTypeDict = new Dictionary<CarFxType,int>(){
		{ CarFxType.Straight, 1008 },
		{ CarFxType.Drift, 1009 }
	};
}
