/*
 * Shows the device's battery level and charging state on a radial gauge, lets the user turn
 * charging on or off and start or stop a background service through the IService implementation
 * resolved by DependencyService, and saves the gauge's start and stop thresholds in Preferences.
 * The page model arrives through the binding context, and each method that touches it skips that
 * work while it is null. Battery events are handled only while the page is visible. Messages on
 * the "BLE" channel feed a two-line history of recent actions.
 */
using Xamarin.Forms;
using Xamarin.Essentials;
using SmartCharger.PageModels;

namespace SmartCharger.Pages
{
    public partial class RadialGaugePage : ContentPage
    {
        /// <summary>
        /// Assigned only in OnBindingContextChanged and stays null until a RadialGaugePageModel is
        /// bound.
        /// </summary>
        RadialGaugePageModel pageModel;

        /// <summary>
        /// Holds the last allocated size; starting at zero means the first real allocation always
        /// sets the orientation.
        /// </summary>
        double width = 0;
        double height = 0;

        public RadialGaugePage()
        {
            InitializeComponent();

            MessagingCenter.Subscribe<object, string>(this, "BLE", (sender, str) => {
                // Empty messages are dropped; any other message is added to the action history.
                if (str != string.Empty)
                {
                    log(str);
                }
            });

            // Sets the button label from the service's state when the page is built, so it reads
            // correctly if the service was already running.
            if (DependencyService.Get<IService>().isStarted())
                btnService.Text = "Service STOP";
            else
                btnService.Text = "Service START";
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            pageModel = BindingContext as RadialGaugePageModel;
            if (pageModel != null)
            {
                // Restores both history lines from Preferences, with empty text when nothing is
                // stored.
                pageModel.LastAction0 = Preferences.Get("LastAction0", string.Empty);
                pageModel.LastAction1 = Preferences.Get("LastAction1", string.Empty);
            }
        }

        void log(string message)
        {
            if (pageModel != null)
            { 
                // Shifts the history down one place: the previous newest entry moves to
                // LastAction1 and the older one is discarded. For example, after "A" and then "B",
                // LastAction0 holds the time and "B", and LastAction1 holds the "A" line. "hh"
                // gives a 12-hour clock.
                pageModel.LastAction1 = pageModel.LastAction0;
                pageModel.LastAction0 = " " + System.DateTime.Now.ToString("hh:mm:ss") + " " + message;
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            if (pageModel != null)
            {
                // Reads the thresholds each time the page appears, defaulting to 20 and 100 when
                // nothing has been saved.
                pageModel.RadialGaugeViewModel.StartValue = Preferences.Get("Start", 20);
                pageModel.RadialGaugeViewModel.StopValue = Preferences.Get("Stop", 100);
            }

            // Paired with the removal in OnDisappearing so updates run only while the page is
            // visible. The direct call refreshes the gauge at once, because no event may arrive.
            Battery.BatteryInfoChanged += Battery_BatteryInfoChanged;

            BatteryUpdate();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            Battery.BatteryInfoChanged -= Battery_BatteryInfoChanged;
        }

        private void BatteryUpdate()
        {
            string status = string.Empty;
            // Both buttons are disabled first, and each case enables the one that would change the
            // state. Off is enabled while charging or full, On while discharging or not charging,
            // both when the state is unknown, and neither when no battery is present.
            btnOn.IsEnabled = false;
            btnOff.IsEnabled = false;

            switch (Battery.State)
            {
                case BatteryState.Charging:
                    status = "Charging";
                    btnOff.IsEnabled = true;
                    break;
                case BatteryState.Full:
                    status = "Full";
                    btnOff.IsEnabled = true;
                    break;
                case BatteryState.NotCharging:
                case BatteryState.Discharging:
                    status = "Discharging";
                    btnOn.IsEnabled = true;
                    break;
                case BatteryState.NotPresent:
                    status = "Not Present";
                    break;
                case BatteryState.Unknown:
                    status = "Unknown";
                    btnOff.IsEnabled = true;
                    btnOn.IsEnabled = true;
                    break;
            }

            if (pageModel != null)
            {
                pageModel.RadialGaugeViewModel.Detail = status;
                // ChargeLevel runs from 0 to 1. For example, 0.874 becomes 87.4, which rounds to
                // 87.
                pageModel.RadialGaugeViewModel.CurrentProgress = (int)System.Math.Round(Battery.ChargeLevel * 100);
            }
        }

        void Battery_BatteryInfoChanged(object sender, BatteryInfoChangedEventArgs e)
        {
            BatteryUpdate();
        }

        void OnStartClicked(object sender, System.EventArgs args)
        {
            DependencyService.Get<IService>().OnOff(true);
        }

        void OnStopClicked(object sender, System.EventArgs args)
        {
            DependencyService.Get<IService>().OnOff(false);
        }

        void OnService(object sender, System.EventArgs args)
        {
            // Decides by asking the service for its current state, not by reading the button text.
            if (DependencyService.Get<IService>().isStarted())
            {
                DependencyService.Get<IService>().Stop();
                btnService.Text = "Service START";
            }
            else
            {
                DependencyService.Get<IService>().Start();
                btnService.Text = "Service STOP";
            }
        }

        void startChanged(object sender, System.EventArgs args)
        {
            // Saves under the same key that OnAppearing reads.
            if (pageModel != null)
                Preferences.Set("Start", pageModel.RadialGaugeViewModel.StartValue);
        }

        void stopChanged(object sender, System.EventArgs args)
        {
            if (pageModel != null)
                Preferences.Set("Stop", pageModel.RadialGaugeViewModel.StopValue);
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);

            if (this.width != width || this.height != height) //Only do this if the width or height have actually changed.
            {
                this.width = width;
                this.height = height;

                if (width > height) //If the screen is wider than its height, we're in a LandscapeMode
                {
                    // A square size counts as portrait, because only a strictly greater width
                    // switches the stack to horizontal.
                    outerStack.Orientation = StackOrientation.Horizontal;
                }
                else //Else it's in PortraitMode
                {
                    outerStack.Orientation = StackOrientation.Vertical;
                }
            }
        }

    }
}
