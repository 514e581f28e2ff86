/*
 * Loads tab-separated text tables into hashtables keyed by their first column and serves lookups
 * with recursive <key> substitution. Game data rows live in mLocationMap and message rows in
 * mMessageMap, while mChangeInfo holds extra strings added at run time. LoadLanguage reads the
 * game data tables first and the language tables second, because the language pass overwrites
 * values in rows that already exist. Messages are loaded last. Every row is stored as alternating
 * field name and value, and a failed lookup returns the literal text Null, which the numeric
 * getters turn into -1 or 0.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections;

[System.Serializable]
public class cStringTable
{
    /// <summary>
    /// Settings file name, resolved under the persistent data path by ParseFilePath.
    /// </summary>
    public string FILE_NAME = "language.txt";
    public Hashtable mLocationMap;
    public Hashtable mChangeInfo;
    public Hashtable mMessageMap;
    public eLanguage m_iLanguage;

    public cStringTable()
    {
        mLocationMap = new Hashtable();
        mChangeInfo = new Hashtable();
        mMessageMap = new Hashtable();
        m_iLanguage = eLanguage.None;
        // Argument 0 selects the build-flag default language rather than reloading the current
        // one.
        LoadSetting(0);
    }

    #region Load

    public virtual void SaveSetting()
    {
        string str = ParseFilePath(FILE_NAME);
        StreamWriter sw = File.CreateText(str);
        if (sw != null)
        {
            sw.WriteLine((int)m_iLanguage);
            sw.Close();
        }
    }

    public virtual void LoadSetting(int arg)
    {
        // Big5 is the default; an English build flag wins over a GB flag because it is checked
        // last.
        eLanguage language = eLanguage.Big5;
        if (main.__define_gb__) language = eLanguage.GB;
        if (main.__define_eng__) language = eLanguage.English;
        if (arg != 0)
        {
            mLocationMap.Clear();
            mChangeInfo.Clear();
            mMessageMap.Clear();
            Resources.UnloadUnusedAssets();
            language = m_iLanguage;
            // Setting an impossible language makes LoadLanguage's same-language check fail, so the
            // current language is reloaded after the maps are cleared.
            m_iLanguage = (eLanguage)(-1);
        }

        LoadLanguage(language);
    }

    public virtual int GetLanguage()
    {
        return (int)m_iLanguage;
    }


    public virtual void SaveLanguage(eLanguage lang)
    {
        m_iLanguage = lang;
        SaveSetting();
    }


    public virtual void LoadLanguage(eLanguage lang)
    {
        // Reloading the same language is skipped; LoadSetting with a nonzero argument bypasses
        // this check.
        if (lang == m_iLanguage) return;

        m_iLanguage = lang;
        InitFileByType(eTableLoad.GAMEDATA);
        InitFileByType(eTableLoad.LANGUAGE);

        InitMessage();
    }
    public virtual void Unloadkogdasset()
    {
    }
    //*** be used
    public virtual string GetLanguageStr()
    {
        string str = string.Empty;
        switch (m_iLanguage)
        {
            case eLanguage.None: break;
            // The returned prefix is appended to the table folder; None gives an empty prefix, so
            // tables are read straight from the type folder.
            case eLanguage.Big5: str = "TWN/"; break;
            case eLanguage.English: str = "ENG/"; break;
            case eLanguage.GB: str = "GB/"; break;
        }
        return str;
    }

    //*** be used
    public virtual void InitFileByType(eTableLoad type)
    {
        string dir = "KOGD/";
        string lostdir = string.Empty;
        string gmdata = dir;
        string languagedir = GetLanguageStr();

        // Tables are listed in an index asset named after the type, for example KOGD/GameData, and
        // each listed table is then read from the language folder.
        if (type == eTableLoad.GAMEDATA)
        {
            gmdata += "GameData";
            dir += "GameData/" + languagedir;
            lostdir = "KOGD/GameData/TWN/";
        }
        else if (type == eTableLoad.LANGUAGE)
        {
            gmdata += "Language";
            dir += "Language/" + languagedir;
            lostdir = "KOGD/Language/TWN/";
        }

        string tableFileExt = ".txt";
        TextReader sr = LoadFile(gmdata);
        if (null == sr) return;
        string strLine = sr.ReadLine();
        int idx = 0;
        while (strLine != null)
        {
            // Only index lines containing .txt are used; the name is cut at the extension, so
            // item.txt under English first tries KOGD/GameData/ENG/item and then
            // KOGD/GameData/TWN/item.
            idx = strLine.IndexOf(tableFileExt);
            if (idx != -1)
            {
                strLine = strLine.Remove(idx);
                if (!LoadFileData(dir + strLine, type))
                {
                    LoadFileData(lostdir + strLine, type);
                }
            }
            strLine = sr.ReadLine();
        }//while
        sr.Close();
    }

    public virtual void InitMessage()
    {
        string filename = "KOGD/Message/" + GetLanguageStr() + "Message";
        LoadFileData(filename, eTableLoad.MESSAGE);
    }

    //******
    public virtual TextReader LoadFile(string filename)
    {
        TextReader sr = null;
        TextAsset txt = null;
        // The asset bundle in main.kogdasset is tried first and Resources second, so a table in
        // the bundle hides one with the same path in Resources.
        if (null == sr && main.kogdasset != null)
        {
            txt = main.kogdasset.Load(filename) as TextAsset;
            if (txt != null)
                sr = new StringReader(txt.text);
        }

        if (null == sr)
        {
            txt = (TextAsset)Resources.Load(filename, typeof(TextAsset));
            if (null != txt) sr = new StringReader(txt.text);
        }

        if (null == sr)
        {
            // A missing file is only logged in Big5 mode, so gaps in other languages stay silent.
            if (m_iLanguage == eLanguage.Big5)
                Debug.Log(filename + " not found or not readable");
            return null;
        }
        return sr;
    }

    //*** be used
    public virtual bool LoadData(TextReader Sr, eTableLoad type)
    {
        UnityScript.Lang.Array fieldarr = new UnityScript.Lang.Array();
        string[] Fdarray = null;
        int i;
        for (string strLine = Sr.ReadLine(); strLine != null; strLine = Sr.ReadLine())
        {
            // A line with #@ is a header that renames the fields for the rows after it. Because it
            // also contains #, it is never read as a data row; other # lines are comments, and
            // lines of four characters or fewer are skipped.
            int checkidx = strLine.IndexOf("#@");

            int checkidx1 = strLine.IndexOf("#");
            if (checkidx != -1)
            {
                strLine = strLine.Substring(checkidx + 2);
                Fdarray = strLine.Split(new char[] { '\t' });
                fieldarr.Clear();
                // The header becomes name, empty value pairs; for example the header id and value
                // gives the list id, empty, value, empty.
                for (i = 0; i < Fdarray.Length; i++)
                {
                    fieldarr.Add(Fdarray[i]);
                    fieldarr.Add(string.Empty);
                }
            }//if

            if (checkidx1 == -1 && strLine.Length > 4)
            {
                Fdarray = strLine.Split(new char[] { '\t' });
                if (type == eTableLoad.GAMEDATA || type == eTableLoad.MESSAGE)
                {
                    // Without a header the first two fields are named first and second. Each row
                    // copies the field list so that rows do not share one array.
                    if (fieldarr.length == 0)
                        fieldarr = new UnityScript.Lang.Array("first", string.Empty, "second", string.Empty);
                    else
                        fieldarr = new UnityScript.Lang.Array((IEnumerable)fieldarr);

                    for (i = 0; i < Fdarray.Length; i++)
                    {
                        // Values go into the odd slots, so the row A1 and 5 under the header id
                        // and value becomes id, A1, value, 5 and is stored under key A1; a
                        // repeated key replaces the earlier row.
                        fieldarr[(i << 1) + 1] = Fdarray[i]; //修改值
                    }
                    if (type == eTableLoad.GAMEDATA)
                        mLocationMap[Fdarray[0]] = fieldarr;
                    else
                        mMessageMap[Fdarray[0]] = fieldarr;
                }
                else if (type == eTableLoad.LANGUAGE)
                {
                    // A language row only updates a game data row with the same key; keys that
                    // were not loaded by the game data pass are ignored.
                    UnityScript.Lang.Array tarr = (UnityScript.Lang.Array)mLocationMap[Fdarray[0]];
                    if (tarr != null)
                    {
                        // Header fields from the second one on are matched by name against the
                        // stored row, and the value in column j/2 replaces the stored value. For
                        // example, under the header id and name, the row A1 and Sword sets the
                        // name of A1 to Sword.
                        for (int j = 2; j < fieldarr.length; j += 2)
                        {
                            for (i = 2; i < tarr.length; i += 2)
                            {
                                if (object.Equals(tarr[i], fieldarr[j]))
                                {
                                    tarr[i + 1] = Fdarray[j >> 1]; //寫入翻譯字符串
                                    break;
                                }
                            }//for
                        }//for
                    }//if
                }//elseif
            }//if
        }//for
        Sr.Close();
        return true;
    }

    //*** be used
    public virtual bool LoadFileData(string filename, eTableLoad type)
    {
        TextReader sr = LoadFile(filename);
        return null != sr ? LoadData(sr, type) : false;
    }
    //******

    //** chat
    public virtual bool LoadText(string text)
    {
        StringReader sr = new StringReader(text);
        // Chat text is parsed like a message table, so its rows end up in mMessageMap.
        return null != sr ? LoadData(sr, eTableLoad.MESSAGE) : false;
    }
    //**

    public virtual int GetClinetValue(string ID)
    {
        string str = GetString(ID, "value");
        // Any result other than Null goes to int.Parse, so a non-numeric value throws rather than
        // returning -1.
        return str != "Null" ? int.Parse(str) : -1;
    }

    //*** be used
    public virtual string GetMessage(string ID)
    {
        UnityScript.Lang.Array arr = (UnityScript.Lang.Array)mMessageMap[ID];
        string str;
        if (arr == null)
            str = "Null";
        else if (Boo.Lang.Runtime.RuntimeServices.ToBool(arr[2]) && Boo.Lang.Runtime.RuntimeServices.ToBool(arr[3]))
            str = Translate((string)(arr[3]));
        else
            str = "Null";
        return str;
    }
    //**
    public virtual string GetMessage(string ID, int num)
    {
        // The padded number is tried first with an underscore and then without one, so ID Q and
        // number 7 tries Q_0007 and then Q0007.
        string _id = string.Format("{0}_{1:0000}", ID, num);
        string str = GetMessage(_id);
        if (str != "Null")
            return str;

        _id = string.Format("{0}{1:0000}", ID, num);
        return GetMessage(_id);
    }
    //*** be used
    public virtual string GetString(string ID, string field)
    {
        string str;
        UnityScript.Lang.Array arr = (UnityScript.Lang.Array)mLocationMap[ID];

        if (arr == null)
        {
            str = "Null";
        }
        else
        {
            // Field names sit at even indexes, so the value returned is the slot right after the
            // matching name.
            for (int i = 0; i < arr.length; i += 2)
            {
                if (object.Equals(arr[i], field))
                {
                    return Translate((string)arr[i + 1]);
                }
            }//for
            str = "Null";
        }//else
        return str;
    }
    //**
    public virtual string GetStringRowData(string ID)
    {
        string str;
        UnityScript.Lang.Array arr = (UnityScript.Lang.Array)mLocationMap[ID];
        if (arr == null)
        {
            return "Null";
        }
        else
        {
            str = string.Empty;
            for (int i = 0; i < arr.length; i += 2)
            {
                str += Translate((string)arr[i + 1]);
                // A comma follows every value except the last one, so the row id, A1, value, 5
                // becomes A1,5.
                if (i <= (arr.length - 3))
                    str += ","; // 對表格的編輯方式加上分隔符方便程式切割
            }//for
        }
        return str;
    }
    // be use
    public virtual string GetString(string ID)
    {
        string str;
        UnityScript.Lang.Array arr = (UnityScript.Lang.Array)mLocationMap[ID];
        if (arr == null)
        {
            // Keys missing from the game data fall back to strings added with AddChangeInfo.
            if (Boo.Lang.Runtime.RuntimeServices.ToBool(mChangeInfo[ID]))
                str = Translate((string)mChangeInfo[ID]);
            else
                str = "Null";
        }
        else if (Boo.Lang.Runtime.RuntimeServices.ToBool(arr[2]) && Boo.Lang.Runtime.RuntimeServices.ToBool(arr[3]))
            str = Translate((string)arr[3]);
        else
            str = "Null";
        return str;
    }
    //**
    public virtual int GetInt(string ID, string field)
    {
        string str = GetString(ID, field);
        return str != "Null" ? int.Parse(str) : -1;
    }
    public virtual int GetInt(string ID)
    {
        string str = GetString(ID);
        return str != "Null" ? int.Parse(str) : -1;
    }
    //**
    public virtual float GetFloat(string ID, string field)
    {
        string str = GetString(ID, field);
        // Unlike the integer getters, a missing value gives 0 here.
        return str != "Null" ? float.Parse(str) : 0;
    }

    public virtual int GetValue(string ID, string field)
    {
        return GetInt(ID, field);
    }

    public virtual int GetValue(string ID)
    {
        return GetInt(ID);
    }


    public virtual void AddChangeInfo(string keyname, string msg)
    {
        mChangeInfo[keyname] = msg;
    }

    //**
    public virtual void RemoveAllChangeInfo()
    {
        mChangeInfo.Clear();
    }

    //*** str translate
    public virtual string _transStr(string str)
    {
        string newstr = str;

        int left = 0, right = 0;
        int i = 0;
        // Each <key> is looked up with the single-argument GetString. An unknown key is left in
        // place and scanning resumes after its >, while a known key's value is expanded
        // recursively first.
        while (i < newstr.Length)
        {
            left = newstr.IndexOf("<", i);
            if (left < 0)
            {
                break;
            }
            right = newstr.IndexOf(">", left + 1);
            if (right < 0)
            {
                break;
            }

            int temp_len = right - left + 1;
            i = left + temp_len;
            string temp_str1 = newstr.Substring(left, temp_len);
            string temp_str2 = temp_str1.Substring(1, temp_len - 2);

            string value = GetString(temp_str2);
            if (value == "Null")
            {
                continue;
            }

            value = _transStr(value);

            // Replace changes every copy of the tag at once; scanning then resumes just after the
            // inserted text, so for Hi <name> with name set to Bob the result is Hi Bob.
            newstr = newstr.Replace(temp_str1, value);
            i = left + value.Length;
        }

        return newstr;
    }
    public virtual string Translate(string str)
    {
        string dialogstr = _transStr(str);
        // Escaped line breaks written as backslash and n in the tables become real newlines after
        // the substitution.
        dialogstr = dialogstr.Replace("\\n", "\n");
        return dialogstr;
    }


    //*************

    public static string GetLocalPath()
    {
        string path = string.Empty;
        path = Application.persistentDataPath + "/";
        return path;
    }

    public static string ParseFilePath(string file)
    {
        // An empty name gives an empty path instead of the bare folder.
        return file.Length > 0 ? GetLocalPath() + file : string.Empty;
    }

    public static string IsFileExists(string file)
    {
        string newfile = ParseFilePath(file);
        // Returns the full path when the file exists and null otherwise.
        return File.Exists(newfile) ? newfile : null;
    }
    #endregion

    public virtual void Main() { }
}
