// Stands in for Xamarin.CommunityToolkit (not served as a package here): Popup, AvatarView and
// INavigation.ShowPopup. A shown popup stays in BasePopup.OpenPopups until dismissed, so the host can show it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;

namespace Xamarin.CommunityToolkit.UI.Views
{
    public abstract class BasePopup : VisualElement
    {
        static readonly List<BasePopup> openPopups = new List<BasePopup>();
        View content;
        TaskCompletionSource<object> result = new TaskCompletionSource<object>();

        /// <summary>The popups on screen, oldest first.</summary>
        public static IReadOnlyList<BasePopup> OpenPopups
        {
            get
            {
                lock (openPopups)
                {
                    return openPopups.ToArray();
                }
            }
        }

        public View Content
        {
            get { return content; }
            set
            {
                content = value;
                if (value != null)
                {
                    value.Parent = this;
                }
            }
        }

        public Size Size { get; set; }
        public Color Color { get; set; } = Color.Default;
        public bool IsLightDismissEnabled { get; set; } = true;

        public event EventHandler<PopupDismissedEventArgs> Dismissed;

        public override IEnumerable<Element> LogicalChildren => content == null ? Enumerable.Empty<Element>() : new Element[] { content };

        internal Task<object> Show()
        {
            lock (openPopups)
            {
                openPopups.Add(this);
            }
            return result.Task;
        }

        public void Dismiss(object result)
        {
            lock (openPopups)
            {
                if (!openPopups.Remove(this))
                {
                    return;
                }
            }
            this.result.TrySetResult(result);
            Dismissed?.Invoke(this, new PopupDismissedEventArgs(result));
        }

        /// <summary>The user tapped outside the popup: it closes when IsLightDismissEnabled.</summary>
        public void LightDismiss()
        {
            if (IsLightDismissEnabled)
            {
                Dismiss(null);
            }
        }
    }

    public class PopupDismissedEventArgs : EventArgs
    {
        public PopupDismissedEventArgs(object result)
        {
            Result = result;
        }

        public object Result { get; }
    }

    public class Popup : BasePopup
    {
    }

    public class AvatarView : View
    {
        public static readonly BindableProperty SourceProperty = BindableProperty.Create(nameof(Source), typeof(ImageSource), typeof(AvatarView), null);

        public ImageSource Source
        {
            get { return (ImageSource)GetValue(SourceProperty); }
            set { SetValue(SourceProperty, value); }
        }

        public Aspect Aspect { get; set; }
        public double Size { get; set; } = 36;
        public Color BorderColor { get; set; } = Color.Default;
        public Color Color { get; set; } = Color.Default;
        public string Text { get; set; }
    }
}

namespace Xamarin.CommunityToolkit.Extensions
{
    public static class NavigationExtensions
    {
        public static void ShowPopup(this INavigation navigation, BasePopup popup)
        {
            popup.Show();
        }

        public static Task<object> ShowPopupAsync(this INavigation navigation, BasePopup popup)
        {
            return popup.Show();
        }
    }
}

// The app imports these namespaces but calls nothing in them.
namespace Xamarin.CommunityToolkit.Effects
{
    static class NamespaceMarker
    {
    }
}

namespace Xamarin.CommunityToolkit.Behaviors
{
    static class NamespaceMarker
    {
    }
}

namespace Xamarin.CommunityToolkit.ValueConverters
{
    static class NamespaceMarker
    {
    }
}
