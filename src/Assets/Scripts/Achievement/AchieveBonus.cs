/*
 * Holds the sprite and label that show one achievement reward, and keeps the reward count last
 * written to them.
 */
using UnityEngine;

public class AchieveBonus {
	UISprite img;
	UILabel countLabel;

	public AchieveBonus(UISprite bonusType , UILabel count) {
		img = bonusType;
		countLabel = count;
	}

	public int count { get; private set; }
	public string bonusType {
		get {
			return img.spriteName;
		}
	}

	public void Update(string type , int count) {
		img.spriteName = type;
		countLabel.text = count.ToString();
		this.count = count;
	}
}
