/*
 * Code-behind for the resource dictionary. A status button click reads the Command bound as its
 * CommandParameter. Only when that command is not connected does it pass the command to the main
 * window's queue update and then start conversion.
 */
namespace Converter
{
    using System.Windows;
    using System.Windows.Controls;

    /// <summary>
    /// Logic for the Resourcedictionary.
    /// </summary>
    public partial class ResourceDictionary
    {
        private void btnStatusConnect(object sender, RoutedEventArgs e)
        {
            Command cmd = ((Button)sender).CommandParameter as Command;
            if (cmd.Status == ConvertStatus.NotConnected)
            {
                MainWindow mainWindow = Application.Current.MainWindow as MainWindow;
                mainWindow.UpdateQueuePostConnection(cmd, true);
                mainWindow.StartConversion();
            }
        }
    }
}
