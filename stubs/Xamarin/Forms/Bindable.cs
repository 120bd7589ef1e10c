// Stands in for Xamarin.Forms (not served as a package here): bindable objects and data binding.
// BindableObject keeps property values, a BindingContext inherited down the element tree, and
// bindings whose property path is read by reflection from the BindingContext (or Binding.Source),
// re-read when the context changes or an INotifyPropertyChanged source reports a change.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows.Input;

namespace Xamarin.Forms
{
    public enum BindingMode
    {
        Default,
        TwoWay,
        OneWay,
        OneWayToSource,
        OneTime
    }

    public delegate void BindingPropertyChangedDelegate(BindableObject bindable, object oldValue, object newValue);

    public delegate bool ValidateValueDelegate(BindableObject bindable, object value);

    public delegate object CreateDefaultValueDelegate(BindableObject bindable);

    public sealed class BindableProperty
    {
        BindableProperty(string propertyName, Type returnType, Type declaringType, object defaultValue, BindingMode defaultBindingMode,
            BindingPropertyChangedDelegate propertyChanged, CreateDefaultValueDelegate defaultValueCreator)
        {
            PropertyName = propertyName;
            ReturnType = returnType;
            DeclaringType = declaringType;
            DefaultBindingMode = defaultBindingMode == BindingMode.Default ? BindingMode.OneWay : defaultBindingMode;
            if (defaultValue == null && returnType.IsValueType)
            {
                defaultValue = Activator.CreateInstance(returnType);
            }
            DefaultValue = defaultValue;
            PropertyChanged = propertyChanged;
            DefaultValueCreator = defaultValueCreator;
        }

        public string PropertyName { get; }
        public Type ReturnType { get; }
        public Type DeclaringType { get; }
        public object DefaultValue { get; }
        public BindingMode DefaultBindingMode { get; }
        internal BindingPropertyChangedDelegate PropertyChanged { get; }
        internal CreateDefaultValueDelegate DefaultValueCreator { get; }

        public static BindableProperty Create(string propertyName, Type returnType, Type declaringType, object defaultValue = null,
            BindingMode defaultBindingMode = BindingMode.OneWay, ValidateValueDelegate validateValue = null,
            BindingPropertyChangedDelegate propertyChanged = null, BindingPropertyChangedDelegate propertyChanging = null,
            Delegate coerceValue = null, CreateDefaultValueDelegate defaultValueCreator = null)
        {
            return new BindableProperty(propertyName, returnType, declaringType, defaultValue, defaultBindingMode, propertyChanged, defaultValueCreator);
        }

        public static BindableProperty CreateAttached(string propertyName, Type returnType, Type declaringType, object defaultValue,
            BindingMode defaultBindingMode = BindingMode.OneWay, ValidateValueDelegate validateValue = null,
            BindingPropertyChangedDelegate propertyChanged = null)
        {
            return new BindableProperty(propertyName, returnType, declaringType, defaultValue, defaultBindingMode, propertyChanged, null);
        }

        public override string ToString() => DeclaringType.Name + "." + PropertyName;

        /// <summary>Makes a value fit the property's type, as Xamarin's type converters do.</summary>
        internal object Coerce(object value)
        {
            return ValueConversion.ConvertTo(value, ReturnType);
        }
    }

