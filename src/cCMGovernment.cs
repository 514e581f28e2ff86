/*
 * Serializable Unity component with an empty Main method and no state.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class cCMGovernment : MonoBehaviour
{
	public virtual void Main()
	{
	}

}
