/*
 * Photo side: Left is 0, Right is 1.
 */
using UnityEngine;

public enum PhotoPos
{
    Left=0,
    Right=1,
}
