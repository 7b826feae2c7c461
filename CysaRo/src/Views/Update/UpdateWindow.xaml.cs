/*
 * A window whose bindings resolve against the UpdateViewModel the caller passes in, set as its
 * DataContext.
 */
using CysaRo.ViewModels.Update;
using System.Windows;
using MahApps.Metro.Controls;

namespace CysaRo.Views.Update
{
    /// <summary>
    /// UpdateWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class UpdateWindow : MetroWindow
    {
        public UpdateWindow(UpdateViewModel viewmodel)
        {
            InitializeComponent();
            DataContext = viewmodel;
        }
    }
}
