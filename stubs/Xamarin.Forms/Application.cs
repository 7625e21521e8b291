// Stand-in for Xamarin.Forms: Application (MainPage, modal stack, resources, persisted Properties, lifecycle).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using Xamarin.Forms.StandIn;

namespace Xamarin.Forms
{
	public class Application : Element, IResourcesProvider
	{
		static Application s_current;
		Page _mainPage;
		ResourceDictionary _resources;
		Dictionary<string, object> _properties;
		internal readonly List<Page> Modals = new List<Page>();
		internal readonly ModalNavigation ModalNavigation;

		public Application()
		{
			ModalNavigation = new ModalNavigation(this);
			Current = this;
		}

		public static Application Current
		{
			get => s_current;
			set => s_current = value;
		}

		public Page MainPage
		{
			get => _mainPage;
			set
			{
				if (value == null) throw new ArgumentNullException(nameof(value));
				if (_mainPage == value) return;
				OnPropertyChanging();
				var top = TopPage;
				foreach (var modal in Modals.ToList()) { Modals.Remove(modal); RemoveLogicalChild(modal); }
				top?.SendDisappearing();
				if (_mainPage != null) RemoveLogicalChild(_mainPage);
				_mainPage = value;
				AddLogicalChild(value);
				OnPropertyChanged();
				Show(value);
			}
		}

		internal Page TopPage => Modals.LastOrDefault() ?? _mainPage;

		static void Show(Page page)
		{
			// Every page shown is laid out at the fixed Page.PhoneSize here, while Xamarin.Forms
			// sizes pages from the platform window.
			page.Layout(new Rectangle(0, 0, Page.PhoneSize.Width, Page.PhoneSize.Height));
			page.SendAppearing();
		}

		internal void PushModal(Page page)
		{
			if (page.Parent != null) throw new InvalidOperationException("Page must not already have a parent.");
			TopPage?.SendDisappearing();
			Modals.Add(page);
			AddLogicalChild(page);
			Show(page);
		}

		internal Page PopModal()
		{
			var page = Modals.Last();
			page.SendDisappearing();
			Modals.Remove(page);
			RemoveLogicalChild(page);
			TopPage?.SendAppearing();
			return page;
		}

		public bool IsResourcesCreated => _resources != null;
		public ResourceDictionary Resources
		{
			get
			{
				if (_resources == null) { _resources = new ResourceDictionary(); _resources.ValuesChanged += (s, e) => RefreshResources(); }
				return _resources;
			}
			set
			{
				_resources = value;
				if (value != null) value.ValuesChanged += (s, e) => RefreshResources();
				RefreshResources();
			}
		}

		public IDictionary<string, object> Properties => _properties ??= LoadProperties();

		public event EventHandler<Page> PageAppearing;
		public event EventHandler<Page> PageDisappearing;

		internal void OnPageAppearing(Page page) => PageAppearing?.Invoke(this, page);
		internal void OnPageDisappearing(Page page) => PageDisappearing?.Invoke(this, page);

		protected virtual void OnStart() { }
		protected virtual void OnSleep() { }
		protected virtual void OnResume() { }

		public void SendStart() => OnStart();

		public void SendSleep()
		{
			OnSleep();
			SavePropertiesCore();
		}

		public void SendResume() => OnResume();

		/// <summary>
		/// This stub saves synchronously to Host.PropertiesFile as JSON, storing each value's
		/// assembly-qualified type name. It does nothing when that path is null or when Properties
		/// was never read. Xamarin.Forms instead writes to platform storage asynchronously.
		/// </summary>
		public Task SavePropertiesAsync()
		{
			SavePropertiesCore();
			return Task.CompletedTask;
		}

		sealed class Entry
		{
			public string Type { get; set; }
			public JsonElement Value { get; set; }
		}

		static Dictionary<string, object> LoadProperties()
		{
			var result = new Dictionary<string, object>();
			var file = Host.PropertiesFile;
			if (file == null || !File.Exists(file)) return result;
			Dictionary<string, Entry> entries;
			try { entries = JsonSerializer.Deserialize<Dictionary<string, Entry>>(File.ReadAllText(file)); }
			catch (JsonException e) { Console.Error.WriteLine($"Application.Properties: {file} is unreadable ({e.Message}); starting empty"); return result; }
			foreach (var kv in entries)
			{
				var type = kv.Value.Type == null ? null : Type.GetType(kv.Value.Type);
				result[kv.Key] = type == null ? null : kv.Value.Value.Deserialize(type);
			}
			return result;
		}

		internal void SavePropertiesCore()
		{
			var file = Host.PropertiesFile;
			if (file == null || _properties == null) return;
			var entries = _properties.ToDictionary(kv => kv.Key, kv => new Entry
			{
				Type = kv.Value?.GetType().AssemblyQualifiedName,
				Value = JsonSerializer.SerializeToElement(kv.Value, kv.Value?.GetType() ?? typeof(object))
			});
			var dir = Path.GetDirectoryName(Path.GetFullPath(file));
			Directory.CreateDirectory(dir);
			File.WriteAllText(file, JsonSerializer.Serialize(entries, new JsonSerializerOptions { WriteIndented = true }));
		}
	}
}
