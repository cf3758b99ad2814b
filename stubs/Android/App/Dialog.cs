// Stand-in for Mono.Android's Android.App.Dialog and AlertDialog: a window over an activity.
// Show puts it in Host.Dialogs; the host answers it with GetButton(...).PerformClick() or Cancel().
using System.Collections.Generic;
using Android.Content;
using Android.Views;
using Android.Widget;

namespace Android.App
{
    public class Dialog : Java.Lang.Object, IDialogInterface
    {
        IDialogInterfaceOnCancelListener _onCancel;

        public Dialog(Context context)
        {
            Context = context;
        }

        public Context Context { get; }

        public bool IsShowing { get; private set; }

        public void SetOnCancelListener(IDialogInterfaceOnCancelListener listener) => _onCancel = listener;

        public void Show()
        {
            IsShowing = true;
            Host.Show(this);
        }

        public void Dismiss()
        {
            IsShowing = false;
            Host.Hide(this);
        }

        /// <summary>The user backs out of the dialog.</summary>
        public void Cancel()
        {
            if (!IsShowing)
                return;
            Dismiss();
            _onCancel?.OnCancel(this);
        }
    }

    public class AlertDialog : Dialog
    {
        readonly Dictionary<DialogButtonType, Button> _buttons = new Dictionary<DialogButtonType, Button>();

        AlertDialog(Context context) : base(context) { }

        public string Title { get; private set; }

        public string Message { get; private set; }

        /// <summary>The custom view, if the builder was given one.</summary>
        public View View { get; private set; }

        /// <summary>The button for DialogButtonType.Positive, Negative or Neutral; null if the dialog has none.</summary>
        public Button GetButton(int whichButton)
        {
            Button button;
            return _buttons.TryGetValue((DialogButtonType)whichButton, out button) ? button : null;
        }

        void AddButton(DialogButtonType which, string text, IDialogInterfaceOnClickListener listener)
        {
            var button = new Button(Context) { Text = text };
            button.Click += (sender, e) =>
            {
                // This stub dismisses before calling the listener. Android's AlertDialog calls the
                // listener first and then dismisses.
                Dismiss();
                listener?.OnClick(this, (int)which);
            };
            _buttons[which] = button;
        }

        public class Builder : Java.Lang.Object
        {
            readonly Context _context;
            readonly List<(DialogButtonType Which, string Text, IDialogInterfaceOnClickListener Listener)> _buttons =
                new List<(DialogButtonType, string, IDialogInterfaceOnClickListener)>();
            string _title;
            string _message;
            View _view;
            bool _cancelable = true;
            IDialogInterfaceOnCancelListener _onCancel;

            public Builder(Context context)
            {
                _context = context;
            }

            public Builder SetTitle(string title) { _title = title; return this; }

            public Builder SetMessage(string message) { _message = message; return this; }

            public Builder SetView(View view) { _view = view; return this; }

            public Builder SetCancelable(bool cancelable) { _cancelable = cancelable; return this; }

            public Builder SetOnCancelListener(IDialogInterfaceOnCancelListener listener) { _onCancel = listener; return this; }

            public Builder SetPositiveButton(string text, IDialogInterfaceOnClickListener listener) => Button(DialogButtonType.Positive, text, listener);

            public Builder SetNegativeButton(string text, IDialogInterfaceOnClickListener listener) => Button(DialogButtonType.Negative, text, listener);

            Builder Button(DialogButtonType which, string text, IDialogInterfaceOnClickListener listener)
            {
                _buttons.Add((which, text, listener));
                return this;
            }

            public AlertDialog Create()
            {
                var dialog = new AlertDialog(_context) { Title = _title, Message = _message, View = _view };
                foreach (var button in _buttons)
                    dialog.AddButton(button.Which, button.Text, button.Listener);
                // A non-cancelable dialog loses its cancel listener here, yet Cancel still
                // dismisses it silently. Android always sets the listener, because SetCancelable
                // only blocks back and outside touches.
                if (_cancelable)
                    dialog.SetOnCancelListener(_onCancel);
                return dialog;
            }

            public AlertDialog Show()
            {
                var dialog = Create();
                dialog.Show();
                return dialog;
            }
        }
    }
}
