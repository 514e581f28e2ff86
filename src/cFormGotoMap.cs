/*
 * An empty MonoBehaviour whose constructor and Main method do nothing.
 */
using System;
using UnityEngine;

[Serializable]
public class cFormGotoMap : MonoBehaviour
{
    public cFormGotoMap()
    {
    }

    public virtual void Main()
    {
    }
}
