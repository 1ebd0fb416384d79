/*
 * A login dialog collects a STOW-RS server URL, user name, password and timeout. The caller sets
 * the four properties and Window_Loaded copies them into the controls. On login, CheckControls
 * reads the controls back into the properties and validates them. It marks failing fields with a
 * red border, and the dialog closes with DialogResult true only when every check passes.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Controls;

namespace Converter
{
    /// <summary>
    /// Interaction logic for ServerLoginWindowDicomStowRS.xaml
    /// </summary>
    public partial class ServerLoginWindowDicomStowRS : Window
    {
        public String StowRsURL { get; set; }
        public String StowRsUserName { get; set; }
        public String StowRsPassword { get; set; }
        /// <summary>
        /// Changed only by CheckControls, and only when the timeout text parses to a value from 20
        /// to 1000; otherwise it keeps its earlier value.
        /// </summary>
        public Int32 StowRsTimeout { get; set; }

        public ServerLoginWindowDicomStowRS()
        {
            InitializeComponent();
            
            this.Loaded += (s, args) =>
            {
                
            };
        }

        /// <summary>
        /// Closes only after validation succeeds, so a true DialogResult means the four properties
        /// hold the values just checked.
        /// </summary>
        private void loginbutton_Click(object sender, RoutedEventArgs e)
        {
            if (CheckControls())
            {
                this.DialogResult = true;
                this.Close();
            }
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Shows the caller's values as the starting input; the integer timeout becomes its
            // decimal text.
            textboxServerStowRS.Text = this.StowRsURL;
            textboxUserNameStowRS.Text = this.StowRsUserName;
            this.passwordboxPasswordStowRS.Password = this.StowRsPassword;
            this.textboxTimeoutStowRS.Text = this.StowRsTimeout.ToString();
        }

        private void Login_Executed(object sender, ExecutedRoutedEventArgs e)
        {

        }

        private void StackPanel_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed) { }
        }

        /// <summary>
        /// DialogResult is set to false only when it already holds a value; otherwise the window
        /// just closes and the result stays null.
        /// </summary>
        private void btnCloseWindow_Click(object sender, RoutedEventArgs e)
        {
            if (this.IsLoaded && this.Visibility == Visibility.Visible)
            {
                if (this.DialogResult != null)
                {
                    this.DialogResult = false;
                }
                this.Close();
            }
        }

        private void txtPassword_GotFocus(object sender, RoutedEventArgs e)
        {
            // Any pre-filled password is wiped once the box takes focus, so the user has to type
            // it again.
            this.passwordboxPasswordStowRS.Password = String.Empty;
        }

        private bool CheckControls()
        {
            // The properties are overwritten before any check runs, so they hold the raw input
            // even when validation fails.
            this.StowRsURL = textboxServerStowRS.Text;
            this.StowRsUserName = textboxUserNameStowRS.Text;
            this.StowRsPassword = passwordboxPasswordStowRS.Password;

            // Only an empty URL fails here. An empty user name or password with a URL present
            // resets all three borders and goes on to the timeout check.
            if ((this.StowRsURL == String.Empty) || (this.StowRsUserName == String.Empty) || (this.StowRsPassword == String.Empty))
            {
                if (this.StowRsURL == String.Empty)
                {
                    ColorRed(textboxServerStowRS);
                    return false;
                }
                else
                {
                    ColorDefault(textboxServerStowRS);
                    ColorDefault(textboxUserNameStowRS);
                    ColorDefault(passwordboxPasswordStowRS);
                }
            }
            else
            {
                ColorDefault(textboxServerStowRS);
                ColorDefault(textboxUserNameStowRS);
                ColorDefault(passwordboxPasswordStowRS);
            }

            Int32 number;
            Boolean result = Int32.TryParse(this.textboxTimeoutStowRS.Text, out number);
            // The range is inclusive: "20" and "1000" pass, while "19", "1001" or "abc" turn the
            // timeout border red and return false.
            if (!result || number < 20 || number > 1000)
            {
                ColorRed(textboxTimeoutStowRS);
                return false;
            }
            else
            {
                this.StowRsTimeout = number;
                ColorDefault(textboxTimeoutStowRS);
            }
            
            return true;
        }

        private void MakeBusy()
        {
            this.textboxServerStowRS.IsEnabled = true;
            this.textboxUserNameStowRS.IsEnabled = true;
            this.passwordboxPasswordStowRS.IsEnabled = true;
            // Fades the form to 0.2 opacity; MakeAvailable brings it back to full opacity.
            this.form.Opacity = 0.2;
        }

        private void MakeAvailable()
        {
            this.textboxServerStowRS.IsEnabled = true;
            this.textboxUserNameStowRS.IsEnabled = true;
            this.passwordboxPasswordStowRS.IsEnabled = true;
            this.form.Opacity = 1;
        }

        /// <summary>
        /// TextBox and PasswordBox each get their own overload. Each call builds the brush from an
        /// ARGB hex string; the red one marks invalid input and ColorDefault restores the grey
        /// border.
        /// </summary>
        private void ColorRed(TextBox obj)
        {
            BrushConverter bc = new BrushConverter();
            obj.BorderBrush = bc.ConvertFromString("#FFD61C1C") as Brush;
        }

        private void ColorRed(PasswordBox obj)
        {
            BrushConverter bc = new BrushConverter();
            obj.BorderBrush = bc.ConvertFromString("#FFD61C1C") as Brush;
        }

        private void ColorDefault(TextBox obj)
        {
            BrushConverter bc = new BrushConverter();
            obj.BorderBrush = bc.ConvertFromString("#FF727272") as Brush;
        }

        private void ColorDefault(PasswordBox obj)
        {
            BrushConverter bc = new BrushConverter();
            obj.BorderBrush = bc.ConvertFromString("#FF727272") as Brush;
        }
    }
}
