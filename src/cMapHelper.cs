/*
 * Static conversions between server numeric ids and the map code's enums and indexes, plus time
 * formatting and a generated placeholder texture. An area id packs a map type and a one-based map
 * index as type times 1000 plus index. For example, 11802005 is map type 11802 (REGION) with index
 * 5, or zero-based index 4. The type part is turned into a c2DMapGroup.e or a cPlayerProp.e.
 */
using System;

using UnityEngine;
using UnityScript.Lang;


[Serializable]
public partial class cMapHelper
{
    #region Static Functions
    /// <summary>
    /// Same arithmetic as CVT_2DMapIndexByAreaID: the last three digits minus one. An index part of
    /// 000 therefore yields -1.
    /// </summary>
    public static int CVT_ServerCityTypeByAreaID( int inAreaID )
    {
        int iSubType = inAreaID % 1000;
        return iSubType - 1;
    }
    public static int CVT_ServerMapTypeByAreaID( int inAreaID )
    {
        return inAreaID / 1000;
    }
    public static int CVT_ServerMapIndexByAreaID( int inAreaID )
    {
        return inAreaID % 1000;
    }
    /// <summary>
    /// CITY and any unlisted type give TYPE_UNKNOWN, and no server type maps to TYPE_FIELD here.
    /// </summary>
    public static c2DMapGroup.e CVT_2DMapTypeByAreaID( int inAreaID )
    {
        c2DMapGroup.e eRetVal = c2DMapGroup.e.TYPE_UNKNOWN;

        int iMapType = CVT_ServerMapTypeByAreaID(inAreaID);
        switch( iMapType )
        {
            case (int)cMapConstant.eMapType.WORLD:
                eRetVal = c2DMapGroup.e.TYPE_WORLD;
                break;
            case (int)cMapConstant.eMapType.REGION:
                eRetVal = c2DMapGroup.e.TYPE_REGION;
                break;
            case (int)cMapConstant.eMapType.RESAREA:
                eRetVal = c2DMapGroup.e.TYPE_RESAREA;
                break;
            case (int)cMapConstant.eMapType.RAID:
                eRetVal = c2DMapGroup.e.TYPE_ARENA;
                break;
                    default: break;
        }

        return eRetVal;
    }

    /// <summary>
    /// Unlike CVT_2DMapTypeByAreaID, RESAREA maps to TYPE_FIELD, RAID maps to TYPE_RESAREA, and
    /// CITY has its own value. Unlisted types give TYPE_UNKNOWN.
    /// </summary>
    public static cPlayerProp.e CVT_PlayerPropMapTypeByAreaID( int inAreaID )
    {
        cPlayerProp.e eRetVal = cPlayerProp.e.TYPE_UNKNOWN;
        
        int iMapType = CVT_ServerMapTypeByAreaID(inAreaID);
        switch( iMapType )
        {
            case (int)cMapConstant.eMapType.WORLD:
                eRetVal = cPlayerProp.e.TYPE_WORLD;
                break;
            case (int)cMapConstant.eMapType.REGION:
                eRetVal = cPlayerProp.e.TYPE_REGION;
                break;
            case (int)cMapConstant.eMapType.RESAREA:
                eRetVal = cPlayerProp.e.TYPE_FIELD;
                break;
            case (int)cMapConstant.eMapType.RAID:
                eRetVal = cPlayerProp.e.TYPE_RESAREA;
                break;
            case (int)cMapConstant.eMapType.CITY:
                eRetVal = cPlayerProp.e.TYPE_CITY;
                break;
                    default: break;
        }
        
        return eRetVal;
    }

    /// <summary>
    /// Maps building codes 1 to 16 from cMapConstant.eCityBuildingType to the matching cCityUpgrade
    /// constants. Any other code returns 0.
    /// </summary>
    public static int CVT_CityBuildingType(int inType)
    {
        int iRetVal = 0;

        switch(inType)
        {
            case (int)cMapConstant.eCityBuildingType.CITYHALL:
                iRetVal = cCityUpgrade.TYPE_CITYHALL;
                break;
            case (int)cMapConstant.eCityBuildingType.HOUSE:
                iRetVal = cCityUpgrade.TYPE_HOUSE;
                break;
            case (int)cMapConstant.eCityBuildingType.HERO:
                iRetVal = cCityUpgrade.TYPE_HERO;
                break;
            case (int)cMapConstant.eCityBuildingType.ALTAR:
                iRetVal = cCityUpgrade.TYPE_ALTAR;
                break;
            case (int)cMapConstant.eCityBuildingType.BOOK:
                iRetVal = cCityUpgrade.TYPE_BOOK;
                break;
            case (int)cMapConstant.eCityBuildingType.FORGE:
                iRetVal = cCityUpgrade.TYPE_FORGE;
                break;
            case (int)cMapConstant.eCityBuildingType.FOUNTAIN:
                iRetVal = cCityUpgrade.TYPE_FOUNTAIN;
                break;
            case (int)cMapConstant.eCityBuildingType.MARKET:
                iRetVal = cCityUpgrade.TYPE_MARKET;
                break;
            case (int)cMapConstant.eCityBuildingType.VAULT:
                iRetVal = cCityUpgrade.TYPE_VAULT;
                break;
            case (int)cMapConstant.eCityBuildingType.MINE:
                iRetVal = cCityUpgrade.TYPE_MINE;
                break;
            case (int)cMapConstant.eCityBuildingType.FACTORY:
                iRetVal = cCityUpgrade.TYPE_FACTORY;
                break;
            case (int)cMapConstant.eCityBuildingType.BLACKSMITH:
                iRetVal = cCityUpgrade.TYPE_BLACKSMITH;
                break;
            case (int)cMapConstant.eCityBuildingType.ALCHEMY:
                iRetVal = cCityUpgrade.TYPE_ALCHEMY;
                break;
            case (int)cMapConstant.eCityBuildingType.MERCHANT:
                iRetVal = cCityUpgrade.TYPE_MERCHANT;
                break;
            case (int)cMapConstant.eCityBuildingType.CIRCLE:
                iRetVal = cCityUpgrade.TYPE_CIRCLE;
                break;
            case (int)cMapConstant.eCityBuildingType.TOWER:
                iRetVal = cCityUpgrade.TYPE_TOWER;
                break;

                default : break;
        }
        return iRetVal;
    }

