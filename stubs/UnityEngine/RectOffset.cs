// Stand-in for the UnityEngine engine: RectOffset, the border and padding of a GUIStyle.
namespace UnityEngine
{
	public class RectOffset
	{
		public int left, right, top, bottom;
		public RectOffset() { }
		public RectOffset(int left, int right, int top, int bottom) { this.left = left; this.right = right; this.top = top; this.bottom = bottom; }
		internal RectOffset Copy() { return new RectOffset(left, right, top, bottom); }
	}
}
