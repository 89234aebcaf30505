// Stand-in for NGUI's UIWidgetContainer (Tasharen Entertainment): the common base of buttons, grids, tables and progress bars.
using UnityEngine;

public class UIWidgetContainer : MonoBehaviour
{
}
