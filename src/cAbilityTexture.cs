/*
 * Draws a six-axis radar hexagon into a new 256x256 transparent texture, copying pixels from
 * texColor wherever they fall inside the shape. FillTexture stores each new texture in tex and
 * destroys the previous one, as Reset does. The static s_fArmyAbilityMax is shared by all
 * instances and scales every axis, so texColor must be assigned before any FillTexture call.
 */
using System;
using UnityEngine;

[Serializable]
public class cAbilityTexture
{
	public Texture2D tex;

	public Texture2D texColor;

	private float fBase;

	private float fSize;

	private Vector2 V2Center;

	private Color cBack;

	private Vector2 v1;

	private Vector2 v2;

	private Vector2 v3;

	private Vector2 v4;

	private Vector2 v5;

	private Vector2 v6;

	[NonSerialized]
	public static float s_fArmyAbilityMax = 1f;

	/// <summary>
	/// v1 to v6 are unit vectors 60 degrees apart, running counter-clockwise from up-right in the
	/// same order as FillTexture's parameters. fBase of 128 is both the radius and the center
	/// coordinate.
	/// </summary>
	public cAbilityTexture()
	{
		this.fBase = 128f;
		this.fSize = this.fBase * 2f;
		this.V2Center = new Vector2(this.fBase, this.fBase);
		this.v1 = new Vector2(0.5f, 0.866f);
		this.v2 = new Vector2(-0.5f, 0.866f);
		this.v3 = new Vector2(-1f, 0f);
		this.v4 = new Vector2(-0.5f, -0.866f);
		this.v5 = new Vector2(0.5f, -0.866f);
		this.v6 = new Vector2(1f, 0f);
	}

	public virtual void Reset()
	{
		if (this.tex)
		{
			UnityEngine.Object.Destroy(this.tex);
		}
		this.tex = null;
	}

	public virtual Texture2D FillTexture(float fRightUp, float fLeftUp, float fLeft, float fLeftDown, float fRightDown, float fRight)
	{
		if (this.tex)
		{
			UnityEngine.Object.Destroy(this.tex);
		}
		this.cBack = new Color(0f, 0f, 0f, 0f);
		this.tex = new Texture2D((int)this.fSize, (int)this.fSize, TextureFormat.ARGB32, true);
		this.tex.filterMode = FilterMode.Bilinear;
		this.tex.wrapMode = TextureWrapMode.Clamp;
		for (int i = 0; (float)i < this.fSize; i++)
		{
			for (int j = 0; (float)j < this.fSize; j++)
			{
				this.tex.SetPixel(i, j, this.cBack);
			}
		}
		Vector2[] array = new Vector2[6];
		// A value equal to s_fArmyAbilityMax puts its vertex 128 px from the center, at the
		// texture edge. For example, 0.5 with a max of 1 gives 64 px.
		array[0] = this.v1 * this.fBase * fRightUp / cAbilityTexture.s_fArmyAbilityMax;
		array[1] = this.v2 * this.fBase * fLeftUp / cAbilityTexture.s_fArmyAbilityMax;
		array[2] = this.v3 * this.fBase * fLeft / cAbilityTexture.s_fArmyAbilityMax;
		array[3] = this.v4 * this.fBase * fLeftDown / cAbilityTexture.s_fArmyAbilityMax;
		array[4] = this.v5 * this.fBase * fRightDown / cAbilityTexture.s_fArmyAbilityMax;
		array[5] = this.v6 * this.fBase * fRight / cAbilityTexture.s_fArmyAbilityMax;
		// Each pair of neighbouring vertices forms a triangle with the center. Solving v = fU*a +
		// fV*b tells whether pixel (l, j) lies inside it, with a 0.01 margin that closes seams
		// between triangles. If either vertex is zero the denominator is zero and the results are
		// NaN, so that triangle paints nothing.
		for (int k = 0; k < 6; k++)
		{
			int iFrom = k;
			int iTo = (k + 1 < 6) ? (k + 1) : 0;
			for (int l = 0; (float)l < this.fSize; l++)
			{
				for (int j = 0; (float)j < this.fSize; j++)
				{
					Vector2 a = array[iTo];
					Vector2 b = array[iFrom];
					Vector2 v = new Vector2((float)l, (float)j) - this.V2Center;
					float fDotAA = Vector2.Dot(a, a);
					float fDotAB = Vector2.Dot(a, b);
					float fDotAV = Vector2.Dot(a, v);
					float fDotBB = Vector2.Dot(b, b);
					float fDotBV = Vector2.Dot(b, v);
					float fInvDenom = 1f / (fDotAA * fDotBB - fDotAB * fDotAB);
					float fU = (fDotBB * fDotAV - fDotAB * fDotBV) * fInvDenom;
					if (fU >= -0.01f && fU <= 1.01f)
					{
						float fV = (fDotAA * fDotBV - fDotAB * fDotAV) * fInvDenom;
						if (fV >= -0.01f && fV <= 1.01f)
						{
							if (fU + fV <= 1.01f)
							{
								this.tex.SetPixel(l, j, this.texColor.GetPixel(l, j));
							}
						}
					}
				}
			}
		}
		// Apply(true) uploads the pixels and regenerates the mipmaps.
		this.tex.Apply(true);
		return null;
	}
}
