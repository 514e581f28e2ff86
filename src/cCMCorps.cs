/*
 * Serializable Unity component; its single Main method does nothing yet.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class cCMCorps : MonoBehaviour
{
	public virtual void Main()
	{
	}
}
