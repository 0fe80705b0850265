// Stand-in for the Android host: the Android.App types that the app calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;

namespace Android.App
{
    /// <summary>
    /// A screen: created and started through Context.StartActivity, on screen until it finishes.
    /// </summary>
    public class Activity : Context
    {
        static readonly List<Activity> onScreen = new List<Activity>();

        /// <summary>
        /// No Android counterpart: a copy of the activities started and not yet finished, read by
        /// ActivityManager here and by the example and tests.
        /// </summary>
        public static IReadOnlyList<Activity> OnScreen
        {
            get { lock (onScreen) { return onScreen.ToArray(); } }
        }

        public Intent Intent { get; private set; }
        public Window Window { get; } = new Window();
        public bool IsFinishing { get; private set; }

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        /// <summary>
        /// Unlike Android, which inflates the layout into views, this only loads the layout XML
        /// beside the program, throwing if it is missing, and prints its name.
        /// </summary>
        public void SetContentView(int layoutResID)
        {
            var layout = GetType().Assembly.GetTypes().First(t => t.FullName.EndsWith(".Resource+Layout"));
            var name = layout.GetFields().First(f => (int)f.GetValue(null) == layoutResID).Name;
            XElement.Load(Path.Combine(AppContext.BaseDirectory, "Resources", "layout", name + ".xml"));
            Console.WriteLine("Content view: " + name);
        }

        public void Finish()
        {
            IsFinishing = true;
            lock (onScreen) { onScreen.Remove(this); }
        }

        /// <summary>
        /// Unlike Android, OnCreate runs at once on the caller's thread and intent flags are
        /// ignored; an activity that calls Finish in OnCreate never joins the on-screen list.
        /// </summary>
        internal static void Start(Intent intent)
        {
            var activity = (Activity)Activator.CreateInstance(intent.Component);
            activity.Intent = intent;
            activity.OnCreate(null);
            lock (onScreen)
            {
                if (!activity.IsFinishing)
                {
                    onScreen.Add(activity);
                }
            }
            Console.WriteLine("Activity started: " + intent.Component.Name);
        }
    }

    /// <summary>
    /// The application; its Context is the one application context.
    /// </summary>
    public class Application : Context
    {
        public static Context Context { get; } = new Application();
    }

    public class Service : Context
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public bool MainLauncher { get; set; }
        public string Icon { get; set; }
        public bool NoHistory { get; set; }
        public string Theme { get; set; }
        public ScreenOrientation ScreenOrientation { get; set; }
        public ConfigChanges ConfigurationChanges { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ServiceAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions)
        {
            Actions = actions;
        }

        public string[] Actions { get; }
    }

    public enum ProgressDialogStyle
    {
        Spinner = 0,
    }

    public class ProgressDialog
    {
        string message;

        public ProgressDialog(Context context)
        {
        }

        public bool Indeterminate { get; set; }
        public int Progress { get; set; }
        public int Max { get; set; }
        public ProgressDialogStyle Style { get; private set; }
        public bool Cancelable { get; private set; } = true;

        public void SetProgressStyle(ProgressDialogStyle style) { Style = style; }
        public void SetMessage(string message) { this.message = message; }
        public void SetCancelable(bool flag) { Cancelable = flag; }
        public void Show() { Console.WriteLine("Progress dialog: " + message); }
        public void Dismiss() { Console.WriteLine("Progress dialog dismissed"); }
    }

    public enum Importance
    {
        Foreground = 100,
        Background = 400,
    }

    public class ActivityManager
    {
        public static void GetMyMemoryState(RunningAppProcessInfo outState)
        {
            // Importance here depends only on whether any activity is on screen (100 if so, else
            // 400), not on the process state Android reports.
            outState.Importance = Activity.OnScreen.Count > 0 ? Importance.Foreground : Importance.Background;
        }

        public class RunningAppProcessInfo
        {
            public Importance Importance { get; set; }
        }
    }

    public enum NotificationImportance
    {
        High = 4,
    }

    public class NotificationChannel
    {
        public NotificationChannel(string id, string name, NotificationImportance importance)
        {
            Id = id;
            Name = name;
            Importance = importance;
        }

        public string Id { get; }
        public string Name { get; }
        public NotificationImportance Importance { get; }
        public bool Vibration { get; private set; }
        public long[] VibrationPattern { get; private set; }

        public void EnableVibration(bool vibration) { Vibration = vibration; }
        public void SetVibrationPattern(long[] pattern) { VibrationPattern = pattern; }
    }

    public class Notification
    {
        public string ChannelId { get; set; }
        public string Title { get; set; }
        public string Text { get; set; }
        public int Icon { get; set; }
        public bool AutoCancel { get; set; }
        public PendingIntent ContentIntent { get; set; }
        public long[] Vibrate { get; set; }
    }

    public class PendingIntent
    {
        public Intent Intent { get; private set; }

        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, int flags)
        {
            return new PendingIntent { Intent = intent };
        }
    }

    /// <summary>
    /// Keeps the app's notification channels and posts notifications to the console.
    /// </summary>
    public class NotificationManager
    {
        readonly Dictionary<string, NotificationChannel> channels = new Dictionary<string, NotificationChannel>();

        public NotificationChannel GetNotificationChannel(string channelId)
        {
            return channels.GetValueOrDefault(channelId);
        }

        public void CreateNotificationChannel(NotificationChannel channel)
        {
            channels[channel.Id] = channel;
        }

        public void DeleteNotificationChannel(string channelId)
        {
            channels.Remove(channelId);
        }

        public void Notify(int id, Notification notification)
        {
            Console.WriteLine("Notification " + id + " [" + notification.ChannelId + "]: " + notification.Title + ": " + notification.Text);
        }
    }
}
