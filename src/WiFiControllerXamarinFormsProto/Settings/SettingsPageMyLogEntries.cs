/*
 * Shows the app's own log as a read-only list. The constructor reads App.log from the app data
 * directory once, splits it into lines and binds them to a ListView with selection disabled. The
 * list is not refreshed if the file changes while the page is open.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using WiFiController.Models.Azure;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace WiFiControllerXamarinFormsProto.Settings
{
    public class SettingsPageMyLogEntries : ContentPage
    {
        ListView listView = new ListView();
        List<String> logEntries = new List<string>();


        public SettingsPageMyLogEntries()
        {
            Title = "App Logfile";

            var filename = Path.Combine(FileSystem.AppDataDirectory, $"{"App"}.log");

            if (File.Exists(filename))
            {
                string contents = File.ReadAllText(filename);
                // Blank lines are dropped, so "a\n\nb" becomes two entries. Without a file the
                // list stays empty.
                logEntries = contents.Split(new[] { "\n" }, StringSplitOptions.RemoveEmptyEntries).ToList();

            }


            listView = new ListView
            {
                ItemsSource = logEntries,
                HasUnevenRows = true,
                HeightRequest = 300,
                SelectionMode = ListViewSelectionMode.None,
            };


            Content = new StackLayout
            {
                Padding = new Thickness(0, 20, 0, 0),
                Children =
                {
                    listView
                }
            };
        }

    }
}
