// Stand-in for Android (Android.Views, Android.Widget, Android.Views.InputMethods, Android.Text): native views that keep
// their attributes, focus within the activity, key events, the soft keyboard and toasts (Host.Log).
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Views.InputMethods;

namespace Android.Views
{
	public enum Keycode { Num0 = 7, Num1, Num2, Num3, Num4, Num5, Num6, Num7, Num8, Num9, Del = 67 }
	public enum KeyEventActions { Down, Up }
	public enum LayerType { None, Software }
	public enum TextAlignment { Gravity = 1, Center = 4 }
	[Flags] public enum GravityFlags { CenterHorizontal = 1, Left = 3, Top = 48 }

	public class KeyEvent : Java.Lang.Object
	{
		public KeyEvent(KeyEventActions action, Keycode code) { Action = action; KeyCode = code; }
		public KeyEventActions Action { get; }
		public Keycode KeyCode { get; }
	}

	public class View : Java.Lang.Object
	{
		public View(Context context) { Context = context; }

		public Context Context { get; }
		public Resources Resources => Context.Resources;
		public int Id { get; set; }
		public Drawable Background { get; set; }
		public ViewGroup.LayoutParams LayoutParameters { get; set; }
		public TextAlignment TextAlignment { get; set; }
		public LayerType LayerType { get; private set; }
		public bool VerticalScrollBarEnabled { get; set; } = true;
		public int PaddingLeft { get; private set; }
		public int PaddingTop { get; private set; }
		public int PaddingRight { get; private set; }
		public int PaddingBottom { get; private set; }
		public int Width { get; private set; }
		public int Height { get; private set; }

		public void SetBackground(Drawable background) => Background = background;
		public void SetBackgroundColor(Color color) => Background = new ColorDrawable(color);
		public void SetPadding(int left, int top, int right, int bottom) { PaddingLeft = left; PaddingTop = top; PaddingRight = right; PaddingBottom = bottom; }
		public void SetLayerType(LayerType layerType, Paint paint) => LayerType = layerType;
		/// <summary>
		/// Only the size is kept; Android also records the position and calls OnLayout.
		/// </summary>
		public void Layout(int l, int t, int r, int b) { Width = r - l; Height = b - t; }

		public virtual View FindViewById(int id) => Id == id ? this : null;

		// focus lives in the activity the view belongs to
		public IBinder WindowToken => (Context as Activity)?.Window.Token;
		/// <summary>
		/// Any view of an activity takes the focus and true is returned, with no check that it is
		/// focusable, unlike Android, where RequestFocus on a view that cannot take focus returns
		/// false.
		/// </summary>
		public bool RequestFocus()
		{
			if (!(Context is Activity a)) return false;
			a.CurrentFocus = this;
			if (this is Android.Widget.EditText) ((InputMethodManager)Context.GetSystemService(Context.InputMethodService)).IsSoftInputShown = true;
			return true;
		}
		public void ClearFocus()
		{
			if (Context is Activity a && (a.CurrentFocus == this || a.Window.DecorView == this)) a.CurrentFocus = null;
		}

		public event EventHandler<KeyEventArgs> KeyPress;
		public bool DispatchKeyEvent(KeyEvent e)
		{
			var args = new KeyEventArgs(false, e.KeyCode, e);
			KeyPress?.Invoke(this, args);
			return args.Handled;
		}

		public class KeyEventArgs : EventArgs
		{
			public KeyEventArgs(bool handled, Keycode keyCode, KeyEvent e) { Handled = handled; KeyCode = keyCode; Event = e; }
			public bool Handled { get; set; }
			public Keycode KeyCode { get; }
			public KeyEvent Event { get; }
		}

		public void Draw(Canvas canvas) => DispatchDraw(canvas);
		protected virtual void DispatchDraw(Canvas canvas) { }
	}

	public class ViewGroup : View
	{
		readonly List<View> _children = new List<View>();
		public ViewGroup(Context context) : base(context) { }

		public void AddView(View child)
		{
			child.LayoutParameters ??= new LayoutParams(LayoutParams.WrapContent, LayoutParams.WrapContent);
			_children.Add(child);
		}

