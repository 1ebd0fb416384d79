using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows;
using ClCHand.wrapper;
using CommandLine;
using Converter.XliffEnums;
using ConverterService;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Localization;
using SlideConverterManaged.XliffEnums;
using SlideConverterManagedInterface;

namespace Converter
{
    /// <summary>
    /// Interaction logic for App.xaml: the start of the converter and the application wide helpers.
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Folder beside the program that holds the XLIFF files.
        /// </summary>
        private const string LOCALIZATION_FOLDER = "Localization";

        private static CultureInfo ms_AppCultureOverride = CultureInfo.CurrentUICulture;

        /// <summary>
        /// The localized strings of the converter.
        /// </summary>
        public static IStringLocalizer<RESOURCES> ResourceLocalizer { get; private set; }

        /// <summary>
        /// The command line options.
        /// </summary>
        public static AppOptions AppOptions { get; private set; } = new AppOptions();

        /// <summary>
        /// Raised when the culture of the user interface changes.
        /// </summary>
        public static event PropertyChangedEventHandler AppCultureOverridePropertyChanged;

        /// <summary>
        /// The culture of the user interface; the worker threads take it over.
        /// </summary>
        public static CultureInfo AppCultureOverride
        {
            get
            {
                return ms_AppCultureOverride;
            }
            set
            {
                ms_AppCultureOverride = value;
                CultureInfo.DefaultThreadCurrentUICulture = value;
                Thread.CurrentThread.CurrentUICulture = value;
                AppCultureOverridePropertyChanged?.Invoke(null, new PropertyChangedEventArgs(nameof(AppCultureOverride)));
            }
        }

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            new Parser(settings => settings.IgnoreUnknownArguments = true)
                .ParseArguments<AppOptions>(e.Args)
                .WithParsed(options => AppOptions = options);

            ServiceCollection services = new ServiceCollection();
            services.AddXliffStringLocalization(false, options =>
            {
                options.XliffResourcesRelPath = LOCALIZATION_FOLDER;
            });
            ServiceProvider serviceProvider = services.BuildServiceProvider();

            IStringLocalizer<SHAREDRESOURCES> sharedLocalizer = serviceProvider.GetRequiredService<IStringLocalizer<SHAREDRESOURCES>>();
            ResourceLocalizer = serviceProvider.GetRequiredService<IStringLocalizer<RESOURCES>>();

            AppCultureOverride = GetApplicationCulture();

            MainWindow mainWindow = new MainWindow(sharedLocalizer, ResourceLocalizer);
            MainWindow = mainWindow;

            // In silent mode the queue is converted in the background (the window hides once it has loaded the queue
            // and its settings) and the window closes when the queue is done, or at once when it is empty.
            if (AppOptions.Silent)
                mainWindow.Loaded += (sender, args) =>
                {
                    mainWindow.Hide();
                    if (mainWindow.listFilesSelected.Items.IsEmpty)
                        mainWindow.Close();
                };

