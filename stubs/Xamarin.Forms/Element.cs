// Stand-in for Xamarin.Forms: Element tree, name scopes, resources, styles, behaviors and effects.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using Xamarin.Forms.Internals;

namespace Xamarin.Forms
{
	public abstract class Element : BindableObject
	{
		readonly List<Element> _logical = new List<Element>();
		Element _parent;
		IList<Effect> _effects;

		protected Element()
		{
			LogicalChildren = new ReadOnlyCollection<Element>(_logical);
		}

		public static readonly BindableProperty AutomationIdProperty = BindableProperty.Create(nameof(AutomationId), typeof(string), typeof(Element), null);

		public string AutomationId { get => (string)GetValue(AutomationIdProperty); set => SetValue(AutomationIdProperty, value); }
		public string StyleId { get; set; }
		public Guid Id { get; } = Guid.NewGuid();
		public ReadOnlyCollection<Element> LogicalChildren { get; }

		/// <summary>
		/// Adding an effect to this list neither sets its Element nor attaches it in this stub,
		/// unlike Xamarin.Forms, which watches the collection and does both.
		/// </summary>
		public IList<Effect> Effects => _effects ??= new ObservableCollection<Effect>();

		public Element Parent
		{
			get => _parent;
			set
			{
				if (_parent == value) return;
				OnPropertyChanging();
				_parent = value;
				OnParentSet();
				OnPropertyChanged();
			}
		}

		protected virtual void OnParentSet()
		{
			if (_parent != null) SetInheritedBindingContext(this, _parent.BindingContext);
			RefreshResources();
		}

		internal void RefreshResources()
		{
			ApplyDynamicResources();
			(this as VisualElement)?.ApplyStyle();
			foreach (var c in ContextChildren.ToList()) c.RefreshResources();
		}

		internal virtual IEnumerable<Element> ContextChildren => _logical;

		internal void AddLogicalChild(Element child, int index = -1)
		{
			if (child == null) return;
			if (index < 0 || index > _logical.Count) _logical.Add(child); else _logical.Insert(index, child);
			OnChildAdded(child);
		}

		internal void RemoveLogicalChild(Element child)
		{
			if (child == null || !_logical.Remove(child)) return;
			OnChildRemoved(child);
		}

		protected virtual void OnChildAdded(Element child) => child.Parent = this;

		protected virtual void OnChildRemoved(Element child)
		{
			if (child.Parent == this) child.Parent = null;
		}

		protected override void OnBindingContextChanged()
		{
			foreach (var child in ContextChildren.ToList()) SetInheritedBindingContext(child, BindingContext);
			base.OnBindingContextChanged();
		}

		internal override bool TryGetResource(string key, out object value)
		{
			for (Element e = this; e != null; e = e.Parent)
				if (e is IResourcesProvider rp && rp.IsResourcesCreated && rp.Resources.TryGetValue(key, out value)) return true;
			var app = Application.Current;
			if (app != null && app.IsResourcesCreated && app.Resources.TryGetValue(key, out value)) return true;
			value = null;
			return false;
		}

		public object FindByName(string name)
		{
			for (Element e = this; e != null; e = e.Parent)
			{
				var scope = NameScope.GetNameScope(e);
				var found = scope?.FindByName(name);
				if (found != null) return found;
			}
			return null;
		}
	}

	public interface IResourcesProvider
	{
		bool IsResourcesCreated { get; }
		ResourceDictionary Resources { get; set; }
	}

	public static class NameScopeExtensions
	{
		public static T FindByName<T>(this Element element, string name) => (T)element.FindByName(name);
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ContentPropertyAttribute : Attribute
	{
		public ContentPropertyAttribute(string name) { Name = name; }
		public string Name { get; }
	}

	public class ResourceDictionary : IDictionary<string, object>
	{
		readonly Dictionary<string, object> _inner = new Dictionary<string, object>();
		internal event EventHandler ValuesChanged;

		public object this[string key]
		{
			get
			{
				if (TryGetValue(key, out var v)) return v;
				throw new KeyNotFoundException($"The resource '{key}' is not present in the dictionary.");
			}
			set { _inner[key] = value; ValuesChanged?.Invoke(this, EventArgs.Empty); }
		}

		public void Add(string key, object value)
		{
			if (_inner.ContainsKey(key)) throw new ArgumentException($"A resource with the key '{key}' is already present in the ResourceDictionary.");
			_inner.Add(key, value);
			ValuesChanged?.Invoke(this, EventArgs.Empty);
		}

