// Stand-in for NGUI's UICamera (NGUI kit, not available here): only the widget under the touch, which the
// host may set; null when the touch is over no NGUI widget.
using UnityEngine;

public class UICamera : MonoBehaviour
{
    public static GameObject hoveredObject;
}
