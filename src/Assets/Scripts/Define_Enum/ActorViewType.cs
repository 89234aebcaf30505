/*
 * Selects an actor view: none, ranking or head, numbered 0 to 2.
 */
using UnityEngine;

public enum ActorViewType
{
    None = 0,
    Ranking = 1,
    Head = 2,
}
