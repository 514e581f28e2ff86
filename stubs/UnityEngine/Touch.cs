// Stand-in for the UnityEngine engine: Touch and TouchPhase, a finger on the screen (bottom-left origin).
namespace UnityEngine
{
	public enum TouchPhase
	{
		Began = 0,
		Moved = 1,
		Stationary = 2,
		Ended = 3,
		Canceled = 4,
	}

	public struct Touch
	{
		int m_FingerId;
		Vector2 m_Position;
		TouchPhase m_Phase;
		internal Touch(int fingerId, Vector2 position, TouchPhase phase) { m_FingerId = fingerId; m_Position = position; m_Phase = phase; }
		public int fingerId { get { return m_FingerId; } }
		public Vector2 position { get { return m_Position; } }
		public TouchPhase phase { get { return m_Phase; } }
	}
}
