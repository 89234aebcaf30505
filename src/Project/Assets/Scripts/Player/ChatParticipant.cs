using UnityEngine;

/// <summary>
/// 对话参与者：挂在主角车的Pivot点上
/// </summary>
public class ChatParticipant : MonoBehaviour {
}
