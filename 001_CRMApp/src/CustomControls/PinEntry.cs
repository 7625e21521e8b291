/*
 * Entry with a bindable line color and keyboard flag, plus an OnBackspace event that is raised
 * only when OnBackspacePressed is called.
 */
using System;
using Xamarin.Forms;

namespace CRMApp.CustomControls
{
    public class PinEntry : Entry
    {
        public static readonly BindableProperty LineColorProperty =
            BindableProperty.Create(nameof(LineColor), typeof(Color), typeof(PinEntry), Color.Default);

        public static readonly BindableProperty IsKeyBoardProperty =
            BindableProperty.Create(nameof(IsKeyBoard), typeof(bool), typeof(PinEntry), false);

        public Color LineColor
        {
            get { return (Color)GetValue(LineColorProperty); }
            set { SetValue(LineColorProperty, value); }
        }

        public bool IsKeyBoard
        {
            get { return (bool)GetValue(IsKeyBoardProperty); }
            set { SetValue(IsKeyBoardProperty, value); }
        }

        public event EventHandler OnBackspace;

        /// <summary>
        /// Raises OnBackspace with empty args and does nothing when no handler is subscribed; the
        /// caller decides when a key press counts as a backspace.
        /// </summary>
        public void OnBackspacePressed()
        {
            OnBackspace?.Invoke(this, EventArgs.Empty);
        }
    }
}