            mainWindow.Show();
        }

        /// <summary>
        /// Name of the OEM, used for the application data folder.
        /// </summary>
        public static string getOEM()
        {
            return _calvoNor.VersionInformation._OEMShortName;
        }

        /// <summary>
        /// Localized text of a conversion status.
        /// </summary>
        public static string returnStatusText(ConvertStatus eStatus)
        {
            switch (eStatus)
            {
                case ConvertStatus.Queued:
                    return ResourceLocalizer.GetString(RESOURCES.labelConvertStatusQueued);
                case ConvertStatus.Searching:
                    return ResourceLocalizer.GetString(RESOURCES.labelConvertStatusSearching);
                case ConvertStatus.InProgress:
                    return ResourceLocalizer.GetString(RESOURCES.labelConvertStatusInProgress);
                case ConvertStatus.Stopping:
                    return ResourceLocalizer.GetString(RESOURCES.labelConvertStatusStopping);
                case ConvertStatus.Stopped:
                    return ResourceLocalizer.GetString(RESOURCES.labelConvertStatusStopped);
                case ConvertStatus.Finished:
                    return ResourceLocalizer.GetString(RESOURCES.labelConvertStatusFinished);
                case ConvertStatus.Warning:
                    return ResourceLocalizer.GetString(RESOURCES.labelConvertStatusWarning);
                case ConvertStatus.Error:
                    return ResourceLocalizer.GetString(RESOURCES.labelConvertStatusError);
                case ConvertStatus.InitError:
                    return ResourceLocalizer.GetString(RESOURCES.labelConvertStatusInitError);
                case ConvertStatus.ConnectionError:
                    return ResourceLocalizer.GetString(RESOURCES.labelConvertStatusConnectionError);
                case ConvertStatus.UploadError:
                    return ResourceLocalizer.GetString(RESOURCES.labelConvertStatusUploadError);
                case ConvertStatus.DownloadError:
                    return ResourceLocalizer.GetString(RESOURCES.labelConvertStatusDownloadError);
                case ConvertStatus.MissingInput:
                    return ResourceLocalizer.GetString(RESOURCES.labelConvertStatusMissingInput);
                case ConvertStatus.NotConnected:
                    return ResourceLocalizer.GetString(RESOURCES.labelConvertStatusNotConnected);
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// The cultures the user interface is translated to (culture name, native name): English and the cultures
        /// of the XLIFF files shipped beside the program.
        /// </summary>
        public static Dictionary<string, string> GetSupportedCulturesNativeNames()
        {
            Dictionary<string, string> dictCultures = new Dictionary<string, string>();

            CultureInfo cultureSource = new CultureInfo("en-US");
            dictCultures[cultureSource.Name] = cultureSource.NativeName;

            string strXliffBaseName = typeof(RESOURCES).Assembly.GetName().Name;
            string strLocalizationFolder = Path.Combine(AppContext.BaseDirectory, LOCALIZATION_FOLDER);
            if (!Directory.Exists(strLocalizationFolder))
                return dictCultures;

            foreach (string strFile in Directory.GetFiles(strLocalizationFolder, strXliffBaseName + ".*.xlf"))
            {
                string strCultureName = Path.GetFileNameWithoutExtension(strFile).Substring(strXliffBaseName.Length + 1);
                try
                {
                    CultureInfo culture = CultureInfo.GetCultureInfo(strCultureName, true);
                    dictCultures[culture.Name] = culture.NativeName;
                }
                catch (CultureNotFoundException)
                {
                }
            }

            return dictCultures;
        }

        /// <summary>
        /// Display name of a DICOM C-STORE target.
        /// </summary>
        public static string GenerateCStoreDisplayName(string strServerName, int iPort, string strAet, string strAec)
        {
            return strAec + "@" + strServerName + ":" + iPort.ToString(CultureInfo.InvariantCulture) + " (" + strAet + ")";
        }

        /// <summary>
        /// Display name of a DICOMweb STOW-RS target.
        /// </summary>
        public static string GenerateStowRSDisplayName(string strUrl, string strUserName)
        {
            return string.IsNullOrEmpty(strUserName) ? strUrl : strUrl + " (" + strUserName + ")";
        }

        /// <summary>
        /// Resolves the output of a job from its output type, folder and connection: the output file where it is not
        /// given yet, and for a CaseCenter output the output folder on the server.
        /// </summary>
        /// <param name="c">The job</param>
        /// <param name="bSlideIsDirectory">Slides with several series are directories (otherwise one file holds them all)</param>
        /// <returns>Whether the output is resolved, and the HRESULT of the server call that failed</returns>
        public static (bool, int) ResolveOutput(Command c, bool bSlideIsDirectory)
        {
            switch (c.OutputType)
            {
                case FileType.FT_CC_SERVER:
                    return ResolveServerOutput(c, bSlideIsDirectory);

                case FileType.FT_DICOM_SERVER:
                    if (string.IsNullOrEmpty(c.swDicomHostName))
                        return (false, 0);

                    if (string.IsNullOrEmpty(c.OutputFile))
                        c.OutputFile = GenerateCStoreDisplayName(c.swDicomHostName, c.swDicomScpTcpIpPort, c.swDicomScpAet, c.swDicomScpAec);
                    return (true, 0);

                case FileType.FT_DICOM_SERVER_STOWRS:
                    if (string.IsNullOrEmpty(c.swDicomStowRsURL))
                        return (false, 0);

                    if (string.IsNullOrEmpty(c.OutputFile))
                        c.OutputFile = GenerateStowRSDisplayName(c.swDicomStowRsURL, c.swDicomStowRsUserName);
                    return (true, 0);

                default:
                    if (string.IsNullOrEmpty(c.OutputFolder))
                        return (false, 0);

                    if (string.IsNullOrEmpty(c.OutputFile))
                        c.OutputFile = Path.Combine(c.OutputFolder, GetOutputSlideName(c, bSlideIsDirectory, true))
                            + ((Converter.MainWindow)Current.MainWindow).SetOutputExtension(c.OutputFormat);
                    return (true, 0);
            }
        }

        /// <summary>
        /// Resolves a CaseCenter output: connects to the server and reads the output folder (a folder of its own or,
        /// with barcode parsing, the server itself).
        /// </summary>
        private static (bool, int) ResolveServerOutput(Command c, bool bSlideIsDirectory)
        {
            ServerConnection connection = c.OutputConnection;
            if (connection == null || string.IsNullOrEmpty(connection.server))
                return (false, 0);

            if (c.OutputServerFolderType == ServerFolderType.SFT_CCBARCODEPARSE)
            {
                SeClientConnectionHandler client = ConnectionPoolSingleton.Instance.ConnectServer(connection.server, connection.username, connection.password,
                    connection.secure, connection.utilization, out _, out _, out _);
                if (client == null)
                    return (false, 0);

                connection.client = client;

                string strServerUrl = (connection.secure ? "https://" : "http://") + connection.server;
                c.OutputFolder = strServerUrl;
                if (string.IsNullOrEmpty(c.OutputFile))
                    c.OutputFile = strServerUrl + " [" + ResourceLocalizer.GetString(RESOURCES.labelPropertyBarcodeAutoPlacement) + "]";

                c.OutputServerFolder = new FolderData
                {
                    serverpath = strServerUrl,
                    servername = connection.server,
                    username = connection.username,
                    password = connection.password,
                    secureconnection = connection.secure,
                    utilization = connection.utilization
                };
                return (true, 0);
            }

            string strFolderId = c.OutputServerFolder?.id ?? string.Empty;
            string strSessionId = c.OutputServerFolder?.sessionid;

            FolderData folder = ServerSlideHandling.GetDefaultFolder(connection.server, connection.secure, connection.utilization,
                connection.username, connection.password, strFolderId, strSessionId, out int iHResult);
            if (folder == null)
                return (false, iHResult);

            folder.sessionid = strSessionId;
            connection.client = ConnectionPoolSingleton.Instance.GetConnection(connection.server, connection.username, connection.secure, connection.utilization);

            c.OutputServerFolder = folder;
            c.OutputServerPath = folder.path;
            c.OutputFolder = folder.path;
            if (string.IsNullOrEmpty(c.OutputFile))
                c.OutputFile = folder.path + "/" + GetOutputSlideName(c, bSlideIsDirectory, false);

            return (true, 0);
        }

        /// <summary>
        /// Name of the output slide: the name of the input slide, its annotation and, for a file of several series,
        /// the series index.
        /// </summary>
        private static string GetOutputSlideName(Command c, bool bSlideIsDirectory, bool bLocalOutput)
        {
            string strName = c.InputSlide.name ?? Path.GetFileName(c.InputSlide.path);
            if (bLocalOutput)
                Converter.MainWindow.ReplaceInvalidCharacters(ref strName);

            if (c.InputSlide.annotationdata != null && !string.IsNullOrEmpty(c.InputSlide.annotationdata.annotationname))
            {
                string strAnnotationName = c.InputSlide.annotationdata.annotationname;
                Converter.MainWindow.ReplaceInvalidCharacters(ref strAnnotationName);
                strName += " - " + strAnnotationName;
            }

            if (c.InputFormat == SlideFormat.OME_TIFF && !bSlideIsDirectory)
                strName = ResourceLocalizer.GetString(RESOURCES.labelTimeSeriesPostfix, strName, c.InputSlide.time_series_index);

            return strName;
        }

        /// <summary>
        /// The language set in the settings, or the one of the system.
        /// </summary>
        private static CultureInfo GetApplicationCulture()
        {
            string strLanguage = Converter.Properties.Settings.Default.ApplicationLanguage;
            if (!string.IsNullOrEmpty(strLanguage))
            {
                try
                {
                    return CultureInfo.GetCultureInfo(strLanguage);
                }
                catch (CultureNotFoundException)
                {
                }
            }

            return CultureInfo.CurrentUICulture;
        }
    }
}
