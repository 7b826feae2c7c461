using System;
using System.Windows;
using System.Windows.Controls;

namespace CysaRo.Views.Dialogs
{
    /// <summary>
    /// A question about a game, hidden until shown, answered with yes or no.
    /// </summary>
    public partial class QuestionDialog : UserControl
    {
        private Action<bool?> _onResultCallback;

        /// <param name="questionKey">Key of the question's text in the language dictionaries.</param>
        protected QuestionDialog(string questionKey)
        {
            InitializeComponent();
            QuestionText.SetResourceReference(TextBlock.TextProperty, questionKey);
        }

        /// <summary>
        /// Shows the question about <paramref name="gameTitle"/>; the answer, true for yes and
        /// false for no, goes to <paramref name="onResultCallback"/> once the dialog is hidden.
        /// </summary>
        public void ShowDialog(string gameTitle, Action<bool?> onResultCallback)
        {
            GameTitle.Text = gameTitle;
            _onResultCallback = onResultCallback;
            Visibility = Visibility.Visible;
        }

        private void Yes_Click(object sender, RoutedEventArgs e) => Answer(true);

        private void No_Click(object sender, RoutedEventArgs e) => Answer(false);

        private void Answer(bool result)
        {
            Visibility = Visibility.Collapsed;
            _onResultCallback?.Invoke(result);
        }
    }
}
