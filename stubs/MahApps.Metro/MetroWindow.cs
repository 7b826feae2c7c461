// Stand-in for MahApps.Metro's MetroWindow, which no registry here serves: a plain window.
using System.Windows;
using System.Windows.Markup;

[assembly: XmlnsDefinition("http://metro.mahapps.com/winfx/xaml/controls", "MahApps.Metro.Controls")]

namespace MahApps.Metro.Controls
{
    /// <summary>
    /// A window; the styling of the real one is left out.
    /// </summary>
    public class MetroWindow : Window
    {
    }
}
