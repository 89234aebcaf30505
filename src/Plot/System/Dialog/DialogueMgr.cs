/*
 * Holds no data or behaviour; its only member is an empty constructor.
 */
using UnityEngine;

public class DialogueMgr
{
    public DialogueMgr()
    {

    }
}
