// Stand-in for Xamarin.Forms: Device, MessagingCenter, DependencyService, Command.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Input;
using Xamarin.Forms.StandIn;

namespace Xamarin.Forms
{
	public static class Device
	{
		public const string iOS = "iOS";
		public const string Android = "Android";
		public const string UWP = "UWP";

		/// <summary>
		/// Fixed to Android in this stub, whereas Xamarin.Forms reports the platform the app
		/// actually runs on, so every check on RuntimePlatform takes its Android branch.
		/// </summary>
		public static string RuntimePlatform => Android;
		public static TargetIdiom Idiom { get; set; } = TargetIdiom.Phone;

		public static void BeginInvokeOnMainThread(Action action)
		{
			var loop = Host.Loop;
			// With no Host.Loop the action runs at once on the calling thread, before this method
			// returns, unlike Xamarin.Forms, which queues it for the UI thread.
			if (loop == null) action();
			else loop.Post(_ => action(), null);
		}

		public static void StartTimer(TimeSpan interval, Func<bool> callback)
		{
			var loop = Host.Loop;
			if (loop != null) { loop.AddTimer(interval, callback); return; }
			// Without a Host.Loop a System.Threading.Timer fires the callback on thread-pool
			// threads, and a slow callback can overlap the next tick, whereas Xamarin.Forms runs
			// timer callbacks on the UI thread; a false result disposes the timer.
			Timer timer = null;
			timer = new Timer(_ => { if (!callback()) timer.Dispose(); }, null, interval, interval);
		}

		/// <summary>
		/// Does nothing while Host.OpenUri is unset, unlike Xamarin.Forms, which hands the URI to
		/// the platform to open.
		/// </summary>
		public static void OpenUri(Uri uri) => Host.OpenUri?.Invoke(uri);

		public static double GetNamedSize(NamedSize size, Element targetElement) => GetNamedSize(size, targetElement?.GetType());

		public static double GetNamedSize(NamedSize size, Type targetElementType)
		{
			// Returns the same fixed sizes on every platform and looks at the element type only
			// for Default, whereas Xamarin.Forms asks the running platform for these sizes.
			switch (size)
			{
				case NamedSize.Micro: return 10;
				case NamedSize.Small: return 14;
				case NamedSize.Medium: return 17;
				case NamedSize.Large: return 22;
				case NamedSize.Body: return 16;
				case NamedSize.Header: return 96;
				case NamedSize.Title: return 24;
				case NamedSize.Subtitle: return 16;
				case NamedSize.Caption: return 12;
				default: return typeof(Button).IsAssignableFrom(targetElementType) ? 14 : typeof(Label).IsAssignableFrom(targetElementType) ? 14 : 18;
			}
		}
	}

	public interface IMessagingCenter
	{
		void Send<TSender, TArgs>(TSender sender, string message, TArgs args) where TSender : class;
		void Send<TSender>(TSender sender, string message) where TSender : class;
		void Subscribe<TSender, TArgs>(object subscriber, string message, Action<TSender, TArgs> callback, TSender source = null) where TSender : class;
		void Subscribe<TSender>(object subscriber, string message, Action<TSender> callback, TSender source = null) where TSender : class;
		void Unsubscribe<TSender, TArgs>(object subscriber, string message) where TSender : class;
		void Unsubscribe<TSender>(object subscriber, string message) where TSender : class;
	}

	public class MessagingCenter : IMessagingCenter
	{
		sealed class Subscription
		{
			public object Subscriber;
			public object Source;
			public Action<object, object> Invoke;
		}

		/// <summary>
		/// Subscribers and sources are held by strong references here, so an object stays
		/// subscribed and stays alive until Unsubscribe removes it, unlike Xamarin.Forms, which
		/// holds them by weak references.
		/// </summary>
		readonly Dictionary<(string, Type, Type), List<Subscription>> _subs = new Dictionary<(string, Type, Type), List<Subscription>>();

		public static IMessagingCenter Instance { get; } = new MessagingCenter();

		public static void Send<TSender, TArgs>(TSender sender, string message, TArgs args) where TSender : class => Instance.Send(sender, message, args);
		public static void Send<TSender>(TSender sender, string message) where TSender : class => Instance.Send(sender, message);
		public static void Subscribe<TSender, TArgs>(object subscriber, string message, Action<TSender, TArgs> callback, TSender source = null) where TSender : class
			=> Instance.Subscribe(subscriber, message, callback, source);
		public static void Subscribe<TSender>(object subscriber, string message, Action<TSender> callback, TSender source = null) where TSender : class
			=> Instance.Subscribe(subscriber, message, callback, source);
		public static void Unsubscribe<TSender, TArgs>(object subscriber, string message) where TSender : class => Instance.Unsubscribe<TSender, TArgs>(subscriber, message);
		public static void Unsubscribe<TSender>(object subscriber, string message) where TSender : class => Instance.Unsubscribe<TSender>(subscriber, message);

		void IMessagingCenter.Send<TSender, TArgs>(TSender sender, string message, TArgs args) => InnerSend(message, typeof(TSender), typeof(TArgs), sender, args);
		void IMessagingCenter.Send<TSender>(TSender sender, string message) => InnerSend(message, typeof(TSender), null, sender, null);

		void IMessagingCenter.Subscribe<TSender, TArgs>(object subscriber, string message, Action<TSender, TArgs> callback, TSender source)
			=> InnerSubscribe(subscriber, message, typeof(TSender), typeof(TArgs), source, (s, a) => callback((TSender)s, (TArgs)a));
		void IMessagingCenter.Subscribe<TSender>(object subscriber, string message, Action<TSender> callback, TSender source)
			=> InnerSubscribe(subscriber, message, typeof(TSender), null, source, (s, a) => callback((TSender)s));

