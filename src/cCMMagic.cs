/*
 * Serializable Unity component whose Main method currently performs no work.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class cCMMagic : MonoBehaviour
{

	public virtual void Main()
	{
	}
}
