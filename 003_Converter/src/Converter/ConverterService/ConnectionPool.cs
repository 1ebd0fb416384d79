/*
 * Keeps a process-wide pool of COM connection handlers and reuses a pooled handler whenever server
 * name, user, secure flag and utilization match, so a new connection is opened only when none
 * fits. ConnectServer, AttachServer and AttachSession either return a pooled handler or create one
 * through the wrapper, read its parameters back with GetConnectionParams and append a
 * ConnectionParams record under m_Lock. Most lookups first call RemoveNotConnected, which drops
 * entries whose handler reports CONNTYPE_UNKNOWN. BeginConnectServer runs ConnectServer on a
 * BackgroundWorker and passes its outputs to a stored callback, with one run pending at a time.
 * ExplicitlyDisconnect checks the queue document before it disconnects, and
 * ConnectionPoolSingleton holds one shared pool.
 */
using ClCHand.wrapper;
using System.ComponentModel;
using System.Runtime.InteropServices;
using QueueDocument = Converter.QueueDocument;

namespace ConverterService;

/// <summary>
/// Entries are matched in list order and the first match wins in ConnectServer, so the order in
/// which connections were added decides which handler a caller gets.
/// </summary>
public class ConnectionPool
{
    /// <summary>
    /// Compared as an unsigned HRESULT in IsHResultSlotExpiredOrDoesNotExist, which decides whether
    /// RemoveConnectionIfSlotExpiredOrDoesNotExist drops a handler.
    /// </summary>
    private const uint TDH_ERROR__PHP_SLOT_EXPIRED_OR_DOES_NOT_EXISTS = 0x81030101;
    /// <summary>
    /// Taken around every addition to m_listConnections and around changes to an entry's alias list
    /// or explicit-login flag made during connect.
    /// </summary>
    private readonly object m_Lock;
    /// <summary>
    /// One entry per live handler. A handler reached under several entered server names shares one
    /// entry whose aliases sit in OtherServerNames.
    /// </summary>
    private List<ConnectionParams> m_listConnections;
    /// <summary>
    /// Runs ConnectServer off the caller's thread for BeginConnectServer. A single worker means
    /// only one asynchronous connect can be in flight.
    /// </summary>
    private BackgroundWorker m_bwConnectServer;


    /// <summary>
    /// Returns the pool's own list rather than a copy, so changes a caller makes to it or to its
    /// entries change the pool directly.
    /// </summary>
    public List<ConnectionParams> GetConnectionList() => m_listConnections;

    /// <summary>
    /// True while the worker runs or while a cancellation request is still pending, and
    /// BeginConnectServer refuses to start in either state.
    /// </summary>
    public bool IsPendingBeginConnectServer => m_bwConnectServer.CancellationPending || m_bwConnectServer.IsBusy;

    /// <summary>
    /// Set by each successful BeginConnectServer call and invoked from RunWorkerCompleted. A later
    /// call replaces the callback of an earlier one.
    /// </summary>
    private Action<string, string, string, bool, int, string, string, int, object> EndConnectServerAction { get; set; }

    public ConnectionPool()
    {
        m_listConnections = new();

        m_bwConnectServer = new();
        // DoWork runs on a pool thread and calls ConnectServer. RunWorkerCompleted then unpacks
        // the result array and invokes the stored callback.
        m_bwConnectServer.DoWork += new(bwBeginConnectServer_DoWork);
        m_bwConnectServer.RunWorkerCompleted += new(bwBeginConnectServer_RunWorkerCompleted);
        // Without this flag, CancelAsync in CancelConnectServer would throw an
        // InvalidOperationException.
        m_bwConnectServer.WorkerSupportsCancellation = true;
        m_Lock = new();
    }

    /// <summary>
    /// Releases every pooled COM handler when the pool is collected and ignores any error from an
    /// individual release.
    /// </summary>
    ~ConnectionPool()
    {
        foreach (var item in m_listConnections)
        {
            if (item.Connection != null)
            {
                try
                {
                    Marshal.FinalReleaseComObject(item.Connection);
                    item.Connection = null;
                }
                catch { }
            }
        }
    }

    /// <summary>
    /// Same as the full overload with isExplicitlyLogged false, so a matching pooled handler is
    /// reused without logging in again.
    /// </summary>
    public SeClientConnectionHandler ConnectServer(string strServerNameEntered, string strUserNameEntered,
        string strPasswordEntered, bool bSecureConnectionEntered, int iUtilizationEntered,
        out string strFullServerNameOut, out string strSessionIDOut, out ConnectionResult eConnectionResultOut)
    {
        return ConnectServer(strServerNameEntered, strUserNameEntered,
        strPasswordEntered, bSecureConnectionEntered, iUtilizationEntered, false,
        out strFullServerNameOut, out strSessionIDOut, out eConnectionResultOut);
    }

