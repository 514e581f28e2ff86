/*
 * Pairs a queued file's relative path with its listed size.
 */
using System;

[Serializable]
public class cFile
{
    public string m_szPath;

    public int m_iSize;

    public cFile()
    {
    }
}
