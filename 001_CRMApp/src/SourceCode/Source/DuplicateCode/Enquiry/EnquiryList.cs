/*
 * Groups enquiries under a heading for an expandable list. The class is itself a List<Enquiries>,
 * and it also keeps a separate Persons list, an expanded flag and two icons. The setters for
 * Persons, Extended, Icon and ExpandIcon raise PropertyChanged so bindings refresh, but Heading
 * does not.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using CRMApp.Models.CRM;
using Xamarin.Forms;

namespace CRMApp.Models.FI
{
	/// <summary>
	/// Expandable List
	/// </summary>
	public class EnquiryList : List<Enquiries>, INotifyPropertyChanged
	{
		public String Heading { get; set; }

		/// <summary>
		/// Separate from the inherited list contents: items added to one do not appear in the
		/// other.
		/// </summary>
		public List<Enquiries> Persons { get { return _pers; } set { _pers = value; if (PropertyChanged != null) PropertyChanged (this, new PropertyChangedEventArgs ("Persons")); } }

		private List<Enquiries> _pers = new List<Enquiries>();

		private bool _extended;

		public bool Extended { get { return _extended; } set { _extended = value; if (PropertyChanged != null) PropertyChanged (this, new PropertyChangedEventArgs ("Extended")); } }

		private ImageSource _icon;

		public ImageSource Icon { get { return _icon; } set { _icon = value; if (PropertyChanged != null) PropertyChanged (this, new PropertyChangedEventArgs ("Icon")); } }

		private ImageSource _expandIcon;

		public ImageSource ExpandIcon { get { return _expandIcon; } set { _expandIcon = value; if (PropertyChanged != null) PropertyChanged (this, new PropertyChangedEventArgs ("ExpandIcon")); } }

		public event PropertyChangedEventHandler PropertyChanged;
	}
}
