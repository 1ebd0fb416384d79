/*
 * Builds and refreshes a server-side folder tree for a WPF window by asking the connection handler
 * for folder and slide data and turning the answers into FolderData and SlideData nodes. A
 * ServerConnection held in m_connectionServer is shared by every call; when a probe with
 * GetCurrentUser fails, the class falls back to the modal login dialog in initLogin, which may
 * replace that connection and updates IsLoggedIn. initTree loads the root through initRoot on a
 * BackgroundWorker, then hands the node to the owning MainWindow or ServerFolderWindow for path
 * selection. Subfolders, getFolderContent and getFolderContentRecursive then fill in children and
 * slides on demand.
 */
namespace Converter
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Class used to create a server tree item.
    /// </summary>
    public class ServerTreeClass
    {
        /// <summary>
        /// Connection data like: servername, username, getutilization, passwordencrypted,...
        /// </summary>
        public ServerConnection m_connectionServer;
        /// <summary>
        /// The treeview item where this tree is defined.
        /// </summary>
        private Window m_wndParent;
        /// <summary>
        /// Treeview
        /// </summary>
        private TreeView m_TreeView;
        /// <summary>
        /// Stackpanel loading symbol gets turned off if tree is fully loaded
        /// </summary>
        private StackPanel m_StackPanel;
        /// <summary>
        /// Passed to the login dialog and queried for ConvertFromCaseManager when enabling the
        /// utilization choice.
        /// </summary>
        private Licence m_Licence;
        /// <summary>
        /// Defines the status of the connection.
        /// </summary>
        public bool IsLoggedIn { get; set; }
        /// <summary>
        /// Simple constructor which defines parameters. Takes opened connections from static singleton ConnectionPoolSingleton
        /// </summary>
        public ServerTreeClass(ServerConnection c, Window win, TreeView t, StackPanel l, Licence lience)
        {
            // The flag starts false and only becomes true if a live call on the supplied client
            // succeeds.
            IsLoggedIn = false;
            this.m_connectionServer = c;
            if (this.m_connectionServer != null)
            {
                try
                {
                    // GetCurrentUser is used purely as a liveness probe; its result is discarded
                    // and any exception, such as an expired session, leaves the tree logged out.
                    _ = this.m_connectionServer.client.GetCurrentUser();
                    this.IsLoggedIn = true;
                }
                catch
                {
                    this.IsLoggedIn = false;
                }
            }
            // The window, tree, loading panel and licence are stored even when no connection is
            // given, because initLogin and initTree need them to create one later.
            this.m_wndParent = win;
            this.m_TreeView = t;
            m_StackPanel = l;
            m_Licence = lience;
        }

        /// <summary>
        /// Defines the login dialog server parameter and opens the login dialog for a user input.
        /// </summary>
        public ServerConnection initLogin()
        {
            // The folder picker window is hidden while the login dialog is shown; it is made
            // visible again on the paths that set Opacity back to 1.
            if (this.m_wndParent.GetType() == typeof(ServerFolderWindow))
            {
                this.m_wndParent.Opacity = 0;
            }

            // The static LoginInfoInstance is what the dialog reads as its prefill: null gives an
            // empty form, otherwise the current server, user, password and secure flag are copied
            // in.
            if (this.m_connectionServer == null)
            {
                ServerLoginWindow.LoginInfoInstance = null;
            }
            else
            {
                // Utilization maps only 0 to Normal; every other stored value, e.g. 1 or 2, is
                // shown as Research.
                ServerLoginWindow.LoginInfoInstance = new ServerLoginWindow.LoginInfo()
                {
                    servername = this.m_connectionServer.server,
                    password = this.m_connectionServer.password,
                    username = this.m_connectionServer.username,
                    secureconnection = this.m_connectionServer.secure,
                    utilization = this.m_connectionServer.utilization == 0 ? ServerLoginWindow.Utilization.Normal : ServerLoginWindow.Utilization.Research
                };
            }

            // The dialog does not connect itself; it calls the pool's BeginConnectServer through
            // LoginFunction and publishes the result in the static ServerLoginWindow.Connection.
            ServerLoginWindow loginWindow = new ServerLoginWindow(ServerLoginWindow.TriggeredBy.Input, m_Licence, ServerLoginWindow.Utilization.Research) { Owner = this.m_wndParent, LoginFunction = ConverterService.ConnectionPoolSingleton.Instance.BeginConnectServer};
            loginWindow.EnableUtilization(true, m_Licence.ConvertFromCaseManager);
            loginWindow.ShowDialog();
            // DialogResult is a nullable bool, so this branch is taken for true and also for null;
            // only an explicit false counts as cancelled.
            if (loginWindow.DialogResult != false)
            {
                // A successful login needs both the entered data and a connection object; the
                // connection is cast to the concrete SeClientConnectionHandler stored in
                // ServerConnection.
                if (ServerLoginWindow.LoginInfoInstance != null && ServerLoginWindow.Connection != null)
                {
                    // A fresh ServerConnection is built rather than mutating the old one, so
                    // callers holding the previous object keep its values.
                    this.m_connectionServer = new Converter.ServerConnection()
                    {
                        client = (ClCHand.wrapper.SeClientConnectionHandler)ServerLoginWindow.Connection,
                        server = ServerLoginWindow.LoginInfoInstance.servername,
                        username = ServerLoginWindow.LoginInfoInstance.username,
                        secure = ServerLoginWindow.LoginInfoInstance.secureconnection,
                        utilization = (int)ServerLoginWindow.LoginInfoInstance.utilization,
                        password = ServerLoginWindow.LoginInfoInstance.password
                    };
                    this.IsLoggedIn = true;
                    // Only MainWindow is told about the new login through ResetOutputLogin; a
                    // ServerFolderWindow parent is not notified here.
                    if (this.m_wndParent is MainWindow)
                    {
                        ((MainWindow)m_wndParent).ResetOutputLogin();
                    }
                }
                else
                {
                    // With no usable result the static login state is cleared and the dialog is
                    // opened again; the value of that nested call is not used, and this call
                    // returns m_connectionServer as it stands afterwards.
                    ServerLoginWindow.LoginInfoInstance = null;
                    ServerLoginWindow.Connection = null;
                    this.IsLoggedIn = false;
                    this.initLogin();
                }
                this.m_wndParent.Opacity = 1;
                return this.m_connectionServer;
            }
            else // login cancelled
            {
                // On cancel an existing connection is kept only if the pool still holds a
                // connection with the same entered server name and user name.
                if (this.m_connectionServer != null)
                {
                    var connpoolconnectionList = ConverterService.ConnectionPoolSingleton.Instance.GetConnectionList();
                    bool foundconnection = false;
                    foreach (var conn in connpoolconnectionList)
                    {
                        // Matching compares ServerNameEntered and UserName only; secure flag and
                        // utilization are not checked, so any pooled connection with the same pair
                        // keeps the tree logged in.
                        if (conn.ServerNameEntered == this.m_connectionServer.server && conn.UserName == this.m_connectionServer.username)
                        {
                            this.IsLoggedIn = true;
                            foundconnection = true;
                            break;
                        }
                    }
                    // When the pool no longer has the connection, the caller receives null,
                    // IsLoggedIn becomes false and a MainWindow parent is switched to its local
                    // view.
                    if (!foundconnection)
                    {
                        this.IsLoggedIn = false;
                        (this.m_wndParent as MainWindow)?.setLocalView();
                        this.m_wndParent.Opacity = 1;
                        return null;
                    }
                    return this.m_connectionServer;
                }
                else
                {
                    (this.m_wndParent as MainWindow)?.setLocalView();
                    this.m_wndParent.Opacity = 1;
                    return null;
                }
            }
        }

        /// <summary>
        /// Returns the root data of the server.
        /// </summary>
        public FolderData initRoot()
        {
            // Every failure inside this method, including missing folder contents, ends in the
            // outer catch and returns null, which bwroot_RunWorkerCompleted treats as a lost
            // login.
            FolderData node = new FolderData();
            try
            {
                // The client is cast through object to ISeClientConnectionHandler2 because
                // GetFolderParams is reached through that interface.
                ClCHand.wrapper.ISeClientConnectionHandler2 handler = (ClCHand.wrapper.ISeClientConnectionHandler2)(object)this.m_connectionServer.client;
                object folderInfo = null;
                object contents = null;
                object addContentParams = null;
                // The eight property ids are passed to the handler unchanged; the same array is
                // reused for the retry below.
                int[] folderProps = new int[] { 1, 2, 3, 4, 5, 6, 7, 8 };

                try
                {
                    // ROOTFOLDERGUID is used as the id of the root folder both here and in
                    // getFolderPath, which recognises the root by it.
                    handler.GetFolderParams("ROOTFOLDERGUID", folderProps, out folderInfo, out contents, out addContentParams);
                }
                catch (System.Exception ex)
                {
                    // On failure the stale connection is dropped from the pool, first by the error
                    // code of the exception and then by its server, user, secure and utilization
                    // key, before a new connection is made with the stored password.
                    ConverterService.ConnectionPoolSingleton.Instance.RemoveConnectionIfSlotExpiredOrDoesNotExist((uint)ex.HResult, this.m_connectionServer.client);
                    ConverterService.ConnectionPoolSingleton.Instance.RemoveConnection(this.m_connectionServer.server, this.m_connectionServer.username, this.m_connectionServer.secure, this.m_connectionServer.utilization);
                    string error = "";
                    string entryvalidtill = "";
                    ConverterService.ConnectionPool.ConnectionResult connresult;
                    // ConnectServer is synchronous here because this runs on the background
                    // worker; its error text, expiry and result code are received but not
                    // inspected.
                    ClCHand.wrapper.SeClientConnectionHandler connection = ConverterService.ConnectionPoolSingleton.Instance.ConnectServer(this.m_connectionServer.server, this.m_connectionServer.username, this.m_connectionServer.password, this.m_connectionServer.secure, this.m_connectionServer.utilization, out error, out entryvalidtill, out connresult);
                    if (connection == null)
                    {
                        return null;
                    }
                    else
                    {
                        // Exactly one retry is made on the new connection; if it also fails, null
                        // is returned and m_connectionServer keeps the old client.
                        handler = (ClCHand.wrapper.ISeClientConnectionHandler2)(object)connection;
                        try
                        {
                            handler.GetFolderParams("ROOTFOLDERGUID", folderProps, out folderInfo, out contents, out addContentParams);
                        }
                        catch
                        {
                            return null;
                        }

                        // The client is swapped only after the retry has succeeded, so later calls
                        // such as Subfolders use the working connection.
                        this.m_connectionServer.client = connection;
                    }
                }
                // The handler returns untyped objects; as-casts turn them into two-dimensional
                // arrays, yielding null instead of throwing if the shape differs.
                object[,] vAddContentParams = addContentParams as object[,];
                object[,] vContents = contents as object[,];

                if (vAddContentParams != null)
                {
                    // Row 1 of the additional parameters holds the permissions in columns 0, 1 and
                    // 2, parsed as read, write and save; getFolderContent later requires read and
                    // write to equal 1.
                    node.read = int.Parse(vAddContentParams[1, 0].ToString());
                    node.write = int.Parse(vAddContentParams[1, 1].ToString());
                    node.save = int.Parse(vAddContentParams[1, 2].ToString());
                }
                node.servername = this.m_connectionServer.server;
                node.username = this.m_connectionServer.username;
                node.password = this.m_connectionServer.password;
                node.secureconnection = this.m_connectionServer.secure;
                node.utilization = this.m_connectionServer.utilization;
                string prefix = node.secureconnection ? "https://" : "http://";
                // A single FT_NULL child is added together with folderloaded = false, marking the
                // root as having children that are not loaded yet.
                node.Items.Add(new FolderData { type = FolderType.FT_NULL });
                // Row 1 of the contents supplies the folder name in column 1 and its description
                // in column 7.
                node.name = vContents[1, 1].ToString();
                node.displayname = prefix + node.servername + "/" + node.name + " (" + this.m_connectionServer.username + ")";
                node.id = "ROOTFOLDERGUID";
                node.type = FolderType.FT_FOLDER;
                node.folderloaded = false;
                node.slidesloaded = false;
                node.parent = null;
                node.serverpath = prefix + node.servername;
                node.directorypath = node.name;
                node.ccdata = new CaseCenterFolderData
                {
                    description = vContents[1, 7].ToString()
                };
                node.path = prefix + node.servername + "/" + node.name;
                node.folderhierarchy = new List<FolderHierarchy>();
                // The hierarchy list starts with the root itself under id 0; Subfolders copies it
                // for every child and appends one entry per level.
                node.folderhierarchy.Add(new FolderHierarchy() { id = 0, folder = node });
                return node;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Figures out all subfolders of a folder and adds it to the folder as an observable collection.
        /// The Reference object of a folder is not needed for this task because the guid is used. But it specifies errors.
        /// Without the 'folder' object errors get an folder all subfolders of xy. With the 'folder' object exceptions throw other results like:
        /// subfolders of {root}/subfoldername/folder123
        /// </summary>
        public ObservableCollection<FolderData> Subfolders(FolderData node, string guid)
        {
            // The collection is filled as subfolders are read, so if an exception stops the loop
            // the caller still receives the folders added before it.
            ObservableCollection<FolderData> nodes = new ObservableCollection<FolderData>();
            try
            {
                object subFolderGUIDs, subFolderNames, subFolderParams, subFolderTypes;
                // The false argument and the three discarded outputs are part of the handler call;
                // only GUIDs, names, parameters and types are used.
                this.m_connectionServer.client.GetSubFolderList(guid, false, out subFolderGUIDs, out subFolderNames, out subFolderParams, out _, out _, out _, out subFolderTypes);
                string[] vSubFolderGUIDs = subFolderGUIDs as string[];
                string[] vSubFolderNames = subFolderNames as string[];
                int[] vSubFolderTypes = subFolderTypes as int[];
                // The parameter array is three-dimensional: row 1, columns 0 to 3, and the last
                // index selects the subfolder matching position i in the GUID array.
                object[,,] vSubFolderParams = subFolderParams as object[,,];
                // A null GUID array, for example when the answer had another shape, yields an
                // empty collection without an error.
                if (vSubFolderGUIDs != null)
                {
                    for (int i = 0; i < vSubFolderGUIDs.Length; i++)
                    {
                        string subguid = vSubFolderGUIDs[i].ToString();
                        FolderData subfolder = new FolderData();
                        subfolder.id = subguid;
                        subfolder.name = vSubFolderNames[i];
                        subfolder.displayname = vSubFolderNames[i];
                        // The integer type from the server is cast directly to FolderType without
                        // a range check.
                        subfolder.type = (FolderType)vSubFolderTypes[i];
                        subfolder.read = int.Parse(vSubFolderParams[1, 0, i].ToString());
                        subfolder.write = int.Parse(vSubFolderParams[1, 1, i].ToString());
                        subfolder.save = int.Parse(vSubFolderParams[1, 2, i].ToString());
                        subfolder.underdelete = int.Parse(vSubFolderParams[1, 3, i].ToString());
                        subfolder.parent = node;
                        subfolder.servername = this.m_connectionServer.server;
                        subfolder.username = this.m_connectionServer.username;
                        subfolder.password = this.m_connectionServer.password;
                        subfolder.secureconnection = this.m_connectionServer.secure;
                        subfolder.utilization = this.m_connectionServer.utilization;
                        subfolder.folderloaded = false;
                        subfolder.slidesloaded = false;
                        // getFolderPath needs parent to be set first, since it walks the parent
                        // chain up to the root.
                        subfolder.path = this.getFolderPath(subfolder);
                        subfolder.IsSelected = false;
                        // Each subfolder gets the same FT_NULL placeholder as the root, so it can
                        // be expanded and loaded later.
                        subfolder.Items.Add(new FolderData { type = FolderType.FT_NULL });
                        subfolder.serverpath = subfolder.parent.serverpath;
                        // directorypath omits the protocol and server; for a root named Root and a
                        // child A it becomes Root/A, while serverpath is inherited unchanged.
                        subfolder.directorypath = subfolder.parent.directorypath + "/" + subfolder.name;
                        subfolder.folderhierarchy = new List<FolderHierarchy>();
                        subfolder.folderhierarchy.AddRange(node.folderhierarchy);
                        // With the copied list holding only the root entry (id 0), Count is 1
                        // after AddRange and the child is added with id 2.
                        subfolder.folderhierarchy.Add(new FolderHierarchy() { id = subfolder.folderhierarchy.Count + 1, folder = subfolder });
                        nodes.Add(subfolder);
                    }
                }
            }
            catch
            {
                // Probably because of session timeout
                if (this.m_connectionServer != null)
                {
                    // After an error the connection is probed again so IsLoggedIn reflects whether
                    // the session is still valid; no login dialog is opened here.
                    try
                    {
                        _ = this.m_connectionServer.client.GetCurrentUser();
                        this.IsLoggedIn = true;
                    }
                    catch
                    {
                        this.IsLoggedIn = false;
                    }
                }
            }
            return nodes;
        }

        /// <summary>
        /// Builds the full path by walking parents upward and prepending each name, using the
        /// root's stored path instead of its name, so the root must already have path set.
        /// </summary>
        private string getFolderPath(FolderData folder)
        {
            List<string> path = new List<string>();
            while (folder != null)
            {
                if (folder.id == "ROOTFOLDERGUID")
                {
                    path.Insert(0, folder.path);
                }
                else
                {
                    path.Insert(0, folder.name);
                }
                folder = folder.parent;
            }
            return string.Join("/", path.ToArray());
        }

        /// <summary>
        /// Initialises the server tree.
        /// 
        /// Is needed because the root directory is located on the server. So
        /// there needs to be some connection data.
        /// </summary>
        public void initTree()
        {
            // Clearing items and disabling and dimming the tree before the worker starts keeps the
            // user from acting on stale nodes while the root loads.
            this.m_TreeView.Items.Clear();
            m_StackPanel.Visibility = Visibility.Visible;
            m_TreeView.IsEnabled = false;
            m_TreeView.Opacity = 0.2;

            // initRoot makes network calls, so it runs in DoWork and its result comes back through
            // RunWorkerCompleted.
            BackgroundWorker bw = new BackgroundWorker();
            bw.DoWork += this.bwroot_DoWork;
            bw.RunWorkerCompleted += this.bwroot_RunWorkerCompleted;
            bw.RunWorkerAsync();
        }

        /// <summary>
        /// Called after the root directory of the server is fetched (async).
        /// </summary>
        private void bwroot_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // e.Result is the FolderData from initRoot or null when loading failed.
            FolderData result = e.Result as FolderData;

            // The loading panel is hidden in every case; on the selection paths below the tree
            // itself is not re-enabled by this method.
            this.m_StackPanel.Visibility = Visibility.Collapsed;

            if (result != null)
            {
                // The root is added, expanded and selected before the parent window is asked to
                // select a stored folder path inside it.
                this.m_TreeView.Items.Add(result);
                result.IsExpanded = true;
                result.IsSelected = true;

                if (this.m_wndParent.GetType() == typeof(MainWindow))
                {
                    // With manual expansion active the automatic path selection is skipped and the
                    // tree is simply enabled again; in this case the window's tree reference is
                    // not assigned here.
                    if (MainWindow.m_bIsManualExpand)
                    {
                        this.m_StackPanel.Visibility = Visibility.Collapsed;
                        m_TreeView.IsEnabled = true;
                        m_TreeView.Opacity = 1;
                        return;
                    }
                    MainWindow mw = (MainWindow)this.m_wndParent;
                    // The window's tree reference is set to this instance before the path
                    // selection runs.
                    mw.m_ServerTree = this;
                    mw.SelectServerFolderPath(result);
                }
                else if (this.m_wndParent.GetType() == typeof(ServerFolderWindow))
                {
                    if (ServerFolderWindow.manualexpand == true)
                    {
                        this.m_StackPanel.Visibility = Visibility.Collapsed;
                        m_TreeView.IsEnabled = true;
                        m_TreeView.Opacity = 1;
                        return;
                    }
                    ServerFolderWindow sfw = (ServerFolderWindow)this.m_wndParent;
                    sfw.tree = this;
                    sfw.selectServerFolderPath(result);
                }
            }
            else
            {
                // A null root means the session or connection could not be restored, so the tree
                // is marked logged out and refreshserver(false) forces a new login.
                IsLoggedIn = false;
                this.refreshserver(false);
            }
        }

        /// <summary>
        /// Do the actual checks for the root directory, async.
        /// </summary>
        private void bwroot_DoWork(object sender, DoWorkEventArgs e)
        {
            // Runs on the worker thread, so it must not touch UI elements; initRoot only uses the
            // connection and builds data objects.
            FolderData node = this.initRoot();
            e.Result = node;
        }

        /// <summary>
        /// Initialises tree data if already defined.
        /// </summary>
        public void initContent()
        {
            // The existing connection is probed first; only if the probe throws, including when
            // m_connectionServer or its client is null, is the login dialog shown.
            try
            {
                _ = this.m_connectionServer.client.GetCurrentUser();
                this.IsLoggedIn = true;
            }
            catch
            {
                this.m_connectionServer = this.initLogin();
            }
            // initLogin may have left IsLoggedIn false, for example after a cancelled login, in
            // which case the tree is not reloaded.
            if (this.IsLoggedIn)
            {
                this.initTree();
            }
        }

        /// <summary>
        /// Initialises tree data if already defined WITHOUT connection check.
        /// </summary>
        public void initContent_withoutClientReset()
        {
            // Always opens the login dialog, even when the current connection works, and loads the
            // tree only if the login leaves IsLoggedIn true.
            this.m_connectionServer = this.initLogin();
            if (this.IsLoggedIn)
            {
                this.initTree();
            }
        }

        /// <summary>
        /// When isRootReady is true this behaves like initContent(); when false it marks the tree
        /// logged out and forces the login dialog before loading.
        /// </summary>
        public void initContent(bool isRootReady)
        {
            if (isRootReady)
            {
                try
                {
                    _ = this.m_connectionServer.client.GetCurrentUser();
                    this.IsLoggedIn = true;
                }
                catch
                {
                    this.m_connectionServer = this.initLogin();
                }
            }
            else
            {
                this.IsLoggedIn = false;
                this.m_connectionServer = this.initLogin();
            }

            if (this.IsLoggedIn)
            {
                this.initTree();
            }
        }

        /// <summary>
        /// A logged-in tree is reloaded in place from the current connection; otherwise initContent
        /// probes the connection and logs in if needed.
        /// </summary>
        public void refreshserver()
        {
            if (this.IsLoggedIn)
            {
                this.m_TreeView.Items.Clear();
                this.initTree();
            }
            else
            {
                this.initContent();
            }
        }

        /// <summary>
        /// Used with false by bwroot_RunWorkerCompleted so that a failed root load always leads to
        /// the login dialog instead of another probe.
        /// </summary>
        public void refreshserver(bool isRootReady)
        {
            if (this.IsLoggedIn)
            {
                this.m_TreeView.Items.Clear();
                this.initTree();
            }
            else
            {
                if (isRootReady)
                {
                    this.initContent();
                }
                else if (!isRootReady)
                {
                    this.initContent(isRootReady);
                }
            }
        }

        /// <summary>
        /// invokes the dialog for changing servers.
        /// </summary>
        public void switchserver()
        {
            // Dropping the client makes the probe in initContent throw, which guarantees that the
            // login dialog opens for the new server.
            if (this.IsLoggedIn)
            {
                this.m_connectionServer.client = null;
            }
            // Clearing the static prefill and the flag before initContent ensures the old server
            // is not treated as logged in; initLogin rebuilds the prefill from m_connectionServer
            // when that is not null.
            ServerLoginWindow.LoginInfoInstance = null;
            this.IsLoggedIn = false;
            this.m_TreeView.Items.Clear();
            this.initContent();
        }

        /// <summary>
        /// invokes the dialog for changing servers without connection check.
        /// </summary>
        public void switchserver_withoutClientReset()
        {
            // Unlike switchserver, the current client is left untouched and the dialog opens
            // without a probe.
            this.initContent_withoutClientReset();
        }

        /// <summary>
        /// Returns only the slides of one folder that pass the server-side filters, copying
        /// connection data and permissions from the folder onto each slide.
        /// </summary>
        public ObservableCollection<SlideData> getFolderContent(FolderData folder)
        {
            // The five property ids requested are read back from slideValues, where row 1, columns
            // 0 to 4, hold their values for slide i.
            int[] slideProps = new int[] { 14, 2001, 2002, 2004, 2007 };

            ObservableCollection<SlideData> nodes = new ObservableCollection<SlideData>();
            try
            {
                object slideGUIDs, slideNames, slideTypes, addContentParams, slideValues;
                this.m_connectionServer.client.GetFolderContent(folder.id, slideProps, out slideGUIDs, out _, out slideNames, out slideTypes, out addContentParams, out _, out slideValues);
                string[] vSlideGUIDs = slideGUIDs as string[];
                string[] vSlideNames = slideNames as string[];
                int[] vSlideTypes = slideTypes as int[];
                object[,,] vAddContentParams = addContentParams as object[,,];
                object[,,] vSlideProps = slideValues as object[,,];
                // The same slideValues array is used both for the filter check and for the
                // metadata copied into ccdata.
                object[,,] vContents = slideValues as object[,,];
                if (vSlideGUIDs != null)
                {
                    for (int i = 0; i < vSlideGUIDs.Count(); i++)
                    {
                        // A slide is kept only if its additional parameter, its type and its first
                        // property all match the listed values and the folder has read and write
                        // equal to 1.
                        if (vAddContentParams[1, 0, i].ToString() == "21")
                        {
                            if (vSlideTypes[i] == 41 || vSlideTypes[i] == 45)
                            {
                                if (vSlideProps[1, 0, i].ToString() == "121" && folder.read == 1 && folder.write == 1)
                                {
                                    SlideData slide = new SlideData();
                                    slide.id = vSlideGUIDs[i];
                                    slide.name = vSlideNames[i];
                                    slide.displayname = vSlideNames[i];
                                    slide.inputtype = FileType.FT_CC_SERVER;
                                    slide.path = folder.path + "/" + slide.name;
                                    slide.servername = folder.servername;
                                    slide.secureconnection = folder.secureconnection;
                                    slide.utilization = folder.utilization;
                                    slide.username = folder.username;
                                    slide.password = folder.password;
                                    slide.annotationdata = null;
                                    slide.write = folder.write;
                                    slide.read = folder.read;
                                    slide.save = folder.save;
                                    slide.ccdata = new CaseCenterSlideData();
                                    // Column 2 becomes the organ value, column 1 the staining
                                    // value, column 3 the description and column 4 the barcode.
                                    slide.ccdata.organvalue = vContents[1, 2, i].ToString();
                                    slide.ccdata.stainingvalue = vContents[1, 1, i].ToString();
                                    slide.ccdata.description = vContents[1, 3, i].ToString();
                                    slide.ccdata.barcode = vContents[1, 4, i].ToString();
                                    slide.parentfolder = folder;
                                    slide.caller = CallerApp.Manual;
                                    nodes.Add(slide);
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
                // Probably because of session timeout
                if (this.m_connectionServer != null)
                {
                    // As in Subfolders, an error only refreshes IsLoggedIn and the slides
                    // collected before the error are still returned.
                    try
                    {
                        _ = this.m_connectionServer.client.GetCurrentUser();
                        this.IsLoggedIn = true;
                    }
                    catch
                    {
                        this.IsLoggedIn = false;
                    }
                }
            }
            return nodes;
        }

        /// <summary>
        /// Collects slides of the folder and all its descendants depth first, calling Subfolders
        /// and getFolderContent for each level.
        /// </summary>
        public ObservableCollection<SlideData> getFolderContentRecursive(FolderData folder)
        {
            ObservableCollection<SlideData> slides = new ObservableCollection<SlideData>();

            foreach (SlideData sd in this.getFolderContent(folder))
            {
                sd.displayname = sd.path.Substring(sd.path.IndexOf(sd.servername) + sd.servername.Length + 1);
                slides.Add(sd);
            }
            // Subfolders is called with the folder's own id, so each level makes one subfolder
            // request and one content request.
            foreach (FolderData f in this.Subfolders(folder, folder.id))
            {
                foreach (SlideData sd in this.getFolderContentRecursive(f))
                {
                    // Slides from deeper levels already carry this display name from the inner
                    // call; recomputing it from the unchanged path gives the same value.
                    sd.displayname = sd.path.Substring(sd.path.IndexOf(sd.servername) + sd.servername.Length + 1);
                    slides.Add(sd);
                }
            }
            return slides;
        }
    }
}
