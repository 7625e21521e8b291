// Stand-in for Prism.Forms (Prism.Mvvm, Prism.Commands): BindableBase, DelegateCommand, ViewModelLocator.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Xamarin.Forms;

namespace Prism.Mvvm
{
	public abstract class BindableBase : INotifyPropertyChanged
	{
		public event PropertyChangedEventHandler PropertyChanged;

		protected virtual bool SetProperty<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
		{
			if (EqualityComparer<T>.Default.Equals(storage, value)) return false;
			storage = value;
			RaisePropertyChanged(propertyName);
			return true;
		}

		protected void RaisePropertyChanged([CallerMemberName] string propertyName = null) => OnPropertyChanged(new PropertyChangedEventArgs(propertyName));

		protected virtual void OnPropertyChanged(PropertyChangedEventArgs args) => PropertyChanged?.Invoke(this, args);
	}

	public static class ViewModelLocator
	{
		public static readonly BindableProperty AutowireViewModelProperty = BindableProperty.CreateAttached("AutowireViewModel", typeof(bool?), typeof(ViewModelLocator), null, propertyChanged: OnAutowireChanged);

		public static bool? GetAutowireViewModel(BindableObject view) => (bool?)view.GetValue(AutowireViewModelProperty);

		public static void SetAutowireViewModel(BindableObject view, bool? value) => view.SetValue(AutowireViewModelProperty, value);

		// View type -> view model type, filled by RegisterForNavigation<TView, TViewModel>.
		internal static readonly Dictionary<Type, Type> Registered = new Dictionary<Type, Type>();

		// Set by PrismApplication: resolves the view model through the container with the page's own INavigationService.
		internal static Func<object, Type, object> Factory = (view, type) => Activator.CreateInstance(type);

		static void OnAutowireChanged(BindableObject view, object oldValue, object newValue)
		{
			if ((bool?)newValue != true) return;
			var type = Registered.TryGetValue(view.GetType(), out var t) ? t : ByConvention(view.GetType());
			if (type != null) view.BindingContext = Factory(view, type);
		}

		// X.Views[.Sub].Page -> X.ViewModels[.Sub].PageViewModel, else X.ViewModels.PageViewModel (same assembly).
		static Type ByConvention(Type view)
		{
			var name = view.Name + (view.Name.EndsWith("View") ? "Model" : "ViewModel");
			var ns = "." + view.Namespace + ".";
			int i = ns.IndexOf(".Views.", StringComparison.Ordinal);
			if (i < 0) return null;
			// Prism's default convention tries only the first name; the second, a ViewModels
			// namespace where the first .Views. stood, is an extra fallback in this stub.
			return new[] { ns.Replace(".Views.", ".ViewModels."), ns.Substring(0, i) + ".ViewModels." }
				.Select(n => view.Assembly.GetType((n + name).TrimStart('.'))).FirstOrDefault(t => t != null);
		}
	}
}

namespace Prism.Commands
{
	public class DelegateCommand : ICommand
	{
		readonly Action _execute;
		readonly Func<bool> _canExecute;

		public DelegateCommand(Action executeMethod, Func<bool> canExecuteMethod = null)
		{
			_execute = executeMethod ?? throw new ArgumentNullException(nameof(executeMethod));
			_canExecute = canExecuteMethod;
		}

		public event EventHandler CanExecuteChanged;

		public bool CanExecute() => _canExecute?.Invoke() ?? true;

		public void Execute() => _execute();

		/// <summary>
		/// Raised at once on the calling thread here; Prism posts it to the synchronization context
		/// captured when the command was created.
		/// </summary>
		public void RaiseCanExecuteChanged() => CanExecuteChanged?.Invoke(this, EventArgs.Empty);

		bool ICommand.CanExecute(object parameter) => CanExecute();

		void ICommand.Execute(object parameter) => Execute();
	}
}
