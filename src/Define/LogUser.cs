/*
 * Log user selector; None is 0, All is 1, others follow.
 */
using UnityEngine;

public enum LogUser
{
    None=0,
    All=1,
    MIVIVEX=2,
    YCK=3,
    ZJY=4,
}
