// Stand-in for the Android host: Firebase Messaging, the Support v4 notification builder and Java.Lang.
using System.Collections.Generic;
using Android.App;
using Android.Content;

namespace Firebase.Messaging
{
    /// <summary>
    /// Turns a message intent's extras into a RemoteMessage and hands it to OnMessageReceived.
    /// </summary>
    public class FirebaseMessagingService : Service
    {
        public virtual void OnMessageReceived(RemoteMessage message)
        {
        }

        public virtual void HandleIntent(Intent intent)
        {
            var builder = new RemoteMessage.Builder(null);
            foreach (var key in intent.Extras?.KeySet() ?? new string[0])
            {
                builder.AddData(key, intent.Extras.Get(key)?.ToString());
            }
            OnMessageReceived(builder.Build());
        }
    }

    public class RemoteMessage
    {
        RemoteMessage(string to, IDictionary<string, string> data)
        {
            To = to;
            Data = data;
        }

        public string To { get; }
        public IDictionary<string, string> Data { get; }
        /// <summary>
        /// Data here keeps every extra, including from and the gcm.notification body key, which
        /// Firebase's getData leaves out.
        /// </summary>
        public string From => Data.TryGetValue("from", out var from) ? from : null;

        public Notification GetNotification()
        {
            return Data.TryGetValue("gcm.notification.body", out var body) ? new Notification(body) : null;
        }

        public class Notification
        {
            internal Notification(string body)
            {
                Body = body;
            }

            public string Body { get; }
        }

        public class Builder
        {
            readonly string to;
            readonly Dictionary<string, string> data = new Dictionary<string, string>();

            public Builder(string to)
            {
                this.to = to;
            }

            public Builder AddData(string key, string value) { data[key] = value; return this; }
            public RemoteMessage Build() { return new RemoteMessage(to, new Dictionary<string, string>(data)); }
        }
    }
}

namespace Android.Support.V4.App
{
    public class NotificationCompat
    {
        public class Builder
        {
            readonly Notification notification = new Notification();

            public Builder(Context context, string channelId)
            {
                notification.ChannelId = channelId;
            }

            public Builder SetContentTitle(string title) { notification.Title = title; return this; }
            public Builder SetContentText(string text) { notification.Text = text; return this; }
            public Builder SetSmallIcon(int icon) { notification.Icon = icon; return this; }
            public Builder SetAutoCancel(bool autoCancel) { notification.AutoCancel = autoCancel; return this; }
            public Builder SetContentIntent(PendingIntent intent) { notification.ContentIntent = intent; return this; }
            public Builder SetVibrate(long[] pattern) { notification.Vibrate = pattern; return this; }
            /// <summary>
            /// Build returns the same notification object each time, so later setter calls change
            /// one already built; Android's builder makes a new one per call.
            /// </summary>
            public Notification Build() { return notification; }
        }
    }
}

namespace Java.Lang
{
    public class StringBuilder
    {
        readonly System.Text.StringBuilder text = new System.Text.StringBuilder();

        public StringBuilder Append(string str) { text.Append(str); return this; }
        public StringBuilder Append(int i) { text.Append(i); return this; }
        public override string ToString() { return text.ToString(); }
    }
}