		public void Add(Style style) => Add(style.TargetType.FullName, style);

		/// <summary>
		/// Only this dictionary's own entries are searched in this stub, unlike Xamarin.Forms,
		/// which also looks through merged dictionaries.
		/// </summary>
		public bool TryGetValue(string key, out object value)
		{
			return _inner.TryGetValue(key, out value);
		}

		public bool ContainsKey(string key) => TryGetValue(key, out _);
		public bool Remove(string key) { var r = _inner.Remove(key); if (r) ValuesChanged?.Invoke(this, EventArgs.Empty); return r; }
		public void Clear() { _inner.Clear(); ValuesChanged?.Invoke(this, EventArgs.Empty); }
		public ICollection<string> Keys => _inner.Keys;
		public ICollection<object> Values => _inner.Values;
		public int Count => _inner.Count;
		public bool IsReadOnly => false;
		public void Add(KeyValuePair<string, object> item) => Add(item.Key, item.Value);
		public bool Contains(KeyValuePair<string, object> item) => ((ICollection<KeyValuePair<string, object>>)_inner).Contains(item);
		public void CopyTo(KeyValuePair<string, object>[] array, int arrayIndex) => ((ICollection<KeyValuePair<string, object>>)_inner).CopyTo(array, arrayIndex);
		public bool Remove(KeyValuePair<string, object> item) => Remove(item.Key);
		public IEnumerator<KeyValuePair<string, object>> GetEnumerator() => _inner.GetEnumerator();
		IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
	}

	[ContentProperty("Setters")]
	public sealed class Style
	{
		public Style(Type targetType) { TargetType = targetType ?? throw new ArgumentNullException(nameof(targetType)); }
		public Type TargetType { get; }
		public Style BasedOn { get; set; }
		public string BaseResourceKey { get; set; }
		public IList<Setter> Setters { get; } = new List<Setter>();

		Style BaseFor(BindableObject target)
		{
			if (BasedOn != null) return BasedOn;
			return BaseResourceKey != null && target.TryGetResource(BaseResourceKey, out var v) ? v as Style : null;
		}

		internal void Apply(BindableObject target)
		{
			BaseFor(target)?.Apply(target);
			foreach (var s in Setters) s.Apply(target);
		}

		internal void Unapply(BindableObject target)
		{
			foreach (var s in Setters) target.UnapplyStyleValue(s.Property);
			BaseFor(target)?.Unapply(target);
		}
	}

	[ContentProperty("Value")]
	public sealed class Setter
	{
		public BindableProperty Property { get; set; }
		public object Value { get; set; }

		internal void Apply(BindableObject target)
		{
			if (Property == null) return;
			if (Value is BindingBase binding) target.SetBindingCore(Property, binding, true);
			else if (Value is DynamicResource dyn) target.SetDynamicResource(Property, dyn.Key);
			else target.SetValueCore(Property, Value, ValueOrigin.Style);
		}
	}

	public interface IAttachedObject
	{
		void AttachTo(BindableObject bindable);
		void DetachFrom(BindableObject bindable);
	}

	public abstract class Behavior : BindableObject, IAttachedObject
	{
		internal Behavior(Type associatedType) { AssociatedType = associatedType; }
		protected Type AssociatedType { get; }

		void IAttachedObject.AttachTo(BindableObject bindable)
		{
			if (!AssociatedType.IsInstanceOfType(bindable)) throw new InvalidOperationException("bindable not an instance of AssociatedType");
			OnAttachedTo(bindable);
		}

		void IAttachedObject.DetachFrom(BindableObject bindable) => OnDetachingFrom(bindable);
		protected virtual void OnAttachedTo(BindableObject bindable) { }
		protected virtual void OnDetachingFrom(BindableObject bindable) { }
	}

	public abstract class Behavior<T> : Behavior where T : BindableObject
	{
		protected Behavior() : base(typeof(T)) { }
		protected override void OnAttachedTo(BindableObject bindable) { base.OnAttachedTo(bindable); OnAttachedTo((T)bindable); }
		protected virtual void OnAttachedTo(T bindable) { }
		protected override void OnDetachingFrom(BindableObject bindable) { OnDetachingFrom((T)bindable); base.OnDetachingFrom(bindable); }
		protected virtual void OnDetachingFrom(T bindable) { }
	}

