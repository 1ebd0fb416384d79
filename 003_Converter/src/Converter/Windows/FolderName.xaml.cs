using System;
using System.IO;
using System.Windows;
using Converter.XliffEnums;

namespace Converter
{
    /// <summary>
    /// Interaction logic for FolderName.xaml: creates a new folder in a parent folder.
    /// </summary>
    public partial class FolderName : Window
    {
        private readonly string m_strParentFolder;

        /// <summary>
        /// True when the folder was created.
        /// </summary>
        public bool created { get; private set; }

        /// <summary>
        /// Full path of the created folder.
        /// </summary>
        public string path { get; private set; }

        public FolderName(string strParentFolder)
        {
            InitializeComponent();
            m_strParentFolder = strParentFolder ?? string.Empty;
        }

        private void btnCreate_Click(object sender, RoutedEventArgs e)
        {
            string strName = textboxFolderName.Text.Trim();

            if (strName == string.Empty)
            {
                errorText.Text = App.ResourceLocalizer.GetString(RESOURCES.labelErrorFolderNameEmpty);
                return;
            }

            if (strName.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
            {
                errorText.Text = App.ResourceLocalizer.GetString(RESOURCES.labelErrorInvalidCharaters);
                return;
            }

            string strPath = Path.Combine(m_strParentFolder, strName);
            if (Directory.Exists(strPath))
            {
                errorText.Text = App.ResourceLocalizer.GetString(RESOURCES.labelErrorFolderAlreadyExists);
                return;
            }

            try
            {
                Directory.CreateDirectory(strPath);
            }
            catch (Exception)
            {
                errorText.Text = App.ResourceLocalizer.GetString(RESOURCES.labelErrorCreationFailed);
                return;
            }

            created = true;
            path = strPath;
            Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
