// Stand-in for Xamarin.Forms: Binding, BindingBase, IValueConverter and the binding expression (path tracking, two-way).
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace Xamarin.Forms
{
	public interface IValueConverter
	{
		object Convert(object value, Type targetType, object parameter, CultureInfo culture);
		object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture);
	}

	public abstract class BindingBase
	{
		internal BindingBase() { }
		public BindingMode Mode { get; set; }
		public string StringFormat { get; set; }
	}

	public sealed class Binding : BindingBase
	{
		public const string SelfPath = ".";
		public Binding() { }
		public Binding(string path, BindingMode mode = BindingMode.Default, IValueConverter converter = null, object converterParameter = null, string stringFormat = null, object source = null)
		{
			Path = path; Mode = mode; Converter = converter; ConverterParameter = converterParameter; StringFormat = stringFormat; Source = source;
		}
		public string Path { get; set; }
		public IValueConverter Converter { get; set; }
		public object ConverterParameter { get; set; }
		public object Source { get; set; }
	}

	public static class BindableObjectExtensions
	{
		public static void SetBinding(this BindableObject self, BindableProperty targetProperty, string path, BindingMode mode = BindingMode.Default, IValueConverter converter = null, string stringFormat = null)
			=> self.SetBinding(targetProperty, new Binding(path, mode, converter, stringFormat: stringFormat));
	}

	sealed class BindingExpression
	{
		sealed class Step
		{
			public string Name;
			public object[] Index;
			public string IndexText;
		}

		readonly BindableObject _target;
		readonly BindableProperty _property;
		readonly List<Step> _steps = new List<Step>();
		readonly List<(INotifyPropertyChanged obj, PropertyChangedEventHandler h)> _subs = new List<(INotifyPropertyChanged, PropertyChangedEventHandler)>();
		bool _detached;
		public readonly BindingBase Def;
		public readonly BindingMode Mode;

		public BindingExpression(BindingBase binding, BindableObject target, BindableProperty property)
		{
			Def = binding;
			_target = target;
			_property = property;
			Mode = binding.Mode == BindingMode.Default ? property.DefaultBindingMode : binding.Mode;
			var path = (binding as Binding)?.Path?.Trim();
			if (string.IsNullOrEmpty(path) || path == Binding.SelfPath) return;
			foreach (var raw in path.Split('.'))
			{
				var part = raw.Trim();
				int lb = part.IndexOf('[');
				if (lb < 0) { _steps.Add(new Step { Name = part }); continue; }
				if (lb > 0) _steps.Add(new Step { Name = part.Substring(0, lb) });
				while (lb >= 0)
				{
					int rb = part.IndexOf(']', lb);
					var text = part.Substring(lb + 1, rb - lb - 1);
					_steps.Add(new Step { IndexText = text, Index = new object[] { text } });
					lb = part.IndexOf('[', rb);
				}
			}
		}

		object Source
		{
			get
			{
				if (Def is Binding b && b.Source != null) return b.Source;
				return _property == BindableObject.BindingContextProperty ? _target.InheritedContext : _target.BindingContext;
			}
		}

		public void Detach()
		{
			_detached = true;
			Unsubscribe();
		}

		void Unsubscribe()
		{
			foreach (var (obj, h) in _subs) obj.PropertyChanged -= h;
			_subs.Clear();
		}

		public void Apply()
		{
			if (_detached) return;
			Unsubscribe();
			object current = Source;
			bool resolved = current != null;
			bool track = Mode != BindingMode.OneTime;
			for (int i = 0; i < _steps.Count && resolved; i++)
			{
				if (track && current is INotifyPropertyChanged npc) Subscribe(npc, _steps[i]);
				if (!TryGet(current, _steps[i], out current)) resolved = false;
			}
			if (Mode == BindingMode.OneWayToSource)
			{
				UpdateSource(_target.GetValue(_property));
				return;
			}
			// Here an unresolved path always falls back to the property's default, and a resolved
			// null stays null, because this BindingBase has no FallbackValue or TargetNullValue.
			// Xamarin.Forms uses those values when they are set.
			object value;
			if (resolved)
			{
				value = current;
				if (Def is Binding b && b.Converter != null)
					value = b.Converter.Convert(value, _property.ReturnType, b.ConverterParameter, CultureInfo.CurrentUICulture);
				if (Def.StringFormat != null && value != BindableProperty.UnsetValue)
					value = string.Format(CultureInfo.CurrentCulture, Def.StringFormat, value);
			}
			else value = _property.DefaultValue;
			if (value == BindableProperty.UnsetValue) value = _property.DefaultValue;
			if (!TypeConversion.TryConvert(value, _property.ReturnType, out var converted)) return;
			_target.SetValueCore(_property, converted, ValueOrigin.Binding);
		}

		void Subscribe(INotifyPropertyChanged npc, Step step)
		{
			PropertyChangedEventHandler h = (s, e) =>
			{
				var n = e.PropertyName;
				if (!string.IsNullOrEmpty(n) && n != step.Name && !(step.Index != null && (n == "Item[]" || n == "Item" || n == $"Item[{step.IndexText}]"))) return;
				StandIn.MainLoop.OnMainThread(Apply);
			};
			npc.PropertyChanged += h;
			_subs.Add((npc, h));
		}

		public void UpdateSource(object value)
		{
			if (_detached || (Mode != BindingMode.TwoWay && Mode != BindingMode.OneWayToSource) || _steps.Count == 0) return;
			object current = Source;
			for (int i = 0; i < _steps.Count - 1; i++)
				if (current == null || !TryGet(current, _steps[i], out current)) return;
			if (current == null) return;
			var last = _steps[_steps.Count - 1];
			var prop = FindProperty(current.GetType(), last);
			if (prop == null || !prop.CanWrite) return;
			if (Def is Binding b && b.Converter != null)
				value = b.Converter.ConvertBack(value, prop.PropertyType, b.ConverterParameter, CultureInfo.CurrentUICulture);
			if (!TypeConversion.TryConvert(value, prop.PropertyType, out var converted)) return;
			var index = last.Index == null ? null : ConvertIndex(prop, last);
			if (Equals(prop.GetValue(current, index), converted)) return;
			prop.SetValue(current, converted, index);
		}

		static PropertyInfo FindProperty(Type type, Step step)
		{
			if (step.Index == null)
				return type.GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(p => p.Name == step.Name && p.GetIndexParameters().Length == 0)
					.OrderBy(p => p.DeclaringType == type ? 0 : 1).FirstOrDefault()
					?? type.GetInterfaces().Select(i => i.GetProperty(step.Name)).FirstOrDefault(p => p != null);
			var indexers = type.GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(p => p.GetIndexParameters().Length == 1).ToList();
			return indexers.FirstOrDefault(p => p.GetIndexParameters()[0].ParameterType == typeof(int) && int.TryParse(step.IndexText, out _))
				?? indexers.FirstOrDefault(p => p.GetIndexParameters()[0].ParameterType == typeof(string))
				?? indexers.FirstOrDefault();
		}

		static object[] ConvertIndex(PropertyInfo prop, Step step)
		{
			var t = prop.GetIndexParameters()[0].ParameterType;
			return TypeConversion.TryConvert(step.IndexText, t, out var idx) ? new[] { idx } : step.Index;
		}

		static bool TryGet(object obj, Step step, out object value)
		{
			value = null;
			if (obj == null) return false;
			if (step.Index != null && obj is Array arr && int.TryParse(step.IndexText, out var ai))
			{
				if (ai < 0 || ai >= arr.Length) return false;
				value = arr.GetValue(ai);
				return true;
			}
			var prop = FindProperty(obj.GetType(), step);
			if (prop == null || !prop.CanRead) return false;
			try
			{
				if (step.Index == null) { value = prop.GetValue(obj); return true; }
				if (obj is IList list && int.TryParse(step.IndexText, out var li) && (li < 0 || li >= list.Count)) return false;
				if (obj is IDictionary dict && !dict.Contains(ConvertIndex(prop, step)[0])) return false;
				value = prop.GetValue(obj, ConvertIndex(prop, step));
				return true;
			}
			catch (TargetInvocationException) { return false; }
		}
	}
}
