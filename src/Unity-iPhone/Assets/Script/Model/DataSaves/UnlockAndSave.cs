/*
 * Generic save holding an unlock record and owned items keyed by id string; Init must run before
 * any lookup, and FindOwn returns null for an unowned id.
 */
using System.Collections.Generic;

public class UnlockAndSave<T> : SaveBase where T : Own
{
	public UnlockSave unlock;
	public Dictionary<string, T> owns;
	public int selected = -1;
	public override void Init()
	{
		base.Init();
		unlock = new UnlockSave();
		owns = new Dictionary<string, T>();
	}
	public T FindOwn(int id)
	{
		if (!owns.ContainsKey(id.ToString()))
		{
			return null;
		}
		return owns[id.ToString()];
	}
	public bool IsOwn(int id)
	{
		return FindOwn(id) != null;
	}
	public virtual void Own(int id)
	{

	}
}
