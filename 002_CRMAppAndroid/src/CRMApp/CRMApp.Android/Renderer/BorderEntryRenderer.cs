/*
 * Renders PinEntry controls on Android by hooking the native edit text once, on first attachment.
 * A Delete key-down is reported through PinEntry.OnBackspacePressed. A key whose code name starts
 * with "NUM" replaces the entry's text with the last character of that name. When the entry gains
 * focus and its IsKeyBoard flag is false, the soft keyboard is hidden and focus is cleared from
 * the window. The underline is tinted with LineColor, and the IInputFilter method reports empty or
 * whitespace input as a backspace while passing the input through unchanged.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Text;
using Android.Text.Method;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using CRMApp.CustomControls;
using CRMApp.Droid.CustomRenderers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using static Android.Renderscripts.ScriptGroup;
using static Xamarin.Forms.Entry;
using Application = Android.App.Application;


[assembly: ExportRenderer(typeof(PinEntry), typeof(BorderEntryRenderer))]

namespace CRMApp.Droid.CustomRenderers
{
    class BorderEntryRenderer : EntryRenderer, IInputFilter
    {
        // Declare the Event
        public delegate void BackspaceEventHandler(object sender, EventArgs e);
        public event BackspaceEventHandler OnBackspace;

        /// <summary>
        /// Raises OnBackspace with a null sender and null arguments; nothing happens when no
        /// handler is subscribed.
        /// </summary>
        public void OnBackspacePressed()
        {
            if (OnBackspace != null)
                OnBackspace(null, null);
        }

        PinEntry element;
        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.Entry> e)
        {
            base.OnElementChanged(e);

            // Setup runs only on first attachment, so the key and focus handlers are not added a
            // second time.
            if (e.OldElement == null)
            {
                Control.KeyPress += (object s, Android.Views.View.KeyEventArgs e1) =>
                {
                    if (e1.KeyCode == Keycode.Del && e1.Event.Action == KeyEventActions.Down)
                    {
                        var control = (Element as PinEntry);
                        control.OnBackspacePressed();
                    }
                    else if ((e1.KeyCode.ToString().ToUpper().StartsWith("NUM")))
                    {
                        var control = (Element as PinEntry);
                        // Takes the last character of the key code's name, so for example
                        // Keycode.Num7 sets the text to "7".
                        control.Text = (e1.KeyCode.ToString()[e1.KeyCode.ToString().Length - 1]).ToString();
                    }
                };
                element = (Element as PinEntry);
                element.Focused += (s, e2) =>
                {
                    if (!element.IsKeyBoard)
                    {
                        var currentcontext = Android.App.Application.Context;
                        InputMethodManager inputMethodManager = currentcontext.GetSystemService(Context.InputMethodService) as InputMethodManager; ;
                        if (inputMethodManager != null)
                        {
                            var currentController = ((MainActivity)Forms.Context);
                            // CurrentFocus can be null, in which case a null window token is
                            // passed to HideSoftInputFromWindow.
                            var windowToken = currentController.CurrentFocus?.WindowToken;
                            inputMethodManager.HideSoftInputFromWindow(windowToken, 0);
                            currentController.Window.DecorView.ClearFocus();
                        }
                    }
                };


                Control.Background.SetColorFilter(element.LineColor.ToAndroid(), PorterDuff.Mode.SrcAtop);
            }
        }

        Java.Lang.ICharSequence IInputFilter.FilterFormatted(Java.Lang.ICharSequence source, int start, int end, ISpanned dest, int dstart, int dend)
        {

            if (String.IsNullOrWhiteSpace(source.ToString()))
            {
                var control = (Element as PinEntry);
                control.OnBackspacePressed();
            }
            return source;
        }
    }
}
