/*
 * Starts a race: Begin plays the ready countdown with the level paused and the HUD in its ready
 * state, and when the countdown's finished event fires, BeginRace unpauses the level, starts the
 * HUD and applies buff 1006.
 */
using UnityEngine;

public class UIGameControl : MonoBehaviour
{
    public static UIGameControl instance = null;
    public ReadyGO readyGo;
    UIGame game;
    bool isCached;

    void Awake()
    {
        instance = this;
        readyGo.finished += BeginRace;
    }

    public void Begin()
    {
        readyGo.Play();
        GKManager.GKPause(true, true);
        // The UIGame lookup is cached once and handed this readyGo so its restart and quit can
        // stop the countdown.
        if (!isCached)
        {
            isCached = true;
            game = UIManager.GetUI<UIGame>();
            game.readyGo = readyGo;
        }
        game.ReadyRace();
    }

    void BeginRace()
    {
        game.RaceNow();
        GKManager.GKPause(false, false);
        BuffManager.Instance.UseBuff(1006);
    }
}
