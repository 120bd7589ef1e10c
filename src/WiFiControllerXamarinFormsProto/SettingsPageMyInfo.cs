/*
 * Shows a formatted block of system information, either passed in by the caller or gathered in the
 * background. When getSystemInfo is true, the page starts with an empty label, a spinner and a
 * status message. DoGetSystemInfoAsync then replaces the text and hides both indicators on the
 * main thread. Otherwise the supplied text appears at once and the indicators stay off.
 */
using System;
using WiFiController.Models;
using WiFiController.Models.RouterModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using WiFiController.Documentation;
using WiFiController.Models.RouterDetection;
using WiFiControllerXamarinFormsProto.Helpers;
using System.Threading.Tasks;

namespace WiFiControllerXamarinFormsProto
{
#region "My Device Info"
    public class SettingsPageMyInfo : ContentPage
    {

        private FormattedString myInfo;
        Label statusOfGettingSystemInfoLabel;
        private Label systemInfoLabel;

        ActivityIndicator activityIndicator;
        /// <summary>
        /// The info argument is used only when getSystemInfo is false.
        /// </summary>
        public SettingsPageMyInfo(Boolean getSystemInfo,FormattedString info)
        {
            Title = "My System Info";
            BackgroundColor = (Color)Xamarin.Forms.Application.Current.Resources["backgroundColor"];

            this.systemInfoLabel = new Label { Text = "", TextColor = (Color)Xamarin.Forms.Application.Current.Resources["TextSecondaryColor"] };
            this.statusOfGettingSystemInfoLabel = new Label { TextColor = (Color)Xamarin.Forms.Application.Current.Resources["TextSecondaryColor"] };
            activityIndicator = new ActivityIndicator();
            if (getSystemInfo)
            {
                activityIndicator.IsRunning = true;
                statusOfGettingSystemInfoLabel.IsVisible = true;
                // The task starts without being awaited, so the constructor goes on to install an
                // empty placeholder text while gathering runs.
                DoGetSystemInfoAsync();
                this.myInfo = new FormattedString();
                this.systemInfoLabel.FormattedText = this.myInfo;

            }
            else
            {
                activityIndicator.IsRunning = false;
                this.myInfo = info;
                this.systemInfoLabel.FormattedText = this.myInfo;

                statusOfGettingSystemInfoLabel.IsVisible = false;
            }

            // The status text is set in both branches, but the label is visible only in the
            // fetching branch.
            this.statusOfGettingSystemInfoLabel.Text = "Getting System Info...";

            StackLayout stackLayout = new StackLayout()
            {
                Children = { systemInfoLabel, statusOfGettingSystemInfoLabel, activityIndicator }
            };
            Content = new ScrollView { Content = stackLayout, Padding = new Thickness(16, 8, 0, 8) };
        }

        /// <summary>
        /// Runs the gathering on a started Task and posts every UI change back through MainThread,
        /// because the labels and spinner must be updated on the main thread.
        /// </summary>
        private void DoGetSystemInfoAsync()
        {
            var t = new Task(() =>
            {
                try
                {
                    FormattedString gatheredInfo = SystemInfoHelper.UserSystemInfoUpdateFormatted();
                    MainThread.BeginInvokeOnMainThread(async () =>
                    {
                        myInfo = gatheredInfo;
                        systemInfoLabel.FormattedText = myInfo;
                        activityIndicator.IsRunning = false;
                        statusOfGettingSystemInfoLabel.IsVisible = false;

                    });
                }
                catch (SystemException)
                {
                    // On a SystemException the indicators are hidden and the label is set back to
                    // the current myInfo instead of gathered text.
                    MainThread.BeginInvokeOnMainThread(async () =>
                    {
                        activityIndicator.IsRunning = false;
                        systemInfoLabel.FormattedText = myInfo;
                        statusOfGettingSystemInfoLabel.IsVisible = false;

                    });
                }
            });
            t.Start();
        }

    }
#endregion
}
