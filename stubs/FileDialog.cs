// Stand-in for the native open/save file dialog: it prints its title and reads one path from
// standard input. An empty line (or the end of input) is Cancel, and so is a path to open that does
// not exist, as a real dialog cannot pick it.
using System;
using System.IO;

public static class FileDialog
{
    /// <summary>
    /// The chosen file's path, or "" on Cancel.
    /// </summary>
    public static string OpenFilePanel(string title, string extension)
    {
        string path = Ask(title + " (." + extension + ")");
        return File.Exists(path) ? path : "";
    }

    /// <summary>
    /// The path to save to, or "" on Cancel.
    /// </summary>
    public static string SaveFilePanel(string title, string defaultName, string extension) =>
        Ask(title + " (" + defaultName + "." + extension + ")");

    private static string Ask(string title)
    {
        Console.WriteLine(title + ":");
        return Console.ReadLine()?.Trim() ?? "";
    }
}
