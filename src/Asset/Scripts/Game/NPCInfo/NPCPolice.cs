/*
 * Class with one private flag and an empty constructor, nothing else.
 */
using UnityEngine;

public class NPCPolice {
    private bool m_InPlayerFront;

    public NPCPolice() { 
    }
}