    /// <summary>
    /// Returns the handler to use, or null. The out values carry the server name reported by the
    /// handler, the session ID and a ConnectionResult. An explicit-login request on a pooled but
    /// not explicitly logged entry first checks the credentials on a temporary connection.
    /// </summary>
    public SeClientConnectionHandler ConnectServer(string strServerNameEntered, string strUserNameEntered,
        string strPasswordEntered, bool bSecureConnectionEntered, int iUtilizationEntered, bool isExplicitlyLogged,
        out string strFullServerNameOut, out string strSessionIDOut, out ConnectionResult eConnectionResultOut)
    {
        // A null or empty server name is rejected before the pool is touched, and the caller gets
        // Error with empty outputs.
        if (strServerNameEntered == null || strServerNameEntered == string.Empty)
        {
            strFullServerNameOut = string.Empty;
            strSessionIDOut = string.Empty;
            eConnectionResultOut = ConnectionResult.Error;
            return null;
        }

        // Purging dead handlers first keeps the matching loop from picking a disconnected entry.
        RemoveNotConnected();

        string strServerNameQueried, strSessionID, strUsernameQueried = null;
        bool bConnectionIsSecure = false;
        ClCHandlerConnectionType eClCHandlerConnectionType = default;
        SeClientConnectionHandler selectedConnection = null;

        strFullServerNameOut = string.Empty;
        strSessionIDOut = string.Empty;
        eConnectionResultOut = ConnectionResult.Ok;
        strServerNameQueried = "";
        strSessionID = "";
        // Stays -1 when no pooled entry matches, which selects the branch that opens a new
        // connection.
        int bestFitConnectionIndex = -1;

        int j = -1;

        foreach (var item in m_listConnections)
        {
            j++;

            ((ISeClientConnectionHandler)item.Connection).GetConnectionParams(ref eClCHandlerConnectionType, ref strServerNameQueried, ref bConnectionIsSecure,
                    ref strSessionID, ref strUsernameQueried);

            // The user name is compared with the one the handler reports, not the one stored at
            // creation. The secure flag matches if either the handler's actual state or the
            // originally entered flag equals the request.
            if (item.ServerNameEntered == strServerNameEntered && strUsernameQueried == strUserNameEntered && item.Utilization == iUtilizationEntered)
            {
                if (bConnectionIsSecure == bSecureConnectionEntered || item.SecureConnectionEntered == bSecureConnectionEntered)
                {
                    bestFitConnectionIndex = j;
                    break;
                }
            }

            // Checks the aliases in OtherServerNames, so a name that was resolved to this server
            // earlier also matches.
            foreach (var serverName in item.OtherServerNames)
            {
                if (serverName == strServerNameEntered && strUsernameQueried == strUserNameEntered && item.Utilization == iUtilizationEntered)
                {
                    if (bConnectionIsSecure == bSecureConnectionEntered || item.SecureConnectionEntered == bSecureConnectionEntered)
                    {
                        bestFitConnectionIndex = j;
                        break;
                    }
                }
            }

            // The break inside the alias loop only leaves that loop, and this check stops the
            // outer scan once it has a match.
            if (bestFitConnectionIndex == j)
            {
                break;
            }
        }

        if (bestFitConnectionIndex >= 0 && !isExplicitlyLogged)
        {
            strFullServerNameOut = strServerNameQueried;
            strSessionIDOut = strSessionID;
            selectedConnection = m_listConnections[bestFitConnectionIndex].Connection;
        }

        ClCHandlerConnectionType eClCHandlerConnType = default;
        string strSessionId = null, strServerName = null, strUserName = null;
        bool bConnSecure = false;
        object objResult;
        try
        {
            // new connection
            if (bestFitConnectionIndex < 0)
            {
                // Opens a fresh connection with the entered credentials. set_Properties gets true
                // as its second argument only when utilization is 0.
                var connectionHandler = new SeClientConnectionHandlerClass();
                ((ISeClientConnectionHandler7)connectionHandler).set_Properties(-1, iUtilizationEntered == 0);
                ((ISeClientConnectionHandler13)connectionHandler).ConnectToServer2(strServerNameEntered, bSecureConnectionEntered, strUserNameEntered, strPasswordEntered, 10, out objResult);

                bool? forceAnonymizationFlag = null;
                // The connect result is read as a two-dimensional object array, and element [1, 0]
                // becomes the force-anonymization flag only if it is a bool. Otherwise the flag
                // stays null.
                if (objResult != null && (objResult as object[,])[1, 0] is bool b)
                {
                    forceAnonymizationFlag = b;
                }

                // Servers that report a version at or below this threshold are rejected, and the
                // new handler is released with WrongVersion returned.
                if (((ISeClientConnectionHandler)connectionHandler).GetServerVersion() > 2.0703067252)
                {
                    ((ISeClientConnectionHandler)connectionHandler).GetConnectionParams(ref eClCHandlerConnType, ref strServerName, ref bConnSecure, ref strSessionId, ref strUserName);
                    // The new handler may reach a server that is already pooled under a different
                    // entered name. This scan compares the reported server name so that the
                    // existing entry is reused instead of adding a duplicate.
                    bool isConnectionFound = false;

                    int k = -1;
                    foreach (var item in m_listConnections)
                    {
                        k++;

                        // Here the pooled entry is matched on its stored user name and entered
                        // secure flag, not on values queried from its handler as in the first
                        // scan.
                        if (strServerName == item.ServerNameQueried && strUserNameEntered == item.UserName
                            && iUtilizationEntered == item.Utilization && bSecureConnectionEntered == item.SecureConnectionEntered)
                        {
                            lock (m_Lock)
                            {
                                // Records the newly entered name as an alias. For example, if
                                // "srv" and "srv.local" resolve to the same reported name, the
                                // second connect adds "srv.local" to the first entry and later
                                // lookups by either name find it.
                                m_listConnections[k].OtherServerNames.Add(strServerNameEntered);
                                // if previous connection was not logged by SERVERNAME:PORT:USER:PASS then we change it with the first SERVERNAME:PORT:USER:PASS available because we have username and password from this one.
                                if (!m_listConnections[k].IsExplicitlyLogged)
                                {
                                    // The flag can only go from false to the requested value here,
                                    // so an entry that is already explicitly logged is never
                                    // downgraded.
                                    m_listConnections[k].IsExplicitlyLogged = isExplicitlyLogged;
                                }
                            }
                            // On this reuse path strSessionIDOut keeps its empty initial value.
                            strFullServerNameOut = m_listConnections[k].ServerNameQueried;

                            selectedConnection = m_listConnections[k].Connection;
                            // The just-opened duplicate is released, and the caller receives the
                            // older pooled handler.
                            Marshal.FinalReleaseComObject(connectionHandler);
                            connectionHandler = null;
                            isConnectionFound = true;
                            break;
                        }
                    }

                    if (!isConnectionFound)
                    {
                        // OtherServerNames starts with the reported server name, while the entered
                        // name is kept in ServerNameEntered. Lookups by either name therefore
                        // succeed.
                        ConnectionParams item = new ConnectionParams
                        {
                            Connection = connectionHandler,
                            ServerNameEntered = strServerNameEntered,
                            ServerNameQueried = strServerName,
                            SecureConnectionEntered = bSecureConnectionEntered,
                            Utilization = iUtilizationEntered,
                            ForceAnonymization = forceAnonymizationFlag,
                            UserName = strUserNameEntered,
                            IsExplicitlyLogged = isExplicitlyLogged,
                            OtherServerNames = new() { strServerName }
                        };

                        strFullServerNameOut = strServerName;
                        strSessionIDOut = strSessionId;

                        lock (m_Lock)
                        {
                            m_listConnections.Add(item);
                        }

                        selectedConnection = connectionHandler;
                    } // if(!isConnectionFound)
                }
                else
                {
                    // Rejects the server on version, so selectedConnection stays null and the
                    // caller gets WrongVersion.
                    Marshal.FinalReleaseComObject(connectionHandler);
                    connectionHandler = null;
                    eConnectionResultOut = ConnectionResult.WrongVersion;
                }
            } // if(bestFitConnectionIndex < 0)

            //if session is connected but not explicitly logged then login
            if (bestFitConnectionIndex >= 0 && isExplicitlyLogged) // if previous connection was not logged by SERVERNAME:PORT:USER:PASS then we change it with the first SERVERNAME:PORT:USER:PASS available because we have username and password from this one.
            {
                // If the entry is already explicitly logged, it is reused as is and no new login
                // happens.
                if (m_listConnections[bestFitConnectionIndex].IsExplicitlyLogged)
                {
                    strFullServerNameOut = strServerNameQueried;
                    strSessionIDOut = strSessionID;
                    selectedConnection = m_listConnections[bestFitConnectionIndex].Connection;
                }
                else
                {
                    // A temporary connection with the supplied credentials confirms that they
                    // work. If ConnectToServer2 throws, the catch below sets the result, null is
                    // returned and the entry stays not explicitly logged.
                    var connectionHandler2 = new SeClientConnectionHandlerClass();
                    ((ISeClientConnectionHandler7)connectionHandler2).set_Properties(-1, iUtilizationEntered == 0);
                    ((ISeClientConnectionHandler13)connectionHandler2).ConnectToServer2(strServerNameEntered, bSecureConnectionEntered, strUserNameEntered, strPasswordEntered, 10, out objResult);

                    bool? forceAnonymizationFlag = null;
                    if (objResult != null && (objResult as object[,])[1, 0] is bool b)
                    {
                        forceAnonymizationFlag = b;
                    }

                    // The temporary handler is released right away, and the pooled handler is the
                    // one handed back to the caller.
                    Marshal.FinalReleaseComObject(connectionHandler2);
                    connectionHandler2 = null;

                    strFullServerNameOut = m_listConnections[bestFitConnectionIndex].ServerNameQueried;

                    lock (m_Lock)
                    {
                        // Set only after the credential check has succeeded, so a failed login
                        // cannot mark the entry as explicit.
                        m_listConnections[bestFitConnectionIndex].IsExplicitlyLogged = true;
                        selectedConnection = m_listConnections[bestFitConnectionIndex].Connection;
                    }
                } // if(m_listConnections[bestFitConnectionIndex].IsExplicitlyLogged)
            } // if(bestFitConnectionIndex >= 0 && isExplicitlyLogged)
        }
        catch (COMException ce)
        {
            // Two specific COM error codes map to ConnectionError and UserError, and any other
            // COMException maps to Error. In every failure case selectedConnection keeps whatever
            // value it had before the throw.
            if (ce.ErrorCode == -2147012867)
            {
                eConnectionResultOut = ConnectionResult.ConnectionError;
            }
            else if (ce.ErrorCode == -2130509570)
            {
                eConnectionResultOut = ConnectionResult.UserError;
            }
            else
            {
                eConnectionResultOut = ConnectionResult.Error;
            }
        }
        catch (Exception)
        {
            // A non-COM failure, such as a connect result that is not a two-dimensional array, is
            // reported as a generic Error.
            eConnectionResultOut = ConnectionResult.Error;
        }

        // Null whenever no handler could be reused or created, including the WrongVersion path.
        return selectedConnection;
    }

