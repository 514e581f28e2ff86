/*
 * Serializable Unity component whose only method, Main, has an empty body.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class cCMAchievement : MonoBehaviour
{
	public virtual void Main()
	{
	}
}
