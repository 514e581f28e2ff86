/*
 * Serializable Unity component that holds only an empty Main method.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class cCMEquipment : MonoBehaviour
{
	public virtual void Main()
	{
	}
}
