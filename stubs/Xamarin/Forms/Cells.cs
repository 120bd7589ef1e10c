// Stands in for Xamarin.Forms (not served as a package here): cells, templates and the item views.
// ListView and CollectionView materialise one cell (or view) per item of ItemsSource from ItemTemplate, with
// BindingContext = item, and rebuild them when ItemsSource, ItemTemplate or an observable source changes.
// The host reads TemplatedItems and selects with SendItemTapped (ListView) or SelectedItem (CollectionView).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;

namespace Xamarin.Forms
{
    public class DataTemplate
    {
        readonly Func<object> loadTemplate;
        readonly Dictionary<BindableProperty, BindingBase> bindings = new Dictionary<BindableProperty, BindingBase>();
        readonly Dictionary<BindableProperty, object> values = new Dictionary<BindableProperty, object>();

        public DataTemplate(Type type)
        {
            Type = type;
            loadTemplate = () => Activator.CreateInstance(type);
        }

        public DataTemplate(Func<object> loadTemplate)
        {
            this.loadTemplate = loadTemplate;
        }

        public Type Type { get; }

        public void SetBinding(BindableProperty property, BindingBase binding)
        {
            bindings[property] = binding;
        }

        public void SetBinding(BindableProperty property, string path)
        {
            SetBinding(property, new Binding(path));
        }

        public void SetValue(BindableProperty property, object value)
        {
            values[property] = value;
        }

        public object CreateContent()
        {
            var content = loadTemplate();
            if (content is BindableObject bindable)
            {
                foreach (var pair in values)
                {
                    bindable.SetValue(pair.Key, pair.Value);
                }
                foreach (var pair in bindings)
                {
                    bindable.SetBinding(pair.Key, pair.Value.Clone());
                }
            }
            return content;
        }
    }

    public abstract class Cell : Element
    {
        public const int DefaultCellHeight = 40;

        public IList<MenuItem> ContextActions { get; } = new List<MenuItem>();
        public double Height { get; set; } = -1;
        public bool IsEnabled { get; set; } = true;

        public event EventHandler Tapped;

        protected virtual void OnTapped()
        {
            Tapped?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>The user tapped the cell itself.</summary>
        public void SendTapped()
        {
            OnTapped();
        }
    }

    public class TextCell : Cell
    {
        public string Text { get; set; }
        public string Detail { get; set; }
    }

    public class ViewCell : Cell
    {
        View view;

        public View View
        {
            get { return view; }
            set
            {
                Adopt(value, view);
                view = value;
            }
        }

        public override IEnumerable<Element> LogicalChildren => view == null ? Enumerable.Empty<Element>() : new Element[] { view };
    }

    public class SelectedItemChangedEventArgs : EventArgs
    {
        public SelectedItemChangedEventArgs(object selectedItem, int selectedItemIndex)
        {
            SelectedItem = selectedItem;
            SelectedItemIndex = selectedItemIndex;
        }

        public object SelectedItem { get; }
        public int SelectedItemIndex { get; }
    }

    public class ItemTappedEventArgs : EventArgs
    {
        public ItemTappedEventArgs(object group, object item, int itemIndex)
        {
            Group = group;
            Item = item;
            ItemIndex = itemIndex;
        }

        public object Group { get; }
        public object Item { get; }
        public int ItemIndex { get; }
    }

    public enum ListViewSelectionMode
    {
        None,
        Single
    }

    /// <summary>Keeps one materialised element per item of a source, rebuilt when the source changes.</summary>
    sealed class TemplatedItems<T> where T : Element
    {
        readonly Element owner;
        readonly Func<object, T> create;
        INotifyCollectionChanged observed;
        List<T> items;

        public TemplatedItems(Element owner, Func<object, T> create)
        {
            this.owner = owner;
            this.create = create;
        }

        public IEnumerable Source { get; private set; }

        public void Reset(IEnumerable source)
        {
            if (observed != null)
            {
                observed.CollectionChanged -= SourceChanged;
            }
            Source = source;
            observed = source as INotifyCollectionChanged;
            if (observed != null)
            {
                observed.CollectionChanged += SourceChanged;
            }
            Release();
            items = null;
        }

        void SourceChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Release();
            items = null;
        }

        void Release()
        {
            foreach (var item in items ?? new List<T>())
            {
                if (item.Parent == owner)
                {
                    item.Parent = null;
                }
            }
        }

