// Stand-in for Xamarin.Forms: BindableObject, BindableProperty and value conversion.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace Xamarin.Forms
{
	public delegate bool ValidateValueDelegate(BindableObject bindable, object value);
	public delegate void BindingPropertyChangedDelegate(BindableObject bindable, object oldValue, object newValue);
	public delegate void BindingPropertyChangingDelegate(BindableObject bindable, object oldValue, object newValue);
	public delegate object CoerceValueDelegate(BindableObject bindable, object value);
	public delegate object CreateDefaultValueDelegate(BindableObject bindable);
	public delegate void PropertyChangingEventHandler(object sender, PropertyChangingEventArgs e);

	public class PropertyChangingEventArgs : EventArgs
	{
		public PropertyChangingEventArgs(string propertyName) { PropertyName = propertyName; }
		public virtual string PropertyName { get; }
	}

	public sealed class BindableProperty
	{
		public static readonly object UnsetValue = new object();
		public string PropertyName { get; private set; }
		public Type ReturnType { get; private set; }
		public Type DeclaringType { get; private set; }
		public object DefaultValue { get; private set; }
		public BindingMode DefaultBindingMode { get; private set; }
		internal ValidateValueDelegate ValidateValue;
		internal BindingPropertyChangedDelegate PropertyChanged;
		internal BindingPropertyChangingDelegate PropertyChanging;
		internal CoerceValueDelegate CoerceValue;
		internal CreateDefaultValueDelegate DefaultValueCreator;

		BindableProperty() { }

		public static BindableProperty Create(string propertyName, Type returnType, Type declaringType, object defaultValue = null,
			BindingMode defaultBindingMode = BindingMode.OneWay, ValidateValueDelegate validateValue = null,
			BindingPropertyChangedDelegate propertyChanged = null, BindingPropertyChangingDelegate propertyChanging = null,
			CoerceValueDelegate coerceValue = null, CreateDefaultValueDelegate defaultValueCreator = null)
			=> Make(propertyName, returnType, declaringType, defaultValue, defaultBindingMode, validateValue, propertyChanged, propertyChanging, coerceValue, defaultValueCreator);

		public static BindableProperty CreateAttached(string propertyName, Type returnType, Type declaringType, object defaultValue,
			BindingMode defaultBindingMode = BindingMode.OneWay, ValidateValueDelegate validateValue = null,
			BindingPropertyChangedDelegate propertyChanged = null, BindingPropertyChangingDelegate propertyChanging = null,
			CoerceValueDelegate coerceValue = null, CreateDefaultValueDelegate defaultValueCreator = null)
			=> Make(propertyName, returnType, declaringType, defaultValue, defaultBindingMode, validateValue, propertyChanged, propertyChanging, coerceValue, defaultValueCreator);

		static BindableProperty Make(string name, Type returnType, Type declaringType, object defaultValue, BindingMode mode,
			ValidateValueDelegate validate, BindingPropertyChangedDelegate changed, BindingPropertyChangingDelegate changing,
			CoerceValueDelegate coerce, CreateDefaultValueDelegate creator)
		{
			if (name == null) throw new ArgumentNullException(nameof(name));
			if (returnType == null) throw new ArgumentNullException(nameof(returnType));
			if (defaultValue == null && returnType.IsValueType && Nullable.GetUnderlyingType(returnType) == null)
				defaultValue = Activator.CreateInstance(returnType);
			else if (defaultValue != null && !returnType.IsInstanceOfType(defaultValue) && TypeConversion.TryConvert(defaultValue, returnType, out var conv))
				defaultValue = conv;
			return new BindableProperty
			{
				PropertyName = name, ReturnType = returnType, DeclaringType = declaringType, DefaultValue = defaultValue,
				DefaultBindingMode = mode == BindingMode.Default ? BindingMode.OneWay : mode, ValidateValue = validate,
				PropertyChanged = changed, PropertyChanging = changing, CoerceValue = coerce, DefaultValueCreator = creator
			};
		}

		public override string ToString() => PropertyName;
	}

	enum ValueOrigin { Local, Binding, Style }

	public abstract class BindableObject : INotifyPropertyChanged
	{
		sealed class Slot
		{
			public object Value;
			public bool IsSet, FromStyle, DefaultCreated;
			public BindingExpression Binding;
			public bool BindingFromStyle;
			public string DynamicKey;
		}

		readonly Dictionary<BindableProperty, Slot> _slots = new Dictionary<BindableProperty, Slot>();
		object _inheritedContext;

		public static readonly BindableProperty BindingContextProperty = BindableProperty.Create(nameof(BindingContext), typeof(object), typeof(BindableObject), null,
			propertyChanged: (b, o, n) => b.BindingContextChangedCore());

		public event PropertyChangedEventHandler PropertyChanged;
		public event PropertyChangingEventHandler PropertyChanging;
		public event EventHandler BindingContextChanged;

		public object BindingContext
		{
			get => GetValue(BindingContextProperty);
			set => SetValue(BindingContextProperty, value);
		}

		internal object InheritedContext => _inheritedContext;

		Slot GetSlot(BindableProperty p, bool create)
		{
			if (_slots.TryGetValue(p, out var s) || !create) return s;
			return _slots[p] = new Slot();
		}

		public object GetValue(BindableProperty property)
		{
			if (property == null) throw new ArgumentNullException(nameof(property));
			var s = GetSlot(property, false);
			if (s != null && (s.IsSet || s.DefaultCreated)) return s.Value;
			if (property == BindingContextProperty) return _inheritedContext;
			if (property.DefaultValueCreator != null)
			{
				s = GetSlot(property, true);
				s.Value = property.DefaultValueCreator(this);
				s.DefaultCreated = true;
				return s.Value;
			}
			return property.DefaultValue;
		}

		public bool IsSet(BindableProperty property)
		{
			var s = GetSlot(property, false);
			return s != null && s.IsSet;
		}

		public void SetValue(BindableProperty property, object value)
		{
			if (property == null) throw new ArgumentNullException(nameof(property));
			SetValueCore(property, value, ValueOrigin.Local);
		}

		internal void SetValueCore(BindableProperty property, object value, ValueOrigin origin)
		{
			if (value == BindableProperty.UnsetValue) { if (origin != ValueOrigin.Binding) ClearValue(property); return; }
			// In this stub, a value that cannot be converted throws for a local or style set and
			// is silently dropped for a binding. Xamarin.Forms logs a warning and leaves the value
			// unchanged in every case.
			if (!TypeConversion.TryConvert(value, property.ReturnType, out var converted))
			{
				if (origin == ValueOrigin.Binding) return;
				throw new ArgumentException($"Value of type {value?.GetType().Name ?? "null"} cannot be converted to {property.ReturnType.Name} for {property.PropertyName}");
			}
			value = converted;
			if (property.ValidateValue != null && !property.ValidateValue(this, value))
				if (origin == ValueOrigin.Binding) return; else throw new ArgumentException($"Value is an invalid value for {property.PropertyName}", nameof(value));
			if (property.CoerceValue != null) value = property.CoerceValue(this, value);

			var s = GetSlot(property, true);
			if (origin == ValueOrigin.Style && s.IsSet && !s.FromStyle) return;
			if (origin == ValueOrigin.Local)
			{
				s.DynamicKey = null;
				if (s.Binding != null && s.Binding.Mode == BindingMode.OneWay)
				{
					s.Binding.Detach();
					s.Binding = null;
				}
			}
			StoreValue(property, s, value, origin == ValueOrigin.Style, origin != ValueOrigin.Binding);
		}

		void StoreValue(BindableProperty property, Slot s, object value, bool fromStyle, bool pushToSource = false)
		{
			var old = GetValue(property);
			bool same = property == BindingContextProperty ? ReferenceEquals(old, value) : Equals(old, value);
			if (!same)
			{
				property.PropertyChanging?.Invoke(this, old, value);
				OnPropertyChanging(property.PropertyName);
			}
			s.Value = value;
			s.IsSet = true;
			s.FromStyle = fromStyle;
			if (!same)
			{
				if (pushToSource) s.Binding?.UpdateSource(value);   // as Xamarin.Forms: the source is updated before the change events
				property.PropertyChanged?.Invoke(this, old, value);
				OnPropertyChanged(property.PropertyName);
			}
		}

		public void ClearValue(BindableProperty property)
		{
			var s = GetSlot(property, false);
			if (s == null || !s.IsSet) return;
			var old = GetValue(property);
			s.IsSet = false; s.FromStyle = false; s.DefaultCreated = false; s.Value = null;
			var now = GetValue(property);
			if (!Equals(old, now))
			{
				OnPropertyChanging(property.PropertyName);
				property.PropertyChanging?.Invoke(this, old, now);
				property.PropertyChanged?.Invoke(this, old, now);
				OnPropertyChanged(property.PropertyName);
			}
		}

		public void CoerceValue(BindableProperty property)
		{
			if (property.CoerceValue == null) return;
			var s = GetSlot(property, true);
			StoreValue(property, s, property.CoerceValue(this, GetValue(property)), s.FromStyle, true);   // as Xamarin.Forms: a coerced value reaches a two-way source
		}

		public void SetBinding(BindableProperty targetProperty, BindingBase binding) => SetBindingCore(targetProperty, binding, false);

		internal void SetBindingCore(BindableProperty targetProperty, BindingBase binding, bool fromStyle)
		{
			if (targetProperty == null) throw new ArgumentNullException(nameof(targetProperty));
			if (binding == null) throw new ArgumentNullException(nameof(binding));
			var s = GetSlot(targetProperty, true);
			if (fromStyle && s.Binding != null && !s.BindingFromStyle) return;
			s.Binding?.Detach();
			s.DynamicKey = null;
			s.Binding = new BindingExpression(binding, this, targetProperty);
			s.BindingFromStyle = fromStyle;
			s.Binding.Apply();
		}

		internal void UnapplyStyleValue(BindableProperty property)
		{
			var s = GetSlot(property, false);
			if (s == null) return;
			if (s.Binding != null && s.BindingFromStyle) { s.Binding.Detach(); s.Binding = null; }
			if (s.IsSet && s.FromStyle) ClearValue(property);
		}

		public void SetDynamicResource(BindableProperty property, string key)
		{
			var s = GetSlot(property, true);
			s.Binding?.Detach();
			s.Binding = null;
			s.DynamicKey = key;
			if (TryGetResource(key, out var value)) StoreValue(property, s, Convert(property, value), false);
		}

		internal void ApplyDynamicResources()
		{
			foreach (var kv in _slots.Where(kv => kv.Value.DynamicKey != null).ToList())
				if (TryGetResource(kv.Value.DynamicKey, out var value)) StoreValue(kv.Key, kv.Value, Convert(kv.Key, value), false);
		}

		static object Convert(BindableProperty p, object value) => TypeConversion.TryConvert(value, p.ReturnType, out var c) ? c : value;

		internal virtual bool TryGetResource(string key, out object value)
		{
			value = null;
			return false;
		}

		public static void SetInheritedBindingContext(BindableObject bindable, object value)
		{
			if (bindable == null || ReferenceEquals(bindable._inheritedContext, value) && value != null) return;
			var s = bindable.GetSlot(BindingContextProperty, false);
			var old = bindable.BindingContext;
			bindable._inheritedContext = value;
			if (s?.Binding != null) { s.Binding.Apply(); return; }
			if (s != null && s.IsSet) return;
			if (ReferenceEquals(old, value)) return;
			bindable.OnPropertyChanging(nameof(BindingContext));
			bindable.BindingContextChangedCore();
			bindable.OnPropertyChanged(nameof(BindingContext));
		}

		void BindingContextChangedCore()
		{
			foreach (var kv in _slots.ToList())
				if (kv.Key != BindingContextProperty && kv.Value.Binding != null) kv.Value.Binding.Apply();
			OnBindingContextChanged();
		}

		protected virtual void OnBindingContextChanged() => BindingContextChanged?.Invoke(this, EventArgs.Empty);

		protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
			=> PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

		protected virtual void OnPropertyChanging([CallerMemberName] string propertyName = null)
			=> PropertyChanging?.Invoke(this, new PropertyChangingEventArgs(propertyName));
	}

	static class TypeConversion
	{
		public static bool TryConvert(object value, Type to, out object result)
		{
			result = value;
			if (value == null) return !to.IsValueType || Nullable.GetUnderlyingType(to) != null;
			if (to.IsInstanceOfType(value)) return true;
			var under = Nullable.GetUnderlyingType(to) ?? to;
			try
			{
				if (under == typeof(string)) { result = value is IFormattable f ? f.ToString(null, CultureInfo.CurrentCulture) : value.ToString(); return true; }
				var implicitOp = FindImplicit(under, value.GetType()) ?? FindImplicit(value.GetType(), value.GetType(), under);
				if (implicitOp != null) { result = implicitOp.Invoke(null, new[] { value }); return true; }
				if (value is string s)
				{
					if (under.IsEnum) { result = Enum.Parse(under, s, true); return true; }
					var named = (object)under.GetField(s, BindingFlags.Public | BindingFlags.Static) ?? under.GetProperty(s, BindingFlags.Public | BindingFlags.Static);
					if (named is FieldInfo nf && nf.FieldType == under) { result = nf.GetValue(null); return true; }
					if (named is PropertyInfo np && np.PropertyType == under) { result = np.GetValue(null); return true; }
					if (IsNumeric(under))
					{
						s = s.Trim();
						if (s.Length == 0 || s.EndsWith(CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator) || s == "-") return false;
					}
					var tc = TypeDescriptor.GetConverter(under);
					if (tc != null && tc.CanConvertFrom(typeof(string))) { result = tc.ConvertFrom(null, CultureInfo.CurrentCulture, s); return true; }
				}
				if (under.IsEnum && value is IConvertible) { result = Enum.ToObject(under, value); return true; }
				if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(under))
				{
					result = System.Convert.ChangeType(value, under, CultureInfo.CurrentCulture);
					return true;
				}
			}
			catch (Exception) { }
			result = null;
			return false;
		}

		static bool IsNumeric(Type t) => t == typeof(int) || t == typeof(long) || t == typeof(double) || t == typeof(float) || t == typeof(decimal) || t == typeof(short) || t == typeof(byte);

		static MethodInfo FindImplicit(Type on, Type from, Type to = null)
			=> on.GetMethods(BindingFlags.Public | BindingFlags.Static).FirstOrDefault(m => (m.Name == "op_Implicit")
				&& (to == null || m.ReturnType == to) && (to != null || m.ReturnType == on)
				&& m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType.IsAssignableFrom(from));
	}
}
