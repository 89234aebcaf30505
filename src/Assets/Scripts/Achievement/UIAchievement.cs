/*
 * Spawns preloadAmount achievement rows from a named pool when loaded. It fills each row from
 * freshly generated AchievementManager data and parents it under a UIBetterGrid. It then has the
 * grid sort and lay them out.
 */
using UnityEngine;
using PathologicalGames;

public class UIAchievement : UIBase {

	public Transform achievePrefab;
	public string poolName = "UIPool";
	public int preloadAmount = 100;
	SpawnPool pool;

	Transform group;

	public UIBetterGrid betterGrid;

	void Start () {
		OnLoad();
	}

	public override void OnLoad() {
		base.OnLoad ();

		if(betterGrid == null) {
			// Falls back to a child named "Grid" when no grid is assigned in the inspector.
			betterGrid = transform.FindChild("Grid").GetComponent<UIBetterGrid>();
		}
		group = betterGrid.transform;

		pool = PoolManager.Pools[poolName];

		// Data is generated with the same count as the spawn loop, so manager.datas[i] stays in
		// range.
		AchievementManager manager = new AchievementManager(preloadAmount);
		for(int i = 0 ; i < preloadAmount ; i ++) {
			Transform child = pool.Spawn(achievePrefab);
			Achievement acvImp = child.GetComponent<Achievement>();
			acvImp.Show(manager.datas[i]);
			Addchild(child , group);
		}
		betterGrid.SortBasedOnScrollMovement();
	}

	/// <summary>
	/// Resets the local transform and copies the parent's layer so the spawned row renders with the
	/// grid's UI camera.
	/// </summary>
	static void Addchild(Transform child , Transform parent) {
		child.parent = parent;
		child.localPosition = Vector3.zero;
		child.localRotation = Quaternion.identity;
		child.localScale = Vector3.one;
		child.gameObject.layer = parent.gameObject.layer;
	}
	void Update () {
	
	}
}
