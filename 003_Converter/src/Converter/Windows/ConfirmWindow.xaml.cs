using System.Windows;

namespace Converter
{
    /// <summary>
    /// Interaction logic for ConfirmWindow.xaml: a message to confirm, with OK or with OK and Cancel.
    /// </summary>
    public partial class ConfirmWindow : Window
    {
        public enum DialogType { eOk, eOkCancel }

        /// <summary>
        /// True when the user confirmed with OK.
        /// </summary>
        public bool IsOK { get; private set; }

        public ConfirmWindow(DialogType eDialogType, string strTitle, string strText)
        {
            InitializeComponent();

            Title = strTitle;
            textMessage.Text = strText;

            if (eDialogType == DialogType.eOk)
                btnCancel.Visibility = Visibility.Collapsed;
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            IsOK = true;
            Close();
        }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            IsOK = false;
            Close();
        }
    }
}