    /// <param name="actionEndConnectServer">FORMAT : BeginConnectServerAction(string strServerNameEntered, string strUserNameEntered, string strPasswordEntered, bool bSecureConnectionEntered, int iUtilizationEntered, stirng strFullServerNameOut, string strSessionIDOut, int eConnectionResultOut, SeClientConnectionHandler clcOut)</param>
    public bool BeginConnectServer(string strServerNameEntered, string strUserNameEntered,
        string strPasswordEntered, bool bSecureConnectionEntered, int iUtilizationEntered,
        Action<string, string, string, bool, int, string, string, int, object> actionEndConnectServer = null)
    {
        // Same as the full overload with isExplicitlyLogged false.
        return BeginConnectServer(strServerNameEntered, strUserNameEntered,
        strPasswordEntered, bSecureConnectionEntered, iUtilizationEntered, false,
        actionEndConnectServer);
    }
    /// <summary>
    /// Returns false without queuing anything while a previous asynchronous connect is running or
    /// being cancelled. Otherwise it starts the worker and returns true before the connection
    /// exists.
    /// </summary>
    public bool BeginConnectServer(string strServerNameEntered, string strUserNameEntered,
        string strPasswordEntered, bool bSecureConnectionEntered, int iUtilizationEntered,
        bool isExplicitlyLogged = false,
        Action<string, string, string, bool, int, string, string, int, object> actionEndConnectServer = null)
    {
        if (IsPendingBeginConnectServer)
        {
            return false;
        }

        EndConnectServerAction = actionEndConnectServer;

        // The element order here must match the casts in bwBeginConnectServer_DoWork, which reads
        // the arguments back by index.
        object[] args = { strServerNameEntered, strUserNameEntered, strPasswordEntered, bSecureConnectionEntered, iUtilizationEntered, isExplicitlyLogged };

        m_bwConnectServer.RunWorkerAsync(args);

        return true;
    }

