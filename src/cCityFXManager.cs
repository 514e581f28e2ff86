/*
 * Keeps a fixed pool of effect slots, each holding one instantiated GameObject with a timer.
 * LoadFX fills a slot inactive, and PlayFX positions it and switches it on. Framemove, given the
 * elapsed time, stops every running slot whose timer reaches its life. ClearFX also drops the
 * slot's object, so PlayFX refuses that slot until the next LoadFX.
 */
using UnityEngine;

// 為了特效有統一管理～ 所以寫了這個類
// 之後特效只要跟這個類互動即可 >_< ~
[System.Serializable]
public class cCityFXManager {
	private cCityFX[]		m_ppFXList;
	private int 			m_iListSize;
	public cCityFXManager( int inSize ) {
		// 這邊是因為再怎麼設定 最好都是要自己配置好 所以這裡做一個驗證值
		int iSize = inSize <= 0 ? 1 : inSize;
		m_iListSize = iSize;
		int		i;
		m_ppFXList = new cCityFX[m_iListSize];
		for( i = 0; i < m_iListSize; ++i ) m_ppFXList[i] = new cCityFX(); 
	}
	public virtual bool CheckIndex( int inIndex ) {
		return inIndex >= 0 && inIndex < m_iListSize;
	}
	public virtual bool LoadFX( int inIndex, string inResName, float inLife  ) {
		Object pObject = Resources.Load( inResName, typeof(GameObject )) as GameObject;
		if( null == pObject ) return false;
		
		// ClearFX ignores an out-of-range index, but the writes below index the array directly, so
		// the caller must pass an index within the pool.
		ClearFX( inIndex );
		m_ppFXList[inIndex].pObject = GameObject.Instantiate( pObject ) as GameObject;		//Copy it!
		m_ppFXList[inIndex].pObject.SetActive( false );	//关掉fx
		m_ppFXList[inIndex].bAlive = false;
		m_ppFXList[inIndex].fLife = inLife;

		return true;
	}
	public virtual void ClearFX( int inIndex ) {
		if( false == CheckIndex( inIndex ) ) return ;
		StopFX( inIndex );
		m_ppFXList[inIndex].pObject = null;
	}
	// input part
	public virtual bool PlayFX( int inIndex, Vector3 inPos ) {
		if( false == CheckIndex( inIndex ) ) return false;
		if( null == m_ppFXList[inIndex].pObject ) return false;

		StopFX( inIndex );
		
		m_ppFXList[inIndex].fTime = 0;
		m_ppFXList[inIndex].bAlive = true;
		m_ppFXList[inIndex].pObject.transform.position = inPos;
		m_ppFXList[inIndex].pObject.SetActive( true );
		return true;
	}
	public virtual bool StopFX( int inIndex ) {
		if( false == CheckIndex( inIndex ) ) return false;
		
		m_ppFXList[inIndex].bAlive = false;
		if( null != m_ppFXList[inIndex].pObject ) 
			m_ppFXList[inIndex].pObject.SetActive( false );
		return	false;
	}
	public virtual void Framemove( float inSkip ) {
		int i;
		for( i = 0; i < m_iListSize; ++i ) {
			if( false == m_ppFXList[i].bAlive ) continue;
			m_ppFXList[i].fTime+=inSkip;
			// Example: with a life of 1.5 and 0.5 per call, the slot stops on the third call; a
			// life of 0 stops it on the first call after PlayFX.
			if( m_ppFXList[i].fTime >= m_ppFXList[i].fLife ) StopFX( i );
		}
	}
}