		public override View FindViewById(int id) => base.FindViewById(id) ?? _children.Select(c => c.FindViewById(id)).FirstOrDefault(v => v != null);

		protected override void DispatchDraw(Canvas canvas)
		{
			foreach (var child in _children) DrawChild(canvas, child, Environment.TickCount64);
		}
		protected virtual bool DrawChild(Canvas canvas, View child, long drawingTime)
		{
			child.Draw(canvas);
			return false;
		}

		public class LayoutParams : Java.Lang.Object
		{
			public const int MatchParent = -1, WrapContent = -2;
			public LayoutParams(int width, int height) { Width = width; Height = height; }
			public int Width { get; set; }
			public int Height { get; set; }
		}

		public class MarginLayoutParams : LayoutParams
		{
			public MarginLayoutParams(LayoutParams source) : base(source.Width, source.Height) { }
			public int LeftMargin { get; set; }
			public int TopMargin { get; set; }
			public int RightMargin { get; set; }
			public int BottomMargin { get; set; }
			public void SetMargins(int left, int top, int right, int bottom) { LeftMargin = left; TopMargin = top; RightMargin = right; BottomMargin = bottom; }
		}
	}
}

namespace Android.Views.InputMethods
{
	public enum HideSoftInputFlags { None }

	public class InputMethodManager : Java.Lang.Object
	{
		public bool IsSoftInputShown { get; internal set; }

		public bool HideSoftInputFromWindow(IBinder windowToken, HideSoftInputFlags flags)
		{
			if (windowToken == null || !IsSoftInputShown) return false;
			IsSoftInputShown = false;
			return true;
		}
	}
}

namespace Android.Text
{
	public interface ISpanned : Java.Lang.ICharSequence { }

	public interface IInputFilter
	{
		Java.Lang.ICharSequence FilterFormatted(Java.Lang.ICharSequence source, int start, int end, ISpanned dest, int dstart, int dend);
	}
}

namespace Android.Widget
{
	using Android.Views;

	public enum ToastLength { Short, Long }

	public class TextView : View
	{
		public TextView(Context context) : base(context) { }
		public string Text { get; set; }
		public float TextSize { get; set; } = 14;
		/// <summary>
		/// Fixed defaults here: this size and colour stay the same whatever the theme or screen
		/// density, where on Android they come from the theme.
		/// </summary>
		public int CurrentTextColor { get; private set; } = unchecked((int)0xDE000000);
		public GravityFlags Gravity { get; set; } = GravityFlags.Left | GravityFlags.Top;
		public int MinHeight { get; set; }
		public int MaxHeight { get; set; } = int.MaxValue;
		public int CompoundDrawablePadding { get; set; }
		Drawable[] _compound = new Drawable[4];

		public void SetTextColor(Color color) => CurrentTextColor = color.ToArgb();
		public void SetHeight(int pixels) => MinHeight = MaxHeight = pixels;
		public Drawable[] GetCompoundDrawables() => (Drawable[])_compound.Clone();
		public void SetCompoundDrawablesWithIntrinsicBounds(Drawable left, Drawable top, Drawable right, Drawable bottom) => _compound = new[] { left, top, right, bottom };
	}

	public class EditText : TextView
	{
		// the platform's default edit-text background (the underline), which renderers tint
		public EditText(Context context) : base(context) { Background = new Drawable(); }
	}

	public class Button : TextView
	{
		public Button(Context context) : base(context) { Background = new Drawable(); }
	}

	public class ImageView : View
	{
		public ImageView(Context context) : base(context) { }
	}

	public class ListView : ViewGroup
	{
		public ListView(Context context) : base(context) { }
	}

	public class Toast : Java.Lang.Object
	{
		readonly string _text;
		Toast(string text) { _text = text; }
		/// <summary>
		/// The context and duration are ignored and nothing is displayed: Show only writes the text
		/// to the log, where Android shows it on screen for the chosen length.
		/// </summary>
		public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast(text);
		public void Show() => Dispatch.Log("[toast] " + _text);
	}
}
