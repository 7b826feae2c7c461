/*
 * A menu item control whose icon, title, content view model, click command and group are set
 * through dependency properties. Items behave like radio buttons: selecting one clears IsSelected
 * on every other item with the same GroupName. A static list holds every instance constructed in
 * the process and is checked on each selection. Clearing happens only when IsSelected is set
 * through the CLR property, as Button_Click does. WPF bindings and styles write the dependency
 * property directly and skip the setter.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Prism.Commands;
using Prism.Mvvm;

namespace CysaRo.Views.Templates
{
    public partial class MainMenuItem : UserControl
    {
        /// <summary>
        /// Group membership is plain string equality, so items that all leave GroupName null form
        /// one shared group.
        /// </summary>
        public static readonly DependencyProperty GroupNameProperty = DependencyProperty.Register(
            nameof(GroupName), typeof(string), typeof(MainMenuItem), new PropertyMetadata(default(string)));
        public static readonly DependencyProperty ContentVMProperty = DependencyProperty.Register(
            nameof(ContentVM), typeof(BindableBase), typeof(MainMenuItem), new PropertyMetadata(default(BindableBase)));
        public static readonly DependencyProperty IconProperty = DependencyProperty.Register(
            nameof(Icon), typeof(object), typeof(MainMenuItem), new PropertyMetadata(default(object)));
        public static readonly DependencyProperty TitleProperty = DependencyProperty.Register(
            nameof(Title), typeof(string), typeof(MainMenuItem), new PropertyMetadata(default(string)));
        public static readonly DependencyProperty TitleStyleProperty = DependencyProperty.Register(
            nameof(TitleStyle), typeof(Style), typeof(MainMenuItem), new PropertyMetadata(default(Style)));
        public static readonly DependencyProperty IsSelectedProperty = DependencyProperty.Register(
            nameof(IsSelected), typeof(bool), typeof(MainMenuItem), new PropertyMetadata(default(bool)));
        /// <summary>
        /// The command takes a BindableBase parameter, matching the type of ContentVM.
        /// </summary>
        public static readonly DependencyProperty ClickCommandProperty = DependencyProperty.Register(
            nameof(ClickCommand), typeof(DelegateCommand<BindableBase>), typeof(MainMenuItem), new PropertyMetadata(default(DelegateCommand<BindableBase>)));
        public static readonly DependencyProperty ClickCommandParameterProperty = DependencyProperty.Register(
            nameof(ClickCommandParameter), typeof(object), typeof(MainMenuItem), new PropertyMetadata(default(object)));
        public object Icon
        {
            get => GetValue(IconProperty);
            set => SetValue(IconProperty, value);
        }
        
        public string Title
        {
            get => (string) GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }
        
        public Style TitleStyle
        {
            get => (Style) GetValue(TitleStyleProperty);
            set => SetValue(TitleStyleProperty, value);
        }
        
        public bool IsSelected
        {
            get => (bool) GetValue(IsSelectedProperty);
            set
            {
                SetValue(IsSelectedProperty, value);
                // Only setting true clears the rest of the group. Setting false affects this item
                // alone.
                if (value)
                {
                    foreach (var item in Items)
                    {
                        // The nested assignment passes false, so it never clears further items and
                        // the loop does not recurse beyond one level.
                        if (item.GroupName == GroupName && item != this)
                        {
                            item.IsSelected = false;
                        }
                    }
                }
            }
        }
        
        public DelegateCommand<BindableBase> ClickCommand
        {
            get => (DelegateCommand<BindableBase>) GetValue(ClickCommandProperty);
            set => SetValue(ClickCommandProperty, value);
        }
        
        public object? ClickCommandParameter
        {
            get => GetValue(ClickCommandParameterProperty);
            set => SetValue(ClickCommandParameterProperty, value);
        }
        
        public BindableBase? ContentVM
        {
            get => (BindableBase) GetValue(ContentVMProperty);
            set => SetValue(ContentVMProperty, value);
        }
        
        public string GroupName
        {
            get => (string) GetValue(GroupNameProperty);
            set => SetValue(GroupNameProperty, value);
        }
        /// <summary>
        /// Instances are only ever added to this list, never removed.
        /// </summary>
        private static readonly List<MainMenuItem> Items = new();

        public MainMenuItem()
        {
            InitializeComponent();
            Items.Add(this);
        }

        /// <summary>
        /// Selects this item through IsSelected, so the others of its group are cleared; the
        /// button then runs ClickCommand.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            IsSelected = true;
        }
    }
}
