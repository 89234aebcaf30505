/*
 * Class with only an empty parameterless constructor and no members.
 */
using UnityEngine;

public class NPCNormal {

    public NPCNormal() { 
    }
}