    static class ValueConversion
    {
        public static object ConvertTo(object value, Type type)
        {
            if (value == null || type == typeof(object) || type.IsInstanceOfType(value))
            {
                return value;
            }
            var target = Nullable.GetUnderlyingType(type) ?? type;
            foreach (var holder in new[] { target, value.GetType() })
            {
                foreach (var method in holder.GetMethods(BindingFlags.Public | BindingFlags.Static))
                {
                    if ((method.Name == "op_Implicit" || method.Name == "op_Explicit") && method.ReturnType == target
                        && method.GetParameters()[0].ParameterType.IsInstanceOfType(value))
                    {
                        return method.Invoke(null, new[] { value });
                    }
                }
            }
            if (target.IsEnum)
            {
                return value is string name ? Enum.Parse(target, name) : Enum.ToObject(target, value);
            }
            if (target == typeof(string))
            {
                return value.ToString();
            }
            if (target == typeof(Color) && value is string colour)
            {
                return Color.Parse(colour);
            }
            if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(target))
            {
                return Convert.ChangeType(value, target, CultureInfo.InvariantCulture);
            }
            return value;
        }
    }

    public abstract class BindableObject : INotifyPropertyChanged
    {
        public static readonly BindableProperty BindingContextProperty =
            BindableProperty.Create(nameof(BindingContext), typeof(object), typeof(BindableObject), null);

        readonly Dictionary<BindableProperty, object> values = new Dictionary<BindableProperty, object>();
        readonly Dictionary<BindableProperty, BindingBase> bindings = new Dictionary<BindableProperty, BindingBase>();
        object bindingContext;
        bool bindingContextSet;
        BindableProperty applyingBinding;

        public event PropertyChangedEventHandler PropertyChanged;
        public event PropertyChangingEventHandler PropertyChanging;
        public event EventHandler BindingContextChanged;

        public object BindingContext
        {
            get { return bindingContext; }
            set
            {
                bindingContextSet = value != null;
                SetBindingContextCore(value);
            }
        }

        /// <summary>Takes the parent's context unless this object was given its own.</summary>
        public static void SetInheritedBindingContext(BindableObject bindable, object value)
        {
            if (bindable == null || bindable.bindingContextSet)
            {
                return;
            }
            bindable.SetBindingContextCore(value);
        }

        void SetBindingContextCore(object value)
        {
            if (ReferenceEquals(bindingContext, value))
            {
                return;
            }
            OnPropertyChanging(nameof(BindingContext));
            bindingContext = value;
            foreach (var pair in bindings.ToList())
            {
                ApplyBinding(pair.Key, pair.Value);
            }
            OnBindingContextChanged();
            OnPropertyChanged(nameof(BindingContext));
        }

        protected virtual void OnBindingContextChanged()
        {
            BindingContextChanged?.Invoke(this, EventArgs.Empty);
        }

        public object GetValue(BindableProperty property)
        {
            if (property == BindingContextProperty)
            {
                return BindingContext;
            }
            if (values.TryGetValue(property, out var value))
            {
                return value;
            }
            if (property.DefaultValueCreator != null)
            {
                value = property.DefaultValueCreator(this);
                values[property] = value;
                return value;
            }
            return property.DefaultValue;
        }

        public void SetValue(BindableProperty property, object value)
        {
            if (property == BindingContextProperty)
            {
                BindingContext = value;
                return;
            }
            value = property.Coerce(value);
            var old = GetValue(property);
            var changed = !Equals(old, value);
            if (changed)
            {
                OnPropertyChanging(property.PropertyName);
            }
            values[property] = value;
            if (changed)
            {
                property.PropertyChanged?.Invoke(this, old, value);
                OnPropertyChanged(property.PropertyName);
            }
            if (applyingBinding != property && bindings.TryGetValue(property, out var binding))
            {
                binding.PushToSource(this, property, value);
            }
        }

        public void ClearValue(BindableProperty property)
        {
            var old = GetValue(property);
            values.Remove(property);
            if (!Equals(old, GetValue(property)))
            {
                OnPropertyChanged(property.PropertyName);
            }
        }

        public bool IsSet(BindableProperty property) => values.ContainsKey(property);

        public void SetBinding(BindableProperty targetProperty, BindingBase binding)
        {
            if (bindings.TryGetValue(targetProperty, out var old))
            {
                old.Detach();
            }
            bindings[targetProperty] = binding;
            ApplyBinding(targetProperty, binding);
        }

        public void RemoveBinding(BindableProperty property)
        {
            if (bindings.TryGetValue(property, out var old))
            {
                old.Detach();
                bindings.Remove(property);
            }
        }

        void ApplyBinding(BindableProperty property, BindingBase binding)
        {
            binding.Attach(this, property, () => ApplyBinding(property, binding));
            if (!binding.TryReadSource(this, property, out var value))
            {
                return;
            }
            try
            {
                value = property.Coerce(value);
            }
            catch (Exception ex) when (ex is InvalidCastException || ex is FormatException || ex is OverflowException || ex is ArgumentException)
            {
                // As in Xamarin: a value that cannot be converted leaves the target as it is.
                return;
            }
            applyingBinding = property;
            try
            {
                SetValue(property, value);
            }
            finally
            {
                applyingBinding = null;
            }
        }

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected virtual void OnPropertyChanging([CallerMemberName] string propertyName = null)
        {
            PropertyChanging?.Invoke(this, new PropertyChangingEventArgs(propertyName));
        }
    }

    public static class BindableObjectExtensions
    {
        public static void SetBinding(this BindableObject self, BindableProperty targetProperty, string path, BindingMode mode = BindingMode.Default,
            IValueConverter converter = null, string stringFormat = null)
        {
            self.SetBinding(targetProperty, new Binding(path, mode, converter, stringFormat: stringFormat));
        }
    }

    public interface IValueConverter
    {
        object Convert(object value, Type targetType, object parameter, CultureInfo culture);
        object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture);
    }

    public abstract class BindingBase
    {
        public BindingMode Mode { get; set; }
        public string StringFormat { get; set; }
        public object TargetNullValue { get; set; }
        public object FallbackValue { get; set; }

        internal abstract void Attach(BindableObject target, BindableProperty property, Action reapply);
        internal abstract void Detach();
        internal abstract bool TryReadSource(BindableObject target, BindableProperty property, out object value);
        internal abstract void PushToSource(BindableObject target, BindableProperty property, object value);
        internal abstract BindingBase Clone();
    }

    public sealed class Binding : BindingBase
    {
        public const string SelfPath = ".";

        readonly List<(INotifyPropertyChanged Source, PropertyChangedEventHandler Handler)> listening =
            new List<(INotifyPropertyChanged, PropertyChangedEventHandler)>();

        public Binding()
        {
        }

        public Binding(string path, BindingMode mode = BindingMode.Default, IValueConverter converter = null, object converterParameter = null,
            string stringFormat = null, object source = null)
        {
            Path = path;
            Mode = mode;
            Converter = converter;
            ConverterParameter = converterParameter;
            StringFormat = stringFormat;
            Source = source;
        }

        public string Path { get; set; }
        public IValueConverter Converter { get; set; }
        public object ConverterParameter { get; set; }
        public object Source { get; set; }

        object SourceOf(BindableObject target) => Source ?? target.BindingContext;

        string[] Parts => string.IsNullOrWhiteSpace(Path) || Path.Trim() == SelfPath
            ? new string[0]
            : Path.Split('.').Select(part => part.Trim()).ToArray();

        BindingMode ModeFor(BindableProperty property) => Mode == BindingMode.Default ? property.DefaultBindingMode : Mode;

        internal override void Attach(BindableObject target, BindableProperty property, Action reapply)
        {
            Detach();
            if (ModeFor(property) == BindingMode.OneTime)
            {
                return;
            }
            var current = SourceOf(target);
            foreach (var part in Parts)
            {
                if (current == null)
                {
                    break;
                }
                if (current is INotifyPropertyChanged notifying)
                {
                    var name = part;
                    PropertyChangedEventHandler handler = (sender, e) =>
                    {
                        if (string.IsNullOrEmpty(e.PropertyName) || e.PropertyName == name)
                        {
                            reapply();
                        }
                    };
                    notifying.PropertyChanged += handler;
                    listening.Add((notifying, handler));
                }
                current = current.GetType().GetProperty(part)?.GetValue(current);
            }
        }

        internal override void Detach()
        {
            foreach (var (source, handler) in listening)
            {
                source.PropertyChanged -= handler;
            }
            listening.Clear();
        }

        internal override bool TryReadSource(BindableObject target, BindableProperty property, out object value)
        {
            value = null;
            if (ModeFor(property) == BindingMode.OneWayToSource)
            {
                return false;
            }
            var current = SourceOf(target);
            if (current == null)
            {
                value = FallbackValue ?? property.DefaultValue;
                return true;
            }
            foreach (var part in Parts)
            {
                var info = current.GetType().GetProperty(part);
                if (info == null)
                {
                    value = FallbackValue ?? property.DefaultValue;
                    return true;
                }
                current = info.GetValue(current);
                if (current == null)
                {
                    break;
                }
            }
            if (Converter != null)
            {
                current = Converter.Convert(current, property.ReturnType, ConverterParameter, CultureInfo.CurrentUICulture);
            }
            if (current == null && TargetNullValue != null)
            {
                current = TargetNullValue;
            }
            if (StringFormat != null && current != null)
            {
                current = string.Format(StringFormat, current);
            }
            value = current;
            return true;
        }

        internal override void PushToSource(BindableObject target, BindableProperty property, object value)
        {
            var mode = ModeFor(property);
            if (mode != BindingMode.TwoWay && mode != BindingMode.OneWayToSource)
            {
                return;
            }
            var parts = Parts;
            if (parts.Length == 0)
            {
                return;
            }
            var owner = SourceOf(target);
            foreach (var part in parts.Take(parts.Length - 1))
            {
                owner = owner?.GetType().GetProperty(part)?.GetValue(owner);
            }
            var info = owner?.GetType().GetProperty(parts[parts.Length - 1]);
            if (info == null || !info.CanWrite)
            {
                return;
            }
            if (Converter != null)
            {
                value = Converter.ConvertBack(value, info.PropertyType, ConverterParameter, CultureInfo.CurrentUICulture);
            }
            info.SetValue(owner, ValueConversion.ConvertTo(value, info.PropertyType));
        }

        internal override BindingBase Clone()
        {
            return new Binding(Path, Mode, Converter, ConverterParameter, StringFormat, Source)
            {
                TargetNullValue = TargetNullValue,
                FallbackValue = FallbackValue
            };
        }
    }

    public class Command : ICommand
    {
        readonly Action<object> execute;
        readonly Func<object, bool> canExecute;

        public Command(Action execute) : this(parameter => execute())
        {
        }

        public Command(Action<object> execute)
        {
            this.execute = execute;
        }

        public Command(Action execute, Func<bool> canExecute) : this(parameter => execute(), parameter => canExecute())
        {
        }

        public Command(Action<object> execute, Func<object, bool> canExecute)
        {
            this.execute = execute;
            this.canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter) => canExecute == null || canExecute(parameter);

        public void Execute(object parameter) => execute(parameter);

        public void ChangeCanExecute() => CanExecuteChanged?.Invoke(this, EventArgs.Empty);
    }

    public sealed class Command<T> : Command
    {
        public Command(Action<T> execute) : base(parameter => execute((T)parameter))
        {
        }

        public Command(Action<T> execute, Func<T, bool> canExecute) : base(parameter => execute((T)parameter), parameter => canExecute((T)parameter))
        {
        }
    }
}