    /// <summary>
    /// Only requests cancellation. DoWork does not read CancellationPending, so the running
    /// ConnectServer call finishes and the callback still receives its result.
    /// </summary>
    public bool CancelConnectServer()
    {
        if (m_bwConnectServer.IsBusy)
        {
            m_bwConnectServer.CancelAsync();
            return true;
        }
        else
        {
            return false;
        }
    }

    private void bwBeginConnectServer_DoWork(object sender, DoWorkEventArgs e)
    {
        // Indexes 0 to 5 follow the array built in BeginConnectServer. The password may be null,
        // so only it is read with a null-conditional call.
        object[] args = e.Argument as object[];
        string strServerNameEntered = args[0].ToString();
        string strUserNameEntered = args[1].ToString();
        string strPasswordEntered = args[2]?.ToString();
        bool bSecureConnectionEntered = (bool)args[3];
        int iUtilizationEntered = (int)args[4];
        bool isExplicitlyLogged = (bool)args[5];

        SeClientConnectionHandler connectionHandler;
        string strSessionID, strFullServerNameOut;
        ConnectionResult eCRConnectionResult;

        connectionHandler = ConnectServer(strServerNameEntered, strUserNameEntered,
            strPasswordEntered,
            bSecureConnectionEntered, iUtilizationEntered,
            isExplicitlyLogged,
            out strFullServerNameOut, out strSessionID, out eCRConnectionResult);

        // Packed in the order RunWorkerCompleted unpacks it. The connection result is stored as
        // the boxed enum value.
        object[] commonArgs = { strServerNameEntered, strUserNameEntered, strPasswordEntered, bSecureConnectionEntered, iUtilizationEntered,
        strFullServerNameOut, strSessionID, eCRConnectionResult, connectionHandler };
        e.Result = commonArgs;
    }

    /// <summary>
    /// Fires after DoWork ends and forwards the connect outcome to the stored callback. Nothing
    /// happens if no callback was given or no result was produced.
    /// </summary>
    private void bwBeginConnectServer_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
    {
        if (EndConnectServerAction != null && e.Result != null)
        {
            object[] returnedArgs = e.Result as object[];

            string strServerNameEntered = returnedArgs[0].ToString();
            string strUserNameEntered = returnedArgs[1].ToString();
            string strPasswordEntered = returnedArgs[2]?.ToString();
            bool bSecureConnectionEntered = (bool)returnedArgs[3];
            int iUtilizationEntered = (int)returnedArgs[4];
            string strServerNameOut = returnedArgs[5].ToString();
            string strSessionIDOut = returnedArgs[6].ToString();
            // Unboxes the enum to its underlying int, so the callback receives the position in
            // ConnectionResult. For example, Ok arrives as 5 and WrongVersion as 0.
            int eCRConnectionResult = (int)returnedArgs[7];
            object clcOut = returnedArgs[8];

            EndConnectServerAction(strServerNameEntered, strUserNameEntered, strPasswordEntered,
                bSecureConnectionEntered, iUtilizationEntered,
                strServerNameOut, strSessionIDOut, eCRConnectionResult, clcOut);

        }
    }

