/*
 * Turns a collision with a car into an instant kill of the NPC registered under that car's object
 * id.
 */
using UnityEngine;

public class NPCEvent : MonoBehaviour 
{
    private void OnCollisionEnter(Collision pCollision)
    {
        // ObjectData is read from the root of the hit object, so colliders on child objects
        // resolve to their car.
        ObjectData objData = pCollision.gameObject.transform.root.GetComponent<ObjectData>(); 
        if(objData == null)
        {
            return;
        }
        if(objData.objectType != ObjectType.ObT_Car)
        {
            return;
        }

        // A car's overtake box does not count as a hit.
        if(pCollision.gameObject.name.Equals(CarConst.OverTakeBox))
        {
            return;
        }

        NPCObject npcObj = NPCManager.GetNpcObject(objData.objectId);
        if (npcObj == null)
        {
            return;
        }

        //直接一击必杀
        npcObj.HitNpc(99999, false);
    }
}
