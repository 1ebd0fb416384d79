using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Converter.XliffEnums;
using ConverterService;

namespace Converter
{
    /// <summary>
    /// Interaction logic for ServerLoginWindow.xaml: signs in to a CaseCenter server through the connection pool.
    /// </summary>
    public partial class ServerLoginWindow : Window
    {
        /// <summary>
        /// Where the login is asked for.
        /// </summary>
        public enum TriggeredBy { Edit, Input, Output, Queue, Settings }

        /// <summary>
        /// Use of the server connection. The values are the utilization of the server connection: 0 research,
        /// 1 diagnostics (clinical cases); the other names stand for the same two uses.
        /// </summary>
        public enum Utilization
        {
            Normal = 0,
            Research = 0,
            Import = 0,
            Diagnostics = 1,
            ClinicalCase = 1,
            Export = 1,
            Slidearchive = 1
        }

        /// <summary>
        /// The data of a login.
        /// </summary>
        public class LoginInfo
        {
            public string servername { get; set; }
            public string username { get; set; }
            public string password { get; set; }
            public bool secureconnection { get; set; }
            public Utilization utilization { get; set; }
        }

        private const char SERVER_LIST_SEPARATOR = ';';

        /// <summary>
        /// The login shown when the window opens, and after a successful login the login made.
        /// </summary>
        public static LoginInfo LoginInfoInstance { get; set; }

        /// <summary>
        /// The server connection of the last successful login.
        /// </summary>
        public static object Connection { get; set; }

        /// <summary>
        /// Starts connecting (server, user, password, secure connection, utilization, explicit login, action at the end
        /// of the connection); false if a connection is already being made.
        /// </summary>
        public Func<string, string, string, bool, int, bool, Action<string, string, string, bool, int, string, string, int, object>, bool> LoginFunction { get; set; }

        private bool m_bClosed = false;

        public ServerLoginWindow(TriggeredBy eTriggeredBy, Licence licence, Utilization eUtilization)
        {
            InitializeComponent();

            if (LoginInfoInstance != null)
            {
                SetUtilization(LoginInfoInstance.utilization);
                textboxServerName.Text = LoginInfoInstance.servername;
                textboxUserName.Text = LoginInfoInstance.username;
                passwordboxPassword.Password = LoginInfoInstance.password ?? string.Empty;
                chbxSecureConnection.IsChecked = LoginInfoInstance.secureconnection;
            }
            else
            {
                SetUtilization(eUtilization);
            }
        }

        /// <summary>
        /// Shows or hides the choice of the server type.
        /// </summary>
        /// <param name="bEnable">Show the choice</param>
        /// <param name="bDiagnosticsAllowed">Diagnostics servers may be chosen</param>
        public void EnableUtilization(bool bEnable, bool bDiagnosticsAllowed)
        {
            panelUtilization.Visibility = bEnable ? Visibility.Visible : Visibility.Collapsed;
            radioDiagnostics.IsEnabled = bDiagnosticsAllowed;

            if (!bDiagnosticsAllowed && radioDiagnostics.IsChecked == true)
                radioResearch.IsChecked = true;
        }

        private void btnLogin_Click(object sender, RoutedEventArgs e)
        {
            LoginInfo login = new LoginInfo
            {
                servername = textboxServerName.Text.Trim(),
                username = textboxUserName.Text.Trim(),
                password = passwordboxPassword.Password,
                secureconnection = chbxSecureConnection.IsChecked == true,
                utilization = GetUtilization()
            };

            if (login.servername == string.Empty || LoginFunction == null)
            {
                errorText.Text = App.ResourceLocalizer.GetString(RESOURCES.labelErrorServerConnectionError);
                return;
            }

            SetBusy(true);
            errorText.Text = App.ResourceLocalizer.GetString(RESOURCES.labelServerLoginConnecting);

            bool bStarted = LoginFunction(login.servername, login.username, login.password, login.secureconnection, (int)login.utilization, true,
                (server, username, password, secure, utilization, fullservername, sessionid, connectionresult, connection) => EndLogin(login, connectionresult, connection));

            if (!bStarted)
            {
                SetBusy(false);
                errorText.Text = string.Empty;
            }
        }

