/*
 * Collects the backup password. confirm copies the box into UserInput and closes with true, while
 * the close button or Escape closes with false and leaves UserInput unset.
 */
using System.Windows;
using System.Windows.Input;

namespace TXTvault.Views
{
    /// <summary>
    /// Asks the password that the exported backup is encrypted with.
    /// </summary>
    public partial class ExportDataDialog : Window
    {
        /// <summary>
        /// Null until confirm runs. An empty box still confirms and gives an empty string.
        /// </summary>
        public string UserInput { get; private set; }

        public ExportDataDialog()
        {
            InitializeComponent();
        }

        private void confirm(object sender, RoutedEventArgs e)
        {
            UserInput = password.Password;
            DialogResult = true;
        }

        private void closeWindow(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
        }

        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                DialogResult = false;
            }
        }
    }
}
