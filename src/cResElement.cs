/*
 * Plain data holder: a resource path and Type, three delegate fields, an integer kind and an
 * object argument.
 */
using System;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable]
public class cResElement
{
    public string szPath;

    public Type type;

    public LoadEndCallBack OnLoadEnd;

    public LoadEndArgCallBack OnLoadEnd2;

    public LoadProgressCallBack OnLoadProgress;

    public int iType;

    public object Arg;

    public cResElement()
    {
    }
}
