using UnityEngine;

public partial class cSoundManager
{
	/// <summary>
	/// Sounds are only heard through an AudioListener; one is made the first time and again if
	/// it was destroyed (e.g. with its scene).
	/// </summary>
	public virtual void CheckSoundListener()
	{
		if (m_pListener == null)
		{
			m_pListener = new GameObject("SoundListener");
			m_pListener.AddComponent(typeof(AudioListener));
		}
	}
}
