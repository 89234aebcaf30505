using UnityEngine;

public enum HallType {
    Warehouse    = 0,
    Exhibition    = 1,
}