		void IMessagingCenter.Unsubscribe<TSender, TArgs>(object subscriber, string message) => InnerUnsubscribe(message, typeof(TSender), typeof(TArgs), subscriber);
		void IMessagingCenter.Unsubscribe<TSender>(object subscriber, string message) => InnerUnsubscribe(message, typeof(TSender), null, subscriber);

		void InnerSubscribe(object subscriber, string message, Type senderType, Type argType, object source, Action<object, object> invoke)
		{
			if (subscriber == null) throw new ArgumentNullException(nameof(subscriber));
			if (message == null) throw new ArgumentNullException(nameof(message));
			lock (_subs)
			{
				var key = (message, senderType, argType);
				if (!_subs.TryGetValue(key, out var list)) _subs[key] = list = new List<Subscription>();
				list.Add(new Subscription { Subscriber = subscriber, Source = source, Invoke = invoke });
			}
		}

		void InnerSend(string message, Type senderType, Type argType, object sender, object args)
		{
			if (message == null) throw new ArgumentNullException(nameof(message));
			List<Subscription> targets;
			lock (_subs)
				targets = _subs.TryGetValue((message, senderType, argType), out var list) ? list.ToList() : new List<Subscription>();
			foreach (var s in targets)
			{
				bool stillSubscribed;
				lock (_subs) stillSubscribed = _subs.Values.Any(l => l.Contains(s));
				if (stillSubscribed && (s.Source == null || ReferenceEquals(s.Source, sender))) s.Invoke(sender, args);
			}
		}

		void InnerUnsubscribe(string message, Type senderType, Type argType, object subscriber)
		{
			lock (_subs)
				if (_subs.TryGetValue((message, senderType, argType), out var list))
					list.RemoveAll(s => ReferenceEquals(s.Subscriber, subscriber));
		}
	}

	public static class DependencyService
	{
		static readonly object s_lock = new object();
		static readonly List<Type> s_types = new List<Type>();
		static readonly HashSet<Assembly> s_scanned = new HashSet<Assembly>();
		static readonly Dictionary<Type, object> s_globals = new Dictionary<Type, object>();
		static readonly Dictionary<Type, Type> s_registered = new Dictionary<Type, Type>();

		public static T Get<T>(DependencyFetchTarget fetchTarget = DependencyFetchTarget.GlobalInstance) where T : class
		{
			lock (s_lock)
			{
				var impl = Find(typeof(T));
				if (impl == null) { Scan(); impl = Find(typeof(T)); }
				if (impl == null) return null;
				if (fetchTarget == DependencyFetchTarget.NewInstance) return (T)Activator.CreateInstance(impl);
				if (!s_globals.TryGetValue(typeof(T), out var instance)) s_globals[typeof(T)] = instance = Activator.CreateInstance(impl);
				return (T)instance;
			}
		}

		public static void Register<T>() where T : class
		{
			lock (s_lock) if (!s_types.Contains(typeof(T))) s_types.Add(typeof(T));
		}

		public static void Register<T, TImpl>() where T : class where TImpl : class, T
		{
			lock (s_lock)
			{
				s_registered[typeof(T)] = typeof(TImpl);
				s_globals.Remove(typeof(T));
			}
		}

		static Type Find(Type target)
		{
			if (s_registered.TryGetValue(target, out var t)) return t;
			return s_types.FirstOrDefault(x => target.IsAssignableFrom(x));
		}

		static void Scan()
		{
			foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
			{
				if (!s_scanned.Add(asm) || asm.IsDynamic) continue;
				foreach (var attr in asm.GetCustomAttributes<DependencyAttribute>())
					if (!s_types.Contains(attr.Implementor)) s_types.Add(attr.Implementor);
			}
		}
	}

	public class Command : ICommand
	{
		readonly Action<object> _execute;
		readonly Func<object, bool> _canExecute;

		public Command(Action<object> execute) { _execute = execute ?? throw new ArgumentNullException(nameof(execute)); }
		public Command(Action execute) : this(o => execute()) { if (execute == null) throw new ArgumentNullException(nameof(execute)); }
		public Command(Action<object> execute, Func<object, bool> canExecute) : this(execute) { _canExecute = canExecute ?? throw new ArgumentNullException(nameof(canExecute)); }
		public Command(Action execute, Func<bool> canExecute) : this(o => execute(), o => canExecute())
		{
			if (execute == null) throw new ArgumentNullException(nameof(execute));
			if (canExecute == null) throw new ArgumentNullException(nameof(canExecute));
		}

		public event EventHandler CanExecuteChanged;
		public bool CanExecute(object parameter) => _canExecute == null || _canExecute(parameter);
		public void Execute(object parameter) => _execute(parameter);
		public void ChangeCanExecute() => CanExecuteChanged?.Invoke(this, EventArgs.Empty);
	}

	public sealed class Command<T> : Command
	{
		public Command(Action<T> execute) : base(o => { if (IsValid(o)) execute((T)o); }) { if (execute == null) throw new ArgumentNullException(nameof(execute)); }
		public Command(Action<T> execute, Func<T, bool> canExecute) : base(o => { if (IsValid(o)) execute((T)o); }, o => IsValid(o) && canExecute((T)o))
		{
			if (execute == null) throw new ArgumentNullException(nameof(execute));
			if (canExecute == null) throw new ArgumentNullException(nameof(canExecute));
		}

		static bool IsValid(object o) => o == null ? !typeof(T).IsValueType || Nullable.GetUnderlyingType(typeof(T)) != null : o is T;
	}
}
