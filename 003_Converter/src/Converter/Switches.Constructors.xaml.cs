using System.Windows;
using SlideConverterManagedInterface;

namespace Converter
{
    /// <summary>
    /// Interaction logic for Switches.xaml: the constructors.
    /// </summary>
    public partial class Switches : Window
    {
        // The arguments of the constructor that Window_Loaded reads.
        private readonly SettingsSource eSettingsSource;
        private readonly SlideFormat eInputFormat;
        private readonly SlideFormat oformat;

        /// <summary>
        /// Edits the conversion parameters of a job of the queue.
        /// </summary>
        /// <param name="eSettingsSource">Where the parameters come from and go to</param>
        /// <param name="licence">The licence</param>
        /// <param name="cmd">The job</param>
        public Switches(SettingsSource eSettingsSource, Licence licence, Command cmd)
            : this(eSettingsSource, licence, cmd, cmd.InputFormat, null, null, cmd.OutputFormat)
        {
        }

        /// <summary>
        /// Edits the default conversion parameters of an input format (external calls, ServerLink, directory monitoring).
        /// </summary>
        /// <param name="eSettingsSource">Where the parameters come from and go to</param>
        /// <param name="licence">The licence</param>
        /// <param name="cmd">The job, if any</param>
        /// <param name="eInputFormat">The input format the parameters are for</param>
        public Switches(SettingsSource eSettingsSource, Licence licence, Command cmd, SlideFormat eInputFormat)
            : this(eSettingsSource, licence, cmd, eInputFormat, null, null, SlideFormat.MRXS)
        {
        }

        /// <summary>
        /// Edits conversion parameters.
        /// </summary>
        /// <param name="eSettingsSource">Where the parameters come from and go to</param>
        /// <param name="licence">The licence</param>
        /// <param name="cmd">The job, if any</param>
        /// <param name="eInputFormat">The input format; without one, the one selected in the main window</param>
        /// <param name="folderOutputServer">The output folder on the CaseCenter server, if any</param>
        /// <param name="strOutputFolder">The local output folder, if any</param>
        /// <param name="eOutputFormat">The output format</param>
        public Switches(SettingsSource eSettingsSource, Licence licence, Command cmd, SlideFormat eInputFormat,
            FolderData folderOutputServer, string strOutputFolder, SlideFormat eOutputFormat)
        {
            InitializeComponent();

            MainWindow mainWindow = Application.Current.MainWindow as MainWindow;

            if (eInputFormat == SlideFormat.NOT_IMPLEMENTED && mainWindow != null)
                eInputFormat = mainWindow.GetInputFormat();

            this.eSettingsSource = eSettingsSource;
            this.eInputFormat = eInputFormat;
            this.oformat = eOutputFormat;

            m_eSettingsSource = eSettingsSource;
            m_Licence = licence;
            m_cmdSelected = cmd;
            m_cmdEdit = cmd;
            m_eDefaultFormat = eInputFormat;
            m_eInputFormat = eInputFormat;
            m_eOutputFormat = eOutputFormat;
            m_folderdataSelected = folderOutputServer;
            m_connectionSelectedOutput = cmd != null ? cmd.OutputConnection : mainWindow?.m_connectionSelectedOutput;
            m_bIsConverting = mainWindow != null && mainWindow.m_bIsConverting;
            SelectedOutputFormat = eOutputFormat;

            if (strOutputFolder != null)
                setOutputFolder(strOutputFolder);

            // The parameters are loaded for the selected output format: select one before the window loads.
            setOutputFormatProperty(eOutputFormat);

            Loaded += Window_Loaded;
        }
    }
}
