/*
 * Holds one StoreAnalysis, built when the class is first used and shared by the store and exchange
 * screens.
 */
using UnityEngine;

public class StoreSystem : MonoBehaviour {

    public static StoreAnalysis analysis = new StoreAnalysis();

}
