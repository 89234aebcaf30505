/*
 * Class with two private fields and an empty constructor, no methods.
 */
using UnityEngine;

public class NPCRacer {
    private int m_CarLayer;
    private bool m_RayHitNpc;
    public NPCRacer() { 
    }
}