        private void EndLogin(LoginInfo login, int iConnectionResult, object connection)
        {
            if (m_bClosed)
                return;

            SetBusy(false);

            if (iConnectionResult == (int)ConnectionPool.ConnectionResult.Ok && connection != null)
            {
                LoginInfoInstance = login;
                Connection = connection;
                RememberServer(login);
                DialogResult = true;
                return;
            }

            switch ((ConnectionPool.ConnectionResult)iConnectionResult)
            {
                case ConnectionPool.ConnectionResult.WrongVersion:
                    errorText.Text = App.ResourceLocalizer.GetString(RESOURCES.labelErrorServerOldVersion);
                    break;
                case ConnectionPool.ConnectionResult.TimeOut:
                    errorText.Text = App.ResourceLocalizer.GetString(RESOURCES.labelErrorServerTimeout);
                    break;
                case ConnectionPool.ConnectionResult.UserError:
                    errorText.Text = App.ResourceLocalizer.GetString(RESOURCES.labelErrorServerWrongUsernameOrPassword);
                    break;
                default:
                    errorText.Text = App.ResourceLocalizer.GetString(RESOURCES.labelErrorServerConnectionError);
                    break;
            }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            if (!btnLogin.IsEnabled)
                ConnectionPoolSingleton.Instance.CancelConnectServer();

            DialogResult = false;
        }

        private void radioUtilization_Checked(object sender, RoutedEventArgs e)
        {
            Utilization eUtilization = GetUtilization();
            textboxServerName.ItemsSource = GetServerList(eUtilization);
            textboxServerName.Text = GetLastUsedServer(eUtilization);
        }

        protected override void OnClosed(EventArgs e)
        {
            m_bClosed = true;
            base.OnClosed(e);
        }

        private void SetBusy(bool bBusy)
        {
            btnLogin.IsEnabled = !bBusy;
            textboxUserName.IsEnabled = !bBusy;
            passwordboxPassword.IsEnabled = !bBusy;
            panelUtilization.IsEnabled = !bBusy;
        }

        private Utilization GetUtilization()
        {
            return radioDiagnostics.IsChecked == true ? Utilization.Diagnostics : Utilization.Research;
        }

        private void SetUtilization(Utilization eUtilization)
        {
            if (eUtilization == Utilization.Diagnostics)
                radioDiagnostics.IsChecked = true;
            else
                radioResearch.IsChecked = true;
        }

        /// <summary>
        /// The servers logged in to before, the last used first: research (SlideCenter) and diagnostics (CaseManager)
        /// servers are listed apart.
        /// </summary>
        private static List<string> GetServerList(Utilization eUtilization)
        {
            string strList = eUtilization == Utilization.Research ? Properties.Settings.Default.ServerSlideCenterList : Properties.Settings.Default.ServerCaseManagerList;
            return (strList ?? string.Empty).Split(SERVER_LIST_SEPARATOR, StringSplitOptions.RemoveEmptyEntries).ToList();
        }

        private static string GetLastUsedServer(Utilization eUtilization)
        {
            string strServer = eUtilization == Utilization.Research ? Properties.Settings.Default.ServerLastUsedSlideCenter : Properties.Settings.Default.ServerLastUsedCaseManager;
            return strServer ?? string.Empty;
        }

        private static void RememberServer(LoginInfo login)
        {
            List<string> listServers = GetServerList(login.utilization);
            listServers.Remove(login.servername);
            listServers.Insert(0, login.servername);
            string strList = string.Join(SERVER_LIST_SEPARATOR, listServers);

            if (login.utilization == Utilization.Research)
            {
                Properties.Settings.Default.ServerSlideCenterList = strList;
                Properties.Settings.Default.ServerLastUsedSlideCenter = login.servername;
            }
            else
            {
                Properties.Settings.Default.ServerCaseManagerList = strList;
                Properties.Settings.Default.ServerLastUsedCaseManager = login.servername;
            }
            Properties.Settings.Default.Save();
        }
    }
}
