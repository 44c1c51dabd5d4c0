// Stand-in for NGUI's UITexture (NGUI kit, not available here): keeps the texture it shows; nothing is drawn.
using UnityEngine;

public class UITexture : MonoBehaviour
{
    public Texture mainTexture;
}
