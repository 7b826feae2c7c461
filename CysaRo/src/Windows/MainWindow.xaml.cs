/*
 * Hosts the main view, using the given view model as its data context, and relays requests from
 * callers to three named dialog elements, passing each a game title and, for two of them, a
 * nullable-bool result callback. When the window closes, it stores whether it was maximized, plus
 * its width and height, in application settings.
 */
using MahApps.Metro.Controls;
using CysaRo.ViewModels;
using System;
using System.Windows;

namespace CysaRo.Windows;

/// <summary>
/// Interaction logic for MainWindow.xaml
/// </summary>
public partial class MainWindow : MetroWindow
{
    public MainWindow(MainVM vm)
    {
        InitializeComponent();
        DataContext = vm;

        this.Closing += MainWindow_Closing;
    }

    /// <summary>
    /// The dialog, not this method, invokes the callback with the user's answer.
    /// </summary>
    public void ShowRemoveGameDialog(string gameTitle, Action<bool?> onResultCallback)
    {
        RemoveGameDialog.ShowDialog(gameTitle, onResultCallback);
    }
    public void ShowHasUpdateDialog(string gameTitle, Action<bool?> onResultCallback)
    {
        HasUpdateDialog.ShowDialog(gameTitle, onResultCallback);
    }
    public void ShowUpdateFailedDialog(string gameTitle)
    {
        UpdateFailedDialog.ShowDialog(gameTitle);
    }

    void MainWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
    {
        Properties.Settings.Default.WinFullScreen = Application.Current.MainWindow.WindowState == WindowState.Maximized;
        Properties.Settings.Default.WinWidth = Application.Current.MainWindow.Width;
        Properties.Settings.Default.WinHeight = Application.Current.MainWindow.Height;
        // Without this call, the values set above are not persisted.
        Properties.Settings.Default.Save();
    }
}