	sealed class AttachedCollection<T> : ObservableCollection<T> where T : IAttachedObject
	{
		readonly BindableObject _owner;
		public AttachedCollection(BindableObject owner) { _owner = owner; }
		protected override void InsertItem(int index, T item) { base.InsertItem(index, item); item.AttachTo(_owner); }
		protected override void RemoveItem(int index) { var item = this[index]; base.RemoveItem(index); item.DetachFrom(_owner); }
		protected override void ClearItems() { var items = this.ToList(); base.ClearItems(); foreach (var i in items) i.DetachFrom(_owner); }
	}

	public abstract class Effect
	{
		public static Func<string, Effect> Resolver;
		protected Effect() { }
		public Element Element { get; set; }
		public bool IsAttached { get; private set; }
		public string ResolveId { get; set; }

		protected abstract void OnAttached();
		protected abstract void OnDetached();

		public static Effect Resolve(string name)
		{
			// Effects come only from the settable Resolver delegate in this stub, unlike
			// Xamarin.Forms, which looks the name up among effects registered for export; in both,
			// an unknown name yields a do-nothing effect that carries the requested ResolveId.
			var effect = Resolver?.Invoke(name) ?? new NullEffect();
			effect.ResolveId = name;
			return effect;
		}

		public virtual void SendAttached()
		{
			if (IsAttached) return;
			OnAttached();
			IsAttached = true;
		}

		public virtual void SendDetached()
		{
			if (!IsAttached) return;
			OnDetached();
			IsAttached = false;
		}

		public virtual void SendOnElementPropertyChanged(PropertyChangedEventArgs args) { }
	}

	sealed class NullEffect : Effect
	{
		protected override void OnAttached() { }
		protected override void OnDetached() { }
	}

	public class RoutingEffect : Effect
	{
		protected RoutingEffect(string effectId) { Inner = Resolve(effectId); }
		public Effect Inner { get; }
		protected override void OnAttached() { }
		protected override void OnDetached() { }
		public override void SendAttached() { Inner.Element = Element; Inner.SendAttached(); base.SendAttached(); }
		public override void SendDetached() { Inner.SendDetached(); base.SendDetached(); }
		public override void SendOnElementPropertyChanged(PropertyChangedEventArgs args) => Inner.SendOnElementPropertyChanged(args);
	}

	public abstract class PlatformEffect<TContainer, TControl> : Effect where TContainer : class where TControl : class
	{
		public TContainer Container { get; set; }
		public TControl Control { get; set; }
		protected virtual void OnElementPropertyChanged(PropertyChangedEventArgs args) { }
		public override void SendOnElementPropertyChanged(PropertyChangedEventArgs args) => OnElementPropertyChanged(args);
	}

	[AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
	public class DependencyAttribute : Attribute
	{
		public DependencyAttribute(Type implementorType) { Implementor = implementorType; }
		internal Type Implementor { get; }
	}
}

namespace Xamarin.Forms.Internals
{
	public interface INameScope
	{
		object FindByName(string name);
		void RegisterName(string name, object scopedElement);
		void UnregisterName(string name);
	}

	public class NameScope : INameScope
	{
		public static readonly BindableProperty NameScopeProperty = BindableProperty.CreateAttached("NameScope", typeof(INameScope), typeof(NameScope), null);
		readonly Dictionary<string, object> _names = new Dictionary<string, object>();

		public static INameScope GetNameScope(BindableObject bindable) => (INameScope)bindable.GetValue(NameScopeProperty);
		public static void SetNameScope(BindableObject bindable, INameScope value)
		{
			if (bindable.GetValue(NameScopeProperty) == null) bindable.SetValue(NameScopeProperty, value);
		}

		public object FindByName(string name) => _names.TryGetValue(name, out var o) ? o : null;

		public void RegisterName(string name, object scopedElement)
		{
			if (_names.ContainsKey(name)) throw new ArgumentException($"An element with the name \"{name}\" already exists in this NameScope");
			_names[name] = scopedElement;
		}

		public void UnregisterName(string name) => _names.Remove(name);
	}

	public static class EnumerableExtensions
	{
		public static void ForEach<T>(this IEnumerable<T> enumeration, Action<T> action)
		{
			foreach (T item in enumeration) action(item);
		}
	}

	public class DynamicResource
	{
		public DynamicResource(string key) { Key = key; }
		public string Key { get; }
	}
}