    /// <summary>
    /// Returns a pooled handler that matches the key. If there is none, it attaches a new handler
    /// to an existing server session identified by strSessionIDEntered, pools it as not explicitly
    /// logged and returns it. Any failure returns null.
    /// </summary>
    public SeClientConnectionHandler AttachServer(string strServerNameEntered, string strUserNameEntered,
        bool bSecureConnectionEntered, int iUtilizationEntered, string strSessionIDEntered)
    {
        SeClientConnectionHandler connectionHandler = GetConnection(strServerNameEntered, strUserNameEntered, bSecureConnectionEntered, iUtilizationEntered);

        if (connectionHandler == null)
        {
            object objResult;
            bool? forceAnonymizationFlag;
            ClCHandlerConnectionType eClCHandlerConnType = default;
            string strServerName = null, strSessionId = null, strUserName = null;
            bool bConnSecure = false;
            connectionHandler = new SeClientConnectionHandlerClass();
            try
            {
                ((ISeClientConnectionHandler7)connectionHandler).set_Properties(-1, iUtilizationEntered == 0);

                // Utilization 0 attaches by session ID. Any other value passes the same string to
                // the token-based connect.
                if (iUtilizationEntered == 0)
                {
                    bool slotExpired;
                    ((ISeClientConnectionHandler13)connectionHandler).AttachToSessionBySessionID2(strServerNameEntered, bSecureConnectionEntered, strSessionIDEntered, 30,
                        true, out slotExpired, out objResult);
                }
                else
                {
                    ((ISeClientConnectionHandler13)connectionHandler).ConnectToServerByToken2(strServerNameEntered, bSecureConnectionEntered, strSessionIDEntered, 30, out objResult);
                }

                forceAnonymizationFlag = null;
                if (objResult != null && (objResult as object[,])[1, 0] is bool b)
                {
                    forceAnonymizationFlag = b;
                }

                ((ISeClientConnectionHandler)connectionHandler).GetConnectionParams(ref eClCHandlerConnType, ref strServerName, ref bConnSecure,
                    ref strSessionId, ref strUserName);

                // UserName is stored as entered here, whereas AttachSession stores the user name
                // the handler reports.
                var item = new ConnectionParams
                {
                    Connection = connectionHandler,
                    ServerNameEntered = strServerNameEntered,
                    ServerNameQueried = strServerName,
                    SecureConnectionEntered = bSecureConnectionEntered,
                    Utilization = iUtilizationEntered,
                    ForceAnonymization = forceAnonymizationFlag,
                    UserName = strUserNameEntered,
                    IsExplicitlyLogged = false,
                    OtherServerNames = new() { strServerName }
                };

                lock (m_Lock)
                {
                    m_listConnections.Add(item);
                }
            }
            catch
            {
                // Any exception during attach or registration returns null, and no entry is added.
                connectionHandler = null;
            }
        }

        return connectionHandler;
    }

    /// <summary>
    /// Reuses the pooled handler whose current session ID equals strSessionIDEntered. Otherwise it
    /// attaches a new handler and pools it unless an entry with the same server, reported user,
    /// secure flag and utilization already exists.
    /// </summary>
    public SeClientConnectionHandler AttachSession(string strSessionIDEntered, string strServerNameEntered, bool bSecureConnectionEntered, int iUtilizationEntered)
    {
        RemoveNotConnected();

        SeClientConnectionHandler connectionHandler = null;

        int i = 0;
        ClCHandlerConnectionType eClCHandlerConnType = default;
        string strServerName = null, strSessionId = null, strUserName = null;
        bool bConnSecure = false;
        // When no entry matches, the loop leaves i equal to Count, and the check below uses that
        // to detect a miss.
        for (; i < m_listConnections.Count; i++)
        {
            ((ISeClientConnectionHandler)m_listConnections[i].Connection).GetConnectionParams(ref eClCHandlerConnType, ref strServerName, ref bConnSecure,
                ref strSessionId, ref strUserName);

            if (strSessionId == strSessionIDEntered)
            {
                connectionHandler = m_listConnections[i].Connection;
                break;
            }
        }

        // With an empty pool the loop body never runs, so i is 0, equals Count, and a new attach
        // is made.
        if (i == m_listConnections.Count)
        {
            connectionHandler = new SeClientConnectionHandlerClass();
            try
            {
                ((ISeClientConnectionHandler7)connectionHandler).set_Properties(-1, iUtilizationEntered == 0);
                object objResult;

                if (iUtilizationEntered == 0)
                {
                    bool slotExpired;
                    ((ISeClientConnectionHandler13)connectionHandler).AttachToSessionBySessionID2(strServerNameEntered, bSecureConnectionEntered, strSessionIDEntered, 30,
                                true, out slotExpired, out objResult);
                }
                else
                {
                    ((ISeClientConnectionHandler13)connectionHandler).ConnectToServerByToken2(strServerNameEntered, bSecureConnectionEntered, strSessionIDEntered, 30, out objResult);
                }

                ((ISeClientConnectionHandler)connectionHandler).GetConnectionParams(ref eClCHandlerConnType, ref strServerName, ref bConnSecure,
                    ref strSessionId, ref strUserName);

                // The lookup uses the user name reported by the new handler. If an equivalent
                // entry is already pooled, the new handler is returned to the caller but not added
                // to the pool.
                var isAlreadyInPool = GetConnection(strServerNameEntered, strUserName, bSecureConnectionEntered, iUtilizationEntered) != null;
                if (!isAlreadyInPool)
                {
                    bool? forceAnonymizationFlag = null;
                    if (objResult != null && (objResult as object[,])[1, 0] is bool b)
                    {
                        forceAnonymizationFlag = b;
                    }

                    ((ISeClientConnectionHandler)connectionHandler).GetConnectionParams(ref eClCHandlerConnType, ref strServerName, ref bConnSecure,
                        ref strSessionId, ref strUserName);

                    var item = new ConnectionParams
                    {
                        Connection = connectionHandler,
                        ServerNameEntered = strServerNameEntered,
                        ServerNameQueried = strServerName,
                        SecureConnectionEntered = bSecureConnectionEntered,
                        Utilization = iUtilizationEntered,
                        ForceAnonymization = forceAnonymizationFlag,
                        UserName = strUserName,
                        IsExplicitlyLogged = false,
                        OtherServerNames = new() { strServerName }
                    };


                    lock (m_Lock)
                    {
                        m_listConnections.Add(item);
                    }
                }
            }
            catch
            {
                // On any failure the caller gets null and nothing is added to the pool.
                connectionHandler = null;
            }
        }

        return connectionHandler;
    }

