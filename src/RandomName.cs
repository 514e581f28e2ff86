/*
 * Builds random names by joining one entry from each of three word lists, which the constructor
 * loads for the current language. Load first asks main.kogdasset for the text and falls back to
 * Resources, replacing a list's contents line by line. GetString picks and joins the entries,
 * IsBadWord matches text against a block of string-table entries, and Log writes each list entry
 * that IsBadWord flags to a report file.
 */
using System;
using System.IO;
using Boo.Lang.Runtime;
using UnityEngine;

[Serializable]
public class RandomName
{
    private UnityScript.Lang.Array name1;

    private UnityScript.Lang.Array name2;

    private UnityScript.Lang.Array name3;

    public RandomName()
    {
        name1 = new UnityScript.Lang.Array();
        name2 = new UnityScript.Lang.Array();
        name3 = new UnityScript.Lang.Array();
        // Each list is filled in place; if its file can't be read, that list stays empty.
        Load(@"name_1", name1);
        Load(@"name_2", name2);
        Load(@"name_3", name3);
    }

    private void Load(string tempfile, UnityScript.Lang.Array array)
    {
        // The language string is prefixed directly to the file name with no separator; for a
        // language string "xx_" the first list is read from "KOGD/Name/xx_name_1".
        var filename = @"KOGD/Name/" + main.g_StringTable.GetLanguageStr() + tempfile;
        TextReader reader = null;
        FileInfo file = null;
        TextAsset text = null;
        // reader is still null here, so only the presence of main.kogdasset decides whether the
        // downloaded bundle is tried before Resources.
        if (RuntimeServices.EqualityOperator(reader, null) && main.kogdasset != null)
        {
            text = main.kogdasset.Load(filename) as TextAsset;
            if (text != null) reader = new StringReader(text.text);
            else Debug.Log(filename + @" not  downloadable");
        }

        if (RuntimeServices.EqualityOperator(reader, null))
        {
            text = Resources.Load(filename, typeof(TextAsset)) as TextAsset;
            if (null != text) reader = new StringReader(text.text);
        }

        if (RuntimeServices.EqualityOperator(reader, null))
            Debug.Log(filename + @" not found or not readable");
        else
        {
            // The list is cleared only once a reader exists, so a failed load keeps any earlier
            // contents.
            array.clear();
            // Any line containing '#' anywhere is dropped, not just lines starting with it; blank
            // lines are kept as entries.
            for (var temp = reader.ReadLine(); temp != null; temp = reader.ReadLine())
                if (temp.IndexOf(@"#") == -1)
                    array.Add(temp);
            reader.Close();
        }
    }

    public virtual string GetString()
    {
        // Only the first list is checked for emptiness; an empty second or third list adds no word.
        if (name1.Count == 0) return string.Empty;
        // Integer Random.Range excludes the upper bound, so each index falls in 0..Count-1; for an
        // empty list it yields 0, which the loops below never read.
        int index1 = UnityEngine.Random.Range(0, name1.Count);
        int index2 = UnityEngine.Random.Range(0, name2.Count);
        int index3 = UnityEngine.Random.Range(0, name3.Count);
        string value1 = name1[index1] as string;
        string value2 = null;
        // Moves on to the next entry until the second word differs from the first, so the name
        // repeats a word only when the list offers nothing else.
        for (int tries = 0; tries < name2.Count; tries++)
        {
            value2 = name2[index2] as string;
            if (value1 != value2) break;
            // Wraps past the end: with three entries, index 2 moves on to 0.
            index2 = (index2 + 1) % name2.Count;
        }

        string value3 = null;
        // The third word differs from both earlier words whenever the list allows it.
        for (int tries = 0; tries < name3.Count; tries++)
        {
            value3 = name3[index3] as string;
            if (value1 != value3 && value2 != value3) break;
            index3 = (index3 + 1) % name3.Count;
        }

        // A null value2 or value3 concatenates as an empty string.
        value1 = value1 + value2;
        value1 = value1 + value3;
        return value1;
    }

    public virtual bool IsBadWord(string str)
    {
        // Scans every string-table id from this value to 13902703 inclusive, 1703 lookups per
        // call, and returns true at the first entry found inside str as a substring.
        int id = 13901001;

        while (id <= 13902703)
        {
            string temp = main.g_StringTable.GetString(id.ToString());
            if (str.IndexOf(temp) >= 0) return true;
            id++;
        }

        return false;
    }

    public virtual void Log(string filename)
    {
        string szPath = cStringTable.ParseFilePath(filename);
        // Any existing file is deleted first, so each call rewrites the whole report.
        if (File.Exists(szPath)) File.Delete(szPath);
        StreamWriter writer = File.CreateText(szPath);
        if (!RuntimeServices.EqualityOperator(writer, null))
        {
            for (int i = 0; i < name1.Count; i++)
            {
                var temp = name1[i] as string;
                if (IsBadWord(temp))
                {
                    // Each line names the list and index; an entry flagged at index 4 of the first
                    // list is written as "name_1,4=" followed by the entry.
                    string str = string.Format("name_1,{0}={1}", i, temp);
                    writer.WriteLine(str);
                }
            }

            for (int i = 0; i < name2.Count; i++)
            {
                var temp = name2[i] as string;
                if (IsBadWord(temp))
                {
                    string str = string.Format("name_2,{0}={1}", i, temp);
                    writer.WriteLine(str);
                }
            }

            for (int i = 0; i < name3.Count; i++)
            {
                var temp = name3[i] as string;
                if (IsBadWord(temp))
                {
                    string str = string.Format("name_3,{0}={1}", i, temp);
                    writer.WriteLine(str);
                }
            }

            writer.Close();
        }
    }
}
