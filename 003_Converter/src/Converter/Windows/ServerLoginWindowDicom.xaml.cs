/*
 * Collects DICOM server settings in a dialog and can test them with a C-Echo before the user
 * accepts them. Window_Loaded fills the controls from whatever values the properties hold when the
 * window loads. CheckControls copies the trimmed inputs back into those properties and validates
 * them, and it runs before both the echo and the login. The echo path disables the form with
 * MakeBusy, calls SlideConverter.DicomCEcho on a background worker, then shows the status or logs
 * the failure and re-enables the form with MakeAvailable. When login succeeds, DialogResult is
 * true and the properties hold the validated values.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Controls;
using System.ComponentModel;
using ErrorLog;
using Converter.XliffEnums;

namespace Converter
{
    /// <summary>
    /// Interaction logic for ServerLoginWindowDicom.xaml
    /// </summary>
    public partial class ServerLoginWindowDicom : Window
    {
        /// <summary>
        /// Runs the C-Echo off the UI thread. Cancellation is enabled, but neither handler checks
        /// for it.
        /// </summary>
        private BackgroundWorker m_bwConnectServer;
        public String ServerName { get; set; }
        public String ScpAet { get; set; }
        public String ScpAec { get; set; }
        public Int32 ScpPort { get; set; }
        public Int32 SendingThreadLimit { get; set; }
        public Boolean PerformHardStop { get; set; }

        public ServerLoginWindowDicom()
        {
            InitializeComponent();
            // -1 marks the port as unset, so Window_Loaded leaves the port box empty instead of
            // showing a number.
            ScpPort = -1;
            // 0 falls into the default case in Window_Loaded, which selects the three-thread item.
            SendingThreadLimit = 0;
            m_bwConnectServer = new BackgroundWorker();
            m_bwConnectServer.DoWork += new DoWorkEventHandler(bwBeginConnectServer_DoWork);
            m_bwConnectServer.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bwBeginConnectServer_RunWorkerCompleted);
            m_bwConnectServer.WorkerSupportsCancellation = true;

            // SelectionChanged is wired only from the Loaded event, so the handler never runs for
            // selections made before the window has loaded.
            this.Loaded += (s, args) =>
            {
                switchSendingThreadLimit.SelectionChanged += new SelectionChangedEventHandler(this.switchSendingThreadLimit_SelectionChanged);
            };
        }

        private void CEcho_Click(object sender, RoutedEventArgs e)
        {
            txtError.Text = String.Empty;

            // CheckControls also stores the current inputs in the properties that DoWork reads.
            if (CheckControls())
            {
                // The inputs and both buttons are disabled so the worker can't be started again
                // while it is busy, since RunWorkerAsync throws on a busy worker.
                MakeBusy();
                m_bwConnectServer.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Runs on a worker thread and returns a tuple through e.Result (call succeeded, echo
        /// status, error text). Any exception becomes a null result, so the completion handler
        /// treats it like a failed call.
        /// </summary>
        private void bwBeginConnectServer_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                Int64 EchoStatus;
                String EchoError;
                Boolean EchoOk = SlideConverterManaged.SlideConverter.DicomCEcho(this.ServerName, this.ScpAet, this.ScpAec, this.ScpPort, this.SendingThreadLimit, out EchoStatus, out EchoError);
                e.Result = new Tuple<Boolean, Int64, String>(EchoOk, EchoStatus, EchoError);
            }
            catch
            {
                e.Result = null;
            }
            
        }

        /// <summary>
        /// Runs after DoWork and updates txtError. If the call succeeded with status 0, it shows
        /// the localized acknowledgement. If the call succeeded with a nonzero status, it shows the
        /// returned error text. If the call failed or threw, it only writes the settings to the
        /// error log.
        /// </summary>
        private void bwBeginConnectServer_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Result != null)
            {
                Tuple<Boolean, Int64, String> cEchoResult = (Tuple<Boolean, Int64, String>)e.Result;
                if (cEchoResult.Item1 == true)
                {
                    if (cEchoResult.Item2 != 0)
                    {
                        txtError.Foreground = Brushes.Red;
                        txtError.Text = cEchoResult.Item3;
                    }
                    else
                    {
                        txtError.Foreground = Brushes.Green;
                        txtError.Text = App.ResourceLocalizer._(RESOURCES.labelCEchoAcknowledged);
                    }
                }
                else
                {
                    CallerInfo ci = CallerInfo.GetCurrent();
                    ErrorLogSingleton.Instance.AddStringLogToFile(ci, "Dicom C-Echo failed for: {0}, {1}, {2}, {3}, {4}",
                        this.ServerName, this.ScpAet, this.ScpAec, this.ScpPort, this.SendingThreadLimit);
                }
            }
            else
            {
                CallerInfo ci = CallerInfo.GetCurrent();
                ErrorLogSingleton.Instance.AddStringLogToFile(ci, "Dicom C-Echo failed for: {0}, {1}, {2}, {3}, {4}",
                    this.ServerName, this.ScpAet, this.ScpAec, this.ScpPort, this.SendingThreadLimit);
            }
            // Runs on every path, so the form is always re-enabled after an echo attempt.
            MakeAvailable();
        }

        private void loginbutton_Click(object sender, RoutedEventArgs e)
        {
            // The properties already hold the validated values at this point, and setting
            // DialogResult to true ends the modal dialog with a positive result.
            if (CheckControls())
            {
                this.DialogResult = true;
                this.Close();
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            textboxServerName.Text = this.ServerName;
            textboxScpAetDicom.Text = this.ScpAet;
            textboxScpAecDicom.Text = this.ScpAec;
            // Only ports from 0 to 65535 are shown. The -1 set by the constructor, or any
            // out-of-range value, leaves the box empty.
            textboxScpPortDicom.Text = (this.ScpPort > -1 && this.ScpPort <= 65535) ? this.ScpPort.ToString() : String.Empty;
            checkboxCloseConnectionWhenStopping.IsChecked = this.PerformHardStop;
            // Values 1 to 10 select the matching item. Any other value, such as 0 or 11, selects
            // the three-thread item.
            switch (this.SendingThreadLimit)
            {
                case 1:
                    this.switchSendingThreadLimit.SelectedItem = this.stlThreads1;
                    break;
                case 2:
                    this.switchSendingThreadLimit.SelectedItem = this.stlThreads2;
                    break;
                case 3:
                    this.switchSendingThreadLimit.SelectedItem = this.stlThreads3;
                    break;
                case 4:
                    this.switchSendingThreadLimit.SelectedItem = this.stlThreads4;
                    break;
                case 5:
                    this.switchSendingThreadLimit.SelectedItem = this.stlThreads5;
                    break;
                case 6:
                    this.switchSendingThreadLimit.SelectedItem = this.stlThreads6;
                    break;
                case 7:
                    this.switchSendingThreadLimit.SelectedItem = this.stlThreads7;
                    break;
                case 8:
                    this.switchSendingThreadLimit.SelectedItem = this.stlThreads8;
                    break;
                case 9:
                    this.switchSendingThreadLimit.SelectedItem = this.stlThreads9;
                    break;
                case 10:
                    this.switchSendingThreadLimit.SelectedItem = this.stlThreads10;
                    break;
                default:
                    this.switchSendingThreadLimit.SelectedItem = this.stlThreads3;
                    break;
            }
        }

        private void Login_Executed(object sender, ExecutedRoutedEventArgs e)
        {

        }

        private void StackPanel_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed) { }
        }

        private void switchSendingThreadLimit_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Matches the string form of the selected value against the item names. For example,
            // "stlThreads7" sets 7. Any other string falls back to 3, mirroring the default in
            // Window_Loaded.
            String Value = ((ComboBox)sender).SelectedValue.ToString();
            switch (Value)
            {
                case "stlThreads1":
                    this.SendingThreadLimit = 1;
                    break;
                case "stlThreads2":
                    this.SendingThreadLimit = 2;
                    break;
                case "stlThreads3":
                    this.SendingThreadLimit = 3;
                    break;
                case "stlThreads4":
                    this.SendingThreadLimit = 4;
                    break;
                case "stlThreads5":
                    this.SendingThreadLimit = 5;
                    break;
                case "stlThreads6":
                    this.SendingThreadLimit = 6;
                    break;
                case "stlThreads7":
                    this.SendingThreadLimit = 7;
                    break;
                case "stlThreads8":
                    this.SendingThreadLimit = 8;
                    break;
                case "stlThreads9":
                    this.SendingThreadLimit = 9;
                    break;
                case "stlThreads10":
                    this.SendingThreadLimit = 10;
                    break;
                default:
                    this.SendingThreadLimit = 3;
                    break;
            }
        }

        private void btnCloseWindow_Click(object sender, RoutedEventArgs e)
        {
            // Acts only while the window is loaded and visible.
            if (this.IsLoaded && this.Visibility == Visibility.Visible)
            {
                // DialogResult is overwritten with false only when it already has a value. A null
                // result is left as it is before closing.
                if (this.DialogResult != null)
                {
                    this.DialogResult = false;
                }
                this.Close();
            }
        }

        /// <summary>
        /// Has side effects: it writes the trimmed texts and the checkbox state into the properties
        /// before validating. An unchecked or indeterminate checkbox becomes false. Returns true
        /// only when every check passes.
        /// </summary>
        private bool CheckControls()
        {
            this.ServerName = textboxServerName.Text.Trim();
            this.ScpAet = textboxScpAetDicom.Text.Trim();
            this.ScpAec = textboxScpAecDicom.Text.Trim();
            this.PerformHardStop = checkboxCloseConnectionWhenStopping.IsChecked.GetValueOrDefault();
            String scpPort = textboxScpPortDicom.Text.Trim();

            // The three names are checked in order, and only the first empty one is marked. For
            // example, with a server name but an empty AET, the server box is reset and the AET
            // box is marked. The port is checked only once all three names are present.
            if ((this.ServerName == String.Empty) || (this.ScpAet == String.Empty) || (this.ScpAec == String.Empty))
            {
                if (this.ServerName == String.Empty)
                {
                    ColorRed(textboxServerName);
                    return false;
                }
                else
                {
                    ColorDefault(textboxServerName);
                    if (this.ScpAet == String.Empty)
                    {
                        ColorRed(textboxScpAetDicom);
                        return false;
                    }
                    else
                    {
                        ColorDefault(textboxScpAetDicom);
                        if (this.ScpAec == String.Empty)
                        {
                            ColorRed(textboxScpAecDicom);
                            return false;
                        }
                        else
                        {
                            ColorDefault(textboxScpAecDicom);
                        }
                    }
                }
            }
            else
            {
                ColorDefault(textboxServerName);
                ColorDefault(textboxScpAetDicom);
                ColorDefault(textboxScpAecDicom);

                Int32 number = -1;
                Boolean result = Int32.TryParse(scpPort, out number);
                // Accepts ports 1 to 65535. For example, "104" sets ScpPort to 104, while "0",
                // "70000" or "abc" mark the box and return false. On failure ScpPort keeps its
                // previous value.
                if (result == false || number <= 0 || number >= 65536)
                {
                    ColorRed(textboxScpPortDicom);
                    return false;
                }
                else
                {
                    ColorDefault(textboxScpPortDicom);
                    this.ScpPort = number;
                }
            }

            return true;
        }

        /// <summary>
        /// Shows the loader and dims the form to 0.2 opacity while the echo runs. MakeAvailable
        /// reverses exactly these settings, so the two methods must stay paired.
        /// </summary>
        private void MakeBusy()
        {
            this.textboxServerName.IsEnabled = false;
            this.textboxScpAetDicom.IsEnabled = false;
            this.textboxScpAecDicom.IsEnabled = false;
            this.textboxScpPortDicom.IsEnabled = false;
            this.btnLogin.IsEnabled = false;
            this.btnCEcho.IsEnabled = false;
            this.loader.Visibility = Visibility.Visible;
            this.form.Opacity = 0.2;
        }

        private void MakeAvailable()
        {
            this.textboxServerName.IsEnabled = true;
            this.textboxScpAetDicom.IsEnabled = true;
            this.textboxScpAecDicom.IsEnabled = true;
            this.textboxScpPortDicom.IsEnabled = true;
            this.btnLogin.IsEnabled = true;
            this.btnCEcho.IsEnabled = true;
            this.loader.Visibility = Visibility.Collapsed;
            form.Opacity = 1;
        }

        /// <summary>
        /// Parses a hex ARGB string into a brush and assigns it to the box's border to mark invalid
        /// input.
        /// </summary>
        private void ColorRed(TextBox obj)
        {
            BrushConverter bc = new BrushConverter();
            obj.BorderBrush = bc.ConvertFromString("#FFD61C1C") as Brush;
        }

        private void ColorRed(PasswordBox obj)
        {
            BrushConverter bc = new BrushConverter();
            obj.BorderBrush = bc.ConvertFromString("#FFD61C1C") as Brush;
        }

        /// <summary>
        /// Assigns the normal border brush, which clears the mark set by ColorRed.
        /// </summary>
        private void ColorDefault(TextBox obj)
        {
            BrushConverter bc = new BrushConverter();
            obj.BorderBrush = bc.ConvertFromString("#FF727272") as Brush;
        }

        private void ColorDefault(PasswordBox obj)
        {
            BrushConverter bc = new BrushConverter();
            obj.BorderBrush = bc.ConvertFromString("#FF727272") as Brush;
        }
    }
}