    /// <summary>
    /// Looks up a pooled handler without creating one and returns null for an empty server name, a
    /// miss or any error while querying handlers.
    /// </summary>
    public SeClientConnectionHandler GetConnection(string strServerNameEntered, string strUserNameEntered, bool bSecureConnectionEntered, int iUtilizationEntered)
    {
        if (strServerNameEntered == null || strServerNameEntered == string.Empty)
        {
            return null;
        }

        RemoveNotConnected();

        SeClientConnectionHandler connectionHandler = null;
        ClCHandlerConnectionType eClCHandlerConnType = default;
        string strServerName = null, strSessionId = null, strUserName = null;
        bool bConnSecure = false;
        try
        {
            foreach (var item in m_listConnections)
            {
                ((ISeClientConnectionHandler)item.Connection).GetConnectionParams(ref eClCHandlerConnType, ref strServerName, ref bConnSecure,
                    ref strSessionId, ref strUserName);

                // The server matches if either the handler's reported name or the name entered
                // when the entry was created equals the request. The user name is compared with
                // the one the handler reports now.
                if (strServerName == strServerNameEntered || strServerNameEntered == item.ServerNameEntered)
                {
                    if (item.Utilization == iUtilizationEntered && strUserName == strUserNameEntered)
                    {
                        // The secure flag matches if either the handler's actual state or the flag
                        // requested at creation equals the request. For example, an entry created
                        // with true whose handler reports false still matches a request for true.
                        if (bConnSecure == bSecureConnectionEntered || bSecureConnectionEntered == item.SecureConnectionEntered)
                        {
                            connectionHandler = item.Connection;
                            break;
                        }
                    }
                }

                // Also matches on any alias recorded in OtherServerNames.
                foreach (var serverName in item.OtherServerNames)
                {
                    if (serverName == strServerNameEntered || strServerNameEntered == item.ServerNameEntered)
                    {
                        if (item.Utilization == iUtilizationEntered && strUserName == strUserNameEntered)
                        {
                            if (bConnSecure == bSecureConnectionEntered || bSecureConnectionEntered == item.SecureConnectionEntered)
                            {
                                connectionHandler = item.Connection;
                                break;
                            }
                        }
                    }
                }
            }
        }
        catch
        {
            connectionHandler = null;
        }

        return connectionHandler;
    }

    /// <summary>
    /// Applies the same matching rules as GetConnection but returns the entry's stored
    /// ServerNameQueried instead of the handler. It returns null on a miss, on an empty input or on
    /// any error.
    /// </summary>
    public string GetQueriedServerName(string strServerNameEntered, string strUserNameEntered, bool bSecureConnectionEntered, int iUtilizationEntered)
    {
        if (strServerNameEntered == null || strServerNameEntered == string.Empty)
        {
            return null;
        }

        RemoveNotConnected();

        string serverNameQueried = null;
        ClCHandlerConnectionType eClCHandlerConnType = default;
        string strServerName = null, strSessionId = null, strUserName = null;
        bool bConnSecure = false;

        try
        {
            foreach (var item in m_listConnections)
            {
                ((ISeClientConnectionHandler)item.Connection).GetConnectionParams(ref eClCHandlerConnType, ref strServerName, ref bConnSecure,
                    ref strSessionId, ref strUserName);

                if (strServerName == strServerNameEntered || strServerNameEntered == item.ServerNameEntered)
                {
                    if (item.Utilization == iUtilizationEntered && strUserName == strUserNameEntered)
                    {
                        if (bConnSecure == bSecureConnectionEntered || bSecureConnectionEntered == item.SecureConnectionEntered)
                        {
                            serverNameQueried = item.ServerNameQueried;
                            break;
                        }
                    }
                }

                foreach (var serverName in item.OtherServerNames)
                {
                    if (serverName == strServerNameEntered || strServerNameEntered == item.ServerNameEntered)
                    {
                        if (item.Utilization == iUtilizationEntered && strUserName == strUserNameEntered)
                        {
                            if (bConnSecure == bSecureConnectionEntered || bSecureConnectionEntered == item.SecureConnectionEntered)
                            {
                                serverNameQueried = item.ServerNameQueried;
                                break;
                            }
                        }
                    }
                }
            }
        }
        catch
        {
            serverNameQueried = null;
        }

        return serverNameQueried;
    }