    /// <summary>
    /// Keeps the part above the last three digits, so 10601123 gives 10601.
    /// </summary>
    public static int CVT_MapWaypointType( int inID )
    {
        return inID/1000;
    }
    /// <summary>
    /// CVT_ZeroBase and CVT_OneBase shift by one between the server's one-based numbering and
    /// zero-based array indexes, with no range check.
    /// </summary>
    public static int CVT_ZeroBase( int inVal )
    {
        return inVal - 1;
    }

    public static int CVT_OneBase( int inVal )
    {
        return inVal + 1;
    }

    public static int CVT_2DMapIndexByAreaID( int inAreaID )
    {
        int iSubType = inAreaID % 1000;
        return iSubType - 1;
    }

    /// <summary>
    /// The value is treated as an area id despite the parameter name. Its type part, value / 1000,
    /// is compared with eMapType.CITY, so 11805001 counts as a city map.
    /// </summary>
    public static bool CHECK_IsCityMap( int inServerMapType )
    {
        return (int)cMapConstant.eMapType.CITY ==CVT_ServerMapTypeByAreaID(inServerMapType) ? true : false;
    }

    /// <summary>
    /// Negative input returns the preset zero string. Otherwise 3725 seconds gives 1 hour, 2
    /// minutes and 5 seconds, written as 01:02:05. Hours above 99 simply take more digits.
    /// </summary>
    public static string CVT_TimeToHHMMSS( int inTime )
    {
        string strRetVal = "00:00:00";
        int iHour = 0, iMin = 0, iSec = 0;

        if ( inTime < 0 )
            goto lbl_return;

        iHour = inTime/3600;
        iMin = (inTime%3600)/60;
        iSec = inTime%60;

        // "00:00:00"
        strRetVal = iHour.ToString("0#:")+iMin.ToString("0#:")+iSec.ToString("0#");
    lbl_return:
        return strRetVal;
    }

    /// <summary>
    /// Builds an 8 by 8 texture filled with the background color, then sets 23 pixels to the fill
    /// color. Point filtering keeps the pixels hard-edged when the texture is scaled. Apply commits
    /// the SetPixel changes before the texture is returned.
    /// </summary>
    public static Texture2D CreateQuestionTexture( Color inFillColor, Color inBGColor )
    {
        Texture2D pTexQ = new Texture2D(8, 8);
        pTexQ.filterMode = FilterMode.Point;

        int x = 0, y = 0;
        for ( x = 0; x < 8; ++x )
            for ( y = 0; y < 8; ++y )
                pTexQ.SetPixel(x, y, inBGColor);

        pTexQ.SetPixel(0, 2, inFillColor);
        pTexQ.SetPixel(0, 3, inFillColor);
        pTexQ.SetPixel(0, 4, inFillColor);
        pTexQ.SetPixel(0, 5, inFillColor);
        pTexQ.SetPixel(1, 1, inFillColor);
        pTexQ.SetPixel(1, 2, inFillColor);
        pTexQ.SetPixel(1, 3, inFillColor);
        pTexQ.SetPixel(1, 4, inFillColor);
        pTexQ.SetPixel(1, 5, inFillColor);
        pTexQ.SetPixel(1, 6, inFillColor);
        pTexQ.SetPixel(2, 1, inFillColor);
        pTexQ.SetPixel(2, 2, inFillColor);
        pTexQ.SetPixel(2, 5, inFillColor);
        pTexQ.SetPixel(2, 6, inFillColor);
        pTexQ.SetPixel(3, 5, inFillColor);
        pTexQ.SetPixel(3, 6, inFillColor);

        pTexQ.SetPixel(4, 3, inFillColor);
        pTexQ.SetPixel(4, 4, inFillColor);
        pTexQ.SetPixel(4, 5, inFillColor);
        pTexQ.SetPixel(5, 3, inFillColor);
        pTexQ.SetPixel(5, 4, inFillColor);

        pTexQ.SetPixel(7, 3, inFillColor);
        pTexQ.SetPixel(7, 4, inFillColor);

        pTexQ.Apply();

        return pTexQ;
    }

    #endregion

}
