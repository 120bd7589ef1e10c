// Stands in for Xamarin.Forms.PlatformConfiguration (not served as a package here): the On<T>() platform setters
// the app calls. They only keep the values on the element; nothing here draws tabs or title bars.
using Xamarin.Forms.PlatformConfiguration;

namespace Xamarin.Forms
{
    public interface IConfigPlatform
    {
    }

    public interface IConfigElement<out T> where T : Element
    {
        T Element { get; }
    }

    public interface IPlatformElementConfiguration<out TPlatform, out TElement> : IConfigElement<TElement>
        where TPlatform : IConfigPlatform where TElement : Element
    {
    }

    sealed class PlatformElementConfiguration<TPlatform, TElement> : IPlatformElementConfiguration<TPlatform, TElement>
        where TPlatform : IConfigPlatform where TElement : Element
    {
        public PlatformElementConfiguration(TElement element)
        {
            Element = element;
        }

        public TElement Element { get; }
    }

    public partial class TabbedPage
    {
        public IPlatformElementConfiguration<T, TabbedPage> On<T>() where T : IConfigPlatform => new PlatformElementConfiguration<T, TabbedPage>(this);
    }

    public partial class NavigationPage
    {
        public IPlatformElementConfiguration<T, NavigationPage> On<T>() where T : IConfigPlatform => new PlatformElementConfiguration<T, NavigationPage>(this);
    }
}

namespace Xamarin.Forms.PlatformConfiguration
{
    public sealed class Android : IConfigPlatform
    {
    }

    public sealed class iOS : IConfigPlatform
    {
    }
}

namespace Xamarin.Forms.PlatformConfiguration.AndroidSpecific
{
    using FormsElement = Xamarin.Forms.TabbedPage;

    public enum ToolbarPlacement
    {
        Default,
        Top,
        Bottom
    }

    public static class TabbedPage
    {
        public static readonly BindableProperty OffscreenPageLimitProperty = BindableProperty.Create("OffscreenPageLimit", typeof(int), typeof(TabbedPage), 3);
        public static readonly BindableProperty IsSwipePagingEnabledProperty = BindableProperty.Create("IsSwipePagingEnabled", typeof(bool), typeof(TabbedPage), true);
        public static readonly BindableProperty IsSmoothScrollEnabledProperty = BindableProperty.Create("IsSmoothScrollEnabled", typeof(bool), typeof(TabbedPage), true);
        public static readonly BindableProperty ToolbarPlacementProperty = BindableProperty.Create("ToolbarPlacement", typeof(ToolbarPlacement), typeof(TabbedPage), ToolbarPlacement.Top);

        public static IPlatformElementConfiguration<Android, FormsElement> SetOffscreenPageLimit(this IPlatformElementConfiguration<Android, FormsElement> config, int value)
        {
            config.Element.SetValue(OffscreenPageLimitProperty, value);
            return config;
        }

        public static IPlatformElementConfiguration<Android, FormsElement> SetIsSwipePagingEnabled(this IPlatformElementConfiguration<Android, FormsElement> config, bool value)
        {
            config.Element.SetValue(IsSwipePagingEnabledProperty, value);
            return config;
        }

        public static IPlatformElementConfiguration<Android, FormsElement> SetIsSmoothScrollEnabled(this IPlatformElementConfiguration<Android, FormsElement> config, bool value)
        {
            config.Element.SetValue(IsSmoothScrollEnabledProperty, value);
            return config;
        }

        public static IPlatformElementConfiguration<Android, FormsElement> SetToolbarPlacement(this IPlatformElementConfiguration<Android, FormsElement> config, ToolbarPlacement value)
        {
            config.Element.SetValue(ToolbarPlacementProperty, value);
            return config;
        }
    }
}

namespace Xamarin.Forms.PlatformConfiguration.iOSSpecific
{
    using FormsElement = Xamarin.Forms.NavigationPage;

    public static class NavigationPage
    {
        public static readonly BindableProperty PrefersLargeTitlesProperty = BindableProperty.Create("PrefersLargeTitles", typeof(bool), typeof(NavigationPage), false);

        public static IPlatformElementConfiguration<iOS, FormsElement> SetPrefersLargeTitles(this IPlatformElementConfiguration<iOS, FormsElement> config, bool value)
        {
            config.Element.SetValue(PrefersLargeTitlesProperty, value);
            return config;
        }
    }
}
