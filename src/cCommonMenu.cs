/*
 * Serializable Unity component; its Main method is present but empty.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class cCommonMenu : MonoBehaviour
{
	public virtual void Main()
	{
	}
}
