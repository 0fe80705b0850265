// Stand-in for the Android host: the Android.Views and Android.Widget types that the app calls.
using System;
using Android.Content;
using Android.Graphics;

namespace Android.Views
{
    [Flags]
    public enum WindowManagerFlags
    {
        TranslucentStatus = 0x4000000,
        DrawsSystemBarBackgrounds = unchecked((int)0x80000000),
    }

    /// <summary>
    /// Only records the flags and status bar colour; unlike Android, no window changes.
    /// </summary>
    public class Window
    {
        public WindowManagerFlags Flags { get; private set; }
        public Color StatusBarColor { get; private set; }

        public void AddFlags(WindowManagerFlags flags) { Flags |= flags; }
        public void ClearFlags(WindowManagerFlags flags) { Flags &= ~flags; }
        public void SetStatusBarColor(Color color) { StatusBarColor = color; }
    }
}

namespace Android.Widget
{
    public enum ToastLength
    {
        Short = 0,
        Long = 1,
    }

    public class Toast
    {
        string text;

        public static Toast MakeText(Context context, string text, ToastLength duration)
        {
            return new Toast { text = text };
        }

        public void Show()
        {
            Console.WriteLine("Toast: " + text);
        }
    }
}
