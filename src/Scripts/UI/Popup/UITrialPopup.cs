/*
 * Offers a trial car in a popup, filled by Set and confirmed by the trial button. Set resolves the
 * car ID and sprite from the car prop row, localizes the title and intro, and shows the bonus prop
 * icon captioned "name x count". Trial shows loading, settles the result, and equips the car at
 * the trial level. It then reloads the race level's scene, grants the stored prop and closes the
 * popup.
 */
using UnityEngine;

public class UITrialPopup : UIBase
{
	public UIButton btn_trial;

	private int carID;
	private int pID, pCount;
	private int trialLv;

	public override void OnLoad()
	{
		base.OnLoad();
		EventDelegate.Add(btn_trial.onClick, Trial);
		isWindow = true;
	}

	private void OnEnable()
	{
		// Each enable hides any purchase-fail info popup.
		InfoPopControl.instance.HidePurchaseFail();
	}

	public override void GetButtonTrans()
	{
		base.GetButtonTrans();
		TVController.AddOneButton(btn_trial.transform, Trial);
	}

	private void Trial()
	{
		UIManager.GetUI<UILoading>().Show();
		ResultControl.instance.SettleFinished();
		var ui = UIManager.GetUI<UIReady>();
		ui.UseCar(carID, false, trialLv);
		SceneManager.LevelScene();
		SceneManager.EnterScene(RaceLevel.instance.id);
		Save.GetPackData().PickProp(pID, pCount);
		UIGlobal.PopOut();
	}

	public void Set(TrialPopupData data)
	{
		var t = transform;

		trialLv = data.lv;

		var pTab = CsvTable<Prop>.GetTable();
		var carData = pTab[data.PropCarID];
		// The car prop's Value column is parsed as the car ID.
		carID = int.Parse(carData.Value);
		var carAssetName = CsvTable<Img>.GetRow(carData.ImgID).Name;
		UIGlobal.GetChildWidget<UISprite>(t, "TrialCar").spriteName = carAssetName;

		UIGlobal.GetChildWidget<UILabel>(t, "Title").text = LanguageManager.Instance.GetText(data.title);
		UIGlobal.GetChildWidget<UILabel>(t, "Intro").text = LanguageManager.Instance.GetText(data.intro);

		var propIcon = UIGlobal.GetChildWidget<UISprite>(t, "Prop");
		var pImgID = pTab[data.propID].ImgID;
		propIcon.spriteName = CsvTable<Img>.GetRow(pImgID).Name;
		var propTitle = propIcon.transform.GetChild(0);
		propTitle.GetComponent<UILabel>().text = LanguageManager.Instance.GetText(pTab[data.propID].Name) + "x" + data.propCount.ToString();
		pID = data.propID;
		pCount = data.propCount;
	}
}
