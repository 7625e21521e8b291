// Stand-in for Xamarin.Forms: the host hooks (alerts, URIs, properties file, device answers) and the main-thread loop.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Xamarin.Forms.StandIn
{
	public class Alert
	{
		readonly TaskCompletionSource<string> _answer = new TaskCompletionSource<string>();
		internal Alert(string title, string message, string cancel, string destruction, string[] buttons)
		{
			Title = title; Message = message; Cancel = cancel; Destruction = destruction; Buttons = buttons;
		}
		public string Title { get; }
		public string Message { get; }
		public string[] Buttons { get; }
		public string Cancel { get; }
		public string Destruction { get; }
		internal Task<string> Task => _answer.Task;

		public void Answer(string buttonText)
		{
			if (buttonText != null && !Buttons.Contains(buttonText))
				throw new ArgumentException($"The alert has no button \"{buttonText}\" (buttons: {string.Join(", ", Buttons)})");
			lock (Host.Alerts)
			{
				if (!Host.Alerts.Remove(this)) return;
			}
			_answer.TrySetResult(buttonText);
		}

		public override string ToString() => $"[{Title}] {Message} ({string.Join(" | ", Buttons)})";
	}

	public static class Host
	{
		internal static readonly List<Alert> Alerts = new List<Alert>();
		public static Alert CurrentAlert { get { lock (Alerts) return Alerts.LastOrDefault(); } }
		public static event Action<Alert> AlertShown;
		public static Action<Uri> OpenUri = uri => Console.WriteLine($"[open] {uri}");
		public static string PropertiesFile;
		public static Queue<string> Photos = new Queue<string>();
		public static double? Latitude, Longitude;
		public static bool IsConnected = true;
		public static Queue<bool> Fingerprints = new Queue<bool>();
		public static List<string> Log = new List<string>();
		public static MainLoop Loop;

		public static void SaveProperties() => Application.Current?.SavePropertiesCore();

		internal static Task<string> ShowAlert(string title, string message, string cancel, string destruction, params string[] buttons)
		{
			var alert = new Alert(title, message, cancel, destruction, buttons.Where(b => b != null).ToArray());
			lock (Alerts) Alerts.Add(alert);
			AlertShown?.Invoke(alert);
			return alert.Task;
		}
	}

	public sealed class MainLoop : SynchronizationContext
	{
		readonly Queue<(SendOrPostCallback d, object state)> _queue = new Queue<(SendOrPostCallback, object)>();
		readonly List<(DateTime due, TimeSpan interval, Func<bool> tick)> _timers = new List<(DateTime, TimeSpan, Func<bool>)>();
		readonly AutoResetEvent _signal = new AutoResetEvent(false);
		Thread _owner = Thread.CurrentThread;

		public MainLoop()
		{
			if (Current == null) SetSynchronizationContext(this);
		}

		int _pending;

		public bool IsCurrentThread => Thread.CurrentThread == _owner;
		public int PendingOperations => Volatile.Read(ref _pending);

		/// <summary>
		/// The base SynchronizationContext does nothing in OperationStarted and OperationCompleted;
		/// here they count running async void methods, which RunUntilIdle keeps waiting on.
		/// </summary>
		public override void OperationStarted() => Interlocked.Increment(ref _pending);
		public override void OperationCompleted() { Interlocked.Decrement(ref _pending); _signal.Set(); }

		/// <summary>
		/// The base class hands posted work to the thread pool; here it waits in the queue for the
		/// thread that is inside RunUntil or RunUntilIdle.
		/// </summary>
		public override void Post(SendOrPostCallback d, object state)
		{
			lock (_queue) _queue.Enqueue((d, state));
			_signal.Set();
		}

		/// <summary>
		/// The base class runs the callback at once on the calling thread; here any other thread
		/// blocks until the loop runs it, and gets its exception thrown back.
		/// </summary>
		public override void Send(SendOrPostCallback d, object state)
		{
			if (IsCurrentThread) { d(state); return; }
			using var done = new ManualResetEventSlim();
			Exception error = null;
			Post(_ => { try { d(state); } catch (Exception e) { error = e; } finally { done.Set(); } }, null);
			done.Wait();
			if (error != null) throw error;
		}

		/// <summary>
		/// The base class returns a new plain context here; this returns the loop itself.
		/// </summary>
		public override SynchronizationContext CreateCopy() => this;

		internal void AddTimer(TimeSpan interval, Func<bool> tick)
		{
			lock (_timers) _timers.Add((DateTime.UtcNow + interval, interval, tick));
			_signal.Set();
		}

		bool RunOne(out bool wasTimer)
		{
			wasTimer = false;
			(SendOrPostCallback d, object state) item = default;
			bool have;
			lock (_queue) { have = _queue.Count > 0; if (have) item = _queue.Dequeue(); }
			if (have) { Invoke(() => item.d(item.state)); return true; }
			(DateTime due, TimeSpan interval, Func<bool> tick) timer = default;
			lock (_timers)
			{
				int i = _timers.FindIndex(t => t.due <= DateTime.UtcNow);
				if (i < 0) return false;
				timer = _timers[i];
				_timers.RemoveAt(i);
			}
			wasTimer = true;
			bool again = false;
			Invoke(() => again = timer.tick());
			if (again) AddTimer(timer.interval, timer.tick);
			return true;
		}

		static void Invoke(Action a)
		{
			try { a(); }
			catch (Exception e)
			{
				var line = $"Unhandled exception: {e}";
				Console.Error.WriteLine(line);
				lock (Host.Log) Host.Log.Add(line);
			}
		}

		TimeSpan NextTimerWait()
		{
			lock (_timers)
			{
				if (_timers.Count == 0) return TimeSpan.FromMilliseconds(50);
				var wait = _timers.Min(t => t.due) - DateTime.UtcNow;
				return wait < TimeSpan.Zero ? TimeSpan.Zero : wait > TimeSpan.FromMilliseconds(50) ? TimeSpan.FromMilliseconds(50) : wait;
			}
		}

		public bool RunUntil(Func<bool> done, TimeSpan timeout)
		{
			var previous = Current;
			_owner = Thread.CurrentThread;
			SetSynchronizationContext(this);
			try
			{
				var sw = Stopwatch.StartNew();
				while (true)
				{
					if (done()) return true;
					if (sw.Elapsed > timeout) return false;
					if (!RunOne(out _)) _signal.WaitOne(NextTimerWait());
				}
			}
			finally { SetSynchronizationContext(previous); }
		}

		public void RunUntilIdle(TimeSpan quiet)
		{
			var previous = Current;
			_owner = Thread.CurrentThread;
			SetSynchronizationContext(this);
			try
			{
				var lastWork = Stopwatch.StartNew();
				while (lastWork.Elapsed < quiet || (PendingOperations > 0 && Host.CurrentAlert == null && lastWork.Elapsed < quiet * 20))
				{
					if (RunOne(out bool wasTimer)) { if (!wasTimer) lastWork.Restart(); }
					else _signal.WaitOne(NextTimerWait());
				}
			}
			finally { SetSynchronizationContext(previous); }
		}

		internal static void OnMainThread(Action action)
		{
			var loop = Host.Loop;
			if (loop == null || loop.IsCurrentThread) action();
			else loop.Post(_ => action(), null);
		}
	}
}
