// Stand-in for Mono.Android's Android.Widget.TextView, EditText and Button. Setting Text raises
// TextChanged, as typing does; OnEditorAction and DispatchKeyEvent play the keyboard's action
// key and the Enter key.
using System;
using Android.Content;
using Android.Graphics;
using Android.Text;
using Android.Text.Method;
using Android.Views;
using Android.Views.InputMethods;

namespace Android.Widget
{
    public class TextView : View
    {
        string _text = "";
        ISpanned _textFormatted;

        public TextView(Context context) : base(context) { }

        public string Text
        {
            get { return _text; }
            set { SetText(value, null); }
        }

        public ISpanned TextFormatted
        {
            get { return _textFormatted; }
            set { SetText(value?.ToString(), value); }
        }

        public string Hint { get; set; }

        public Color? TextColor { get; private set; }

        public Color? HintTextColor { get; private set; }

        public IMovementMethod MovementMethod { get; set; }

        public event EventHandler<TextChangedEventArgs> TextChanged;

        public event EventHandler<EditorActionEventArgs> EditorAction;

        public void SetText(string text, BufferType type) => Text = text;

        public void SetTextColor(Color color) => TextColor = color;

        public void SetHintTextColor(Color color) => HintTextColor = color;

        void SetText(string text, ISpanned formatted)
        {
            _text = text ?? "";
            _textFormatted = formatted;
            TextChanged?.Invoke(this, new TextChangedEventArgs(_text));
        }

        /// <summary>The keyboard's action key (Done, Send ...): raises EditorAction without a key event.</summary>
        public void OnEditorAction(ImeAction actionCode) => RaiseEditorAction(actionCode, null);

        /// <summary>A hardware key: Enter going down raises EditorAction with the key event.</summary>
        public bool DispatchKeyEvent(KeyEvent e)
        {
            if (e.KeyCode != Keycode.Enter || e.Action != KeyEventActions.Down)
                return false;
            return RaiseEditorAction(ImeAction.Unspecified, e);
        }

        bool RaiseEditorAction(ImeAction actionId, KeyEvent e)
        {
            var handler = EditorAction;
            if (!Enabled || handler == null)
                return false;
            var args = new EditorActionEventArgs(true, actionId, e);
            handler(this, args);
            return args.Handled;
        }

        public enum BufferType
        {
            Normal = 0,
        }

        public class EditorActionEventArgs : EventArgs
        {
            public EditorActionEventArgs(bool handled, ImeAction actionId, KeyEvent e)
            {
                Handled = handled;
                ActionId = actionId;
                Event = e;
            }

            public bool Handled { get; set; }

            public ImeAction ActionId { get; }

            /// <summary>The key event, when a key (not the keyboard's action key) raised it.</summary>
            public KeyEvent Event { get; }
        }
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context) { }
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context) { }
    }
}

namespace Android.Views.InputMethods
{
    public enum ImeAction
    {
        Unspecified = 0,
        Done = 6,
    }
}

namespace Android.Text
{
    public class TextChangedEventArgs : System.EventArgs
    {
        public TextChangedEventArgs(string text)
        {
            Text = text;
        }

        /// <summary>The whole text after the change.</summary>
        public string Text { get; }
    }
}
