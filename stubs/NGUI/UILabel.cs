// Stand-in for NGUI's UILabel (NGUI kit, not available here): keeps the text; nothing is drawn.
using UnityEngine;

public class UILabel : MonoBehaviour
{
    public string text = "";
}
