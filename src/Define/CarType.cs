/*
 * Car type filter with one member, AllCar, valued -1.
 */
using UnityEngine;

public enum CarType
{
    AllCar=-1,
}
