// Stand-in for the Highlighting System plug-in's HighlightingEffect (the camera's glow pass): its blur
// settings are kept and nothing is drawn.
using UnityEngine;

public class HighlightingEffect : MonoBehaviour
{
	public int iterations;
	public float blurMinSpread;
	public float blurSpread;
	public float _blurIntensity;
}
