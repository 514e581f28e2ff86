/*
 * Serializable Unity component; Main is declared but has no body.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class cCMHero : MonoBehaviour
{
	public virtual void Main()
	{
	}
}
