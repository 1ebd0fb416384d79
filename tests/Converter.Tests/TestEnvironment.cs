// Where the Converter keeps its files during the tests: its application data (settings, queue), the CaseCenter
// stand-in's server folder and the error log go to a temporary folder; its strings are the shipped XLIFF strings.
using System.Runtime.CompilerServices;
using _calvoNor.Localization.Xliff;
using Converter.XliffEnums;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Localization;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Converter.Tests
{
    internal static class TestEnvironment
    {
        public static string Folder { get; private set; }

        [ModuleInitializer]
        internal static void Initialize()
        {
            Folder = Directory.CreateTempSubdirectory("ConverterTests").FullName;
            AppDomain.CurrentDomain.ProcessExit += (sender, e) => Directory.Delete(Folder, true);
            // the application data folder (where it is missing, the program's files land in the working directory)
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Directory.CreateDirectory(Path.Combine(Folder, "config")).FullName);
            Environment.SetEnvironmentVariable("CASECENTER_ROOT", Path.Combine(Folder, "casecenter"));
            Environment.SetEnvironmentVariable("ERRORLOG_DIR", Path.Combine(Folder, "errorlog"));

            var services = new ServiceCollection();
            services.AddXliffStringLocalization(false, o => o.XliffResourcesRelPath = "Localization");
            App.ResourceLocalizer = services.BuildServiceProvider().GetRequiredService<IStringLocalizer<RESOURCES>>();
        }
    }
}
