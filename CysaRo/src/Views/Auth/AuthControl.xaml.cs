/*
 * Resizes the application's main window to 1366 by 768 and lays it out again when the control is
 * constructed, after its XAML loads.
 */
using System.Windows;
using System.Windows.Controls;

namespace CysaRo.Views.Auth
{
    /// <summary>
    /// Interaction logic for AuthControl.xaml
    /// </summary>
    public partial class AuthControl : UserControl
    {
        public AuthControl()
        {
            InitializeComponent();
            Application.Current.MainWindow.Width = 1366;
            Application.Current.MainWindow.Height = 768;
            Application.Current.MainWindow.UpdateLayout();
        }
    }
}
