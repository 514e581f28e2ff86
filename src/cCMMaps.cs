using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class cCMMaps : MonoBehaviour
{
	// Use this for initialization
	public virtual void Main()
	{
	}
}
