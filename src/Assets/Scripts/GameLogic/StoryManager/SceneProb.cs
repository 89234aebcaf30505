/*
 * Holds a per-object ActionProb value, default 50, for other code.
 */
using UnityEngine;

public class SceneProb : MonoBehaviour
{
	public int ActionProb = 50; // 该物品可以执行该任务的概率
}
