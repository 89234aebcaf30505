/*
 * Hall display mode: warehouse 0, exhibition 1, normal 2.
 */
using UnityEngine;

public enum HallType {
    Warehouse    = 0,
    Exhibition    = 1,
    Normal    = 2,//旋转展示
}
