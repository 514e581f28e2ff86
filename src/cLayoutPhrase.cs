/*
 * Holds one piece of layout content with its style, payload, timing, alpha and optional textures;
 * Destroy frees those textures.
 */
using System;
using UnityEngine;

[System.Serializable]
public class cLayoutPhrase
{
	public GUILayoutPhraseType 	type;
	public String  				content;
	public String  				contentSrc;
	public GUIStyle  				style;
	public object 				data;
	public float					time;
	public float					alpha;
	
	public Texture2D []			tex;
	
	public int					fontsize;
	
	public cLayoutPhrase()
	{
		alpha	=1.0f;	
	}
	public virtual void Destroy()
	{
		if(tex!=null)
		{
			int	_nums	=tex.Length;
			for(int i=0;i<_nums;i++)
			{
				// Each texture is destroyed at once, and the array is then dropped.
				GameObject.DestroyImmediate( tex[i] );
			}
			
			tex=null;
		}
	}
}
