/*
 * Edits the "Question" and "Answer" settings. The question box starts with the stored question,
 * and saving writes both values and closes with true. Cancel or Escape closes with false and
 * writes nothing.
 */
using System.Windows;
using System.Windows.Input;

namespace TXTvault.Views
{
    /// <summary>
    /// Stores the security question and its answer, which ResetSecurity asks for.
    /// </summary>
    public partial class ResetSecurityQuestion : Window
    {
        public ResetSecurityQuestion()
        {
            InitializeComponent();
            question.Text = App.connection.readConfig("Question");
        }

        private void saveQuestion(object sender, RoutedEventArgs e)
        {
            App.connection.updateConfig("Question", question.Text);
            // The answer box always starts empty, so saving replaces the stored answer with what
            // is typed now, even an empty string.
            App.connection.updateConfig("Answer", answer.Text);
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
