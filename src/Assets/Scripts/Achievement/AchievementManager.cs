/*
 * Builds sample achievement data. Entry i has id i+1, progress i and reward 10*i coins. Since i is
 * always below max, no entry starts finished.
 */
using UnityEngine;

public class AchievementManager {
	public AchievementData[] datas;

	public AchievementManager(int max) {
		datas = new AchievementData[max];
		for(int i = 0 ; i < max ; i ++) {
			AchievementData data = new AchievementData();
			data.bonusCount = 10 * i;
			data.bonusType = "coin";
			data.id = i + 1;
			data.curProgress = i;
			data.max = max;
			datas[i] = data;
		}
	}
}
