/*
 * Holds a party entry's name and level.
 */
using System;
using Boo.Lang.Builtins;
using UnityEngine;

[Serializable]
public class cPartyData
{
    public string m_szName;

    public int m_iLevel;
}
