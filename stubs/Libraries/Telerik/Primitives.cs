// Stand-in for Telerik UI for Xamarin (Primitives, DataGrid command types, namespaces only imported).
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Telerik.XamarinForms.Primitives.CheckBox.Commands;
using Xamarin.Forms;

namespace Telerik.XamarinForms.Primitives
{
	public class RadCheckBox : View
	{
		public static readonly BindableProperty IsCheckedProperty = BindableProperty.Create(nameof(IsChecked), typeof(bool?), typeof(RadCheckBox), false, BindingMode.TwoWay);

		public bool? IsChecked { get => (bool?)GetValue(IsCheckedProperty); set => SetValue(IsCheckedProperty, value); }

		public IList<CheckBoxUserCommand> Commands { get; } = new List<CheckBoxUserCommand>();

		// The user taps the box: the Tap user commands run, then the default toggle unless one of them suppresses it.
		public void Tap()
		{
			bool suppress = false;
			foreach (var command in Commands.Where(c => c.Id == CheckBoxCommandId.Tap))
			{
				command.BindingContext = BindingContext;
				if (command.Command?.CanExecute(this) == true) command.Command.Execute(this);
				suppress |= command.SuppressDefaultCommand;
			}
			if (!suppress) IsChecked = IsChecked != true;
		}
	}
}

namespace Telerik.XamarinForms.Primitives.CheckBox.Commands
{
	public enum CheckBoxCommandId { Tap }

	public class CheckBoxUserCommand : BindableObject
	{
		public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(CheckBoxUserCommand), null);
		public static readonly BindableProperty SuppressDefaultCommandProperty = BindableProperty.Create(nameof(SuppressDefaultCommand), typeof(bool), typeof(CheckBoxUserCommand), false);

		public CheckBoxCommandId Id { get; set; }
		/// <summary>
		/// Command and SuppressDefaultCommand have only getters in this stub, so they can be given
		/// only through their bindable properties (a binding, XAML or SetValue), whereas in Telerik
		/// they also have setters.
		/// </summary>
		public ICommand Command => (ICommand)GetValue(CommandProperty);
		public bool SuppressDefaultCommand => (bool)GetValue(SuppressDefaultCommandProperty);
	}
}

namespace Telerik.XamarinForms.DataGrid
{
	public class DataGridCellInfo
	{
		public DataGridCellInfo(object item) { Item = item; }
		/// <summary>
		/// Only Item is carried in this stub; Telerik's DataGridCellInfo also gives the tapped
		/// cell's Column.
		/// </summary>
		public object Item { get; }
	}
}

namespace Telerik.XamarinForms.DataGrid.Commands
{
	public enum DataGridCommandId { Unknown, CellTap }

	public abstract class DataGridCommand : BindableObject
	{
		public DataGridCommandId Id { get; set; }
		public abstract bool CanExecute(object parameter);
		public abstract void Execute(object parameter);
	}
}

// Namespaces the app imports without using anything from them.
namespace Telerik.XamarinForms.Common { class Unused { } }
namespace Telerik.XamarinForms.Common.Sorting { class Unused { } }
namespace Telerik.XamarinForms.Common.Model { class Unused { } }
namespace Telerik.XamarinForms.DataGridInternal { class Unused { } }
namespace Telerik.XamarinForms.DataGridRuntime { class Unused { } }
namespace Telerik.Data.Core { class Unused { } }
