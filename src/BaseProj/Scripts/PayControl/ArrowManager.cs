/*
 * Holds a global store item count, which StoreArrowCtrl compares against its four visible slots.
 */
using UnityEngine;

public class ArrowManager
{
	public static int      StoreItemNum = 0;
    
}
