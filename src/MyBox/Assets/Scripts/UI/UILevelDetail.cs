/*
 * Fills the detail panel for the selected level. SetRace sets the static isRace flag from the
 * level type. Race levels show the type name, suggested speed, gold, silver and copper goals and
 * the best grade. Story levels show the localized level name as the description and dashes
 * elsewhere. ShowUnlock shows only the sequence, with dashes in the other fields.
 */
using UnityEngine;
using System.Collections.Generic;

public class UILevelDetail : MonoBehaviour
{
	public UILabel raceLabel;
	public UILabel introLabel;
	public UILabel suggestSpeedLabel;
	public UILabel goldOption;
	public UILabel silverOption;
	public UILabel copperOption;

	public UILabel bestGradeLabel;

	public UILabel seqLabel;

	/// <summary>
	/// Static, and set by the last SetRace call; UIChapters.Continue reads it to choose between the
	/// Ready UI and entering the scene.
	/// </summary>
	public static bool isRace = true;

	public void SetRace(string seq, string levelName, GKType race, string gkDescrition, float suggestSpeed, Dictionary<GKRewardLevel, string> rewardGoals, string bestGrade)
	{
		seqLabel.text = LanguageManager.Instance.GetText(seq);

		isRace = race != GKType.story;

		string suggestSpeedStr = string.Empty;

		if (isRace)
		{
			raceLabel.text = LanguageManager.Instance.GetText(GKDispose.gkTypeNameDict[race]);
			suggestSpeedStr = string.Format("{0}", suggestSpeed);

			SetRewards(ref rewardGoals);

			bestGradeLabel.text = bestGrade;
		}
		else
		{
			raceLabel.text = LanguageManager.Instance.GetText("剧情");

			gkDescrition = LanguageManager.Instance.GetText(levelName);

			goldOption.text = "----";
			silverOption.text = "----";
			copperOption.text = "----";

			bestGradeLabel.text = "----";

			suggestSpeedStr = "----";
		}		

		introLabel.text = gkDescrition;
		// The speed text is passed through localization whether it holds a number or dashes.
		suggestSpeedLabel.text = LanguageManager.Instance.GetText(suggestSpeedStr);
	}

	public void ShowUnlock(string seq)
	{
		seqLabel.text = LanguageManager.Instance.GetText(seq);
		raceLabel.text = string.Empty;
		introLabel.text = "----";
		goldOption.text = "----";
		silverOption.text = "----";
		copperOption.text = "----";

		bestGradeLabel.text = "----";

		suggestSpeedLabel.text = "----";
	}

	private void SetRewards(ref Dictionary<GKRewardLevel, string> options)
	{
		// A null goal dictionary leaves the previous goal texts in place.
		if (options != null)
		{
			goldOption.text = options[GKRewardLevel.gold];
			silverOption.text = options[GKRewardLevel.silver];
			copperOption.text = options[GKRewardLevel.copper];
		}
	}
}
