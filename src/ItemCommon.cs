/*
 * Holds shared item id constants, each formed as a fixed offset from ITEM_BASE, for example
 * ITEM_GOLD = ITEM_BASE + 13. The fields are mutable statics marked NonSerialized, so they are
 * kept out of Unity serialization. The component's own constructor and Main do nothing.
 */
using System;
using UnityEngine;

[System.Serializable]
public class ItemCommon : MonoBehaviour
{
    public ItemCommon()
    {
    }

    [NonSerialized]
    public static int ITEM_BASE = 89901000;

    [NonSerialized]
    public static int ITEM_TOKEN = (ITEM_BASE + 11);
        
    [NonSerialized]
    public static int ITEM_GOLD = (ITEM_BASE + 13);
        
    [NonSerialized]
    public static int ITEM_CRYSTAL = (ITEM_BASE + 14);
        
    [NonSerialized]
    public static int ITEM_MANA = (ITEM_BASE + 20);
        
    [NonSerialized]
    public static int ITEM_FORCE = (ITEM_BASE + 21);
        
    [NonSerialized]
    public static int ITEM_SOUL = (ITEM_BASE + 22);
        
    [NonSerialized]
    public static int ITEM_FAME = (ITEM_BASE + 23);
        
    [NonSerialized]
    public static int ITEM_SPIRIT = (ITEM_BASE + 29);
        
    [NonSerialized]
    public static int ITEM_ORDEALTOKEN = (ITEM_BASE + 28);
        
    public virtual void Main()
    {
    }
}
