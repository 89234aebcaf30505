/*
 * Loads a coin pickup effect and an energy pickup effect onto the player's car body and turns them
 * on one at a time. Init starts both async loads, passing a slot number and the car transform as
 * arguments. BirtGatFx then parents each loaded effect, hides it and stores it in that slot's
 * field. The show methods hide both effects before turning one on, and do nothing for an effect
 * that has not loaded.
 */
using UnityEngine;
public class GatFxManager
{
    public static GatFxManager Instance = new GatFxManager();

    private static GameObject m_CoinGatFx;
    private static GameObject m_SpGatFx;

    public void Init()
    {
        PlayerObject player = PlayerManager.GetPlayer();
        // Without a player or a car body nothing is loaded, so the show calls change nothing.
        if (player == null || player.CarBody == null)
        {
            return;
        }

        Transform pPlayer = PlayerManager.GetPlayer().CarBody.transform;

        string pCoinFxPath = CsvTable<Effect>.GetRow(Config.GatGold).AssetPath;
        string pSpFxPath = CsvTable<Effect>.GetRow(Config.GatEnergy).AssetPath;
        AssetManager.LoadAsync(this, pCoinFxPath, BirtGatFx,AssetGroup.AutoFree,0, pPlayer);
        AssetManager.LoadAsync(this,  pSpFxPath, BirtGatFx, AssetGroup.AutoFree, 1, pPlayer);
    }
    private void BirtGatFx(AssetResout pAssetResout, params object[] pArgs)
    {
        GameObject fx = pAssetResout.CreateGameObject();
        if (fx)
        {
            fx.transform.parent = (Transform)pArgs[1];
            fx.transform.localPosition = Vector3.zero;
            fx.transform.localRotation = Quaternion.Euler(Vector3.zero);
            fx.transform.localScale = Vector3.one;
            fx.SetActive(false);

            // Slot 0 is the coin effect; any other value is treated as the energy effect.
            if ((int)pArgs[0] == 0)
            {
                m_CoinGatFx = fx;
            }
            else
            {
                m_SpGatFx = fx;
            }
        }
    }
    public static void ShowCoinFx()
    {
        HitFx();
        if (m_CoinGatFx)
        {
            m_CoinGatFx.SetActive(true);
        }
        if (m_SpGatFx)
        {
            m_SpGatFx.SetActive(false);
        }
    }
    public static void ShowSpFx()
    {
        HitFx();
        if (m_CoinGatFx)
        {
            m_CoinGatFx.SetActive(false);
        }
        if (m_SpGatFx)
        {
            m_SpGatFx.SetActive(true);
        }
    }
    public static void HitFx()
    {
        if (m_CoinGatFx)
        {
            m_CoinGatFx.SetActive(false);
        }
        if (m_SpGatFx)
        {
            m_SpGatFx.SetActive(false);
        }
    }
}

/// <summary>
/// A plain pair of an id and a count.
/// </summary>
public class StartProp
{
    public int id;
    public int count;
}
