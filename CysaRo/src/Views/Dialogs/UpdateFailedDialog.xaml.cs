/*
 * Shows a game's title in a hidden notice and hides it again on OK; unlike QuestionDialog, it
 * hands no answer back.
 */
using System.Windows;
using System.Windows.Controls;

namespace CysaRo.Views.Dialogs
{
    /// <summary>
    /// Tells that a game's update failed, hidden until shown.
    /// </summary>
    public partial class UpdateFailedDialog : UserControl
    {
        public UpdateFailedDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Calling it again while the notice is shown just replaces the title.
        /// </summary>
        public void ShowDialog(string gameTitle)
        {
            GameTitle.Text = gameTitle;
            Visibility = Visibility.Visible;
        }

        private void Ok_Click(object sender, RoutedEventArgs e)
        {
            Visibility = Visibility.Collapsed;
        }
    }
}
