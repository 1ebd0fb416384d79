using System.Text;
using System.Windows;

namespace Converter.Windows
{
    /// <summary>
    /// Interaction logic for RecursiveFolderErrorCommandsWindow.xaml: the slides of a folder conversion that failed or
    /// finished with a warning.
    /// </summary>
    public partial class RecursiveFolderErrorCommandsWindow : Window
    {
        private readonly Command m_Command;

        public RecursiveFolderErrorCommandsWindow(Command command)
        {
            InitializeComponent();

            m_Command = command;
            textFolder.Text = command.InputSlide?.displaypath ?? command.InputSlide?.path;
            listFailedCommands.ItemsSource = command.failed_commands;
        }

        private void btnCopyToClipboard_Click(object sender, RoutedEventArgs e)
        {
            if (m_Command.failed_commands == null)
                return;

            StringBuilder sb = new StringBuilder();
            foreach (SubCommand sc in m_Command.failed_commands)
            {
                sb.AppendLine(sc.path + "\t" + App.returnStatusText(sc.status) + "\t" + sc.errormessage);
            }
            Clipboard.SetText(sb.ToString());
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
