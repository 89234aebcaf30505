/*
 * Lockable features numbered 1 to 3: car purchase, car upgrade, girl.
 */
using UnityEngine;

public enum FuncLockType{
    CarPurchase=1,
    CarUpgrade=2,
    Girl=3,
}
