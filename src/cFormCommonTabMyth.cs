/*
 * Empty MonoBehaviour whose Main method does nothing when called.
 */
using System;
using UnityEngine;

[Serializable]
public	class cFormCommonTabMyth : MonoBehaviour
{
	public virtual void Main()
	{
	}
}
