// Imports a TMA project from the spreadsheet named on the command line (007) and prints it as XML (008).
using GemBox.Spreadsheet;
using TMA.Provider.Project.Export.XML;
using TMA.Provider.Project.Import;

if (args.Length != 1)
{
    Console.Error.WriteLine("usage: TmaProject <file.xls|file.xlsx|file.ods>");
    return 2;
}

var extension = Path.GetExtension(args[0]).TrimStart('.').ToLowerInvariant();
var sourceFormat = ProjectImporter.SourceFormats.Formats.FirstOrDefault(format => format.Extension == extension);
if (sourceFormat == null)
{
    Console.Error.WriteLine($"Not a supported spreadsheet: {args[0]}");
    return 2;
}

try
{
    var project = new ProjectImporter().Import(File.ReadAllBytes(args[0]), sourceFormat.Format);
    Console.WriteLine(XmlSerializer.Serialize(project));
    return 0;
}
catch (Exception e) when (e is SpreadsheetLicenseException || e is SpreadSheetValidationException)
{
    Console.Error.WriteLine($"Cannot import {args[0]}: {e.Message}");
    return 1;
}
