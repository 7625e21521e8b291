/*
 * Attaches to a View, finds the event named by EventName through reflection, and routes every
 * raising of that event to Command. OnAttachedTo wires a handler built from OnEvent and keeps the
 * behavior's BindingContext following the view's. OnDetachingFrom undoes both. OnEvent picks the
 * parameter and runs the command only when it can execute. EventName must be set before the
 * behavior is attached, because the lookup happens once and an unknown name throws.
 */
using System;
using System.Reflection;
using System.Windows.Input;
using Xamarin.Forms;

namespace CRMApp.UtilityComponents
{
    public class EventToCommandBehavior : Behavior<View>
    {
        public static readonly BindableProperty EventNameProperty =
            BindableProperty.Create(nameof(EventName), typeof(string), typeof(EventToCommandBehavior), null);

        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(EventToCommandBehavior), null);

        public static readonly BindableProperty CommandParameterProperty =
            BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(EventToCommandBehavior), null);

        /// <summary>
        /// Cached on attach so the same delegate can be removed on detach.
        /// </summary>
        EventInfo eventInfo;
        Delegate eventHandler;

        public string EventName
        {
            get { return (string)GetValue(EventNameProperty); }
            set { SetValue(EventNameProperty, value); }
        }

        public ICommand Command
        {
            get { return (ICommand)GetValue(CommandProperty); }
            set { SetValue(CommandProperty, value); }
        }

        public object CommandParameter
        {
            get { return GetValue(CommandParameterProperty); }
            set { SetValue(CommandParameterProperty, value); }
        }

        protected override void OnAttachedTo(View bindable)
        {
            base.OnAttachedTo(bindable);
            // Copies the view's context so bindings on Command and CommandParameter resolve
            // against the same view model as the view itself.
            BindingContext = bindable.BindingContext;
            bindable.BindingContextChanged += OnBindingContextChanged;
            eventInfo = bindable.GetType().GetRuntimeEvent(EventName);
            if (eventInfo == null)
                throw new ArgumentException($"EventToCommandBehavior: Can't register the '{EventName}' event.");
            // Builds a delegate of the event's exact handler type that points at OnEvent; its
            // object parameters let one method serve events with any argument type.
            eventHandler = typeof(EventToCommandBehavior).GetTypeInfo().GetDeclaredMethod(nameof(OnEvent)).CreateDelegate(eventInfo.EventHandlerType, this);
            eventInfo.AddEventHandler(bindable, eventHandler);
        }

        protected override void OnDetachingFrom(View bindable)
        {
            bindable.BindingContextChanged -= OnBindingContextChanged;
            eventInfo?.RemoveEventHandler(bindable, eventHandler);
            base.OnDetachingFrom(bindable);
        }

        void OnBindingContextChanged(object sender, EventArgs e)
        {
            BindingContext = ((BindableObject)sender).BindingContext;
        }

        void OnEvent(object sender, object eventArgs)
        {
            // An explicit CommandParameter wins; otherwise the raw event args are passed to the
            // command.
            object parameter = CommandParameter ?? eventArgs;
            if (Command != null && Command.CanExecute(parameter))
                Command.Execute(parameter);
        }
    }
}
