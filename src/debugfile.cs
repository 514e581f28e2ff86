/*
 * Writes a log line to a file under the persistent data path. The first call in a run creates or
 * empties the file, later calls append to it, and every call closes the writer after its line.
 */
using UnityEngine;
using System.IO;

[System.Serializable]
public class debugfile
{
    [System.NonSerialized]
    public static TextWriter txtwriter;

    [System.NonSerialized]
    public static string filename = "debuglog.txt";

    public static void Log(string str)
    {
        string path = cStringTable.ParseFilePath(filename);
        if (null == txtwriter)
            txtwriter = File.CreateText(path);
        else
            txtwriter = File.AppendText(path);

        if (txtwriter != null)
            txtwriter.WriteLine(str);
        txtwriter.Close();
    }
}
