// Stands in for Xamarin.Forms (not served as a package here): the element tree and the views.
// Every element knows its Parent and its LogicalChildren (the host walks them to print a page);
// user input is raised from outside through public Send* methods (SendClicked, SendTapped, ...)
// or by setting the bound property (Switch.IsToggled, Entry.Text, Picker.SelectedIndex, CheckBox.IsChecked).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Xamarin.Forms
{
    /// <summary>A list whose items get the owner as Parent (and so its BindingContext).</summary>
    public class ElementCollection<T> : Collection<T> where T : Element
    {
        readonly Element owner;

        public ElementCollection(Element owner)
        {
            this.owner = owner;
        }

        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);
            if (item != null)
            {
                item.Parent = owner;
            }
        }

        protected override void SetItem(int index, T item)
        {
            Release(this[index]);
            base.SetItem(index, item);
            if (item != null)
            {
                item.Parent = owner;
            }
        }

        protected override void RemoveItem(int index)
        {
            Release(this[index]);
            base.RemoveItem(index);
        }

        protected override void ClearItems()
        {
            foreach (var item in this)
            {
                Release(item);
            }
            base.ClearItems();
        }

        void Release(T item)
        {
            if (item != null && item.Parent == owner)
            {
                item.Parent = null;
            }
        }
    }

    public abstract class Element : BindableObject
    {
        Element parent;

        public Element Parent
        {
            get { return parent; }
            set
            {
                if (parent == value)
                {
                    return;
                }
                parent = value;
                if (value != null)
                {
                    SetInheritedBindingContext(this, value.BindingContext);
                }
                OnParentSet();
            }
        }

        public string AutomationId { get; set; }
        public string ClassId { get; set; }
        public string StyleId { get; set; }
        public IList<Effect> Effects { get; } = new List<Effect>();

        /// <summary>The children shown under this element, in order (the host walks these).</summary>
        public virtual IEnumerable<Element> LogicalChildren => Enumerable.Empty<Element>();

        protected virtual void OnParentSet()
        {
        }

        protected override void OnBindingContextChanged()
        {
            foreach (var child in LogicalChildren.ToList())
            {
                SetInheritedBindingContext(child, BindingContext);
            }
            base.OnBindingContextChanged();
        }

        /// <summary>The child is this element's from now on; the one it replaces, if still this element's, is let go.</summary>
        protected void Adopt(Element child, Element replaced = null)
        {
            if (replaced != null && replaced.Parent == this)
            {
                replaced.Parent = null;
            }
            if (child != null)
            {
                child.Parent = this;
            }
        }
    }

    public class Effect
    {
        public Element Element { get; internal set; }
        public string ResolveId { get; protected set; }
    }

    public class RoutingEffect : Effect
    {
        protected RoutingEffect(string effectId)
        {
            ResolveId = effectId;
        }
    }

    public abstract class GestureRecognizer : Element
    {
    }

    public class TappedEventArgs : EventArgs
    {
        public TappedEventArgs(object parameter)
        {
            Parameter = parameter;
        }

        public object Parameter { get; }
    }

    public sealed class TapGestureRecognizer : GestureRecognizer
    {
        public int NumberOfTapsRequired { get; set; } = 1;
        public ICommand Command { get; set; }
        public object CommandParameter { get; set; }

        public event EventHandler Tapped;

        /// <summary>The user tapped <paramref name="sender"/> (the view carrying this recognizer).</summary>
        public void SendTapped(View sender)
        {
            if (Command != null && Command.CanExecute(CommandParameter))
            {
                Command.Execute(CommandParameter);
            }
            Tapped?.Invoke(sender, new TappedEventArgs(CommandParameter));
        }
    }

    public class SwipedEventArgs : EventArgs
    {
        public SwipedEventArgs(object parameter, SwipeDirection direction)
        {
            Parameter = parameter;
            Direction = direction;
        }

        public object Parameter { get; }
        public SwipeDirection Direction { get; }
    }

    public sealed class SwipeGestureRecognizer : GestureRecognizer
    {
        public SwipeDirection Direction { get; set; }
        public ICommand Command { get; set; }
        public object CommandParameter { get; set; }
        public uint Threshold { get; set; } = 100;

        public event EventHandler<SwipedEventArgs> Swiped;

        public void SendSwiped(View sender, SwipeDirection direction)
        {
            if ((Direction & direction) == 0)
            {
                return;
            }
            if (Command != null && Command.CanExecute(CommandParameter))
            {
                Command.Execute(CommandParameter);
            }
            Swiped?.Invoke(sender, new SwipedEventArgs(CommandParameter, direction));
        }
    }

    public class FocusEventArgs : EventArgs
    {
        public FocusEventArgs(VisualElement visualElement, bool isFocused)
        {
            VisualElement = visualElement;
            IsFocused = isFocused;
        }

        public VisualElement VisualElement { get; }
        public bool IsFocused { get; }
    }

    public class VisualElement : Element
    {
        public static readonly BindableProperty IsVisibleProperty = BindableProperty.Create(nameof(IsVisible), typeof(bool), typeof(VisualElement), true);
        public static readonly BindableProperty IsEnabledProperty = BindableProperty.Create(nameof(IsEnabled), typeof(bool), typeof(VisualElement), true);
        public static readonly BindableProperty BackgroundColorProperty = BindableProperty.Create(nameof(BackgroundColor), typeof(Color), typeof(VisualElement), Color.Default);

        public bool IsVisible
        {
            get { return (bool)GetValue(IsVisibleProperty); }
            set { SetValue(IsVisibleProperty, value); }
        }

        public bool IsEnabled
        {
            get { return (bool)GetValue(IsEnabledProperty); }
            set { SetValue(IsEnabledProperty, value); }
        }

        public Color BackgroundColor
        {
            get { return (Color)GetValue(BackgroundColorProperty); }
            set { SetValue(BackgroundColorProperty, value); }
        }

        public double Opacity { get; set; } = 1;
        public static readonly BindableProperty WidthRequestProperty = BindableProperty.Create(nameof(WidthRequest), typeof(double), typeof(VisualElement), -1d);
        public static readonly BindableProperty HeightRequestProperty = BindableProperty.Create(nameof(HeightRequest), typeof(double), typeof(VisualElement), -1d);

        public double WidthRequest
        {
            get { return (double)GetValue(WidthRequestProperty); }
            set { SetValue(WidthRequestProperty, value); }
        }

        public double HeightRequest
        {
            get { return (double)GetValue(HeightRequestProperty); }
            set { SetValue(HeightRequestProperty, value); }
        }

        public double MinimumWidthRequest { get; set; } = -1;
        public double MinimumHeightRequest { get; set; } = -1;
        public double Scale { get; set; } = 1;
        public double Rotation { get; set; }
        public double TranslationX { get; set; }
        public double TranslationY { get; set; }
        public bool InputTransparent { get; set; }
        public Style Style { get; set; }
        public ResourceDictionary Resources { get; set; } = new ResourceDictionary();
        public IList<Behavior> Behaviors { get; } = new List<Behavior>();

        /// <summary>Nothing is laid out here: the size is the requested one, -1 when none was asked; the position is 0.</summary>
        public double Width => WidthRequest;
        public double Height => HeightRequest;
        public double X => 0;
        public double Y => 0;

        public bool IsFocused { get; private set; }

        public event EventHandler<FocusEventArgs> Focused;
        public event EventHandler<FocusEventArgs> Unfocused;

        public bool Focus()
        {
            IsFocused = true;
            Focused?.Invoke(this, new FocusEventArgs(this, true));
            return true;
        }

        public void Unfocus()
        {
            IsFocused = false;
            Unfocused?.Invoke(this, new FocusEventArgs(this, false));
        }
    }

    public abstract class Behavior : BindableObject
    {
    }

    public class View : VisualElement
    {
        public ElementCollection<GestureRecognizer> GestureRecognizers { get; }

        public View()
        {
            GestureRecognizers = new ElementCollection<GestureRecognizer>(this);
        }

        public static readonly BindableProperty MarginProperty = BindableProperty.Create(nameof(Margin), typeof(Thickness), typeof(View), default(Thickness));
        public static readonly BindableProperty HorizontalOptionsProperty = BindableProperty.Create(nameof(HorizontalOptions), typeof(LayoutOptions), typeof(View), LayoutOptions.Fill);
        public static readonly BindableProperty VerticalOptionsProperty = BindableProperty.Create(nameof(VerticalOptions), typeof(LayoutOptions), typeof(View), LayoutOptions.Fill);

        public Thickness Margin
        {
            get { return (Thickness)GetValue(MarginProperty); }
            set { SetValue(MarginProperty, value); }
        }

        public LayoutOptions HorizontalOptions
        {
            get { return (LayoutOptions)GetValue(HorizontalOptionsProperty); }
            set { SetValue(HorizontalOptionsProperty, value); }
        }

        public LayoutOptions VerticalOptions
        {
            get { return (LayoutOptions)GetValue(VerticalOptionsProperty); }
            set { SetValue(VerticalOptionsProperty, value); }
        }
    }

    public static class ViewExtensions
    {
        /// <summary>No animation is drawn: the view takes the final opacity at once.</summary>
        public static Task<bool> FadeTo(this VisualElement view, double opacity, uint length = 250, Easing easing = null)
        {
            view.Opacity = opacity;
            return Task.FromResult(true);
        }
    }

    public class Easing
    {
    }

    public class ContentView : View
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

        public Thickness Padding { get; set; }

        public override IEnumerable<Element> LogicalChildren => content == null ? Enumerable.Empty<Element>() : new Element[] { content };
    }

    public class Frame : ContentView
    {
        public float CornerRadius { get; set; } = -1;
        public bool HasShadow { get; set; } = true;
        public Color BorderColor { get; set; } = Color.Default;
        public bool IsClippedToBounds { get; set; }
    }

    public abstract class Layout : View
    {
        public Thickness Padding { get; set; }
        public bool IsClippedToBounds { get; set; }
    }

    public abstract class Layout<T> : Layout where T : View
    {
        protected Layout()
        {
            Children = new ElementCollection<T>(this);
        }

        public IList<T> Children { get; }

        public override IEnumerable<Element> LogicalChildren => Children;
    }

    public class StackLayout : Layout<View>
    {
        public StackOrientation Orientation { get; set; }
        public double Spacing { get; set; } = 6;
    }

    public class FlexLayout : Layout<View>
    {
        public FlexDirection Direction { get; set; } = FlexDirection.Row;
        public FlexWrap Wrap { get; set; }
        public FlexJustify JustifyContent { get; set; }
        public FlexAlignItems AlignItems { get; set; }
    }

    public class RowDefinition
    {
        public RowDefinition()
        {
        }

        public RowDefinition(GridLength height)
        {
            Height = height;
        }

        public GridLength Height { get; set; } = GridLength.Star;
    }

    public class ColumnDefinition
    {
        public ColumnDefinition()
        {
        }

        public ColumnDefinition(GridLength width)
        {
            Width = width;
        }

        public GridLength Width { get; set; } = GridLength.Star;
    }

    public sealed class RowDefinitionCollection : List<RowDefinition>
    {
    }

    public sealed class ColumnDefinitionCollection : List<ColumnDefinition>
    {
    }

    public class Grid : Layout<View>
    {
        public static readonly BindableProperty RowProperty = BindableProperty.CreateAttached("Row", typeof(int), typeof(Grid), 0);
        public static readonly BindableProperty ColumnProperty = BindableProperty.CreateAttached("Column", typeof(int), typeof(Grid), 0);
        public static readonly BindableProperty RowSpanProperty = BindableProperty.CreateAttached("RowSpan", typeof(int), typeof(Grid), 1);
        public static readonly BindableProperty ColumnSpanProperty = BindableProperty.CreateAttached("ColumnSpan", typeof(int), typeof(Grid), 1);

        public Grid()
        {
            Children = new GridChildren(this);
        }

        public new IGridList<View> Children { get; }

        public RowDefinitionCollection RowDefinitions { get; set; } = new RowDefinitionCollection();
        public ColumnDefinitionCollection ColumnDefinitions { get; set; } = new ColumnDefinitionCollection();
        public double RowSpacing { get; set; } = 6;
        public double ColumnSpacing { get; set; } = 6;

        public override IEnumerable<Element> LogicalChildren => base.Children;

        public static int GetRow(BindableObject bindable) => (int)bindable.GetValue(RowProperty);
        public static int GetColumn(BindableObject bindable) => (int)bindable.GetValue(ColumnProperty);
        public static int GetRowSpan(BindableObject bindable) => (int)bindable.GetValue(RowSpanProperty);
        public static int GetColumnSpan(BindableObject bindable) => (int)bindable.GetValue(ColumnSpanProperty);
        public static void SetRow(BindableObject bindable, int value) => bindable.SetValue(RowProperty, value);
        public static void SetColumn(BindableObject bindable, int value) => bindable.SetValue(ColumnProperty, value);
        public static void SetRowSpan(BindableObject bindable, int value) => bindable.SetValue(RowSpanProperty, value);
        public static void SetColumnSpan(BindableObject bindable, int value) => bindable.SetValue(ColumnSpanProperty, value);

        public interface IGridList<T> : IList<T> where T : View
        {
            void Add(View view, int column, int row);
            void Add(View view, int left, int right, int top, int bottom);
        }

        sealed class GridChildren : IGridList<View>
        {
            readonly Grid grid;

            public GridChildren(Grid grid)
            {
                this.grid = grid;
            }

            IList<View> Inner => ((Layout<View>)grid).Children;

            public void Add(View view, int column, int row)
            {
                SetColumn(view, column);
                SetRow(view, row);
                Inner.Add(view);
            }

            public void Add(View view, int left, int right, int top, int bottom)
            {
                SetColumn(view, left);
                SetRow(view, top);
                SetColumnSpan(view, right - left);
                SetRowSpan(view, bottom - top);
                Inner.Add(view);
            }

            public View this[int index] { get => Inner[index]; set => Inner[index] = value; }
            public int Count => Inner.Count;
            public bool IsReadOnly => false;
            public void Add(View item) => Inner.Add(item);
            public void Clear() => Inner.Clear();
            public bool Contains(View item) => Inner.Contains(item);
            public void CopyTo(View[] array, int arrayIndex) => Inner.CopyTo(array, arrayIndex);
            public IEnumerator<View> GetEnumerator() => Inner.GetEnumerator();
            public int IndexOf(View item) => Inner.IndexOf(item);
            public void Insert(int index, View item) => Inner.Insert(index, item);
            public bool Remove(View item) => Inner.Remove(item);
            public void RemoveAt(int index) => Inner.RemoveAt(index);
            IEnumerator IEnumerable.GetEnumerator() => Inner.GetEnumerator();
        }
    }

    public class ScrolledEventArgs : EventArgs
    {
        public ScrolledEventArgs(double x, double y)
        {
            ScrollX = x;
            ScrollY = y;
        }

        public double ScrollX { get; }
        public double ScrollY { get; }
    }

    public class ScrollView : Layout
    {
        View content;

        public View Content
        {
            get { return content; }
            set
            {
                Adopt(value, content);
                content = value;
            }
        }

        public ScrollOrientation Orientation { get; set; }
        public double ScrollX { get; private set; }
        public double ScrollY { get; private set; }

        public event EventHandler<ScrolledEventArgs> Scrolled;

        public override IEnumerable<Element> LogicalChildren => content == null ? Enumerable.Empty<Element>() : new Element[] { content };

        public Task ScrollToAsync(double x, double y, bool animated)
        {
            ScrollX = x;
            ScrollY = y;
            Scrolled?.Invoke(this, new ScrolledEventArgs(x, y));
            return Task.CompletedTask;
        }

        public Task ScrollToAsync(Element element, ScrollToPosition position, bool animated)
        {
            return Task.CompletedTask;
        }
    }

    public enum ScrollToPosition
    {
        MakeVisible,
        Start,
        Center,
        End
    }

    public class Label : View
    {
        // as in Xamarin, setting one of Text and FormattedText clears the other
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(Label), null,
            propertyChanged: (bindable, oldValue, newValue) => { if (newValue != null) ((Label)bindable).FormattedText = null; });
        public static readonly BindableProperty FormattedTextProperty = BindableProperty.Create(nameof(FormattedText), typeof(FormattedString), typeof(Label), null,
            propertyChanged: (bindable, oldValue, newValue) => { if (newValue != null) ((Label)bindable).Text = null; });
        public static readonly BindableProperty TextColorProperty = BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(Label), Color.Default);

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public FormattedString FormattedText
        {
            get { return (FormattedString)GetValue(FormattedTextProperty); }
            set { SetValue(FormattedTextProperty, value); }
        }

        public Color TextColor
        {
            get { return (Color)GetValue(TextColorProperty); }
            set { SetValue(TextColorProperty, value); }
        }

        public static readonly BindableProperty FontSizeProperty = BindableProperty.Create(nameof(FontSize), typeof(double), typeof(Label), 14d);

        public double FontSize
        {
            get { return (double)GetValue(FontSizeProperty); }
            set { SetValue(FontSizeProperty, value); }
        }

        public FontAttributes FontAttributes { get; set; }
        public string FontFamily { get; set; }
        public TextAlignment HorizontalTextAlignment { get; set; }
        public TextAlignment VerticalTextAlignment { get; set; }
        public LineBreakMode LineBreakMode { get; set; } = LineBreakMode.WordWrap;
        public int MaxLines { get; set; } = -1;
        public TextDecorations TextDecorations { get; set; }
        public Thickness Padding { get; set; }
        public double LineHeight { get; set; } = -1;
    }

    public class Button : View
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(Button), null);

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public Color TextColor { get; set; } = Color.Default;
        public double FontSize { get; set; } = 14;
        public FontAttributes FontAttributes { get; set; }
        public string FontFamily { get; set; }
        public int CornerRadius { get; set; } = -1;
        public Color BorderColor { get; set; } = Color.Default;
        public double BorderWidth { get; set; } = -1;
        public Thickness Padding { get; set; }
        public ImageSource ImageSource { get; set; }
        public ICommand Command { get; set; }
        public object CommandParameter { get; set; }

        public event EventHandler Clicked;
        public event EventHandler Pressed;
        public event EventHandler Released;

        /// <summary>The user pressed the button.</summary>
        public void SendClicked()
        {
            if (!IsEnabled)
            {
                return;
            }
            Pressed?.Invoke(this, EventArgs.Empty);
            Released?.Invoke(this, EventArgs.Empty);
            if (Command != null && Command.CanExecute(CommandParameter))
            {
                Command.Execute(CommandParameter);
            }
            Clicked?.Invoke(this, EventArgs.Empty);
        }
    }

    public class Image : View
    {
        public static readonly BindableProperty SourceProperty = BindableProperty.Create(nameof(Source), typeof(ImageSource), typeof(Image), null);

        public ImageSource Source
        {
            get { return (ImageSource)GetValue(SourceProperty); }
            set { SetValue(SourceProperty, value); }
        }

        public Aspect Aspect { get; set; }
        public bool IsOpaque { get; set; }
        public bool IsLoading => false;
    }

    public class ActivityIndicator : View
    {
        public bool IsRunning { get; set; }
        public Color Color { get; set; } = Color.Default;
    }

    public class BoxView : View
    {
        public Color Color { get; set; } = Color.Default;
        public double CornerRadius { get; set; }
    }

    public class TextChangedEventArgs : EventArgs
    {
        public TextChangedEventArgs(string oldTextValue, string newTextValue)
        {
            OldTextValue = oldTextValue;
            NewTextValue = newTextValue;
        }

        public string OldTextValue { get; }
        public string NewTextValue { get; }
    }

    public abstract class InputView : View
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(InputView), null,
            BindingMode.TwoWay, propertyChanged: (bindable, oldValue, newValue) =>
                ((InputView)bindable).TextChanged?.Invoke(bindable, new TextChangedEventArgs((string)oldValue, (string)newValue)));

        /// <summary>Setting Text (as the host does when the user types) raises TextChanged.</summary>
        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public string Placeholder { get; set; }
        public Color PlaceholderColor { get; set; } = Color.Default;
        public Color TextColor { get; set; } = Color.Default;
        public double FontSize { get; set; } = 14;
        public FontAttributes FontAttributes { get; set; }
        public Keyboard Keyboard { get; set; } = Keyboard.Default;
        public int MaxLength { get; set; } = int.MaxValue;
        public bool IsReadOnly { get; set; }
        public bool IsSpellCheckEnabled { get; set; }
        public TextAlignment HorizontalTextAlignment { get; set; }
        public TextAlignment VerticalTextAlignment { get; set; }

        public event EventHandler<TextChangedEventArgs> TextChanged;
    }

    public class Entry : InputView
    {
        public bool IsPassword { get; set; }
        public bool IsTextPredictionEnabled { get; set; } = true;
        public ICommand ReturnCommand { get; set; }

        public event EventHandler Completed;

        /// <summary>The user pressed return in the entry.</summary>
        public void SendCompleted()
        {
            if (!IsEnabled)
            {
                return;
            }
            Completed?.Invoke(this, EventArgs.Empty);
            if (ReturnCommand != null && ReturnCommand.CanExecute(null))
            {
                ReturnCommand.Execute(null);
            }
        }
    }

    public class SearchBar : InputView
    {
        public ICommand SearchCommand { get; set; }
        public object SearchCommandParameter { get; set; }
        public Color CancelButtonColor { get; set; } = Color.Default;

        public event EventHandler SearchButtonPressed;

        /// <summary>The user pressed the search button.</summary>
        public void OnSearchButtonPressed()
        {
            if (SearchCommand != null && SearchCommand.CanExecute(SearchCommandParameter))
            {
                SearchCommand.Execute(SearchCommandParameter);
            }
            SearchButtonPressed?.Invoke(this, EventArgs.Empty);
        }
    }

    public class ToggledEventArgs : EventArgs
    {
        public ToggledEventArgs(bool value)
        {
            Value = value;
        }

        public bool Value { get; }
    }

    public class Switch : View
    {
        public static readonly BindableProperty IsToggledProperty = BindableProperty.Create(nameof(IsToggled), typeof(bool), typeof(Switch), false,
            BindingMode.TwoWay, propertyChanged: (bindable, oldValue, newValue) =>
                ((Switch)bindable).Toggled?.Invoke(bindable, new ToggledEventArgs((bool)newValue)));

        /// <summary>Setting IsToggled (as the host does when the user flips it) raises Toggled.</summary>
        public bool IsToggled
        {
            get { return (bool)GetValue(IsToggledProperty); }
            set { SetValue(IsToggledProperty, value); }
        }

        public Color OnColor { get; set; } = Color.Default;
        public Color ThumbColor { get; set; } = Color.Default;

        public event EventHandler<ToggledEventArgs> Toggled;
    }

    public class CheckedChangedEventArgs : EventArgs
    {
        public CheckedChangedEventArgs(bool value)
        {
            Value = value;
        }

        public bool Value { get; }
    }

    public class CheckBox : View
    {
        public static readonly BindableProperty IsCheckedProperty = BindableProperty.Create(nameof(IsChecked), typeof(bool), typeof(CheckBox), false,
            BindingMode.TwoWay, propertyChanged: (bindable, oldValue, newValue) =>
                ((CheckBox)bindable).CheckedChanged?.Invoke(bindable, new CheckedChangedEventArgs((bool)newValue)));

        public bool IsChecked
        {
            get { return (bool)GetValue(IsCheckedProperty); }
            set { SetValue(IsCheckedProperty, value); }
        }

        public Color Color { get; set; } = Color.Default;

        public event EventHandler<CheckedChangedEventArgs> CheckedChanged;
    }

    public class Picker : View
    {
        public static readonly BindableProperty SelectedIndexProperty = BindableProperty.Create(nameof(SelectedIndex), typeof(int), typeof(Picker), -1,
            BindingMode.TwoWay, propertyChanged: (bindable, oldValue, newValue) =>
                ((Picker)bindable).SelectedIndexChanged?.Invoke(bindable, EventArgs.Empty));

        IList itemsSource;

        public Picker()
        {
            Items = new ObservableCollection<string>();
        }

        /// <summary>The choices shown (from Items, or from ItemsSource when set).</summary>
        public IList<string> Items { get; }

        public IList ItemsSource
        {
            get { return itemsSource; }
            set
            {
                itemsSource = value;
                Items.Clear();
                if (value != null)
                {
                    foreach (var item in value)
                    {
                        Items.Add(item?.ToString());
                    }
                }
            }
        }

        /// <summary>Setting SelectedIndex (as the host does when the user picks) raises SelectedIndexChanged.</summary>
        public int SelectedIndex
        {
            get { return (int)GetValue(SelectedIndexProperty); }
            set { SetValue(SelectedIndexProperty, value); }
        }

        public object SelectedItem
        {
            get
            {
                var index = SelectedIndex;
                if (index < 0)
                {
                    return null;
                }
                if (itemsSource != null)
                {
                    return index < itemsSource.Count ? itemsSource[index] : null;
                }
                return index < Items.Count ? Items[index] : null;
            }
            set
            {
                SelectedIndex = itemsSource != null ? itemsSource.IndexOf(value) : Items.IndexOf(value as string);
            }
        }

        public string Title { get; set; }
        public Color TitleColor { get; set; } = Color.Default;
        public Color TextColor { get; set; } = Color.Default;
        public double FontSize { get; set; } = 14;

        public event EventHandler SelectedIndexChanged;
    }
}
