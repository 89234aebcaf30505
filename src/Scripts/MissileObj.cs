/*
 * Spawns a missile. Init resolves the model of the Missile row and loads it asynchronously. The
 * load callback adds MissileEvent for collisions and a 1.5-second EfffectDestroy, then MissMove
 * launches the missile from the player's position. MissileData supplies speeds taken from the
 * player's current target speed plus config offsets.
 */
using UnityEngine;

public class MissileObj  {

    int m_MissileId;
    GameObject m_MissileMod;
    CarMove m_CarMove;
    int m_ModId;
    MissileData m_MissileData = new MissileData();

    public void Init(int pMissileId)
    {
        m_MissileId = pMissileId;

        m_ModId = CsvTable<Missile>.GetRow(m_MissileId).modelID;
        string file = CsvTable<Model>.GetRow(m_ModId).AssetPath;
        AssetManager.LoadAsync(this, file, FinishLoadMissile, AssetGroup.SceneElement);
    }

    void FinishLoadMissile(AssetResout pAssetResout, params object[] pArgs)
    {
        m_MissileMod = pAssetResout.CreateGameObject();

        // If the model could not be created, no components are added and nothing is launched.
        if (m_MissileMod == null)
            return;

        m_MissileMod.AddComponent<MissileEvent>();
        m_MissileMod.AddComponent<EfffectDestroy>().DesTime = 1.5f;

        MissMove();
    }
    public void MissMove()
    {
        PlayerObject pl = PlayerManager.GetPlayer();                    
        m_MissileMod.transform.rotation = Quaternion.Euler(0, 0, 0);
        m_MissileData.Init();
        m_CarMove = m_MissileMod.AddComponent<CarMove>();        
        m_CarMove.Init(m_MissileData.MaxSpeed, m_MissileData.Acc, m_MissileData.CornerSpeed, null);
        m_CarMove.PrepareMove();
        // Starts at the player's position, shifted sideways by the car body's local x.
        m_CarMove.SetToLen(pl.GetPosition(), PlayerManager.GetPlayer().CarBody.transform.localPosition.x);
        m_CarMove.StartMove(true);
    }
}

public class MissileData
{
    public int MaxSpeed;

    public int Acc;

    public int CornerSpeed;

    public void Init()
    {        
        // The cast truncates before the offset is added: a target speed of 30.7 with MisMaxSpeed
        // 20 gives MaxSpeed 50.
        MaxSpeed = (int)PlayerManager.GetPlayer().GetTargetSpeed() + Config.MisMaxSpeed;
        Acc = (int)PlayerManager.GetPlayer().GetTargetSpeed() + Config.MisAcSpeed;
        CornerSpeed = (int)PlayerManager.GetPlayer().GetTargetSpeed() + Config.MisTurnSpeed;
    }
}
