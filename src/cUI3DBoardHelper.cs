/*
 * Turns a GameObject's position into a GUI screen point. GetLocalBound derives a box from the
 * first Renderer found in the object or its children. CalcAlign then moves the object's position
 * to the top, centre or bottom of that box plus an offset. GetScreenPosition projects the result
 * through the main camera and flips y so it counts from the top of the screen, as GUI code does.
 */
using UnityEngine;

[System.Serializable]
public class cUI3DBoardHelper
{
	[System.Serializable]
	public enum eAlign{ eAlignTop, eAlignCenter, eAlignBottom };
	public eAlign m_eAlien = eAlign.eAlignTop;
	/// <summary>
	/// Last computed point, returned unchanged while the target is null.
	/// </summary>
	public Vector3 m_v3ScreenPos	= new Vector3();
	
	
	private GameObject m_obj = null;

	private Vector3 m_v3Position = new Vector3();
	private Vector3 m_v3Offset = new Vector3();
	private Bounds m_Bounds;


	public	cUI3DBoardHelper	( GameObject pTarget )
	{
		m_obj = pTarget;
		// Bounds are measured here, in UpdateBound or through SetBound only; SetObject keeps the
		// previous target's bounds.
		UpdateBound();
	}
	
	public virtual	void SetObject( GameObject pTarget )	{ m_obj = pTarget; }

	public virtual 	void SetAlignTop(){ m_eAlien = eAlign.eAlignTop; }
	public virtual 	void SetAlignCenter(){ m_eAlien = eAlign.eAlignCenter; }
	public virtual 	void SetAlignBottom(){ m_eAlien = eAlign.eAlignBottom; }
	

	public virtual 	void CalcAlign()
	{
		if(m_obj == null)	return;
		m_v3Position = m_obj.transform.position;
		switch( m_eAlien )
		{
		case eAlign.eAlignTop:
			m_v3Position.y +=	m_Bounds.max.y;
			break;
		case eAlign.eAlignCenter:
			m_v3Position.y +=	m_Bounds.center.y;
			break;
		case eAlign.eAlignBottom:
			m_v3Position.y +=	m_Bounds.min.y;
			break;
		}
		
		m_v3Position += m_v3Offset;
	}


	public	virtual		Vector3	GetScreenPosition	( )
	{
		if(m_obj == null)	return m_v3ScreenPos;
		CalcAlign();
		if( Camera.mainCamera)
		{
			Vector3 v = Camera.mainCamera.WorldToScreenPoint(m_v3Position);
			v.y=Camera.mainCamera.pixelHeight-v.y;
			m_v3ScreenPos = v;
			return v;
		}
		// Without a main camera a zero vector is returned and m_v3ScreenPos keeps its old value.
		return new Vector3();
	}
	
	public virtual 	void UpdateBound()
	{
					GetLocalBound();
		CalcAlign();
	}

	public virtual 	void SetBound( Bounds newBounds )	{ m_Bounds = newBounds; }

	public virtual 	void GetLocalBound()
	{
		if(m_obj == null)	return;
		Renderer child = m_obj.GetComponentInChildren(typeof(Renderer)) as Renderer;
		if(!child)	return;
		Transform t = child.gameObject.transform;
		Vector3 v = child.bounds.max - child.bounds.min;
		// Example: a renderer spanning 2x3x4 in world units gives bounds from (-1,0,-2) to
		// (1,3,2): centred on x and z, rising from zero in y.
        // Subtracting the transformed origin leaves the size vector with the translation removed.
        Vector3 vPos = (Vector3)(t.localToWorldMatrix * Vector3.zero);
        v = v - vPos;
		v.x*=.5f;
		v.z*=.5f;

		Bounds newBounds = new Bounds();
		newBounds.min	= new Vector3( -v.x, 0 , -v.z);
		newBounds.max	= v;

		m_Bounds = newBounds;
	}
	
}
