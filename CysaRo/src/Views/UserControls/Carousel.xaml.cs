/*
 * Shows one item of a content list at a time, either as a video in the media player or as a
 * screenshot image, with the list and the left and right buttons choosing which item. Every route
 * to a new item ends in ChangeSelectedContent. The buttons set the list's selection, which raises
 * SelectionChanged, and assigning Contents in code shows its first item.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using LauncherCoreLibrary.Entities;

namespace CysaRo.Views.UserControls;

/// <summary>
///     Логика взаимодействия для carousel.xaml
/// </summary>
public partial class Carousel : UserControl
{
    #region Properties

    public static readonly DependencyProperty ContentsProperty =
        DependencyProperty.Register("Contents", typeof(List<IPageContent>), typeof(Carousel), new PropertyMetadata(null));

    public List<IPageContent> Contents {
        get => (List<IPageContent>)GetValue(ContentsProperty);
        // Bindings and styles set the dependency property without calling this setter, so the
        // first item is shown automatically only when code assigns Contents.
        set {
            SetValue(ContentsProperty, value);

            var firstMedia = value?.FirstOrDefault();
            if(firstMedia != null)
                ChangeSelectedContent(firstMedia);
        }
    }

    #endregion

    #region Constructors

    public Carousel()
    {
        InitializeComponent();
    }

    #endregion

    #region Methods

    private void ListView_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        var selectedMedia = (IPageContent)((ListView)sender).SelectedItem;
        ChangeSelectedContent(selectedMedia);
    }

    private void ChangeSelectedContent(IPageContent content)
    {
        // SelectionChanged can report no selected item, which arrives here as null and changes
        // nothing.
        if(content == null) return;
		
		var uri = content.Uri;
		if (uri == null)
			throw new NullReferenceException("IPageContent.Uri is null");

		// Both views are hidden first, so a Type other than Video or Screenshot leaves both
		// hidden.
		mediaPlayer.Visibility = Visibility.Hidden;
        mainImage.Visibility = Visibility.Hidden;

        if(content.Type == "Video")
        {
            // new Uri(string) needs an absolute URI and throws UriFormatException on a relative
            // one.
            mediaPlayer.Source = new Uri(uri);
            mediaPlayer.Visibility = Visibility.Visible;
        }

        if(content.Type == "Screenshot")
        {
            mainImage.Source = new BitmapImage(new Uri(uri));

            mainImage.Visibility = Visibility.Visible;
        }
    }

    private void LeftButton_PreviewMouseUp(object sender, MouseButtonEventArgs e)
    {
        var currentSelected = (IPageContent)ListContents.SelectedItem;
        var currentIndex = Contents.IndexOf(currentSelected);
        // With nothing selected, IndexOf gives -1 and the button does nothing. Otherwise the index
        // steps back by one but not below 0, so index 2 becomes 1 and 0 stays 0.
        if(currentIndex < 0) return;
        if(currentIndex > 0) currentIndex--;

        // Selecting the item shows it through ListView_SelectionChanged.
        ListContents.SelectedItem = Contents[currentIndex];
    }

    private void RightButton_PreviewMouseUp(object sender, MouseButtonEventArgs e)
    {
        var currentSelected = (IPageContent)ListContents.SelectedItem;
        var currentIndex = Contents.IndexOf(currentSelected);
        // At the last index it stays put; with no selection, IndexOf gives -1, so the first item
        // is selected.
        if(currentIndex < Contents.Count - 1) currentIndex++;

        // Selecting the item shows it through ListView_SelectionChanged.
        ListContents.SelectedItem = Contents[currentIndex];
    }

    #endregion
}
