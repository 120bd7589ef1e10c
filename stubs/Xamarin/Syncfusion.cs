// Stands in for Syncfusion.SfChart.XForms and Syncfusion.Licensing (not served as packages here): a chart that
// keeps its axes and series (the host can list the series and their items); the licence call keeps the key.
using System.Collections.Generic;
using Xamarin.Forms;

namespace Syncfusion.Licensing
{
    public static class SyncfusionLicenseProvider
    {
        public static string LicenseKey { get; private set; }

        public static void RegisterLicense(string licenseKey)
        {
            LicenseKey = licenseKey;
        }
    }
}

namespace Syncfusion.SfChart.XForms
{
    public class ChartAxisTitle
    {
        public string Text { get; set; }
        public Color TextColor { get; set; } = Color.Default;
    }

    public abstract class ChartAxis
    {
        public ChartAxisTitle Title { get; set; } = new ChartAxisTitle();
    }

    public class CategoryAxis : ChartAxis
    {
    }

    public class NumericalAxis : ChartAxis
    {
    }

    public abstract class ChartSeries
    {
        public object ItemsSource { get; set; }
        public string XBindingPath { get; set; }
        public string YBindingPath { get; set; }
        public string Label { get; set; }
        public bool EnableAnimation { get; set; }
        public double AnimationDuration { get; set; } = 0.8;
        public bool ListenPropertyChange { get; set; }
    }

    public class StackingAreaSeries : ChartSeries
    {
    }

    public enum ChartLegendOverflowMode
    {
        Wrap,
        Scroll
    }

    public class ChartLegend
    {
        public bool IsVisible { get; set; }
        public ChartLegendOverflowMode OverflowMode { get; set; }
    }

    public class SfChart : View
    {
        public Color AreaBackgroundColor { get; set; } = Color.Default;
        public ChartAxis PrimaryAxis { get; set; }
        public ChartAxis SecondaryAxis { get; set; }
        public IList<ChartSeries> Series { get; } = new List<ChartSeries>();

        /// <summary>As in Syncfusion, there is no legend until one is set.</summary>
        public ChartLegend Legend { get; set; }
    }
}
