/*
 * Shows one clock design in a window that can be dragged, and turns its hands to match the current
 * time. The constructor restores the saved window settings, scans the program's folder for
 * designs, builds the context menu and sets up either the saved design or the first one found.
 * SetupClock swaps in a design's face and hands. A System.Timers.Timer fires at the design's
 * shortest hand interval, and each tick runs on the UI thread to compute every hand's angle.
 * Closing the window saves the design path, the pin state and the position.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Timers;
using System.Windows.Threading;
using System.Reflection;
using System.IO;

namespace clock
{
    /// <summary>
    /// 
    /// notes: to get month day need to load the image.
    /// </summary>
	public partial class MainClockWindow : Window
	{
        private ClockImage _ClockImage = new ClockImage();

        private System.Timers.Timer _Timer;
        /// <summary>
        /// -1 means no day image is loaded yet, which forces the monthday hand to load its picture
        /// on the next tick.
        /// </summary>
        private int _Current_Month_Day = -1;
        private int _Weekday_Offset = 0;
        private List<Hand> _Hands = new List<Hand>();
        private List<ClockSetup> _Clocks;
        private ClockSetup _Clock;

		public MainClockWindow()
		{
			this.InitializeComponent();
            MainWindow.Topmost = clock.Properties.Settings.Default.pinOnTop;

            // A left of 0, which is the setting's default, is taken to mean no saved position, so
            // the window is centred.
            if (clock.Properties.Settings.Default.left == 0)
            {
                this.WindowStartupLocation = WindowStartupLocation.CenterScreen;
            }
            else
            {
                this.Left = clock.Properties.Settings.Default.left;
                this.Top = clock.Properties.Settings.Default.top;
            }

            string basePath = Path.GetDirectoryName(System.Reflection.Assembly.GetEntryAssembly().Location);
            _Clocks = ClockSetup.FindClocks(basePath);
            SetMenu();


            string setting = clock.Properties.Settings.Default.clock;
            // At least one design must have been found by this point. If the saved path matches
            // none of them, the first design is used.
            ClockSetup selected = _Clocks[0];
            foreach (ClockSetup clock in _Clocks)
            {
                if (clock.Path == setting)
                {
                    selected = clock;
                    break;
                }
            }

            SetupClock(selected);
            // The interval comes from the design loaded at startup; item_Click resets it for a
            // design chosen from the menu.
            _Timer = new System.Timers.Timer(_Clock.UpdateMs);
            _Timer.Elapsed += new ElapsedEventHandler(timer_Elapsed);
            _Timer.Enabled = true;
            this.Closing += new System.ComponentModel.CancelEventHandler(MainWindow_Closing);
		}

        void MainWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            clock.Properties.Settings.Default.clock = _Clock.Path;
            clock.Properties.Settings.Default.pinOnTop = MainWindow.Topmost;

            clock.Properties.Settings.Default.left = this.Left;
            clock.Properties.Settings.Default.top = this.Top;
            clock.Properties.Settings.Default.Save();
        }

        private void SetupClock(ClockSetup clock)
        {

            _Clock = clock;
            // Both scales are set before the face and hands are read. ClockXml scales hand
            // positions as they are parsed, and ClockImage uses its scale and root path for
            // monthday images.
            ClockXml.Scale = _Clock.GetScale(); 
            _ClockImage.Scale = _Clock.GetScale();
            _ClockImage.ImageRoot = Path.GetDirectoryName(clock.Path) + "\\";

            // The face must be loaded before GetHands, because each hand needs the face size to
            // place itself.
            Image face = clock.GetFaceImage();
            _ClockImage.FaceWidth = clock.FaceWidth;
            _ClockImage.FaceHeight = clock.FaceHeight;
            MainGrid.Children.Clear();
            // The face goes first in the grid so that the hands are drawn above it.
            MainGrid.Children.Insert(0, face);
            _Hands = clock.GetHands();
             
            foreach (Hand hand in _Hands)
            {
                MainGrid.Children.Add(hand.Image);
            }
            Width = clock.FaceWidth + 20;
            Height = clock.FaceHeight + 40;
            // Reset so that the new design's monthday hand loads its image on the next tick.
            _Current_Month_Day = -1;

            // Running a tick directly sets every hand now instead of waiting a full interval,
            // which can be as long as a day.
            timer_Elapsed(null, null);

        }

        void timer_Elapsed(object sender, EventArgs e)
        {
            // Timer callbacks run off the UI thread, so the work goes through the Dispatcher. The
            // direct call from SetupClock comes with null arguments on the UI thread.
            this.Dispatcher.Invoke(
                DispatcherPriority.Normal, new Action(() =>
                {
                    DateTime now = DateTime.Now;
                    foreach (Hand hand in _Hands)
                    {
                        // TimeOffset is in minutes, so 60 shows the time one hour ahead.
                        DateTime time = now + new TimeSpan(0, hand.TimeOffset, 0);
                        double angle = 0;
                        switch (hand.Type)
                        {
                            case "second":
                                angle = CalculateAngle(time.Second, time.Millisecond, hand.Precision, 6, 1000);
                                break;
                            case "minute":
                                angle = CalculateAngle(time.Minute, time.Second, hand.Precision, 6, 60);
                                break;
                            case "hour":
                                // Hour runs from 0 to 23, so afternoon angles go past 360: 14:00
                                // gives 420, which the rotation shows the same as 60.
                                angle = CalculateAngle(time.Hour, time.Minute, hand.Precision, 30, 60);
                                break;
                            case "24-hour":
                                angle = CalculateAngle(time.Hour, time.Minute, hand.Precision, 15, 60);
                                break;
                            case "weekday":
                                // 51.43 is about 360/7 degrees per day, with Sunday as day 0.
                                // Precision here counts hours.
                                angle = CalculateAngle((int)time.DayOfWeek, time.Hour, hand.Precision, 51.43, 24);
                                break;
                            case "monthday":
                                if (_Current_Month_Day != time.Day)
                                {
                                    _ClockImage.GetDayImage(hand, time.Day);
                                    _Current_Month_Day = time.Day;    
                                }
                                angle = hand.Angle;
                                break;
                            default:
                                break;
                        }
                        // An Angle above 0 maps a full turn into a sweep of Angle degrees that
                        // starts at RetrogradeStart. With Angle 180 and a start of 270, a raw 90
                        // becomes 270 + 45 = 315.
                        if (hand.Type != "monthday" && hand.Angle > 0)
                        {
                            angle = hand.RetrogradeStart + angle * hand.Angle / 360;
                        }

                        RotateTransform rotate = hand.Image.RenderTransform as RotateTransform;
                        if (angle != rotate.Angle)
                        {
                            rotate.Angle = angle; // otherwise history grows by flashing on and off
                        }
                    }
                }
                ));
        }
        
        /// <summary>
        /// Precision rounds the subunit down to a multiple of itself, then adds it as a fraction of
        /// a unit; precision 0 gives whole steps only. For a minute hand at 20 minutes 37 seconds
        /// with precision 15: 37/15*15 = 30, 20 + 30/60 = 20.5, and 20.5 times 6 is 123 degrees.
        /// </summary>
        private double CalculateAngle(double unit, int subunit, int precision, double degreesPerUnit, int subUnitsPerUnit)
        {
            if (precision != 0)
            {
                int subValue = (subunit / precision * precision);
                unit = unit + (double)subValue / subUnitsPerUnit;
            }
            return unit * degreesPerUnit;
        }

        private void Grid_MouseDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }

        private void  SetMenu()
        {
            // The menu holds the pin toggle, Exit and a separator, followed by one item per
            // design. Each design item carries its ClockSetup in Tag for item_Click.
            ContextMenu contextMenu = new ContextMenu();
            MenuItem menuItem = new MenuItem();
            menuItem.Click += new RoutedEventHandler(pin_Click);
            menuItem.Header = "Pin on top";
            menuItem.IsChecked = MainWindow.Topmost;
            contextMenu.Items.Add(menuItem);
            menuItem = new MenuItem();
            menuItem.Click += new RoutedEventHandler(exit_Click);
            menuItem.Header = "Exit";
            contextMenu.Items.Add(menuItem);
            contextMenu.Items.Add(new Separator());
            foreach (ClockSetup f in _Clocks)
            {
                menuItem = new MenuItem();
                menuItem.Click +=new RoutedEventHandler(item_Click);
                menuItem.Header = f.Name;
                menuItem.Tag = f;
                contextMenu.Items.Add(menuItem);
            }
            MainGrid.ContextMenu = contextMenu;
        }
        /// <summary>
        /// Rescans so that added or removed designs appear. Matching is by Path, and no match picks
        /// the first design.
        /// </summary>
        private void item_Click(object sender, RoutedEventArgs e)
        {
            string basePath = Path.GetDirectoryName(System.Reflection.Assembly.GetEntryAssembly().Location);
            _Clocks = ClockSetup.FindClocks(basePath);
            SetMenu();

            ClockSetup setup = null;
            // The path is read from the clicked item's tag, whose design may no longer exist after
            // the rescan.
            string path = ((sender as MenuItem).Tag as ClockSetup).Path;

            // setup stays null only when the rescan finds no designs.
            if (_Clocks.Count > 0)
            {
                setup = _Clocks[0];
                foreach (ClockSetup clock in _Clocks)
                {
                    if (clock.Path == path)
                    {
                        setup = clock;
                        break;
                    }
                }
            }
            if (setup == null)
            {
                System.Windows.MessageBox.Show("There are no data folders with a setting file. Closing app.");    
                this.Close();
                return;
            }
            SetupClock(setup);
            // The new design may have faster or slower hands, so the interval is reset after
            // SetupClock has recomputed UpdateMs.
            _Timer.Interval = _Clock.UpdateMs;
        }
        private void pin_Click(object sender, RoutedEventArgs e)
        {
            MainWindow.Topmost = !MainWindow.Topmost;
            (sender as MenuItem).IsChecked = MainWindow.Topmost;
        }

        private void exit_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
	}
}
