/*
 * Displays one price as a currency sprite and an amount, and keeps both for later reads.
 */
using UnityEngine;

//一个费用按钮
public class Cost : MonoBehaviour {
	public UILabel countLabel;
	public UISprite sprite;

	public MoneyType type { get; private set;}
							
	public int count { get; private set; }

	public void Show(MoneyType type , int count) {
		this.type = type;
		this.count = count;
		string spriteName = UIGlobal.GetCurrencySpriteName((int)type);
		sprite.spriteName = spriteName;
		countLabel.text = count.ToString();
	}
}
