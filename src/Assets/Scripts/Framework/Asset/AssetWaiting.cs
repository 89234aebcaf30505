/*
 * Lets a caller cancel its pending callback through AssetUser.UnEnable.
 */
using UnityEngine;


public class AssetWaiting
{
	private AssetUser mAssetUser;

	public AssetWaiting (AssetUser pAssetUser)
	{
		mAssetUser = pAssetUser;
	}
	public void UnEnable()
	{
		mAssetUser.UnEnable ();
	}
}
