// Stands in for Xamarin.Forms (not served as a package here): pages, navigation and the application.
// The host drives the app: Application.Current.SendStart/SendSleep/SendResume, reads Application.Current.MainPage,
// ModalStack and VisiblePage, answers DisplayAlert/DisplayActionSheet/DisplayPromptAsync through Application.AlertHandler,
// and presses toolbar items with ToolbarItem.SendClicked. Pages get Appearing/Disappearing as they are shown and hidden.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Xamarin.Forms
{
    public enum AlertKind
    {
        Alert,
        ActionSheet,
        Prompt
    }

    /// <summary>What a page asks the user; the host answers with the text of the chosen button (or the typed text for a prompt).</summary>
    public class AlertRequest
    {
        public AlertKind Kind { get; set; }
        public Page Page { get; set; }
        public string Title { get; set; }
        public string Message { get; set; }
        public string Accept { get; set; }
        public string Cancel { get; set; }
        public string Destruction { get; set; }
        public IReadOnlyList<string> Buttons { get; set; } = new string[0];
        public string Placeholder { get; set; }
        public string InitialValue { get; set; }
        public Keyboard Keyboard { get; set; }

        /// <summary>The answers the user can give by button, in order.</summary>
        public IReadOnlyList<string> Choices
        {
            get
            {
                var choices = new List<string>();
                if (Destruction != null)
                {
                    choices.Add(Destruction);
                }
                choices.AddRange(Buttons.Where(b => b != null));
                if (Accept != null)
                {
                    choices.Add(Accept);
                }
                if (Cancel != null)
                {
                    choices.Add(Cancel);
                }
                return choices;
            }
        }
    }

    public class MenuItem : Element
    {
        public string Text { get; set; }
        public ImageSource IconImageSource { get; set; }
        public ICommand Command { get; set; }
        public object CommandParameter { get; set; }
        public bool IsDestructive { get; set; }
        public bool IsEnabled { get; set; } = true;

        public event EventHandler Clicked;

        /// <summary>The user pressed the item.</summary>
        public void SendClicked()
        {
            if (!IsEnabled)
            {
                return;
            }
            if (Command != null && Command.CanExecute(CommandParameter))
            {
                Command.Execute(CommandParameter);
            }
            Clicked?.Invoke(this, EventArgs.Empty);
        }
    }

    public class ToolbarItem : MenuItem
    {
        public ToolbarItem()
        {
        }

        public ToolbarItem(string name, string icon, Action activated, ToolbarItemOrder order = ToolbarItemOrder.Default, int priority = 0)
        {
            Text = name;
            IconImageSource = icon;
            Order = order;
            Priority = priority;
            if (activated != null)
            {
                Clicked += (sender, e) => activated();
            }
        }

        public ToolbarItemOrder Order { get; set; }
        public int Priority { get; set; }
    }

    public interface INavigation
    {
        IReadOnlyList<Page> NavigationStack { get; }
        IReadOnlyList<Page> ModalStack { get; }
        void InsertPageBefore(Page page, Page before);
        Task<Page> PopAsync();
        Task<Page> PopAsync(bool animated);
        Task<Page> PopModalAsync();
        Task<Page> PopModalAsync(bool animated);
        Task PopToRootAsync();
        Task PopToRootAsync(bool animated);
        Task PushAsync(Page page);
        Task PushAsync(Page page, bool animated);
        Task PushModalAsync(Page page);
        Task PushModalAsync(Page page, bool animated);
        void RemovePage(Page page);
    }

    /// <summary>A page's navigation: its NavigationPage's stack and the application's modal stack.</summary>
    sealed class PageNavigation : INavigation
    {
        readonly Page page;
        internal NavigationPage LastHost;

        public PageNavigation(Page page)
        {
            this.page = page;
        }

        NavigationPage Host
        {
            get
            {
                for (Element element = page; element != null; element = element.Parent)
                {
                    if (element is NavigationPage navigationPage)
                    {
                        return LastHost = navigationPage;
                    }
                }
                // as in Xamarin, a page taken off its stack keeps navigating the stack it was on
                return LastHost ?? throw new InvalidOperationException("PushAsync is not supported globally, please use a NavigationPage.");
            }
        }

        static Application App => Application.Current ?? throw new InvalidOperationException("No Application.Current");

        public IReadOnlyList<Page> NavigationStack
        {
            get
            {
                try
                {
                    return Host.Stack;
                }
                catch (InvalidOperationException)
                {
                    return new Page[0];
                }
            }
        }

        public IReadOnlyList<Page> ModalStack => App.ModalStack;
        public void InsertPageBefore(Page page, Page before) => Host.InsertPageBefore(page, before);
        public Task<Page> PopAsync() => Host.PopAsync(true);
        public Task<Page> PopAsync(bool animated) => Host.PopAsync(animated);
        public Task<Page> PopModalAsync() => App.PopModalAsync();
        public Task<Page> PopModalAsync(bool animated) => App.PopModalAsync();
        public Task PopToRootAsync() => Host.PopToRootAsync(true);
        public Task PopToRootAsync(bool animated) => Host.PopToRootAsync(animated);
        public Task PushAsync(Page page) => Host.PushAsync(page, true);
        public Task PushAsync(Page page, bool animated) => Host.PushAsync(page, animated);
        public Task PushModalAsync(Page page) => App.PushModalAsync(page);
        public Task PushModalAsync(Page page, bool animated) => App.PushModalAsync(page);
        public void RemovePage(Page page) => Host.RemovePage(page);
    }

    public class Page : VisualElement
    {
        bool hasAppeared;

        public Page()
        {
            ToolbarItems = new ElementCollection<ToolbarItem>(this);
            Navigation = new PageNavigation(this);
        }

        public string Title { get; set; }
        public ImageSource IconImageSource { get; set; }
        public ImageSource BackgroundImageSource { get; set; }
        public Thickness Padding { get; set; }
        public bool IsBusy { get; set; }
        public IList<ToolbarItem> ToolbarItems { get; }
        public INavigation Navigation { get; }

        /// <summary>True while the page is on screen.</summary>
        public bool HasAppeared => hasAppeared;

        public event EventHandler Appearing;
        public event EventHandler Disappearing;

        protected virtual void OnAppearing()
        {
        }

        protected virtual void OnDisappearing()
        {
        }

        protected virtual bool OnBackButtonPressed()
        {
            return false;
        }

        /// <summary>The user pressed the device's back button; true when the page handled it.</summary>
        public bool SendBackButtonPressed() => OnBackButtonPressed();

        /// <summary>The page it shows inside itself, if any (NavigationPage, TabbedPage, CarouselPage).</summary>
        internal virtual Page ShownChild => null;

        public void SendAppearing()
        {
            if (hasAppeared)
            {
                return;
            }
            hasAppeared = true;
            OnAppearing();
            Appearing?.Invoke(this, EventArgs.Empty);
            ShownChild?.SendAppearing();
        }

        public void SendDisappearing()
        {
            if (!hasAppeared)
            {
                return;
            }
            hasAppeared = false;
            ShownChild?.SendDisappearing();
            OnDisappearing();
            Disappearing?.Invoke(this, EventArgs.Empty);
        }

        public Task DisplayAlert(string title, string message, string cancel)
        {
            return Application.Ask(new AlertRequest { Kind = AlertKind.Alert, Page = this, Title = title, Message = message, Cancel = cancel });
        }

        public async Task<bool> DisplayAlert(string title, string message, string accept, string cancel)
        {
            var answer = await Application.Ask(new AlertRequest { Kind = AlertKind.Alert, Page = this, Title = title, Message = message, Accept = accept, Cancel = cancel });
            return answer != null && answer == accept;
        }

        public Task<string> DisplayActionSheet(string title, string cancel, string destruction, params string[] buttons)
        {
            return Application.Ask(new AlertRequest
            {
                Kind = AlertKind.ActionSheet,
                Page = this,
                Title = title,
                Cancel = cancel,
                Destruction = destruction,
                Buttons = buttons ?? new string[0]
            });
        }

        public Task<string> DisplayPromptAsync(string title, string message, string accept = "OK", string cancel = "Cancel", string placeholder = null,
            int maxLength = -1, Keyboard keyboard = default(Keyboard), string initialValue = "")
        {
            return Application.Ask(new AlertRequest
            {
                Kind = AlertKind.Prompt,
                Page = this,
                Title = title,
                Message = message,
                Accept = accept,
                Cancel = cancel,
                Placeholder = placeholder,
                InitialValue = initialValue,
                Keyboard = keyboard
            });
        }
    }

    public class ContentPage : Page
    {
        View content;

        public View Content
        {
            get { return content; }
            set
            {
                Adopt(value, content);
                content = value;
                OnPropertyChanged(nameof(Content));
            }
        }

        public override IEnumerable<Element> LogicalChildren => content == null ? Enumerable.Empty<Element>() : new Element[] { content };
    }

    public class NavigationEventArgs : EventArgs
    {
        public NavigationEventArgs(Page page)
        {
            Page = page;
        }

        public Page Page { get; }
    }

    public partial class NavigationPage : Page
    {
        public static readonly BindableProperty HasBackButtonProperty = BindableProperty.CreateAttached("HasBackButton", typeof(bool), typeof(NavigationPage), true);
        public static readonly BindableProperty HasNavigationBarProperty = BindableProperty.CreateAttached("HasNavigationBar", typeof(bool), typeof(NavigationPage), true);
        public static readonly BindableProperty BackButtonTitleProperty = BindableProperty.CreateAttached("BackButtonTitle", typeof(string), typeof(NavigationPage), null);

        readonly List<Page> stack = new List<Page>();

        public NavigationPage()
        {
        }

        public NavigationPage(Page root)
        {
            Push(root);
        }

        public IReadOnlyList<Page> Stack => stack.ToArray();
        public Page CurrentPage => stack.LastOrDefault();
        public Page RootPage => stack.FirstOrDefault();
        public Color BarBackgroundColor { get; set; } = Color.Default;
        public Color BarTextColor { get; set; } = Color.Default;

        public event EventHandler<NavigationEventArgs> Pushed;
        public event EventHandler<NavigationEventArgs> Popped;
        public event EventHandler<NavigationEventArgs> PoppedToRoot;

        public override IEnumerable<Element> LogicalChildren => stack.ToArray();

        internal override Page ShownChild => CurrentPage;

        public static bool GetHasBackButton(Page page) => (bool)page.GetValue(HasBackButtonProperty);
        public static void SetHasBackButton(Page page, bool value) => page.SetValue(HasBackButtonProperty, value);
        public static bool GetHasNavigationBar(BindableObject page) => (bool)page.GetValue(HasNavigationBarProperty);
        public static void SetHasNavigationBar(BindableObject page, bool value) => page.SetValue(HasNavigationBarProperty, value);
        public static string GetBackButtonTitle(BindableObject page) => (string)page.GetValue(BackButtonTitleProperty);
        public static void SetBackButtonTitle(BindableObject page, string value) => page.SetValue(BackButtonTitleProperty, value);

        void Push(Page page)
        {
            if (stack.Contains(page))
            {
                throw new InvalidOperationException("Page must not already be in the navigation stack.");
            }
            stack.Add(page);
            page.Parent = this;
            // a page pushed here keeps navigating this stack once it is popped, as in Xamarin
            ((PageNavigation)page.Navigation).LastHost = this;
        }

        public Task PushAsync(Page page) => PushAsync(page, true);

        public Task PushAsync(Page page, bool animated)
        {
            var previous = CurrentPage;
            Push(page);
            if (HasAppeared)
            {
                previous?.SendDisappearing();
                page.SendAppearing();
            }
            Pushed?.Invoke(this, new NavigationEventArgs(page));
            return Task.CompletedTask;
        }

        public Task<Page> PopAsync() => PopAsync(true);

        public Task<Page> PopAsync(bool animated)
        {
            if (stack.Count <= 1)
            {
                return Task.FromResult<Page>(null);
            }
            var page = CurrentPage;
            stack.RemoveAt(stack.Count - 1);
            if (HasAppeared)
            {
                page.SendDisappearing();
                CurrentPage.SendAppearing();
            }
            page.Parent = null;
            Popped?.Invoke(this, new NavigationEventArgs(page));
            return Task.FromResult(page);
        }

        public Task PopToRootAsync() => PopToRootAsync(true);

        public Task PopToRootAsync(bool animated)
        {
            if (stack.Count <= 1)
            {
                return Task.CompletedTask;
            }
            var top = CurrentPage;
            var removed = stack.Skip(1).ToList();
            stack.RemoveRange(1, stack.Count - 1);
            if (HasAppeared)
            {
                top.SendDisappearing();
                RootPage.SendAppearing();
            }
            foreach (var page in removed)
            {
                page.Parent = null;
            }
            PoppedToRoot?.Invoke(this, new NavigationEventArgs(RootPage));
            return Task.CompletedTask;
        }

        public void InsertPageBefore(Page page, Page before)
        {
            var index = stack.IndexOf(before);
            if (index < 0)
            {
                throw new ArgumentException("before must be in the navigation stack");
            }
            stack.Insert(index, page);
            page.Parent = this;
        }

        public void RemovePage(Page page)
        {
            if (page == CurrentPage)
            {
                PopAsync(false);
                return;
            }
            if (stack.Remove(page))
            {
                page.Parent = null;
            }
        }

        protected override bool OnBackButtonPressed()
        {
            if (CurrentPage != null && CurrentPage.SendBackButtonPressed())
            {
                return true;
            }
            if (stack.Count > 1)
            {
                PopAsync();
                return true;
            }
            return false;
        }
    }

    public abstract class MultiPage<T> : Page where T : Page
    {
        T currentPage;

        protected MultiPage()
        {
            var children = new ObservableElementCollection<T>(this);
            children.Added += item =>
            {
                if (CurrentPage == null)
                {
                    CurrentPage = item;
                }
            };
            children.Removed += item =>
            {
                if (CurrentPage == item)
                {
                    CurrentPage = Children.FirstOrDefault();
                }
            };
            Children = children;
        }

        public IList<T> Children { get; }

        /// <summary>The shown child; setting it (as the host does when the user picks a tab) raises CurrentPageChanged.</summary>
        public T CurrentPage
        {
            get { return currentPage; }
            set
            {
                if (currentPage == value)
                {
                    return;
                }
                var previous = currentPage;
                currentPage = value;
                if (HasAppeared)
                {
                    previous?.SendDisappearing();
                    value?.SendAppearing();
                }
                OnCurrentPageChanged();
                CurrentPageChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        public event EventHandler CurrentPageChanged;

        protected virtual void OnCurrentPageChanged()
        {
        }

        public override IEnumerable<Element> LogicalChildren => Children.ToArray();

        internal override Page ShownChild => CurrentPage;
    }

    sealed class ObservableElementCollection<T> : ElementCollection<T> where T : Element
    {
        public ObservableElementCollection(Element owner) : base(owner)
        {
        }

        public event Action<T> Added;
        public event Action<T> Removed;

        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);
            Added?.Invoke(item);
        }

        protected override void RemoveItem(int index)
        {
            var item = this[index];
            base.RemoveItem(index);
            Removed?.Invoke(item);
        }
    }

    public partial class TabbedPage : MultiPage<Page>
    {
        public Color UnselectedTabColor { get; set; } = Color.Default;
        public Color SelectedTabColor { get; set; } = Color.Default;
        public Color BarBackgroundColor { get; set; } = Color.Default;
        public Color BarTextColor { get; set; } = Color.Default;
    }

    public class CarouselPage : MultiPage<ContentPage>
    {
    }

    public class Application : Element
    {
        static Application current;
        readonly List<Page> modalStack = new List<Page>();
        Page mainPage;
        ResourceDictionary resources;
        bool started;

        public Application()
        {
            current = this;
        }

        public static Application Current
        {
            get { return current; }
            set { current = value; }
        }

        /// <summary>
        /// Set by the host: answers DisplayAlert, DisplayActionSheet and DisplayPromptAsync with the text of the chosen
        /// button (or the typed text for a prompt; null for cancel). Without it every question is answered with Cancel.
        /// </summary>
        public static Func<AlertRequest, Task<string>> AlertHandler { get; set; }

        internal static Task<string> Ask(AlertRequest request)
        {
            var handler = AlertHandler;
            if (handler == null)
            {
                return Task.FromResult(request.Kind == AlertKind.Prompt ? null : request.Cancel);
            }
            return handler(request);
        }

        public Page MainPage
        {
            get { return mainPage; }
            set
            {
                if (mainPage == value)
                {
                    return;
                }
                var previous = mainPage;
                var modals = modalStack.ToList();
                modalStack.Clear();
                mainPage = value;
                if (value != null)
                {
                    value.Parent = this;
                }
                if (started)
                {
                    foreach (var modal in modals)
                    {
                        modal.SendDisappearing();
                    }
                    previous?.SendDisappearing();
                    value?.SendAppearing();
                }
                OnPropertyChanged(nameof(MainPage));
            }
        }

        public ResourceDictionary Resources
        {
            get { return resources ?? (resources = new ResourceDictionary()); }
            set { resources = value; }
        }

        public IDictionary<string, object> Properties { get; } = new Dictionary<string, object>();

        public IReadOnlyList<Page> ModalStack => modalStack.ToArray();

        /// <summary>The page on top: the last modal page, else the main page.</summary>
        public Page TopPage => modalStack.LastOrDefault() ?? mainPage;

        /// <summary>The innermost page on screen: TopPage, descending through navigation and tabbed pages.</summary>
        public Page VisiblePage
        {
            get
            {
                var page = TopPage;
                while (page?.ShownChild != null)
                {
                    page = page.ShownChild;
                }
                return page;
            }
        }

        public override IEnumerable<Element> LogicalChildren =>
            (mainPage == null ? Enumerable.Empty<Element>() : new Element[] { mainPage }).Concat(modalStack);

        internal Task PushModalAsync(Page page)
        {
            var below = TopPage;
            modalStack.Add(page);
            page.Parent = this;
            if (started)
            {
                below?.SendDisappearing();
                page.SendAppearing();
            }
            return Task.CompletedTask;
        }

        internal Task<Page> PopModalAsync()
        {
            if (modalStack.Count == 0)
            {
                throw new InvalidOperationException("PopModalAsync failed because modal stack is currently empty.");
            }
            var page = modalStack[modalStack.Count - 1];
            modalStack.RemoveAt(modalStack.Count - 1);
            if (started)
            {
                page.SendDisappearing();
                TopPage?.SendAppearing();
            }
            page.Parent = null;
            return Task.FromResult(page);
        }

        protected virtual void OnStart()
        {
        }

        protected virtual void OnSleep()
        {
        }

        protected virtual void OnResume()
        {
        }

        /// <summary>The host starts the app: OnStart, then the main page appears.</summary>
        public void SendStart()
        {
            OnStart();
            started = true;
            TopPage?.SendAppearing();
        }

        public void SendSleep()
        {
            OnSleep();
        }

        public void SendResume()
        {
            OnResume();
        }
    }
}
