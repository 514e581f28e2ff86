/*
 * Holds a fixed array of LightmapData entries that start on a 1x1 placeholder texture. SetLightmap
 * and ClearLightmap edit only this array. The scene sees the result when ApplyToScene assigns the
 * array to LightmapSettings and sets Dual or Single mode from the flag given at construction.
 */
using UnityEngine;

//-----------------------------------------------
// create => make sure use cityKOGD to load it.x
//-----------------------------------------------
[System.Serializable]
public class cCityLgtMapManager {
	Texture2D				m_pDefaultMap;
	LightmapData[]			m_ppMapList;
	int 					m_iListSize;
	bool					m_bUseDual;
	public cCityLgtMapManager( int inMapSize, bool inUseDualmap ) {
		m_bUseDual = inUseDualmap;
		// The placeholder is a single faint red pixel, shared by every entry that has no real map.
		m_pDefaultMap = new Texture2D(1,1);
		m_pDefaultMap.SetPixel( 0, 0, new Color( 1,0,0, 0.1f ) );
		m_pDefaultMap.Apply();
		// A size of zero or below still yields one entry.
		int iSize = inMapSize <= 0 ? 1 : inMapSize;
		m_iListSize = iSize;
		m_ppMapList = new LightmapData[m_iListSize];
		for( int i = 0; i < m_iListSize; ++i ) {
			m_ppMapList[i] = new LightmapData();
			m_ppMapList[i].lightmapFar = m_pDefaultMap;
			if( m_bUseDual ) {
				m_ppMapList[i].lightmapNear = m_pDefaultMap; 
			}
			else {
				m_ppMapList[i].lightmapNear = null; 
			}
		}
	}
	public virtual bool CheckIndex( int i ) {
		return i >= 0 && i < m_iListSize;
	}
	public virtual bool SetLightmap( int inIndex, Texture2D inFar, Texture2D inNear ) {
		if( false == CheckIndex( inIndex ) ) return false;
		
		m_ppMapList[inIndex].lightmapFar = inFar;
		// In single mode the near map stays null and inNear is ignored.
		if( false == m_bUseDual ) return false;

		m_ppMapList[inIndex].lightmapNear = inNear;
		return false;
	}
	public virtual bool SetLightmap( int inIndex, Texture2D inFar ) {
		if( false == CheckIndex( inIndex ) ) return false;
		
		m_ppMapList[inIndex].lightmapFar = inFar;
		return false;
	}
	public virtual void ClearLightmap () {
		for( int i = 0; i < m_iListSize; ++i ) {
			// Restores the state the constructor set up.
			m_ppMapList[i].lightmapFar = m_pDefaultMap; 
			if( m_bUseDual ) {
				m_ppMapList[i].lightmapNear = m_pDefaultMap; 
			}
			else {
				m_ppMapList[i].lightmapNear = null; 
			}
		}
	}
	// !NOTE : 這個 Lightmap Setting 對於單獨的 gameObj Mesh 是沒有作用的 -_ - + 
	// UNITY 官方在後來的版本有將這段拔掉～～ => 所以就這麼笨的去做單城池的處理方式不能用了～～～=..=
	// 把 renderer.material.lightmapIndex = -1; 拔掉就可以了～～ ＸＤＸＤ
	public virtual void ApplyToScene() {
		LightmapSettings.lightmaps = m_ppMapList;
		LightmapSettings.lightmapsMode= m_bUseDual ? LightmapsMode.Dual : LightmapsMode.Single;
	}
}
