/*
 * Advances the flip view of content pages on its own every three seconds while the view is loaded.
 * A background loop checks the time twice a second and hands each page change to the UI thread.
 * Any selection change, whether manual or automatic, restarts the wait. Loaded starts the loop at
 * most once per load, and Unloaded cancels it so that a later load starts a fresh one.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Input;
using RoutedEventArgs = System.Windows.RoutedEventArgs;

namespace CysaRo.Views.MainViews
{
    public partial class GameDetails : UserControl
    {
        /// <summary>
        /// This instance's loop: it starts when the view loads and stops when it unloads.
        /// </summary>
        private Task? pageSwitcherTask;
        private CancellationTokenSource? pageSwitcherCancellation;
        
        /// <summary>
        /// Shared between the UI thread, which resets it on selection changes, and the background
        /// loop, which reads and writes it.
        /// </summary>
        private DateTime prevPageChangedTime = DateTime.Now;
        /// <summary>
        /// Three seconds of no page change before the loop advances the flip view.
        /// </summary>
        private TimeSpan swipePageContentTimeSpan = new TimeSpan(0, 0, 3);
        public GameDetails()
        {
            InitializeComponent();
            Loaded += GameDetails_Loaded;
            Unloaded += GameDetails_Unloaded;
            PageContentsFlipView.SelectionChanged += PageContentsFlipView_SelectionChanged;
        }

        private void GameDetails_Loaded(object sender, RoutedEventArgs e)
        {
            
            if (pageSwitcherTask != null)
            {
                return;
            }

            // The loop captures this local source rather than the field, so it keeps watching its
            // own token even after a later load replaces the field.
            var cancellation = pageSwitcherCancellation = new CancellationTokenSource();
            pageSwitcherTask = Task.Run(() =>
            {
                while (!cancellation.IsCancellationRequested)
                {
                    // With a 500 ms poll, a page that changed at 0 s advances at some point
                    // between 3 and 3.5 s.
                    if (DateTime.Now - prevPageChangedTime > swipePageContentTimeSpan)
                    {
                        ShowNextContentPage();
                        prevPageChangedTime = DateTime.Now;
                    }
                    Task.Delay(500).Wait();
                }
            });
        }

        private void GameDetails_Unloaded(object sender, RoutedEventArgs e)
        {
            pageSwitcherCancellation?.Cancel();
            // Clearing the task lets the next Loaded pass the guard and start a new loop.
            pageSwitcherTask = null;
        }

        private void PageContentsFlipView_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            prevPageChangedTime = DateTime.Now;
        }

        private void ShowNextContentPage()
        {
            try
            {
                // Invoke blocks the loop until GoForward has run on the UI thread.
                Dispatcher.Invoke(() =>
                {
                    PageContentsFlipView.GoForward();
                });
            }
            catch (Exception)
            {
            }
        }
        
        private void GameContentsListView_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // Marking the preview event handled keeps the list from acting on the wheel itself.
            // The new bubbling MouseWheel event starts at the list and travels up to its
            // ancestors.
            e.Handled = true;
            var eventArg = new MouseWheelEventArgs(e.MouseDevice, e.Timestamp, e.Delta)
            {
                RoutedEvent = MouseWheelEvent
            };
            GameContentsListView.RaiseEvent(eventArg);
        }
    }
}