        public IReadOnlyList<T> Items
        {
            get
            {
                if (items == null)
                {
                    items = new List<T>();
                    foreach (var item in Source?.Cast<object>().ToList() ?? new List<object>())
                    {
                        var element = create(item);
                        element.BindingContext = item;
                        element.Parent = owner;
                        items.Add(element);
                    }
                }
                return items;
            }
        }

        public int IndexOf(object item)
        {
            var index = 0;
            foreach (var each in Source ?? new object[0])
            {
                if (Equals(each, item))
                {
                    return index;
                }
                index++;
            }
            return -1;
        }
    }

    public class ListView : View
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(ListView), null,
            propertyChanged: (bindable, oldValue, newValue) => ((ListView)bindable).cells.Reset((IEnumerable)newValue));

        public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(ListView), null,
            BindingMode.OneWayToSource, propertyChanged: (bindable, oldValue, newValue) =>
            {
                var listView = (ListView)bindable;
                listView.ItemSelected?.Invoke(listView, new SelectedItemChangedEventArgs(newValue, newValue == null ? -1 : listView.cells.IndexOf(newValue)));
            });

        readonly TemplatedItems<Cell> cells;
        DataTemplate itemTemplate;
        object header;
        object footer;

        public ListView()
        {
            cells = new TemplatedItems<Cell>(this, CreateCell);
        }

        public ListView(ListViewCachingStrategy strategy) : this()
        {
        }

        Cell CreateCell(object item)
        {
            if (itemTemplate == null)
            {
                return new TextCell { Text = item?.ToString() };
            }
            return (Cell)itemTemplate.CreateContent();
        }

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public DataTemplate ItemTemplate
        {
            get { return itemTemplate; }
            set
            {
                itemTemplate = value;
                cells.Reset(ItemsSource);
            }
        }

        /// <summary>Setting SelectedItem raises ItemSelected.</summary>
        public object SelectedItem
        {
            get { return GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }

        /// <summary>One cell per item, BindingContext = item.</summary>
        public IReadOnlyList<Cell> TemplatedItems => cells.Items;

        public object Header
        {
            get { return header; }
            set
            {
                header = value;
                Adopt(value as Element);
            }
        }

        public object Footer
        {
            get { return footer; }
            set
            {
                footer = value;
                Adopt(value as Element);
            }
        }

        public ListViewSelectionMode SelectionMode { get; set; } = ListViewSelectionMode.Single;
        public bool HasUnevenRows { get; set; }
        public int RowHeight { get; set; } = -1;
        public SeparatorVisibility SeparatorVisibility { get; set; }
        public Color SeparatorColor { get; set; } = Color.Default;
        public bool IsPullToRefreshEnabled { get; set; }
        public bool IsRefreshing { get; set; }

        public event EventHandler<SelectedItemChangedEventArgs> ItemSelected;
        public event EventHandler<ItemTappedEventArgs> ItemTapped;

        /// <summary>The user tapped the row of <paramref name="item"/>: selection (unless SelectionMode is None), then ItemTapped.</summary>
        public void SendItemTapped(object item)
        {
            var index = cells.IndexOf(item);
            var cell = index >= 0 && index < cells.Items.Count ? cells.Items[index] : null;
            if (SelectionMode != ListViewSelectionMode.None)
            {
                SelectedItem = item;
            }
            cell?.SendTapped();
            ItemTapped?.Invoke(this, new ItemTappedEventArgs(null, item, index));
        }

        public override IEnumerable<Element> LogicalChildren
        {
            get
            {
                var children = new List<Element>();
                if (header is Element headerElement)
                {
                    children.Add(headerElement);
                }
                children.AddRange(cells.Items);
                if (footer is Element footerElement)
                {
                    children.Add(footerElement);
                }
                return children;
            }
        }
    }

    public enum ListViewCachingStrategy
    {
        RetainElement,
        RecycleElement,
        RecycleElementAndDataTemplate
    }

    public abstract class ItemsLayout
    {
        protected ItemsLayout(ItemsLayoutOrientation orientation)
        {
            Orientation = orientation;
        }

        public ItemsLayoutOrientation Orientation { get; }
    }

    public class LinearItemsLayout : ItemsLayout
    {
        public LinearItemsLayout(ItemsLayoutOrientation orientation) : base(orientation)
        {
        }
    }

    public class GridItemsLayout : ItemsLayout
    {
        public GridItemsLayout(int span, ItemsLayoutOrientation orientation) : base(orientation)
        {
            Span = span;
        }

        public GridItemsLayout(ItemsLayoutOrientation orientation) : this(1, orientation)
        {
        }

        public int Span { get; set; }
    }

    public abstract class ItemsView : View
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(ItemsView), null,
            propertyChanged: (bindable, oldValue, newValue) => ((ItemsView)bindable).views.Reset((IEnumerable)newValue));

        readonly TemplatedItems<View> views;
        DataTemplate itemTemplate;

        protected ItemsView()
        {
            views = new TemplatedItems<View>(this, item => itemTemplate == null
                ? new Label { Text = item?.ToString() }
                : (View)itemTemplate.CreateContent());
        }

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public DataTemplate ItemTemplate
        {
            get { return itemTemplate; }
            set
            {
                itemTemplate = value;
                views.Reset(ItemsSource);
            }
        }

        public object EmptyView { get; set; }

        /// <summary>One view per item, BindingContext = item.</summary>
        public IReadOnlyList<View> TemplatedItems => views.Items;

        public override IEnumerable<Element> LogicalChildren => views.Items;
    }

    public class SelectionChangedEventArgs : EventArgs
    {
        public SelectionChangedEventArgs(IReadOnlyList<object> previousSelection, IReadOnlyList<object> currentSelection)
        {
            PreviousSelection = previousSelection;
            CurrentSelection = currentSelection;
        }

        public IReadOnlyList<object> PreviousSelection { get; }
        public IReadOnlyList<object> CurrentSelection { get; }
    }

    public class SelectableItemsView : ItemsView
    {
        public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(SelectableItemsView), null,
            BindingMode.TwoWay, propertyChanged: (bindable, oldValue, newValue) =>
            {
                var view = (SelectableItemsView)bindable;
                view.SelectionChanged?.Invoke(view, new SelectionChangedEventArgs(
                    oldValue == null ? new object[0] : new[] { oldValue },
                    newValue == null ? new object[0] : new[] { newValue }));
            });

        public SelectionMode SelectionMode { get; set; }

        /// <summary>Setting SelectedItem (as the host does when the user picks an item) raises SelectionChanged.</summary>
        public object SelectedItem
        {
            get { return GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }

        public event EventHandler<SelectionChangedEventArgs> SelectionChanged;
    }

    public class StructuredItemsView : SelectableItemsView
    {
        public ItemsLayout ItemsLayout { get; set; } = new LinearItemsLayout(ItemsLayoutOrientation.Vertical);
    }

    public class CollectionView : StructuredItemsView
    {
    }

    public abstract class TableSectionBase<T> : ObservableCollection<T> where T : class
    {
        protected TableSectionBase()
        {
        }

        protected TableSectionBase(string title)
        {
            Title = title;
        }

        public string Title { get; set; }
    }

    public sealed class TableSection : TableSectionBase<Cell>
    {
        public TableSection()
        {
        }

        public TableSection(string title) : base(title)
        {
        }
    }

    public sealed class TableRoot : TableSectionBase<TableSection>
    {
        public TableRoot()
        {
        }

        public TableRoot(string title) : base(title)
        {
        }
    }

    public enum TableIntent
    {
        Menu,
        Settings,
        Form,
        Data
    }

    public class TableView : View
    {
        TableRoot root;

        public TableView()
        {
        }

        public TableView(TableRoot root)
        {
            Root = root;
        }

        /// <summary>The sections; their cells get this view as Parent, also when added later.</summary>
        public TableRoot Root
        {
            get { return root; }
            set
            {
                if (root != null)
                {
                    root.CollectionChanged -= Changed;
                }
                root = value;
                if (root != null)
                {
                    root.CollectionChanged += Changed;
                }
                Changed(null, null);
            }
        }

        public TableIntent Intent { get; set; }
        public bool HasUnevenRows { get; set; }
        public int RowHeight { get; set; } = -1;

        void Changed(object sender, NotifyCollectionChangedEventArgs e)
        {
            foreach (var section in root ?? new TableRoot())
            {
                section.CollectionChanged -= Changed;
                section.CollectionChanged += Changed;
                foreach (var cell in section)
                {
                    cell.Parent = this;
                }
            }
        }

        public override IEnumerable<Element> LogicalChildren => (root ?? new TableRoot()).SelectMany(section => section).ToList();
    }
}
