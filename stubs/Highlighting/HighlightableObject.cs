// Stand-in for the Highlighting System plug-in's HighlightableObject: it only draws an outline glow,
// so flashing on and off draw nothing here.
using UnityEngine;

public class HighlightableObject : MonoBehaviour
{
	public void FlashingOn(Color color1, Color color2, float freq)
	{
	}

	public void Off()
	{
	}
}
