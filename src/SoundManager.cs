/*
 * Loads audio clips asynchronously into GameObjects with AudioSources made at runtime, then drives
 * those sources every frame. c3DSound asks the resource manager for a clip and builds its
 * GameObject and AudioSource only in the OnLoaded callback. Until then, control calls just store
 * the requested state in fields, and OnLoaded or Update applies it later. cBGMManager keeps the
 * current and the replaced background track and cross-fades them over m_fFadeTime seconds.
 * cSoundManager owns a list of effect sounds plus one cBGMManager. Its Update must run each frame
 * to move sounds, apply volumes, advance the fade and destroy finished effects.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class c3DSound
{
	private AudioClip m_pClip;
	private AudioSource m_pSource;
	private GameObject m_pObj;
	public Transform m_pParentTransform;
	/// <summary>
	/// Set the first time Update sees the source playing. IsEnd needs it so that a clip which has
	/// not started yet is not read as ended.
	/// </summary>
	private bool bStart = false;

	/// <summary>
	/// Requested play state. OnLoaded reads it to decide whether to start the clip, and Play and
	/// Pause keep it current so IsEnd can tell a paused sound from an ended one.
	/// </summary>
	private bool m_bPlayImmediate = false;
	public bool m_bLoop = false;
	public string m_szFile = "";
	public float m_fVolumn = 1.0f;
	public bool m_bIgnoreListener = false;
	
	
	/// <summary>
	/// With no main.g_ResourcesMgr, no load is requested and the sound never gets a source. Update
	/// then does nothing, IsEnd stays false, and cSoundManager keeps it in its list until
	/// DestroySound or ClearSound.
	/// </summary>
	public  c3DSound( string szFile, Transform ParentTransform, bool bPlayNow  )
	{
		m_szFile = szFile;
		m_pParentTransform = ParentTransform;
		m_bPlayImmediate = bPlayNow;
		if( main.g_ResourcesMgr	)
		{
			main.g_ResourcesMgr.LoadSound( szFile, typeof(AudioClip),OnLoaded, null );
		}
	}
	
	public virtual 	void			OnLoaded (System.Object obj) {
		m_pClip = obj as  AudioClip;
		m_pObj = new GameObject( "Sound-" + m_szFile);
		m_pSource = m_pObj.AddComponent(typeof(AudioSource)) as AudioSource;
		m_pSource.rolloffMode  = AudioRolloffMode.Logarithmic;
		m_pSource.dopplerLevel = 0;
		m_pSource.clip = m_pClip;
		m_pSource.loop = m_bLoop;
		m_pSource.ignoreListenerVolume = m_bIgnoreListener;
		// Starts silent; the next Update pushes m_fVolumn, so nothing is heard at full level
		// before the owner's volume is applied.
		m_pSource.volume = 0.0f;
		
		
		// Applies whatever Play or Pause requested while the clip was still loading.
		if(!m_bPlayImmediate)
		{
			m_pSource.playOnAwake = false;
			m_pSource.Stop();
		}
		else
		{
			m_pSource.playOnAwake = true;
			m_pSource.Play();
			
		}
		
		
	}
	
	/// <summary>
	/// Before loading finishes this only records the request, and OnLoaded starts the source later.
	/// </summary>
	public virtual void Play	()
	{
		m_bPlayImmediate = true;
		if(m_pSource) m_pSource.Play();
	}
	
	public virtual void Pause	()
	{
		m_bPlayImmediate = false;
		if(m_pSource) m_pSource.Pause();
	}
	public virtual void SetIgnoreListerVolumn(bool bIgnore)
	{
		m_bIgnoreListener = bIgnore;
		if(m_pSource) m_pSource.ignoreListenerVolume = bIgnore;
	}
	
	public virtual void SetLoop(bool bLoop)
	{
		m_bLoop = bLoop;
		if(m_pSource) m_pSource.loop = m_bLoop;
		
	}
	
	/// <summary>
	/// After this the object and source are null, so every other method does nothing. A second call
	/// only logs the error.
	/// </summary>
	public virtual void Destroy	()
	{
		if(!m_pObj)
		{
			Debug.LogError("Sound-" + m_szFile + " -還沒Load 就被消滅");
		}
		if(m_pObj)
		{
			GameObject.Destroy(m_pObj);
			m_pObj = null;
			m_pSource = null;
		}
		
	}
	
	public virtual void SetParentTransform	( Transform transform)	
	{
		m_pParentTransform = transform;
	}
	
	public	virtual	void SetVolumn	( float fVolumn )	{ m_fVolumn = fVolumn; }
	
	/// <summary>
	/// Must run each frame: the sound follows its parent's position, or sits at the world origin
	/// without one. SetVolumn takes effect only here, when the stored volume is pushed to the
	/// source.
	/// </summary>
	public virtual void Update	()
	{
		if(!m_pObj) return;
		if(!bStart && m_pSource.isPlaying) bStart = true;
		if(m_pParentTransform) m_pObj.transform.position = m_pParentTransform.position;
		else m_pObj.transform.position = new Vector3(0,0,0);
		if(m_pSource)
		{
			m_pSource.volume = m_fVolumn;
		}
	}
	
	public virtual AudioSource			GetSound(){ return m_pSource; }
	/// <summary>
	/// True only after the sound has played and then stopped. A paused sound is not treated as
	/// ended, so the manager's Update keeps it until Play resumes it.
	/// </summary>
	public virtual bool IsEnd ()
	{
		if(!m_pSource || !m_bPlayImmediate)
		{
			return false;
		}
		// Example: a sound made with bPlayNow false is not ended until Play is called. Once it has
		// been seen playing and then stops, isPlaying false and bStart true give true.
		bool bEnd = !m_pSource.isPlaying;
		if(bEnd)
		{
			bEnd = bStart;
		}
		return bEnd;
	}


}



/// <summary>
/// Plays one looping background track at a time and keeps the track it replaced so Update can
/// cross-fade the two.
/// </summary>
[System.Serializable]
public class cBGMManager
{
	public string m_szBGMAudioPath = "Audio/";
	
	/// <summary>
	/// Static, so the music volume and the on/off switch are shared by every manager instance.
	/// </summary>
	[System.NonSerialized]
	public static 		float			m_fVolumn = 1.0f;
	[System.NonSerialized]
	public static bool	m_bBGM	= true;
	
	/// <summary>
	/// Track fading out. PlayBGM moves the old m_pBGM here, and Update destroys it once the fade
	/// completes.
	/// </summary>
	private c3DSound		m_pOldBGM;
	private c3DSound		m_pBGM;

	private string			m_szBGMName;
	private string			m_szPreviousBGMName;
	/// <summary>
	/// Name saved by StopBGM so RePlayBGM can restart that track.
	/// </summary>
	private string			m_szReplayBGMName;

	/// <summary>
	/// Seconds of fade elapsed; PlayBGM resets it to 0 and Update clamps it to m_fFadeTime.
	/// </summary>
	public float				m_fTimePass		= 0;
	public float				m_fFadeTime	 = 1;

	public static void			SetVolumn	( bool @bool ) 	{ m_bBGM = @bool; }
	public static void			SwitchVolumn	( )				{ m_bBGM = !m_bBGM; }

	public static void			SetBGMVolumn	( float fVolumn ) { m_fVolumn = fVolumn; }
    
    public virtual  void PlayPreviousBGM ()
    {
        PlayBGM(m_szPreviousBGMName);
    }
        
    /// <summary>
    /// A null name is ignored, while an empty name fades out the current track with no new one,
    /// which is how StopBGM works. A track still fading out is destroyed at once, so at most two
    /// tracks exist.
    /// </summary>
    public virtual	void	PlayBGM			( string szName )
	{
		if( szName == null )		return;

		
		if( m_pOldBGM != null )
		{
			m_pOldBGM.Destroy();
			m_pOldBGM = null;
		}
		m_pOldBGM = m_pBGM;
		m_fTimePass = 0;
		
		
		// Empty names are not recorded, so after a stop PlayPreviousBGM still returns to the last
		// real track.
		if( !string.IsNullOrEmpty(m_szBGMName) )		m_szPreviousBGMName = m_szBGMName;
		m_szBGMName = szName;

		if( szName.Length>0 )
		{
			// The path is m_szBGMAudioPath plus the name, e.g. "Audio/" and "Town" give
			// "Audio/Town". The track follows the main camera and ignores the listener volume, so
			// cSoundManager's effect volume does not scale music.
			m_pBGM = new c3DSound( m_szBGMAudioPath + szName, !Camera.mainCamera? null : Camera.mainCamera.transform, true );
			m_pBGM.SetLoop( true );
            m_pBGM.SetIgnoreListerVolumn( true );
            // Starts at zero so Update can fade it in.
            m_pBGM.SetVolumn( 0 );

		}else	m_pBGM = null;

	}

	public virtual	void	RePlayBGM				( )
	{
		PlayBGM( m_szReplayBGMName );
	}

    public virtual		void	StopBGM			()
	{
		m_szReplayBGMName = m_szBGMName;
		PlayBGM( string.Empty );
	}

	
	/// <summary>
	/// True whenever a track was requested, even while it is loading or paused.
	/// </summary>
	public virtual 	bool	IsBGMPlaying	( )
	{ 
		return m_pBGM != null;
	}

    public virtual		void	Pause			( )
	{
        if( m_pBGM!= null )		m_pBGM.Pause();
        if( m_pOldBGM!= null )	m_pOldBGM.Pause();
    }

    public virtual		void	Play			( )
	{
        if( m_pBGM!= null )		m_pBGM.Play();
        if( m_pOldBGM!= null )	m_pOldBGM.Play();
    }
	
    public virtual	void	Update			( )
	{
		float fVolum;
		if( !m_bBGM )			fVolum = 0;
		else					fVolum = m_fVolumn;
		

		float fRate = 1.0f;
		if ( m_fTimePass < m_fFadeTime)
		{
			// Dividing by timeScale keeps the fade in real time when the game is slowed, and the
			// 0.1 s cap stops one long frame from skipping most of the fade. Example: with
			// m_fFadeTime 1 and 0.02 s frames, fRate climbs 0.02, 0.04 and so on, reaching 1 after
			// 50 frames.
			float fDelta = Time.deltaTime / Time.timeScale;
			if(fDelta>.1f)	fDelta = .1f;
			m_fTimePass += fDelta;
			if(m_fTimePass>m_fFadeTime)  m_fTimePass = m_fFadeTime;
			fRate = m_fTimePass / m_fFadeTime;
		}

		if( m_pBGM != null ) 
		{
			m_pBGM.Update();
			m_pBGM.SetVolumn( fVolum * fRate );
		}
		
		if( m_pOldBGM != null )
		{
			m_pOldBGM.Update();
			m_pOldBGM.SetVolumn( fVolum * (1 - fRate) );
			// At full rate the outgoing track is silent, so it is destroyed.
			if(fRate >= 1)
			{
				m_pOldBGM.Destroy();
				m_pOldBGM =	null;
			}
		}

	}

}

//===========================================================================

[System.Serializable]
public partial class cSoundManager
{

	/// <summary>
	/// 3D effects load from m_szAudioPath, while Play2DEffectSound loads from m_szBGMAudioPath.
	/// </summary>
	public	string	m_szAudioPath = "BattleScene/Audio/";
	public	string	m_szBGMAudioPath = "Audio/";

	public			cBGMManager	m_BGMManager = new cBGMManager();

	[System.NonSerialized]
	private static GameObject m_pListener	= null;
	
	/// <summary>
	/// Effect sounds made by the Play methods; Update removes each one whose IsEnd is true.
	/// </summary>
	private			ArrayList 	m_aAllSound	= new ArrayList();

	[System.NonSerialized]
	private static 		float		m_fVolumn = 1.0f;

	[System.NonSerialized]
	private static			bool		m_bSoundOff = false;

	/// <summary>
	/// Sets only the music switch; the effect mute is changed through SwitchBMG and SwitchVolumn.
	/// </summary>
	public static void			SetVolumn	( bool @bool )							{
		
		cBGMManager.SetVolumn(@bool);	
		
	}
    public static void          SwitchBMG   ( bool @bool )                           { m_bSoundOff  = (@bool); }
    public static void			SwitchVolumn	( )										{ m_bSoundOff  = !m_bSoundOff;          }
    public static void			SwitchBGMVolumn	( )										{ cBGMManager.SwitchVolumn();     }

    public static void			SetVolumn		( float fVol )							{ m_fVolumn	   = fVol;              }
    public static float			GetVolumn		()										{ return m_fVolumn;                 }
    public static void			SetBGMVolumn	( float fVol )							{ cBGMManager.SetBGMVolumn(fVol);                  }


	public		virtual	void	PlayBGM			( string szName )						{ m_BGMManager.PlayBGM(szName);  }
    public virtual  void    PlayPreviousBGM ()                                      { m_BGMManager.PlayPreviousBGM(); }

	public		virtual	void	RePlayBGM		()										{ m_BGMManager.RePlayBGM();  }

	public		virtual	void	StopBGM			()										{ m_BGMManager.StopBGM();  }


	public		virtual	bool			IsBGMPlaying	()										{ return m_BGMManager.IsBGMPlaying();  }

	
	/// <summary>
	/// Attaches the sound to the main camera so it plays at the listener. An empty name returns
	/// null and adds nothing to the list.
	/// </summary>
	public		virtual	c3DSound		Play2DEffectSound	( string szName , bool bPlayNow )	
	{
		if( szName.Length==0 ) return null;
		c3DSound pSound = new c3DSound( m_szBGMAudioPath + szName ,
			Camera.mainCamera? Camera.mainCamera.transform: null , bPlayNow);
		m_aAllSound.Add(pSound);
		return pSound;
	}

	
	public		virtual	c3DSound		Play3DEffectSound	( string szName , Transform ParentTransform , bool bPlayNow )	
	{
		if( szName.Length==0 )return null;
		c3DSound pSound = new c3DSound( m_szAudioPath + szName ,ParentTransform, bPlayNow);
		m_aAllSound.Add(pSound);
		return pSound;
	}

	/// <summary>
	/// Only a sound found in the list is destroyed; null or an unlisted sound is left as it is.
	/// </summary>
	public virtual 	void			DestroySound	( c3DSound pSound)
	{
		if(pSound!=null)
		{
			int nCount = m_aAllSound.Count;
			for(int i = 0;i < nCount ; i++)
			{
				c3DSound pS = m_aAllSound[i] as c3DSound;
				if(pS == pSound)
				{
					pS.Destroy();
					m_aAllSound.RemoveAt(i);
					break;
				}
			}
		}
		
	}
	
	public virtual	void	ClearSound			( )									
	{
		while(m_aAllSound.Count > 0){
			c3DSound pSound = m_aAllSound[0] as c3DSound;
			pSound.Destroy();
			m_aAllSound.RemoveAt(0);
		}
		
	}

	
	public virtual void Pause	()
	{
	
		int nCount = m_aAllSound.Count;
		for(int i = 0;i < nCount ; i++)
		{
			c3DSound pS = m_aAllSound[i] as c3DSound;
			pS.Pause();
		}

		m_BGMManager.Pause();
	}
	
	public virtual void Play	()
	{
		
		int nCount = m_aAllSound.Count;
		for(int i = 0;i < nCount ; i++)
		{
			c3DSound pS = m_aAllSound[i] as c3DSound;
			pS.Play();
		}

		m_BGMManager.Play();
	}

	public virtual void Update	()
	{
        CheckSoundListener();

		m_BGMManager.Update();

		// AudioListener.volume scales every source that does not ignore it, so this is the effect
		// volume; music opts out.
		if( m_bSoundOff )		AudioListener.volume	= 0;
		else					AudioListener.volume	= m_fVolumn;


		int nCount = m_aAllSound.Count;
		for(int i = 0;i < nCount ; i++)
		{
			c3DSound pS = m_aAllSound[i] as c3DSound;
			if(pS != null)
			{
				pS.Update();
				if(pS.IsEnd())
				{
					// RemoveAt shifts the later sounds down one place, so i and nCount step back
					// and the next sound is visited at the same index.
					pS.Destroy();
					m_aAllSound.RemoveAt(i);
					i--;
					nCount--;
				}
			}
		}
	}
	
}
