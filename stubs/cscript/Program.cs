// Stand-in for Windows Script Host (cscript.exe) driving Internet Explorer: runs the one script SpreadsheetImporter
// writes, saving the table of the page at url='...' as XLSX at the path given to ConvertHTMLToXLSX.
using System;
using System.IO;
using System.Text.RegularExpressions;
using GemBox.Spreadsheet;

internal static class ScriptHost
{
    private static int Main(string[] args)
    {
        // Like the real host, the engine comes from the script's extension: only JScript is understood here.
        if (!string.Equals(Path.GetExtension(args[0]), ".js", StringComparison.OrdinalIgnoreCase))
        {
            Console.Error.WriteLine("There is no script engine for file extension \"" + Path.GetExtension(args[0]) + "\".");
            return 1;
        }
        try
        {
            var script = File.ReadAllText(args[0]);
            var source = Literal(script, @"url='((?:[^'\\]|\\.)*)'");
            var target = Literal(script, @"ConvertHTMLToXLSX\(app,\s*'[^']*',\s*'((?:[^'\\]|\\.)*)'\)");
            // The browser is not a spreadsheet product: the spreadsheet stand-in runs in its free mode.
            SpreadsheetInfo.SetLicense("FREE-LIMITED-KEY");
            ExcelFile.Load(source, LoadOptions.HtmlDefault).Save(target);
            return 0;
        }
        catch (Exception ex)
        {
            Console.Error.WriteLine(ex.Message);
            return 1;
        }
    }

    /// <summary>The unescaped text of the single-quoted script literal the pattern captures.</summary>
    private static string Literal(string script, string pattern)
    {
        var match = Regex.Match(script, pattern);
        if (!match.Success) throw new FormatException("Script not understood: " + pattern);
        return Regex.Replace(match.Groups[1].Value, @"\\(.)", "$1");
    }
}
