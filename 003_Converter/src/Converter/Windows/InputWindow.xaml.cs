using System.Windows;

namespace Converter
{
    /// <summary>
    /// Interaction logic for InputWindow.xaml: asks the folder selection window for the name of a new folder.
    /// </summary>
    public partial class InputWindow : Window
    {
        public InputWindow()
        {
            InitializeComponent();
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            if (Owner is SelectFolderWindow selectFolderWindow && textboxInput.Text.Trim() != string.Empty)
            {
                selectFolderWindow.createfoldername = textboxInput.Text.Trim();
            }
            Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
