/*
 * Reward grades: notPass is -1, normal 0, then copper 1 up to gold 3.
 */
using UnityEngine;

public enum GKRewardLevel {
    notPass  = -1,
    normal   = 0,
    gold     = 3,
    silver   = 2,
    copper   = 1,
}
