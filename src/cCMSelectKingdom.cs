/*
 * Serializable Unity component holding one empty Main method and nothing else.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class cCMSelectKingdom : MonoBehaviour {
	public virtual void Main()
	{
	}

}
