/*
 * Lets the user browse a server folder tree, pick a folder and confirm it with OK, which stores it
 * in selection. Subfolders load lazily on expand through a BackgroundWorker, while a loader
 * overlay covers the disabled, dimmed tree. The static manualexpand flag switches between
 * user-driven expansion and a programmatic restore. In a restore, selectServerFolderPath walks
 * from a saved folder back up to the root and re-expands down to it. If either worker finishes
 * while logged out, the tree is cleared and tree.switchserver is called unless the user closed the
 * window.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;

using SlideReaderTDH.wrapper;

namespace Converter
{
    public partial class ServerFolderWindow : Window
    {
        #region public members

        public object? actwindow = null;

        /// <summary>
        /// Must be set before the window loads when isJustLogin is true, because Window_Loaded
        /// writes the root folder into it.
        /// </summary>
        public MainWindow? mainwin = null;

        public ServerTreeClass? tree = null;

        /// <summary>
        /// Static, so one value is shared by every instance of the window. True means expansions
        /// are user-driven; false means a path restore is running and the toolbar stays disabled.
        /// </summary>
        public static bool manualexpand = true;

        /// <summary>
        /// Set on the expand worker thread and cleared in its completion; the refresh and switch
        /// buttons do nothing while it is true.
        /// </summary>
        public bool loading = false;

        public bool refreshing = false;

        /// <summary>
        /// Set only by the close button, so a logout noticed after closing does not call
        /// switchserver.
        /// </summary>
        public bool closed = false;

        public bool isSource = false;

        public bool isMain = false;

        /// <summary>
        /// When true, Window_Loaded takes the root folder as the result and closes the window at
        /// once.
        /// </summary>
        public bool isJustLogin = false;

        public ServerConnection connectionServer;

        public FolderData? selection { get; set; } = null;

        public FolderData? selectedfolder { get => this.selection; set { } }

        /// <summary>
        /// Folder passed to the constructor, used in Window_Loaded as the target of a path restore.
        /// </summary>
        public FolderData? _sf { get; set; } = null;
        #endregion

        private ServerLoginWindow.LoginInfo actuallogin = new ServerLoginWindow.LoginInfo();
        private Licence m_Licence;
        /// <summary>
        /// The tree is only built in Window_Loaded, so members that use tree must not run before
        /// the window has loaded.
        /// </summary>
        public ServerFolderWindow(bool source, ServerConnection c, FolderData sf, Licence l)
        {
            this.InitializeComponent();
            this.isSource = source;
            this.connectionServer = c;
            _sf = sf;
            m_Licence = l;
        }

        #region event handlers

        private void TreeViewItem_Expanded(object sender, RoutedEventArgs e)
        {
            // OriginalSource is the item that actually expanded, which can be a nested item rather
            // than the one the handler is attached to.
            FolderData f = ((e.OriginalSource as TreeViewItem).Header as FolderData);
            if (f != null)
            {
                f.IsSelected = true;
                // The flag is set straight after the worker starts, not on completion, so
                // expanding again during the load does not start a second fetch.
                if (!f.folderloaded)
                {
                    //load loader
                    this.loader.Visibility = Visibility.Visible;
                    this.treeServer.IsEnabled = false;
                    this.treeServer.Opacity = 0.2;
                    System.ComponentModel.BackgroundWorker bw = new System.ComponentModel.BackgroundWorker();

                    // define the event handlers
                    bw.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bw_expand_DoWork);
                    bw.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bw_expand_RunWorkerCompleted);
                    bw.RunWorkerAsync(f);

                    f.folderloaded = true;

                }
            }
        }

        private void bw_expand_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            this.loading = true;
            FolderData f = e.Argument as FolderData;
            // During a restore the fetch is skipped, because bw_selectServerFolder_DoWork loads
            // the items along the path itself.
            if (ServerFolderWindow.manualexpand == true)
            {
                System.Collections.ObjectModel.ObservableCollection<FolderData> so = this.tree.Subfolders(f, f.id);
                f.Items = so;
            }
            e.Result = f;
        }

        private void bw_expand_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            this.loading = false;
            if (this.tree.IsLoggedIn)
            {
                // With manualexpand false the overlay stays up; the restore worker's completion
                // handler clears it.
                if (manualexpand == true)
                {
                    this.loader.Visibility = Visibility.Collapsed;
                    this.treeServer.IsEnabled = true;
                    this.treeServer.Opacity = 1;
                    this.panelToolbarInput.IsEnabled = true;
                }
            }
            else
            {
                this.loader.Visibility = Visibility.Collapsed;
                this.treeServer.IsEnabled = true;
                this.treeServer.Opacity = 1;
                this.panelToolbarInput.IsEnabled = true;

                // On logout the stale nodes are dropped before switchserver is called.
                this.treeServer.Items.Clear();
                if (!this.closed)
                    this.tree.switchserver();
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            this.tree = new ServerTreeClass(this.connectionServer, this, this.treeServer, this.loader, m_Licence);
            this.tree.initContent();
            if (this.tree.IsLoggedIn)
            {
                if (isJustLogin)
                {
                    // The root folder is handed to the main window as the selected output folder,
                    // and the dialog closes without showing a tree.
                    this.selection = this.tree.initRoot();
                    this.mainwin.m_SelectedServerOutputFolder = this.selection;
                    this.Close();
                }
                else if (this._sf != null)
                {
                    this.panelToolbarInput.IsEnabled = false;
                    // Sets the restore target read by selectServerFolderPath and switches to
                    // restore mode.
                    selectedserverfolderbeforerefresh = this._sf;
                    manualexpand = false;
                }
            }
            this.refreshLoginPicture();
        }

        private void StackPanel_MouseDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }

        private void btnCloseWindow_Click(object sender, RoutedEventArgs e)
        {
            this.closed = true;
            this.Close();
        }

        private void btnRefresh_Click(object sender, RoutedEventArgs e)
        {
            // Ignores the click while an expand is loading or the overlay is showing.
            if (!this.loading && this.loader.Visibility != Visibility.Visible)
            {

                this.panelToolbarInput.IsEnabled = false;

                // Remembers the current folder so the tree can reopen it after the refresh.
                selectedserverfolderbeforerefresh = selectedserverfolder;
                manualexpand = false;

                this.tree.refreshserver();
            }
            this.refreshLoginPicture();
        }

        public void refreshLoginPicture()
        {
            if (this.tree.IsLoggedIn)
            {
                string assemblyname = this.GetType().Assembly.GetName().Name;
                string uriImgpath = string.Format("pack://application:,,,/{0};component/{1}", assemblyname, @"Resources/Icons/cc-mu-btnico-logout.png");
                this.SessionImage.Source = new BitmapImage(new Uri(uriImgpath)); ;
            }
            else
            {
                string assemblyname = this.GetType().Assembly.GetName().Name;
                string uriImgpath = string.Format("pack://application:,,,/{0};component/{1}", assemblyname, @"Resources/Icons/cc-mu-btnico-login.png");
                this.SessionImage.Source = new BitmapImage(new Uri(uriImgpath));
            }
        }

        private void btnSwitch_Click(object sender, RoutedEventArgs e)
        {
            if (!this.loading && this.loader.Visibility != Visibility.Visible)
            {
                this.tree.switchserver();
            }
            this.refreshLoginPicture();
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // Null if no item is selected or the item is not a FolderData.
            this.selection = this.treeServer.SelectedItem as FolderData;
            this.Close();
        }

        public void initAddButton(FolderData f)
        {

            // OK is enabled only when both flags equal 1; for example read 1 and write 0 disables
            // it.
            if (f.read == 1 && f.write == 1)
            {
                this.btnOK.IsEnabled = true;
            }
            else
            {
                this.btnOK.IsEnabled = false;
            }

        }

        private void treeServer_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            FolderData f = this.treeServer.SelectedItem as FolderData;
            if (f != null)
            {
                selectedserverfolder = f;
                this.initAddButton(f);
                // The toolbar is re-enabled only in manual mode, so it stays disabled while a
                // restore changes the selection.
                if (ServerFolderWindow.manualexpand)
                {
                    this.panelToolbarInput.IsEnabled = true;
                }
            }
        }

        /// <summary>
        /// Static properties, so the last selection and restore target carry over between instances
        /// of the window.
        /// </summary>
        public static FolderData? selectedserverfolderbeforerefresh { get; set; }

        public static FolderData selectedserverfolder { get; set; }

        public void selectServerFolderPath(FolderData root)
        {
            ServerFolderWindow.manualexpand = false;
            // The flag was just cleared, so this branch always runs.
            if (!ServerFolderWindow.manualexpand)
            {
                FolderData sf = selectedserverfolderbeforerefresh;

                this.loader.Visibility = Visibility.Visible;
                this.treeServer.IsEnabled = false;
                this.treeServer.Opacity = 0.2;

                this.panelToolbarInput.IsEnabled = false;
                System.ComponentModel.BackgroundWorker bw = new System.ComponentModel.BackgroundWorker();

                // define the event handlers
                bw.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bw_selectServerFolder_DoWork);
                bw.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bw_selectServerFolder_RunWorkerCompleted);
                // The worker receives the target and the root in this order, and DoWork unpacks
                // them by index.
                object[] arr = new object[]
                {
                sf,root
                };
                bw.RunWorkerAsync(arr);
            }
        }
        private void bw_selectServerFolder_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
        {
            // Returns to user-driven lazy loading.
            ServerFolderWindow.manualexpand = true;

            // Result is the deepest folder reached on the path. It is null when there was no
            // target, because DoWork then leaves Result unset.
            FolderData f = e.Result as FolderData;
            if (this.tree.IsLoggedIn)
            {

                if (f != null)
                    f.IsSelected = true;
                this.loader.Visibility=Visibility.Collapsed;
                this.panelToolbarInput.IsEnabled = true;

                this.treeServer.IsEnabled = true;
                this.treeServer.Opacity = 1;
            }
            else
            {
                this.loader.Visibility = Visibility.Collapsed;
                this.treeServer.IsEnabled = true;
                this.treeServer.Opacity = 1;

                this.treeServer.Items.Clear();
                if (!this.closed)
                    this.tree.switchserver();
            }
        }

        private void bw_selectServerFolder_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            FolderData f = (e.Argument as object[])[0] as FolderData;

            FolderData eroot = (e.Argument as object[])[1] as FolderData;
            ServerFolderWindow.manualexpand = false;
            if (f != null)
            {
                System.Collections.Generic.List<FolderData> lfd = new System.Collections.Generic.List<FolderData>();


                // Collects the chain from the target up to, but not including, the root sentinel
                // or a null parent or id. For a target C with parents B, A and then the root, lfd
                // is [C,B,A], which becomes [A,B,C] after Reverse.
                while (f != null && f.id != null && f.id != @"ROOTFOLDERGUID")
                {
                    lfd.Add(f);
                    f = f.parent;
                }

                lfd.Reverse();

                FolderData root = eroot;
                // The root's children are reloaded. Each chain element is then matched by id in
                // the current level; a match is expanded, its children are loaded and folderloaded
                // is set so the Expanded handler does not fetch again. An element with no match is
                // skipped, and the search stays at the same level.
                root.Items = this.tree.Subfolders(eroot, eroot.id);
                foreach (FolderData ff in lfd)
                {
                    if (root.Items.Where(x => x.id == ff.id).Count() > 0)
                    {
                        FolderData actr = root.Items.ToList().Where(x => x.id == ff.id).First();
                        if (actr != null)
                        {
                            actr.IsExpanded = true;
                            System.Collections.ObjectModel.ObservableCollection<FolderData> so = this.tree.Subfolders(actr, actr.id);
                            actr.Items = so;
                            actr.folderloaded = true;
                        }

                        root = actr;
                    }
                }
                // Ends as eroot if no element of the chain matched.
                e.Result = root;
            }
        }
        #endregion


    }
}
