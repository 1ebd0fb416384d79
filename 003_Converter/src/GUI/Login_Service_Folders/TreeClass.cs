namespace Converter
{
    using System;
    using System.IO;
    using System.Windows.Controls;

    public class TreeClass
    {
        /// <summary>
        /// Initialises all drives which are ready to use.
        /// Adds they to the tree.
        /// </summary>
        public void initDrives(TreeView tree)
        {
            tree.Items.Clear();
            foreach (DriveInfo drive in DriveInfo.GetDrives())
            {
                if (drive.IsReady)
                {
                    tree.Items.Add(this.CreateTreeItem(drive));
                }
            }
        }

        /// <summary>
        /// Creates tree items for Drive objects and Subfolders(Fileinfo objects)
        /// </summary>
        public TreeViewItem CreateTreeItem(object o)
        {
            TreeViewItem item = new TreeViewItem();
            if (o.GetType() == typeof(DriveInfo))
            {
                item.Header = o.ToString();
            }
            else if (o.GetType() == typeof(DirectoryInfo))
            {
                item.Header = Path.GetFileName(o.ToString());
            }
            else
            {
                item.Header = o.ToString();
            }
            item.Tag = o;
            item.Items.Add("Loading...");
            return item;
        }

        /// <summary>
        /// Selects a (sub) folder of a (tree) dictionary.
        /// </summary>
        public void selectFolder(string path, TreeView tree)
        {
            if (path != null)
            {
                ItemCollection currentFolder = tree.Items;
                string[] folders = path.Split(Path.DirectorySeparatorChar);
                folders[0] = folders[0] + "\\";
                foreach (string folder in folders)
                {
                    foreach (TreeViewItem item in currentFolder)
                    {
                        if (item.Header.ToString() == folder)
                        {
                            item.IsSelected = true;
                            item.IsExpanded = true;
                            currentFolder = item.Items;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Creates a folder with the given name inside the parent directory.
        /// </summary>
        public void createFolder(string parent, string name)
        {
            string path = System.IO.Path.Combine(@parent, @name);
            // Try to create the directory.
            try
            {
                if (System.IO.Directory.Exists(path))
                {
                    Console.WriteLine("That path exists already.");
                }

                // Try to create the directory.
                System.IO.Directory.CreateDirectory(path);
                Console.WriteLine("The directory was created successfully at {0}.", System.IO.Directory.GetCreationTime(path));
            }
            catch (Exception e)
            {
                Console.WriteLine("The process failed: {0}", e.ToString());
            }
            return;
        }
    }
}
