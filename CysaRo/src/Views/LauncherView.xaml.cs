/*
 * When the view loads, applies the saved window width, height and full-screen flag from user
 * settings to the application's main window, then refreshes its layout.
 */
using System.Windows;
using System.Windows.Controls;
using CysaRo.Properties;

namespace CysaRo.Views;

/// <summary>
///     Логика взаимодействия для LauncherView.xaml
/// </summary>
public partial class LauncherView : UserControl
{
	#region Constructors

	public LauncherView()
	{
		InitializeComponent();
	}

	#endregion

	#region Methods

	private void LauncherView_Loaded(object sender, RoutedEventArgs e)
	{
		// The size is applied even when the window is then maximized, so it becomes the restore
		// size.
		Application.Current.MainWindow.Width = Settings.Default.WinWidth;
		Application.Current.MainWindow.Height = Settings.Default.WinHeight;

		if(Settings.Default.WinFullScreen)
			Application.Current.MainWindow.WindowState = WindowState.Maximized;
		else
			Application.Current.MainWindow.WindowState = WindowState.Normal;

		Application.Current.MainWindow.UpdateLayout();
	}

	#endregion
}
