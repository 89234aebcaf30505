/*
 * Shows a sale popup for a store item and buys it on confirm. CheckCarPack resolves the item to a
 * car ID, either from the first car prop in a pack or from a car item directly. It redoes the
 * lookup only when the item ID changes, and tells the sale widget whether the car is the bee car.
 * SetContent fills the speed, acceleration and corner-speed labels from the car's max level, shows
 * them only for cars, and sets the localized title and intro. Buy closes the popup before asking
 * the store to purchase.
 */
using UnityEngine;

public class UISalePopup : UIPopup
{
	public UIButton btn_buy;

	private int tempID;

	private int carID = -1;

	public UILabel speedLabel;

	public UILabel accLabel;

	public UILabel CornerSpeedLabel;

	public GameObject properties;

	public CarSaleThings things;

	public UISprite car;

	private string title;

	private string intro;

	private int CosumImgID = -1;

	public override void OnLoad()
	{
		base.OnLoad();
		EventDelegate.Add(btn_buy.onClick, Buy);
		things.Init(car);
		isWindow = true;
	}

	public override void GetButtonTrans()
	{
		base.GetButtonTrans();
		TVController.AddOneButton(btn_buy.transform, Buy);
		TVController.AddOneButton(closeBtn.transform, Close);
	}

	private void Buy()
	{
		Close();
		UIManager.GetUI<UIStore>().Item_buy(tempID);
	}

	private void Close()
	{
		UIGlobal.PopOut();
	}

	public void CheckCarPack(SalePopupData data, out int car_id)
	{
		string text = string.Empty;
		if (tempID != data.pack_car_id)
		{
			// Resetting first means an item with no car prop leaves carID at -1, and SetContent
			// then hides the properties.
			carID = -1;
			tempID = data.pack_car_id;
			var allProps = CsvTable<Prop>.GetTable();
			var storeItem = CsvTable<StoreItem>.GetRow(data.pack_car_id);
			if (storeItem.CosumType == (int)PropType.Pack)
			{
				var pack = PropManager.GetPack(storeItem.ContentID);

				for (int i = 0; i < pack.Count; i++)
				{
					var prop = allProps[pack[i].PropId];
					if (prop.Type == (int)PropType.Car)
					{
						// The car prop's Value column holds the car ID as text.
						carID = int.Parse(prop.Value);
						text = CsvTable<Img>.GetRow(prop.ImgID).Name;
						break;
					}
				}
			}
			else if (storeItem.CosumType == (int)PropType.Car)
			{
				var propID = storeItem.ContentID;
				var prop = allProps[propID];
				carID = int.Parse(prop.Value);
				text = CsvTable<Img>.GetRow(prop.ImgID).Name;
			}
			CosumImgID = storeItem.ImgID;
		}
		car_id = carID;
		title = data.title;
		intro = data.intro;

		bool isBeeButton = carID == Config.BeeId;
		things.SetBee(isBeeButton, car, text);
	}

	public void SetContent()
	{
		// The check carID > 0 excludes both the -1 reset value and 0.
		bool isCar = carID > 0;
		var t = transform;
		if (isCar)
		{
			var loader = CarDataLoader.instance;
			var maxLevel = loader.GetMaxLevel(carID);
			var maxData = loader.GetCarLevelData(carID, maxLevel);
			speedLabel.text = maxData.maxSpeed.ToString();
			accLabel.text = maxData.acc.ToString();
			CornerSpeedLabel.text = maxData.cornerSpeed.ToString();
		}
		properties.SetActive(isCar);
		UIGlobal.GetChildWidget<UILabel>(t, "Back/Title").text = LanguageManager.Instance.GetText(title);
		UIGlobal.GetChildWidget<UILabel>(t, "Back/Intro").text = LanguageManager.Instance.GetText(intro);
	}
}
