// Test double: the statics of the Converter's WPF application class (003 App.xaml.cs, which can't load without WPF)
// that the classes under test call. The rest of App (App.DirMonitorParameters.xaml.cs) is compiled from 003.
using Converter.XliffEnums;
using Microsoft.Extensions.Localization;

namespace Converter
{
    public partial class App
    {
        public static IStringLocalizer<RESOURCES> ResourceLocalizer { get; set; }

        public static string getOEM() => _calvoNor.VersionInformation._OEMShortName;

        public static string returnStatusText(ConvertStatus eStatus) => eStatus.ToString();
    }
}
