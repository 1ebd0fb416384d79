/*
 * Lets the user pick a local folder. Drives come from TreeClass, and each node starts with a
 * "Loading..." placeholder string that is replaced by its subdirectories on first expand. The full
 * path is rebuilt from the headers of the selected node and its ancestors, and OK copies it into
 * selection. New folders are created through a FolderName or InputWindow dialog, after which the
 * tree is rebuilt and the new path selected.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Win32;

namespace Converter
{
    public partial class SelectFolderWindow : Window
    {
        /// <summary>
        /// Read after the InputWindow dialog returns; while it is still null, no folder is created.
        /// </summary>
        public string createfoldername;
        public TreeClass tc = new TreeClass();
        public SelectFolderWindow()
        {
            this.InitializeComponent();
            this.tc.initDrives(this.treeFolderSelect);
        }

        /// <summary>
        /// Expects a TextBox whose text is the path to select in the tree.
        /// </summary>
        public void getParent(object parent)
        {
            TextBox tb = parent as TextBox;
            this.tc.selectFolder(tb.Text, this.treeFolderSelect);
        }

        public void TreeViewItem_Expanded(object sender, RoutedEventArgs e)
        {
            TreeViewItem s = e.Source as TreeViewItem;
            // A single string child is the placeholder from CreateTreeItem, so each node loads
            // only once. An empty directory ends with no children and is not reloaded.
            if (s.Items.Count == 1 && s.Items[0] is string)
            {
                s.Items.Clear();
                DirectoryInfo dew = null;
                // Drive nodes carry a DriveInfo in Tag and are listed from its root directory;
                // folder nodes carry a DirectoryInfo.
                if (s.Tag is DriveInfo)
                    dew = (s.Tag as DriveInfo).RootDirectory;
                if (s.Tag is DirectoryInfo)
                    dew = s.Tag as DirectoryInfo;
                // Errors while listing, such as denied access, are swallowed, leaving the node
                // empty after Clear.
                try
                {
                    foreach (System.IO.DirectoryInfo dr in dew.GetDirectories())
                    {
                        // Skips folders that contain a Slidedat.ini file and any path containing
                        // "$recycle.bin", in any letter case.
                        if (!File.Exists(System.IO.Path.Combine(dr.FullName, "Slidedat.ini").ToString()) && !dr.FullName.ToLower().Contains("$recycle.bin"))
                        {
                            s.Items.Add(this.CreateTreeItem(dr));
                        }
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// A drive shows its name and a directory its last path segment. The placeholder child
        /// gives every new node an expander, which drives the lazy load.
        /// </summary>
        private TreeViewItem CreateTreeItem(object o)
        {
            TreeViewItem item = new TreeViewItem();
            if (o is DriveInfo)
                item.Header = o.ToString();
            else if (o is DirectoryInfo)
                item.Header = Path.GetFileName(o.ToString());
            else
                item.Header = o.ToString();
            item.Tag = o;
            item.Items.Add("Loading...");
            return item;
        }

        public string SelectedItemFullPath { get; set; }

        public string? selection { get; set; }

        public string? selectedfolder { get => this.selection; set { } }

        #region event handlers

        private void treeTest_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
        {
            TreeViewItem tv = this.treeFolderSelect.SelectedItem as TreeViewItem;
            if (tv == null)
                return;
            this.btnAddFolder.IsEnabled = true;
            this.SelectedItemFullPath = "";
            string s = "";
            string slash = "";
            // Walks up to the TreeView, prepending each header. For "C:\" > "Data" > "Scans" this
            // gives "Scans", then "Data\Scans", and then "C:\Data\Scans", since a header
            // containing a backslash resets the separator to empty.
            while (true)
            {
                s = tv.Header.ToString();
                if (s.Contains("\\"))
                    slash = "";
                this.SelectedItemFullPath = s + slash + this.SelectedItemFullPath;
                if (tv.Parent.GetType().Equals(typeof(TreeView)))
                    break;
                else
                {
                    tv = tv.Parent as TreeViewItem;
                    slash = "\\";
                }
            }
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // Cancel and the close button leave selection null.
            this.selection = this.SelectedItemFullPath;
            this.Close();
        }

        private void btnRefresh_Click(object sender, RoutedEventArgs e)
        {
            this.treeFolderSelect.Items.Clear();
            this.tc.initDrives(this.treeFolderSelect);
            // Rebuilds the drives and reselects the previous path.
            this.tc.selectFolder(this.SelectedItemFullPath, this.treeFolderSelect);
        }

        private void btnCloseWindow_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void StackPanel_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                // The window is set to NoResize for the drag, and MouseUp sets it to CanMinimize
                // whatever it was before.
                if (this.ResizeMode != ResizeMode.NoResize)
                {
                    this.ResizeMode = ResizeMode.NoResize;
                    this.UpdateLayout();
                }
                this.DragMove();
            }
        }

        private void StackPanel_MouseUp(object sender, MouseButtonEventArgs e)
        {
            if (this.ResizeMode == ResizeMode.NoResize)
            {
                this.ResizeMode = ResizeMode.CanMinimize;
                this.UpdateLayout();
            }
        }

        private void btnAddNewFolder_Click(object sender, RoutedEventArgs e)
        {
            InputWindow iw = new InputWindow();
            iw.Owner = this;
            bool? Result = iw.ShowDialog();
            // In WPF a dialog closed without setting DialogResult returns false, so that is the
            // case handled here.
            if (Result == false)
            {
                if (this.createfoldername != null)
                {
                    try
                    {
                        // Creates the folder under the selected path; any error is swallowed and
                        // the tree is left as it was.
                        Directory.CreateDirectory(Path.Combine(this.SelectedItemFullPath, this.createfoldername));

                        //update
                        this.treeFolderSelect.Items.Clear();
                        // Rebuilds the drive nodes directly with CreateTreeItem before selecting
                        // the new path.
                        foreach (System.IO.DriveInfo f in DriveInfo.GetDrives())
                        {
                            this.treeFolderSelect.Items.Add(this.CreateTreeItem(f));
                        }

                        if (this.SelectedItemFullPath != null)
                            this.tc.selectFolder(Path.Combine(this.SelectedItemFullPath, this.createfoldername), this.treeFolderSelect);
                    }
                    catch (Exception)
                    {
                    }
                }
            }
        }

        private void btnAddFolder_Click(object sender, RoutedEventArgs e)
        {
            // The dialog gets the selected path and reports back through created and path.
            FolderName fn = new FolderName(this.SelectedItemFullPath);
            fn.Owner = this;
            bool? Result = fn.ShowDialog();
            if (Result == false)
            {
                if (fn.created == true)
                {
                    try
                    {
                        //update
                        this.treeFolderSelect.Items.Clear();
                        this.tc.initDrives(this.treeFolderSelect);
                        this.tc.selectFolder(fn.path, this.treeFolderSelect);
                        TreeViewItem tvi = this.treeFolderSelect.SelectedItem as TreeViewItem;
                        // Scrolls to the new folder; if nothing ended up selected, the exception
                        // is swallowed.
                        tvi.BringIntoView();
                    }
                    catch
                    { }
                }
            }
        }
        #endregion

    }
}
