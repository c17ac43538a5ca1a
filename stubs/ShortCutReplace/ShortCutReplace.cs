// Stand-in for the product's shortcut tool (ShortCutReplace.exe): ResolveShortcut records the
// language it was asked for in ShortCutReplace.log beside the tool, instead of rewriting the
// product's shortcuts.
using System;
using System.IO;

public class ShortCutReplace
{
    public static void Main(string[] args)
    {
        new ShortCutReplace().ResolveShortcut(args.Length > 0 ? args[0] : string.Empty);
    }

    public void ResolveShortcut(string langId)
    {
        string log = Path.Combine(Path.GetDirectoryName(typeof(ShortCutReplace).Assembly.Location), "ShortCutReplace.log");
        File.AppendAllText(log, "ResolveShortcut " + langId + Environment.NewLine);
    }
}