    /// <summary>
    /// Matches by handler reference and returns false for handlers that are not pooled or when the
    /// scan throws.
    /// </summary>
    public bool IsConnectionExplicitly(SeClientConnectionHandler clc)
    {
        try
        {
            foreach (var item in m_listConnections)
            {
                if (item.Connection == clc)
                {
                    return item.IsExplicitlyLogged;
                }
            }

        }
        catch
        {
            return false;
        }

        return false;
    }

    /// <summary>
    /// Finds the pooled entry that matches the server, user and secure state reported by the given
    /// handler, then returns that entry's stored flag. Aliases are not checked here. It returns
    /// null for a null handler, when no entry matches, or when the flag was never determined.
    /// </summary>
    public bool? GetForceAnonymizationFlag(SeClientConnectionHandler clcEntered, int iUtilizationEntered)
    {
        if (clcEntered == null)
        {
            return null;
        }

        RemoveNotConnected();

        ClCHandlerConnectionType eClCHandlerConnTypeInput = default;
        string strServerNameInput = null, strSessionIdInput = null, strUserNameInput = null;
        bool bConnSecureInput = false;
        ((ISeClientConnectionHandler)clcEntered).GetConnectionParams(ref eClCHandlerConnTypeInput, ref strServerNameInput, ref bConnSecureInput,
                ref strSessionIdInput, ref strUserNameInput);

        ConnectionParams connectionParamsResult = null;

        try
        {
            foreach (var item in m_listConnections)
            {
                ClCHandlerConnectionType eClCHandlerConnType = default;
                string strServerName = null, strSessionId = null, strUserName = null;
                bool bConnSecure = false;
                ((ISeClientConnectionHandler)item.Connection).GetConnectionParams(ref eClCHandlerConnType, ref strServerName, ref bConnSecure,
                    ref strSessionId, ref strUserName);

                if (strServerName == strServerNameInput || strServerNameInput == item.ServerNameEntered)
                {
                    if (item.Utilization == iUtilizationEntered && strUserName == strUserNameInput)
                    {
                        if (bConnSecure == bConnSecureInput || bConnSecureInput == item.SecureConnectionEntered)
                        {
                            connectionParamsResult = item;
                            break;
                        }
                    }
                }
            }
        }
        catch
        {
        }

        if (connectionParamsResult == null)
        {
            return null;
        }
        else
        {
            return connectionParamsResult.ForceAnonymization;
        }
    }

    /// <summary>
    /// Remove the connections that are not connected.
    /// </summary>
    /// <returns>True, if there is at least one connection removed. False, otherwise.</returns>
    public bool RemoveNotConnected()
    {
        // Dead entries are collected first and removed afterwards, because removing from a List
        // while ForEach runs over it would throw.
        var listNotConnected = new List<ConnectionParams>();
        m_listConnections.ForEach(x =>
        {
            ClCHandlerConnectionType eClCHandlerConnType = default;
            string strServerName = null, strSessionId = null, strUserName = null;
            bool bConnSecure = false;
            ((ISeClientConnectionHandler)x.Connection).GetConnectionParams(ref eClCHandlerConnType, ref strServerName, ref bConnSecure,
                ref strSessionId, ref strUserName);


            // A handler reporting CONNTYPE_UNKNOWN counts as disconnected and leaves the pool. Its
            // COM object is not released here.
            if (eClCHandlerConnType == ClCHandlerConnectionType.CONNTYPE_UNKNOWN)
            {
                listNotConnected.Add(x);
            }
        });

        // RemoveAll with reference equality drops exactly the collected entries.
        listNotConnected.ForEach(x => m_listConnections.RemoveAll(y => y == x));

        return listNotConnected.Count > 0;
    }

    /// <summary>
    /// Remove connetion from list.
    /// </summary>
    /// <returns>True if at least one item has been removed. False, otherwise.</returns>
    public bool RemoveConnection(SeClientConnectionHandler clc)
    {
        // Removes every entry holding this exact handler reference. The handler itself is neither
        // disconnected nor released.
        var listToBeRemoved = m_listConnections.FindAll(x => x.Connection == clc);

        listToBeRemoved.ForEach(x => m_listConnections.RemoveAll(y => y == x));

        return listToBeRemoved.Count > 0;
    }

    /// <summary>
    /// Removes every entry that matches the key under the same rules as GetConnection, except that
    /// aliases are not consulted. Any entry whose handler reports an empty server name is also
    /// removed, whatever the key.
    /// </summary>
    public bool RemoveConnection(string strServerNameEntered, string strUserNameEntered, bool bSecureConnectionEntered, int iUtilizationEntered)
    {
        if (strServerNameEntered == null || strServerNameEntered == string.Empty)
        {
            return false;
        }

        var listToBeRemoved = new List<ConnectionParams>();

        m_listConnections.ForEach(x =>
        {
            ClCHandlerConnectionType eClCHandlerConnType = default;
            string strServerName = null, strSessionId = null, strUserName = null;
            bool bConnSecure = false;
            ((ISeClientConnectionHandler)x.Connection).GetConnectionParams(ref eClCHandlerConnType, ref strServerName, ref bConnSecure,
                ref strSessionId, ref strUserName);

            // The empty-name test stands alone, so for example a call for "srvA" also removes an
            // unrelated entry whose handler now reports "".
            if (strServerName == string.Empty
                ||
                ((strServerNameEntered == strServerName || x.ServerNameEntered == strServerNameEntered)
                && strUserNameEntered == strUserName
                && (bSecureConnectionEntered == bConnSecure || x.SecureConnectionEntered == bSecureConnectionEntered)
                && iUtilizationEntered == x.Utilization)
                )
            {
                listToBeRemoved.Add(x);
            }
        });

        listToBeRemoved.ForEach(x => m_listConnections.RemoveAll(y => y == x));

        return listToBeRemoved.Count > 0;
    }

