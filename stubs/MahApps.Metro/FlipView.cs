// Stand-in for MahApps.Metro's FlipView, which no registry here serves: the members CysaRo calls.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

namespace MahApps.Metro.Controls
{
    /// <summary>
    /// Shows only its selected item, through the ItemTemplate.
    /// </summary>
    public class FlipView : Selector
    {
        private static readonly ControlTemplate SelectedItemTemplate = CreateTemplate();

        public FlipView()
        {
            // Set locally, so that the ItemsControl theme style, which would show every item, is not used.
            Template = SelectedItemTemplate;
        }

        /// <summary>
        /// Selects the next item, and after the last one the first; with no items it does nothing.
        /// </summary>
        public void GoForward()
        {
            if (Items.Count > 0)
                SelectedIndex = (SelectedIndex + 1) % Items.Count;
        }

        private static ControlTemplate CreateTemplate()
        {
            var presenter = new FrameworkElementFactory(typeof(ContentPresenter));
            presenter.SetBinding(ContentPresenter.ContentProperty,
                new Binding(nameof(SelectedItem)) { RelativeSource = RelativeSource.TemplatedParent });
            presenter.SetBinding(ContentPresenter.ContentTemplateProperty,
                new Binding(nameof(ItemTemplate)) { RelativeSource = RelativeSource.TemplatedParent });
            var template = new ControlTemplate(typeof(FlipView)) { VisualTree = presenter };
            template.Seal();
            return template;
        }
    }
}
