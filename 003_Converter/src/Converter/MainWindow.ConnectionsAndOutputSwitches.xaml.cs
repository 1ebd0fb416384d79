/*
 * Part of the main window: checks and restores server connections for queued conversion commands,
 * and keeps the output-option controls consistent with one another. CheckConnections runs before a
 * command is processed; it reconnects through the shared connection pool and marks the command
 * NotConnected if that fails. After the user logs in again for one command,
 * UpdateQueuePostConnection requeues every NotConnected command that points at the same server,
 * account and encryption setting. The rest are WPF event handlers and helpers that toggle, enable
 * or hide output controls based on the chosen input and output formats and on the server's
 * force-anonymization flag. They also hold the DICOM and STOW-RS target settings entered in their
 * dialogs.
 */
using ClCHand.wrapper;
using CommandLine;
using ConverterService;
using Microsoft.Extensions.DependencyInjection;
using SlideAC.wrapper;
using SlideConverter2.wrapper;
using SlideConverterManaged;
using SlideConverterManagedInterface;
using SlideIO.wrapper;
using SlideReaderTDH.wrapper;
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text.Json;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using System.Xml.Serialization;
using System.Xml.XPath;


namespace Converter
{
    public partial class MainWindow : Window
    {
        #region // functions for buttons
        #region // connections
        /// <summary>
        /// Returns true when every server side of the command has a live handler. Commands with no
        /// FT_CC_SERVER input or output return true at once. Otherwise it tries to reconnect, and
        /// on failure sets Status and ProgressText to NotConnected and returns false.
        /// </summary>
        private bool CheckConnections(Command c)
        {
            // Both handlers stay null for sides that are not FT_CC_SERVER, so the null tests below
            // only count on server sides.
            SeClientConnectionHandler inputHandler = null;
            SeClientConnectionHandler outputHandler = null;

            if (c.InputType == FileType.FT_CC_SERVER)
            {
                inputHandler = GetInputConnection(c);
            }
            if (c.OutputType == FileType.FT_CC_SERVER)
            {
                outputHandler = GetOutputConnection(c);
            }


            // Reconnection is only tried when at least one server side has no existing handler. A
            // side that already has a handler is left as it is.
            if ((c.InputType == FileType.FT_CC_SERVER && inputHandler == null) ||
                (c.OutputType == FileType.FT_CC_SERVER && outputHandler == null))
            {
                // Input sources are tried in a fixed order: the slide record first, then the
                // connection record, then the server folder record. Only the first non-null one is
                // used, even if that reconnect fails.
                if (c.InputType == FileType.FT_CC_SERVER && inputHandler == null)
                {
                    if (c.InputSlide != null)
                    {
                        inputHandler = TryReconnect(c.InputSlide);
                    }
                    else if (c.InputConnection != null)
                    {
                        // An empty session id is passed, so this path always removes the pooled
                        // entry and logs in again with the username and password.
                        inputHandler = TryReconnect(c.InputConnection.server, c.InputConnection.username, c.InputConnection.password, "", c.InputConnection.utilization, c.InputConnection.secure);
                    }
                    else if (c.InputServerFolder != null)
                    {
                        inputHandler = TryReconnect(c.InputServerFolder.servername, c.InputServerFolder.username, c.InputServerFolder.password, "", c.InputServerFolder.utilization, c.InputServerFolder.secureconnection);
                    }
                }
                // The output order is different from the input order: slide, then server folder,
                // then connection record.
                if (c.OutputType == FileType.FT_CC_SERVER && outputHandler == null)
                {

                    if (c.OutputSlide != null)
                    {
                        outputHandler = TryReconnect(c.OutputSlide);
                    }
                    else if (c.OutputServerFolder != null)
                    {
                        outputHandler = TryReconnect(c.OutputServerFolder.servername, c.OutputServerFolder.username, c.OutputServerFolder.password, "", c.OutputServerFolder.utilization, c.OutputServerFolder.secureconnection);
                    }
                    else if (c.OutputConnection != null)
                    {
                        outputHandler = TryReconnect(c.OutputConnection.server, c.OutputConnection.username, c.OutputConnection.password, "", c.OutputConnection.utilization, c.OutputConnection.secure);
                    }
                }
                // This is checked again after the reconnect attempts. A single failed side is
                // enough to mark the whole command NotConnected, even if the other side connected.
                if ((c.InputType == FileType.FT_CC_SERVER && inputHandler == null) ||
                    (c.OutputType == FileType.FT_CC_SERVER && outputHandler == null))
                {
                    c.Status = ConvertStatus.NotConnected;
                    c.ProgressText = App.returnStatusText(ConvertStatus.NotConnected);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Uses every connection field of the slide, including its session id, so a slide that
        /// still has a session re-attaches to it instead of logging in again.
        /// </summary>
        private static SeClientConnectionHandler TryReconnect(SlideData slide)
        {
            return TryReconnect(slide.servername, slide.username, slide.password, slide.sessionid, slide.utilization, slide.secureconnection);
        }

        /// <summary>
        /// Picks between two strategies based on the session id. A non-empty id attaches to that
        /// existing session. An empty or null id drops any pooled connection for this server, user,
        /// encryption and utilization, then connects again with the password.
        /// </summary>
        private static SeClientConnectionHandler TryReconnect(string servername, string username, string password, string sessionid, int utilization, bool secureconnection)
        {
            if (!string.IsNullOrEmpty(sessionid))
            {
                return ConnectionPoolSingleton.Instance.AttachSession(sessionid, servername, secureconnection, utilization);
            }
            else
            {
                // The pooled entry is removed first so that ConnectServer makes a new connection
                // rather than reusing a broken one. The three out values from ConnectServer are
                // discarded; only the returned handler (null on failure) is used.
                ConnectionPoolSingleton.Instance.RemoveConnection(servername, username, secureconnection, utilization);
                // fallback old implementation
                return ConnectionPoolSingleton.Instance.ConnectServer(servername,
                    username, password, secureconnection, utilization, out _, out _, out _);
            }
        }
        #endregion // connections

        #region // queue
        /// <summary>
        /// Called for a NotConnected command to restore its connection, optionally by asking the
        /// user to log in. It then requeues all NotConnected commands that share the same
        /// connection. It handles three shapes: server to local/DICOM, local to server, and server
        /// to server. Any other pair of types changes nothing. The method returns true on every
        /// path, including when the login fails or is cancelled.
        /// </summary>
        public bool UpdateQueuePostConnection(Command cmdSelected, bool bShowLoginDialogIfNoConnection)
        {
            // The original usernames and session ids are captured before the loops below run.
            // Those loops overwrite username and sessionid on matched commands, which includes
            // cmdSelected itself if it is a NotConnected entry of m_Commands. Later comparisons
            // must still use the old values. A null record gives empty strings, which can never
            // match.
            string cmdSelectedInputSlideUsername = cmdSelected.InputSlide == null ? string.Empty : cmdSelected.InputSlide.username;
            string cmdSelectedInputSlideSessionId = cmdSelected.InputSlide == null ? string.Empty : cmdSelected.InputSlide.sessionid;

            string cmdSelectedOutputServerFolderUsername = cmdSelected.OutputServerFolder == null ? string.Empty : cmdSelected.OutputServerFolder.username;
            string cmdSelectedOutputServerFolderSessionId = cmdSelected.OutputServerFolder == null ? string.Empty : cmdSelected.OutputServerFolder.sessionid;

            if (cmdSelected.InputType == FileType.FT_CC_SERVER &&
                (cmdSelected.OutputType == FileType.FT_LOCAL ||
                 cmdSelected.OutputType == FileType.FT_DICOM_SERVER ||
                 cmdSelected.OutputType == FileType.FT_DICOM_SERVER_STOWRS))
            {
                // Seeds the shared static login info with the input server's details and an empty
                // password. Utilization 0 becomes Research and any other value becomes
                // ClinicalCase. The password copied to commands later is read back from this
                // shared instance.
                ServerLoginWindow.LoginInfoInstance = new ServerLoginWindow.LoginInfo()
                {
                    servername = cmdSelected.InputSlide.servername,
                    username = cmdSelected.InputSlide.username,
                    password = string.Empty,
                    secureconnection = cmdSelected.InputSlide.secureconnection,
                    utilization = cmdSelected.InputSlide.utilization == 0 ? ServerLoginWindow.Utilization.Research : ServerLoginWindow.Utilization.ClinicalCase
                };

                // Starts as true, so a command whose connection record already has a pooled
                // connection skips both the lookup and the dialog.
                var connectionSucceded = true;

                // if no session is already established
                if (cmdSelected.InputConnection == null || ConnectionPoolSingleton.Instance.GetConnection(cmdSelected.InputConnection.server, cmdSelected.InputConnection.username, cmdSelected.InputConnection.secure, cmdSelected.InputConnection.utilization) == null)
                {
                    // The pool is also queried with the slide's own credentials. A connection made
                    // elsewhere for the same server and user therefore counts as success without
                    // asking the user.
                    connectionSucceded = ConnectionPoolSingleton.Instance.GetConnection(cmdSelected.InputSlide.servername, cmdSelected.InputSlide.username, cmdSelected.InputSlide.secureconnection, cmdSelected.InputSlide.utilization) != null;
                    if (bShowLoginDialogIfNoConnection && connectionSucceded == false)
                    {
                        var loginDlg = new ServerLoginWindow(ServerLoginWindow.TriggeredBy.Queue, null, ServerLoginWindow.Utilization.Research)
                        {
                            Owner = this
                        };

                        // The server name and encryption fields are locked, so the user can only
                        // change the account and utilization, not which server is targeted.
                        loginDlg.textboxServerName.IsEnabled = false;
                        loginDlg.chbxSecureConnection.IsEnabled = false;

                        // The dialog performs the login through the pool's BeginConnectServer. Its
                        // result (OK or cancel) becomes the success flag.
                        loginDlg.LoginFunction = ConnectionPoolSingleton.Instance.BeginConnectServer;
                        loginDlg.EnableUtilization(true, true);
                        loginDlg.ShowDialog();
                        connectionSucceded = loginDlg.DialogResult.Value;
                    }
                }

                if (connectionSucceded == false)
                {
                    // A failed or cancelled login leaves all commands untouched. The return value
                    // is still true.
                    return true;
                }

                if (cmdSelected.InputServerFolder != null)
                {
                    // Copies whatever password the shared login info now holds. If no dialog was
                    // shown, that is the empty password set above, unless something else has
                    // replaced the instance.
                    cmdSelected.InputServerFolder.password = ServerLoginWindow.LoginInfoInstance.password;
                }

                // update the status of all same located and not connected inputs 
                // use session id and username to check if it is the same connection
                foreach (var c in m_Commands)
                {
                    // Only NotConnected commands with a server input and a local or DICOM output
                    // are candidates. This matches the shape of the selected command in this
                    // branch.
                    if (c.Status == ConvertStatus.NotConnected && c.InputType == FileType.FT_CC_SERVER)
                    {
                        if (c.OutputType == FileType.FT_LOCAL ||
                            c.OutputType == FileType.FT_DICOM_SERVER ||
                            c.OutputType == FileType.FT_DICOM_SERVER_STOWRS)
                        {
                            if (cmdSelected.InputSlide.servername == c.InputSlide.servername)
                            {
                                // A command matches on the same non-empty username or the same
                                // non-empty session id. For example, if the selected command had
                                // username "" and session "s1", a command with session "s1"
                                // matches whatever its username is. The empty-string guards stop
                                // two commands that both lack a username from matching.
                                if (((cmdSelectedInputSlideUsername == c.InputSlide.username) && (cmdSelectedInputSlideUsername != string.Empty))
                                    || (cmdSelectedInputSlideSessionId == c.InputSlide.sessionid) && (cmdSelectedInputSlideSessionId != string.Empty))
                                {
                                    if (cmdSelected.InputSlide.secureconnection == c.InputSlide.secureconnection)
                                    {
                                        // Gives the command a handler from the pool if one now
                                        // exists for its own connection record. When none exists,
                                        // the previous handler is kept.
                                        if (c.InputConnection != null)
                                        {
                                            SeClientConnectionHandler cn = ConnectionPoolSingleton.Instance.GetConnection(c.InputConnection.server, c.InputConnection.username, c.InputConnection.secure, c.InputConnection.utilization);
                                            if (cn != null)
                                            {
                                                c.InputConnection.client = cn;
                                            }
                                        }
                                        // Overwrites the stored credentials with the ones just
                                        // used and clears the session id. CheckConnections then
                                        // reconnects these commands by username and password
                                        // instead of by the old session.
                                        c.InputSlide.username = ServerLoginWindow.LoginInfoInstance.username;
                                        c.InputSlide.password = ServerLoginWindow.LoginInfoInstance.password;
                                        c.InputSlide.sessionid = string.Empty;
                                        c.Status = ConvertStatus.Queued;
                                        c.ProgressText = App.returnStatusText(ConvertStatus.Queued);

                                        // For utilization 1, the server is asked whether
                                        // anonymization is forced for the MED use case. If it is,
                                        // the command is switched to anonymize. This only ever
                                        // sets the switch to true; it never clears it.
                                        if (c.InputSlide.utilization == 1)
                                        {
                                            var connHandler = ConnectionPoolSingleton.Instance.GetConnection(c.InputSlide.servername, c.InputSlide.username, c.InputSlide.secureconnection, c.InputSlide.utilization);
                                            if (ConnectionPoolSingleton.Instance.GetForceAnonymizationFlag(connHandler, (int)ClCUtilization.SE_CLIENT_UTIL_USECASE_MED) == true)
                                            {
                                                c.swAnonymizeSlide = true;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            else if (cmdSelected.InputType == FileType.FT_LOCAL && cmdSelected.OutputType == FileType.FT_CC_SERVER)
            {
                // Same seeding as in the input branch, but with the output server folder as the
                // login target.
                ServerLoginWindow.LoginInfoInstance = new ServerLoginWindow.LoginInfo()
                {
                    servername = cmdSelected.OutputServerFolder.servername,
                    username = cmdSelected.OutputServerFolder.username,
                    password = string.Empty,
                    secureconnection = cmdSelected.OutputServerFolder.secureconnection,
                    utilization = cmdSelected.OutputServerFolder.utilization == 0 ? ServerLoginWindow.Utilization.Research : ServerLoginWindow.Utilization.ClinicalCase
                };

                var connectionSuceeded = true;

                // if no session is already established
                if (cmdSelected.OutputConnection == null || ConnectionPoolSingleton.Instance.GetConnection(cmdSelected.OutputConnection.server, cmdSelected.OutputConnection.username, cmdSelected.OutputConnection.secure, cmdSelected.OutputConnection.utilization) == null)
                {
                    // Same lookup as the input branch, but using the output folder's server, user,
                    // encryption and utilization.
                    connectionSuceeded = ConnectionPoolSingleton.Instance.GetConnection(cmdSelected.OutputServerFolder.servername, cmdSelected.OutputServerFolder.username, cmdSelected.OutputServerFolder.secureconnection, cmdSelected.OutputServerFolder.utilization) != null;
                    if (bShowLoginDialogIfNoConnection && connectionSuceeded == false)
                    {
                        var loginDlg = new ServerLoginWindow(ServerLoginWindow.TriggeredBy.Queue, null, ServerLoginWindow.Utilization.Research)
                        {
                            Owner = this
                        };

                        loginDlg.textboxServerName.IsEnabled = false;
                        loginDlg.chbxSecureConnection.IsEnabled = false;

                        loginDlg.LoginFunction = ConnectionPoolSingleton.Instance.BeginConnectServer;
                        loginDlg.EnableUtilization(true, true);
                        loginDlg.ShowDialog();

                        connectionSuceeded = loginDlg.DialogResult.Value;
                    }
                }

                // Here a failed login just skips the update instead of returning early. The method
                // still returns true.
                if (connectionSuceeded)
                {
                    cmdSelected.OutputServerFolder.password = ServerLoginWindow.LoginInfoInstance.password;

                    // update the status of all same located and not connected server outputs
                    // use session id and username to check if it is the same connection
                    foreach (var c in m_Commands)
                    {
                        // The candidates are NotConnected commands of the same local-to-server
                        // shape. They are matched on the output folder's server, on username or
                        // session id as above, and on encryption.
                        if (c.Status == ConvertStatus.NotConnected)
                        {
                            if (c.InputType == FileType.FT_LOCAL && c.OutputType == FileType.FT_CC_SERVER)
                            {
                                if (cmdSelected.OutputServerFolder.servername == c.OutputServerFolder.servername)
                                {
                                    if (((cmdSelectedOutputServerFolderUsername == c.OutputServerFolder.username) && (cmdSelectedOutputServerFolderUsername != string.Empty))
                                        || (cmdSelectedOutputServerFolderSessionId == c.OutputServerFolder.sessionid) && (cmdSelectedOutputServerFolderSessionId != string.Empty))
                                    {
                                        if (cmdSelected.OutputServerFolder.secureconnection == c.OutputServerFolder.secureconnection)
                                        {
                                            if (c.OutputConnection != null)
                                            {
                                                SeClientConnectionHandler cn = ConnectionPoolSingleton.Instance.GetConnection(c.OutputConnection.server, c.OutputConnection.username, c.OutputConnection.secure, c.OutputConnection.utilization);
                                                if (cn != null)
                                                {
                                                    c.OutputConnection.client = cn;
                                                }
                                            }
                                            // As for inputs, the new credentials replace the old
                                            // ones and the session id is cleared. This makes later
                                            // reconnects use a login rather than the old session.
                                            c.OutputServerFolder.username = ServerLoginWindow.LoginInfoInstance.username;
                                            c.OutputServerFolder.password = ServerLoginWindow.LoginInfoInstance.password;
                                            c.OutputServerFolder.sessionid = string.Empty;
                                            c.Status = ConvertStatus.Queued;
                                            c.ProgressText = App.returnStatusText(ConvertStatus.Queued);
                                        }
                                    }
                                }
                            }
                        }
                    }

                }
            }
            else if (cmdSelected.InputType == FileType.FT_CC_SERVER && cmdSelected.OutputType == FileType.FT_CC_SERVER)
            {
                // Server to server needs two logins, one after the other. The first uses the input
                // slide's server and account.
                ServerLoginWindow.LoginInfoInstance = new ServerLoginWindow.LoginInfo()
                {
                    servername = cmdSelected.InputSlide.servername,
                    username = cmdSelected.InputSlide.username,
                    password = string.Empty,
                    secureconnection = cmdSelected.InputSlide.secureconnection,
                    utilization = cmdSelected.InputSlide.utilization == 0 ? ServerLoginWindow.Utilization.Research : ServerLoginWindow.Utilization.ClinicalCase
                };


                // This flag only covers the input side. The output login below runs even if this
                // one failed or was cancelled.
                var connectionSucceeded = true;

                // if no session is already established
                if (cmdSelected.InputConnection == null || ConnectionPoolSingleton.Instance.GetConnection(cmdSelected.InputConnection.server, cmdSelected.InputConnection.username, cmdSelected.InputConnection.secure, cmdSelected.InputConnection.utilization) == null)
                {
                    connectionSucceeded = ConnectionPoolSingleton.Instance.GetConnection(cmdSelected.InputSlide.servername, cmdSelected.InputSlide.username, cmdSelected.InputSlide.secureconnection, cmdSelected.InputSlide.utilization) != null;
                    if (bShowLoginDialogIfNoConnection && connectionSucceeded == false)
                    {
                        var loginDlg = new ServerLoginWindow(ServerLoginWindow.TriggeredBy.Queue, null, ServerLoginWindow.Utilization.Research)
                        {
                            Owner = this
                        };

                        loginDlg.textboxServerName.IsEnabled = false;
                        loginDlg.chbxSecureConnection.IsEnabled = false;

                        loginDlg.LoginFunction = ConnectionPoolSingleton.Instance.BeginConnectServer;
                        loginDlg.EnableUtilization(true, true);
                        loginDlg.ShowDialog();


                        connectionSucceeded = loginDlg.DialogResult.Value;
                    }
                }

                // Takes a snapshot of the input login, because LoginInfoInstance is replaced next
                // for the output server. Utilization is not copied into the snapshot.
                ServerLoginWindow.LoginInfo CC_Query_Info = new ServerLoginWindow.LoginInfo
                {
                    servername = ServerLoginWindow.LoginInfoInstance.servername,
                    username = ServerLoginWindow.LoginInfoInstance.username,
                    password = ServerLoginWindow.LoginInfoInstance.password,
                    secureconnection = ServerLoginWindow.LoginInfoInstance.secureconnection
                };

                // Replaces the shared login info with the output folder's details and an empty
                // password for the second login.
                ServerLoginWindow.LoginInfoInstance = new ServerLoginWindow.LoginInfo()
                {
                    servername = cmdSelected.OutputServerFolder.servername,
                    username = cmdSelected.OutputServerFolder.username,
                    password = string.Empty,
                    secureconnection = cmdSelected.OutputServerFolder.secureconnection,
                    utilization = cmdSelected.OutputServerFolder.utilization == 0 ? ServerLoginWindow.Utilization.Research : ServerLoginWindow.Utilization.ClinicalCase
                };


                // Tracked separately from the input result. Both must be true before any command
                // is requeued.
                var outputConnectionSucceeded = true;

                // if no session is already established
                if (cmdSelected.OutputConnection == null ||
                    ConnectionPoolSingleton.Instance.GetConnection(
                        cmdSelected.OutputConnection.server,
                        cmdSelected.OutputConnection.username,
                        cmdSelected.OutputConnection.secure,
                        cmdSelected.OutputConnection.utilization) == null)
                {
                    outputConnectionSucceeded = ConnectionPoolSingleton.Instance.GetConnection(
                        cmdSelected.OutputServerFolder.servername,
                        cmdSelected.OutputServerFolder.username,
                        cmdSelected.OutputServerFolder.secureconnection,
                        cmdSelected.OutputServerFolder.utilization) != null;

                    if (bShowLoginDialogIfNoConnection && !outputConnectionSucceeded)
                    {
                        var loginDlg = new ServerLoginWindow(ServerLoginWindow.TriggeredBy.Queue, null, ServerLoginWindow.Utilization.Research)
                        {
                            Owner = this
                        };

                        loginDlg.textboxServerName.IsEnabled = false;
                        loginDlg.chbxSecureConnection.IsEnabled = false;

                        loginDlg.LoginFunction = ConnectionPoolSingleton.Instance.BeginConnectServer;
                        loginDlg.EnableUtilization(true, true);
                        loginDlg.ShowDialog();
                        outputConnectionSucceeded = loginDlg.DialogResult.Value;
                    }
                }

                // Snapshot of the output login, taken the same way as the input snapshot.
                ServerLoginWindow.LoginInfo CC_Insert_Info = new ServerLoginWindow.LoginInfo
                {
                    servername = ServerLoginWindow.LoginInfoInstance.servername,
                    username = ServerLoginWindow.LoginInfoInstance.username,
                    password = ServerLoginWindow.LoginInfoInstance.password,
                    secureconnection = ServerLoginWindow.LoginInfoInstance.secureconnection
                };

                // Commands are only updated when both sides are connected. If one side fails, the
                // other side's successful login has no effect on the queue.
                if (connectionSucceeded && outputConnectionSucceeded)
                {
                    if (cmdSelected.InputServerFolder != null)
                    {
                        // The input folder password comes from the input snapshot and the output
                        // folder password from the output snapshot. These are two separate sets of
                        // credentials.
                        cmdSelected.InputServerFolder.password = CC_Query_Info.password;
                    }
                    cmdSelected.OutputServerFolder.password = CC_Insert_Info.password;

                    // update the status of all same located and not connected server inputs and outputs
                    // use session id and username to check if it is the same connection
                    foreach (var c in m_Commands)
                    {
                        if (c.Status == ConvertStatus.NotConnected)
                        {
                            // A candidate must be server to server and match on both sides: input
                            // server plus input identity, output server plus output identity, and
                            // both encryption flags.
                            if (c.InputType == FileType.FT_CC_SERVER && c.OutputType == FileType.FT_CC_SERVER)
                            {
                                // check input slide is correct
                                if (cmdSelected.InputSlide.servername == c.InputSlide.servername)
                                {
                                    if (((cmdSelectedInputSlideUsername == c.InputSlide.username) && (cmdSelectedInputSlideUsername != string.Empty))
                                        || (cmdSelectedInputSlideSessionId == c.InputSlide.sessionid) && (cmdSelectedInputSlideSessionId != string.Empty))
                                    {
                                        // check output server folder is the same
                                        if (cmdSelected.OutputServerFolder.servername == c.OutputServerFolder.servername)
                                        {
                                            if (((cmdSelectedOutputServerFolderUsername == c.OutputServerFolder.username) && (cmdSelectedOutputServerFolderUsername != string.Empty))
                                                || (cmdSelectedOutputServerFolderSessionId == c.OutputServerFolder.sessionid) && (cmdSelectedOutputServerFolderSessionId != string.Empty))
                                            {
                                                // check connection encryption is the same
                                                if (cmdSelected.InputSlide.secureconnection == c.InputSlide.secureconnection &&
                                                    cmdSelected.OutputServerFolder.secureconnection == c.OutputServerFolder.secureconnection)
                                                {
                                                    if (c.InputConnection != null)
                                                    {
                                                        SeClientConnectionHandler cn = ConnectionPoolSingleton.Instance.GetConnection(c.InputConnection.server, c.InputConnection.username, c.InputConnection.secure, c.InputConnection.utilization);
                                                        if (cn != null)
                                                        {
                                                            c.InputConnection.client = cn;
                                                        }
                                                    }
                                                    if (c.OutputConnection != null)
                                                    {
                                                        SeClientConnectionHandler cn = ConnectionPoolSingleton.Instance.GetConnection(c.OutputConnection.server, c.OutputConnection.username, c.OutputConnection.secure, c.OutputConnection.utilization);
                                                        if (cn != null)
                                                        {
                                                            c.OutputConnection.client = cn;
                                                        }
                                                    }
                                                    // Both credential sets are replaced and both session
                                                    // ids are cleared. Both sides of the command will
                                                    // then reconnect by login.
                                                    c.InputSlide.username = CC_Query_Info.username;
                                                    c.InputSlide.password = CC_Query_Info.password;
                                                    c.InputSlide.sessionid = string.Empty;
                                                    c.OutputServerFolder.username = CC_Insert_Info.username;
                                                    c.OutputServerFolder.password = CC_Insert_Info.password;
                                                    c.OutputServerFolder.sessionid = string.Empty;
                                                    c.Status = ConvertStatus.Queued;
                                                    c.ProgressText = App.returnStatusText(ConvertStatus.Queued);

                                                    // Only the input server's force-anonymization flag
                                                    // is checked. The output server's setting is not
                                                    // consulted.
                                                    if (c.InputSlide.utilization == 1)
                                                    {
                                                        SeClientConnectionHandler cn = ConnectionPoolSingleton.Instance.GetConnection(c.InputSlide.servername, c.InputSlide.username, c.InputSlide.secureconnection, c.InputSlide.utilization);
                                                        if (ConnectionPoolSingleton.Instance.GetForceAnonymizationFlag(cn, (int)ClCUtilization.SE_CLIENT_UTIL_USECASE_MED) == true)
                                                        {
                                                            c.swAnonymizeSlide = true;
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }

                        }
                    }
                }
            }

            return true;
        }

        #endregion // queue
        #region // output settings		
        /// <summary>
        /// Re-enables the anonymize checkbox and then immediately re-applies the server's forced
        /// anonymization. A server that forces it will disable and check the box again, so these
        /// two steps must stay in this order. The null checks matter because Checked handlers can
        /// run while the window is still being built, before later controls exist.
        /// </summary>
        private void switchLocalOutput_Checked(object sender, RoutedEventArgs e)
        {
            if (checkboxAnonymizeSlide != null)
            {
                checkboxAnonymizeSlide.IsEnabled = true;
                HandleServerInputWithAnonymizedFlagCase();
            }
            if (btnAddFolderWithDefault != null)
            {
                btnAddFolderWithDefault.IsEnabled = true;
            }
            if (btnProperties != null)
            {
                btnProperties.Visibility = Visibility.Visible;
            }
        }

        private void switchLocalOutput_Unchecked(object sender, RoutedEventArgs e)
        {
        }

        private void chbxServerOutput_Click(object sender, RoutedEventArgs e)
        {

        }
        /// <summary>
        /// With the parsed-folder option already on, this reapplies its rule about the add-folder
        /// button. It then applies any forced anonymization from the input server.
        /// </summary>
        private void switchServerOutput_Checked(object sender, RoutedEventArgs e)
        {
            if (chbxServerParsedFolder.IsChecked.Value)
            {
                HandleServerParsedFolderChecked();
            }

            HandleServerInputWithAnonymizedFlagCase();
        }

        /// <summary>
        /// Turning server output off releases any forced state: the anonymize box is cleared and
        /// made editable again. HandleServerInputWithAnonymizedFlagCase never does this itself.
        /// </summary>
        private void switchServerOutput_Unchecked(object sender, RoutedEventArgs e)
        {
            checkboxAnonymizeSlide.IsChecked = false;
            checkboxAnonymizeSlide.IsEnabled = true;
        }

        /// <summary>
        /// Writes 2 to the DefaultOutputType setting. The STOW-RS switch below writes 3.
        /// </summary>
        private void switchDicomServerOutput_Checked(object sender, RoutedEventArgs e)
        {
            Converter.Properties.Settings.Default.DefaultOutputType = 2;
        }

        private void switchDicomServerOutput_Unchecked(object sender, RoutedEventArgs e)
        {
        }

        private void switchDicomServerOutputStowRS_Checked(object sender, RoutedEventArgs e)
        {
            Converter.Properties.Settings.Default.DefaultOutputType = 3;
        }

        private void switchDicomServerOutputStowRS_Unchecked(object sender, RoutedEventArgs e)
        {
        }

        private void switchServerParsedFolder_Checked(object sender, RoutedEventArgs e)
        {
            HandleServerParsedFolderChecked();
        }

        /// <summary>
        /// The anonymize box is only re-enabled for MRXS input when slide-name-as-barcode is off.
        /// In every case, the add-folder button is enabled again.
        /// </summary>
        private void switchServerParsedFolder_Unchecked(object sender, RoutedEventArgs e)
        {
            if (GetInputFormat() == SlideFormat.MRXS)
            {
                if (checkboxUseSlideNameAsBarcode.IsChecked == false)
                {
                    checkboxAnonymizeSlide.IsEnabled = true;
                }
            }
            if (btnAddFolderWithDefault != null)
            {
                btnAddFolderWithDefault.IsEnabled = true;
            }
        }
        private void switchUseSlideNameAsBarcode_Checked(object sender, RoutedEventArgs e)
        {
        }

        private void switchUseSlideNameAsBarcode_Unchecked(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// For MRXS or DICOM input, anonymizing requires slide-name-as-barcode, so that box is
        /// checked and locked.
        /// </summary>
        private void switchAnonymizeSlide_Checked(object sender, RoutedEventArgs e)
        {
            var format = GetInputFormat();

            if (format == SlideFormat.MRXS || format == SlideFormat.DICOM)
            {
                checkboxUseSlideNameAsBarcode.IsEnabled = false;
                checkboxUseSlideNameAsBarcode.IsChecked = true;
            }
        }

        /// <summary>
        /// Unlocks the parsed-folder and barcode options for MRXS or DICOM. The barcode box stays
        /// checked rather than going back to its state before anonymizing.
        /// </summary>
        private void switchAnonymizeSlide_Unchecked(object sender, RoutedEventArgs e)
        {
            var format = GetInputFormat();

            if (format == SlideFormat.MRXS || format == SlideFormat.DICOM)
            {
                chbxServerParsedFolder.IsEnabled = true;
                checkboxUseSlideNameAsBarcode.IsEnabled = true;
                checkboxUseSlideNameAsBarcode.IsChecked = true;
            }
        }

        /// <summary>
        /// Adding folders with defaults is only disabled when server output is also checked. If
        /// server output is off, the button is left as it is.
        /// </summary>
        private void HandleServerParsedFolderChecked()
        {
            if (btnAddFolderWithDefault != null)
            {
                if (chbxServerOutput.IsChecked.GetValueOrDefault())
                {
                    btnAddFolderWithDefault.IsEnabled = false;
                }
            }
        }

        #endregion // output settings
        #region // anonymize slide option

        /// <summary>
        /// The anonymize checkbox and its separator are shown only when both formats are in the
        /// supported sets. The two sets differ only in MICRO_CT, which is allowed as input but not
        /// as output. For example, MICRO_CT to DICOM shows the box, while SVS to MICRO_CT hides it.
        /// </summary>
        private void HandleAnonymizeSlideCheckboxVisibilityState()
        {
            var inputFormat = GetInputFormat();
            var outputFormat = GetOutputFormat();

            var isInputFormatValid =
                inputFormat == SlideFormat.SVS || inputFormat == SlideFormat.NDPI ||
                inputFormat == SlideFormat.MRXS || inputFormat == SlideFormat.DICOM ||
                inputFormat == SlideFormat.ROCHE || inputFormat == SlideFormat.TIFF ||
                inputFormat == SlideFormat.ISYNTAX || inputFormat == SlideFormat.MICRO_CT;

            var isOutputFormatValid =
                outputFormat == SlideFormat.SVS || outputFormat == SlideFormat.NDPI ||
                outputFormat == SlideFormat.MRXS || outputFormat == SlideFormat.DICOM ||
                outputFormat == SlideFormat.ROCHE || outputFormat == SlideFormat.TIFF ||
                outputFormat == SlideFormat.ISYNTAX;

            var shouldCheckboxAnonymizeSlideBeVisible = isInputFormatValid && isOutputFormatValid;

            checkboxAnonymizeSlide.Visibility = shouldCheckboxAnonymizeSlideBeVisible ? Visibility.Visible : Visibility.Collapsed;
            containerLowerSeparatorAnonymizeSlide.Visibility = shouldCheckboxAnonymizeSlideBeVisible ? Visibility.Visible : Visibility.Collapsed;
        }

        #endregion // anonymize slide option

        #region // output settings server
        /// <summary>
        /// Chooses which server output containers appear for the selected output format. MRXS shows
        /// the server folder. DICOM shows the DICOM and STOW-RS targets, except for micro-CT input.
        /// Every other case hides all of them.
        /// </summary>
        private void HandleOutputServerControlsVisibility()
        {
            if (comboboxOutputFormat.SelectedItem == outMrxs)
            {
                containerOutputServerFolder.Visibility = Visibility.Visible;
                containerOutputDicomServer.Visibility = Visibility.Collapsed;
                containerOutputDicomServerStowRS.Visibility = Visibility.Collapsed;
            }
            else if (comboboxOutputFormat.SelectedItem == outDicom)
            {
                containerOutputServerFolder.Visibility = Visibility.Collapsed;

                // With micro-CT input, DICOM can only be written locally, so both DICOM server
                // containers are hidden and local output is forced.
                if (comboboxInputFormat.SelectedItem == inMicroCT)
                {
                    containerOutputDicomServer.Visibility = Visibility.Collapsed;
                    containerOutputDicomServerStowRS.Visibility = Visibility.Collapsed;
                    chbxLocalOutput.IsChecked = true;
                }
                else
                {
                    containerOutputDicomServer.Visibility = Visibility.Visible;
                    containerOutputDicomServerStowRS.Visibility = Visibility.Visible;
                }
            }
            else
            {
                containerOutputServerFolder.Visibility = Visibility.Collapsed;
                containerOutputDicomServer.Visibility = Visibility.Collapsed;
                containerOutputDicomServerStowRS.Visibility = Visibility.Collapsed;
                // Forcing local output when no server container is visible keeps a hidden server
                // option from staying selected. Checking it also runs switchLocalOutput_Checked.
                chbxLocalOutput.IsChecked = true;
            }
        }

        /// <summary>
        /// Forces and locks the anonymize checkbox when the chosen server input has utilization 1
        /// and its live client reports the MED force-anonymization flag. It never releases the box;
        /// unchecking server output does that.
        /// </summary>
        public void HandleServerInputWithAnonymizedFlagCase()
        {
            // We want to anonymize server case with D.Sign Identity - this flag is set during Client Connection Handler evaluation when entering the client.
            if (btnSource is not null)
            {
                // The conditions are evaluated left to right and stop at the first false one. Each
                // null and login check therefore guards the member accesses that come after it.
                if (btnSource.IsChecked.GetValueOrDefault() &&                                   //Is source chosen by user?
                    m_connectionSelectedInput.utilization == 1 &&                                //Is Source utilized for D.Sign?
                    m_ServerTree is not null &&                                                  //Is ServerTree loaded?
                    m_ServerTree.IsLoggedIn &&                                                   //Are we logged in?
                    m_ServerTree.m_connectionServer is not null &&                              //Is connection server ready?
                    m_ServerTree.m_connectionServer.client is not null)                         //Is client handler ready?
                {
                    if (ConnectionPoolSingleton.Instance.GetForceAnonymizationFlag(m_ServerTree.m_connectionServer.client, (int)ClCUtilization.SE_CLIENT_UTIL_USECASE_MED) == true)   //Is flag enabled?
                    {
                        checkboxAnonymizeSlide.IsEnabled = false;
                        checkboxAnonymizeSlide.IsChecked = true;
                    }
                }
            }
        }

        #endregion // output settings server

        /// <summary>
        /// The action-for-input options are disabled only for OME_TIFF input that is not a
        /// directory. When disabled, the no-action choice is forced so that no disabled option can
        /// stay selected.
        /// </summary>
        public void UpdateActionForInputSlideEnabledState()
        {
            containerActionForInputSlide.IsEnabled = GetInputFormat() != SlideFormat.OME_TIFF || SlideIsDirectory;

            if (containerActionForInputSlide.IsEnabled == false)
            {
                radioNoActionForInput.IsChecked = true;
            }
        }

        #region // output: dicom server

        /// <summary>
        /// Opens the DICOM target dialog, pre-filled with the last accepted settings if there are
        /// any. On OK, the text box and a newly built m_DicomOutputServerData take the dialog's
        /// values. On cancel, the previous settings are kept.
        /// </summary>
        private void btnSelectDicomOutputServer_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var dlg = new ServerLoginWindowDicom();
                dlg.Owner = this;

                if (m_DicomOutputServerData != null)
                {
                    dlg.ServerName = m_DicomOutputServerData.servername;
                    dlg.ScpAet = m_DicomOutputServerData.aet;
                    dlg.ScpAec = m_DicomOutputServerData.aec;
                    dlg.ScpPort = m_DicomOutputServerData.port;
                    dlg.SendingThreadLimit = m_DicomOutputServerData.sendingthreadlimit;
                    dlg.PerformHardStop = m_DicomOutputServerData.performhardstop;
                }

                dlg.ShowDialog();

                // GetValueOrDefault treats a null DialogResult as a cancel.
                if (dlg.DialogResult.GetValueOrDefault())
                {
                    txtDicomOutputServer.Text = dlg.ServerName;

                    m_DicomOutputServerData = new DicomServerData()
                    {
                        servername = dlg.ServerName,
                        aet = dlg.ScpAet,
                        aec = dlg.ScpAec,
                        port = dlg.ScpPort,
                        sendingthreadlimit = dlg.SendingThreadLimit,
                        performhardstop = dlg.PerformHardStop
                    };
                }

                // The window opacity is set back to fully opaque after the modal dialog closes.
                // The surrounding catch swallows any exception, so this click handler never
                // throws.
                Opacity = 1.0;
            }
            catch {}
        }

        /// <summary>
        /// Works the same way as the DICOM dialog, but for STOW-RS. It stores URL, user name,
        /// password and timeout, and shows the URL in the text box.
        /// </summary>
        private void btnSelectDicomOutputServerStowRS_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                var dlg = new ServerLoginWindowDicomStowRS();
                dlg.Owner = this;

                if (m_DicomOutputServerDataStowRS != null)
                {
                    dlg.StowRsURL = m_DicomOutputServerDataStowRS.stowrs_url;
                    dlg.StowRsUserName = m_DicomOutputServerDataStowRS.stowrs_username;
                    dlg.StowRsPassword = m_DicomOutputServerDataStowRS.stowrs_password;
                    dlg.StowRsTimeout = m_DicomOutputServerDataStowRS.stowrs_timeout;
                }

                dlg.ShowDialog();

                if (dlg.DialogResult.GetValueOrDefault())
                {
                    txtDicomOutputServerStowRS.Text = dlg.StowRsURL;

                    // A new object replaces the stored settings rather than changing the old one.
                    // A cancelled dialog therefore leaves the previous settings exactly as they
                    // were.
                    m_DicomOutputServerDataStowRS = new DicomServerDataStowRS()
                    {
                        stowrs_url = dlg.StowRsURL,
                        stowrs_username = dlg.StowRsUserName,
                        stowrs_password = dlg.StowRsPassword,
                        stowrs_timeout = dlg.StowRsTimeout
                    };
                }

                Opacity = 1.0;
            }
            catch {}
        }

        #endregion // output: dicom server

        /// <summary>
        /// Returns the number of logical processors available to the process, as reported by
        /// Environment.ProcessorCount.
        /// </summary>
        private int GetLogicalProcessorCount()
        {
            return Environment.ProcessorCount;
        }
        #endregion // functions for buttons
    }
}
