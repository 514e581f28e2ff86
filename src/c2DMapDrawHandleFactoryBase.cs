/*
 * Picks the drawer for a map type: world and kingdom-area maps get their own drawers, district and
 * tile maps share c2DMapDrawBasic, and any other type gets a bare c2DMapDrawInterface.
 */
using UnityEngine;

[System.Serializable]
public class c2DMapDrawHandleFactoryBase
{
    public c2DMapDrawHandleFactoryBase()
    {

    }

    public virtual c2DMapDrawInterface Create(int inType, c2DMapSet inMapSet)
    {
        switch (inType)
        {
            case (int)c2DMap.TYPE.WORLD:
                return new c2DMapDrawWorld(inMapSet);
            case (int)c2DMap.TYPE.KINGAREA:
                return new c2DMapDrawRegion(inMapSet);
            case (int)c2DMap.TYPE.DISTRICT:
                return new c2DMapDrawBasic(inMapSet);
            case (int)c2DMap.TYPE.TILES:
                return new c2DMapDrawBasic(inMapSet);
            default:
                break;
        }
        // Unknown types still receive a non-null drawer.
        return new c2DMapDrawInterface();
    }
}
