/*
 * Runs NPC work on timers from the component that NPCManager.Init adds to the main camera. Every
 * 0.2 seconds it loads at most one queued model and runs every NPC's AI. Every second, starting
 * after one second, it runs NPC birth and refreshes actor visibility.
 */
using UnityEngine;
using System.Collections;

public class NPCRun : MonoBehaviour {

    void Start()
    {
        // The coroutine loops forever, so it stops only when this component's object is disabled
        // or destroyed.
        StartCoroutine("TryLoadNpcModel");
        InvokeRepeating("DoUpdateNpc", 1f, 1f);
    }

    //更新npc出生
    private void DoUpdateNpc()
    {
        NPCBirthMgr.UpdateNpcBirth();
        NPCManager.RefreshActorNpcView();
    }

    IEnumerator TryLoadNpcModel()
    {
        while (true)
        {
            NPCManager.NpcLoadModel();
            NPCManager.NpcUpdate();
            yield return new WaitForSeconds(0.2f);
        }
    }

}
