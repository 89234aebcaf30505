/*
 * Records unlocked ids as string keys; Check tests only whether the key exists, so an entry stored
 * as false still reads as unlocked.
 */
using System.Collections.Generic;

public class UnlockSave 
{
	public Dictionary<string, bool> statuses;

	public UnlockSave()
	{
		statuses = new Dictionary<string, bool>();
	}

	public void Now(int  id)
	{
		string key = id.ToString();
		if (statuses.ContainsKey(key))
		{
			statuses[key] = true;
		}
		else
		{
			statuses.Add(key, true);
		}
	}

	public bool Check(int id)
	{
		return statuses.ContainsKey(id.ToString());
	}
}
