// Stand-in for the native share plug-in: the share sheet is the phone's, so Share only checks that
// the file exists and logs the file, subject and text it was handed.
using System.IO;
using UnityEngine;

public class NativeShare
{
    string file, subject, text;

    public NativeShare AddFile(string filePath)
    {
        file = filePath;
        return this;
    }

    public NativeShare SetSubject(string value)
    {
        subject = value;
        return this;
    }

    public NativeShare SetText(string value)
    {
        text = value;
        return this;
    }

    public void Share()
    {
        if (file == null || !File.Exists(file))
        {
            Debug.LogError("NativeShare: file not found: " + file);
            return;
        }
        Debug.Log("NativeShare: file=" + file + " subject=" + subject + " text=" + text.Replace("\n", " "));
    }
}