    /// <summary>
    /// Drops the handler from the pool only when the HRESULT equals the slot-expired constant and
    /// returns false for every other code.
    /// </summary>
    public bool RemoveConnectionIfSlotExpiredOrDoesNotExist(uint uiHResult, SeClientConnectionHandler clc)
    {
        if (IsHResultSlotExpiredOrDoesNotExist(uiHResult))
        {
            return RemoveConnection(clc);
        }

        return false;
    }

    public bool IsHResultSlotExpiredOrDoesNotExist(uint uiHResult)
    {
        return uiHResult == TDH_ERROR__PHP_SLOT_EXPIRED_OR_DOES_NOT_EXISTS;
    }

    /// <summary>
    /// Ends an explicit login. If any queued document still refers to one of the matching servers
    /// as input or output for this user, the connection stays open and only its explicit flag is
    /// cleared. Otherwise the first entry with the given reported name and user is disconnected.
    /// </summary>
    public void ExplicitlyDisconnect(string serverNameEntered, string serverNameQueried, string userName)
    {
        var list = GetConnectionList();
        // An entry matches on entered name, reported name or alias, and the user must always
        // match.
        var listExplicit = list.Where(x => (serverNameEntered == x.ServerNameEntered || serverNameQueried == x.ServerNameQueried || x.OtherServerNames.Contains(serverNameEntered)) && userName == x.UserName).ToList();
        foreach (var server in listExplicit)
        {
            // && binds tighter than ||, so an element matches when its input server and input user
            // match this entry, or when its output server and output user do.
            var queue = QueueDocument.Instance.Document.Element("queue").Elements().ToList().Where(x => (server.ServerNameEntered == x.Attribute("input_server")?.Value
            || server.ServerNameQueried == x.Attribute("input_server")?.Value || server.OtherServerNames.Contains(x.Attribute("input_server")?.Value))
            && server.UserName == x.Attribute("input_user_name")?.Value
            || (server.ServerNameEntered == x.Attribute("output_server")?.Value
            || server.ServerNameQueried == x.Attribute("output_server")?.Value || server.OtherServerNames.Contains(x.Attribute("output_server")?.Value))
            && server.UserName == x.Attribute("output_user_name")?.Value).ToList();
            // One queued reference is enough to keep the connection open, and the method returns
            // after clearing the flag on every entry with the same reported name and user.
            if (queue.Count > 0)
            {
                foreach (var item in list)
                {
                    if (serverNameQueried == item.ServerNameQueried && userName == item.UserName)
                    {
                        item.IsExplicitlyLogged = false;
                    }
                }
                return;
            }
        }

        // Only the first entry with the given reported name and user is disconnected. It leaves
        // the pool only if its handler then reports CONNTYPE_UNKNOWN to RemoveNotConnected.
        foreach (var item in list)
        {
            if (serverNameQueried == item.ServerNameQueried && userName == item.UserName)
            {
                ((ISeClientConnectionHandler)item.Connection).DisconnectFromServer();
                RemoveNotConnected();
                return;
            }
        }
    }

    /// <summary>
    /// ConnectServer reports these values through its out parameter. The asynchronous path passes
    /// them to the callback as their int positions.
    /// </summary>
    public enum ConnectionResult { WrongVersion, TimeOut, ConnectionError, UserError, Error, Ok }

    /// <summary>
    /// Holds the pool's bookkeeping for one handler: the key values as entered, the server name the
    /// handler reported, its aliases and its login state.
    /// </summary>
    public class ConnectionParams
    {
        public SeClientConnectionHandler Connection { get; set; }
        public string ServerNameEntered { get; set; }
        /// <summary>
        /// The server name the handler reported when the entry was created. ExplicitlyDisconnect
        /// and the alias scan in ConnectServer match on it.
        /// </summary>
        public string ServerNameQueried { get; set; }
        public bool SecureConnectionEntered { get; set; }
        public int Utilization { get; set; }
        /// <summary>
        /// Null when the connect result held no bool at [1, 0].
        /// </summary>
        public bool? ForceAnonymization { get; set; }
        public string UserName { get; set; }
        /// <summary>
        /// Every name known to reach this handler. It starts with the reported server name and
        /// grows when another entered name resolves to the same server.
        /// </summary>
        public List<string> OtherServerNames { get; set; }
        /// <summary>
        /// True once the entry has been logged in with explicit credentials. ExplicitlyDisconnect
        /// clears it while queued documents still use the server.
        /// </summary>
        public bool IsExplicitlyLogged { get; set; }
        public ConnectionParams()
        {
        }
    }
}

/// <summary>
/// Gives the whole process one shared ConnectionPool, which is created when the type is first used.
/// </summary>
public sealed class ConnectionPoolSingleton
{
    public static ConnectionPool Instance { get; private set; }

    static ConnectionPoolSingleton()
    {
        Instance = new ConnectionPool();
    }

    /// <summary>
    /// The private constructor stops any instance of the holder itself, leaving only the static
    /// Instance.
    /// </summary>
    private ConnectionPoolSingleton()
    {
    }
}
