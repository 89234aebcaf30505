/*
 * Fills CarConst.CarTypeDict from the car type CSV table at Init; AchSaveData.Init later builds
 * one counter per entry.
 */
using System.Collections.Generic;
public class CarTypeManager : ManagerBase
{
	public CarTypeManager() { }
	public static readonly CarTypeManager Instance = new CarTypeManager();

	public override void Init()
	{
		base.Init();
		GetCarType();
	}

	private void GetCarType()
	{
		Dictionary<int, CSVCarType> _dictionary = CsvTable<CSVCarType>.GetTable();
		foreach (KeyValuePair<int, CSVCarType> _Item in _dictionary)
		{
			// Dictionary.Add throws on a repeated ID.
			CarConst.CarTypeDict.Add((CarType)_Item.Value.ID, _Item.Value.Name);
		}
	}
}
