/*
 * Turns each incoming Firebase push into a local Android notification, after first clearing the
 * stored user id. HandleIntent intercepts the raw delivery intent, copies every extra into a
 * RemoteMessage as string data and hands it to OnMessageReceived. If there are no extras, or if
 * copying them throws, it falls back to the base Firebase handling. OnMessageReceived takes the
 * notification body and passes it to SendNotification. SendNotification removes the session key,
 * brings MainActivity forward when the process is in the foreground, and posts notification id 0.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V4.App;
using Android.Widget;
using Firebase.Messaging;
using Newtonsoft.Json;

namespace AttendanceSystem.Droid
{
    /// <summary>
    /// The service attribute and the intent filter on the Firebase messaging event action register
    /// this service in the manifest, so the Firebase client delivers messages to it.
    /// </summary>
    [Service]
    [IntentFilter(new[] { "com.google.firebase.MESSAGING_EVENT" })]
    public class MyFirebaseMessagingService : FirebaseMessagingService{
      const string TAG = "MyFirebaseMsgService";
public override void OnMessageReceived(RemoteMessage message)
{
            System.Console.WriteLine("OnMessageReceived call");
            System.Console.WriteLine("From:" + message.From);

            // A message rebuilt in HandleIntent carries only data entries, not a notification
            // payload, so GetNotification() can return null here; the body is then null.
            string messageBody = message.GetNotification()?.Body;
            System.Console.WriteLine("Notification Message Body: " + messageBody);
            SendNotification(messageBody, message.Data);
       }

      // With extras present, the message is built here and passed straight to OnMessageReceived,
      // so the base class's own dispatch is skipped for that delivery.
      public override void HandleIntent(Intent intent)
      {
            System.Console.WriteLine("Handle Intent called");

            try
            {
                if (intent.Extras != null)
                {
                    var builder = new RemoteMessage.Builder("MyFirebaseMessagingService");
                       
                    foreach (string key in intent.Extras.KeySet())
                    {
                        // An extra whose value is null makes ToString throw. The catch below then
                        // drops the partly built message and lets the base class handle the intent
                        // instead.
                        builder.AddData(key, intent.Extras.Get(key).ToString());
                    }

                     OnMessageReceived(builder.Build());
                }
                else
                {
                    base.HandleIntent(intent);
                }
            }
            catch (Exception)
            {
                base.HandleIntent(intent);
            }
        }


        void SendNotification(string messageBody, IDictionary<string, string> data)
        {
            NotificationManager notificationManager = null;
            Console.WriteLine("Clear Preference");
            // Commit writes synchronously, so the stored user id is already removed before any
            // activity starts below. Every received message clears it.
            this.GetSharedPreferences(MainActivity.userSessionPref, FileCreationMode.Private).Edit().Remove("strUserId").Commit();
            Console.WriteLine("editor commit");


            if (isApplicationInTheBackground())
            {
                Console.WriteLine("In background");
            }
            else if (isApplicationInTheForeGround())
            {
                Console.WriteLine("In Foreground");
                // A service context has no activity task of its own, so NewTask is needed to start
                // an activity from here.
                Intent intent1 = new Intent(this, typeof(MainActivity));
                intent1.AddFlags(ActivityFlags.NewTask);
                StartActivity(intent1);
            }
            else
            {
                Console.WriteLine("App is closed");
               
            }

            // Every notification uses id 0, so a new message replaces the one already shown
            // instead of stacking.
            var myId = 0;
            var defaultChannelId = "default_channel_id";
            var defaultChannelName = "BRAVATEC OTG";

            if (notificationManager == null)
                notificationManager = (NotificationManager)this.GetSystemService(Context.NotificationService);
            if (Build.VERSION.SdkInt >= BuildVersionCodes.O)
            {
                var importance = NotificationImportance.High;

                // The channel is created only when it does not exist yet. Android keeps a
                // channel's importance and vibration after creation, so editing these values does
                // not change an existing channel.
                var defaultChannel = notificationManager.GetNotificationChannel(defaultChannelId);

                if (defaultChannel == null)
                {
                    defaultChannel = new NotificationChannel(defaultChannelId, defaultChannelName, importance);
                    defaultChannel.EnableVibration(true);
                    // The first value is the delay before vibrating, and the rest alternate
                    // between on and off durations in milliseconds: wait 100, buzz 200, pause 300,
                    // and so on.
                    defaultChannel.SetVibrationPattern(new long[] { 100, 200, 300, 400, 500, 400, 300, 200, 400 });
                    notificationManager.CreateNotificationChannel(defaultChannel);
                }

                var builder = new NotificationCompat.Builder(this, defaultChannelId);

                var intent = new Intent(this, typeof(MainActivity));
                intent.SetFlags(ActivityFlags.ClearTop | ActivityFlags.NewTask);
                var pendingIntent = PendingIntent.GetActivity(this, 0, intent, 0);
              
                builder.SetContentTitle("BRAVATEC OTG")
                       .SetSmallIcon(Resource.Drawable.logo)
                       .SetContentText(messageBody)
                       .SetAutoCancel(true)
                       .SetContentIntent(pendingIntent)
                       .SetVibrate(new long[] { 100, 200, 300, 400, 500, 400, 300, 200, 400 })
                       ;

                var notification = builder.Build();
                notificationManager.Notify(myId, notification);
            }
            else
            {

                // Below Android O the channel id is ignored, and the vibration set on the builder
                // itself applies.
                var builder = new NotificationCompat.Builder(this, defaultChannelId);

                var intent = new Intent(this, typeof(MainActivity));
                intent.SetFlags(ActivityFlags.ClearTop | ActivityFlags.NewTask);
                var pendingIntent = PendingIntent.GetActivity(this, 0, intent, 0);

                builder.SetContentTitle("BRAVATEC OTG")
                       .SetSmallIcon(Resource.Drawable.logo)
                       .SetContentText(messageBody)
                       .SetAutoCancel(true)
                       .SetContentIntent(pendingIntent)
                       .SetVibrate(new long[] { 100, 200, 300, 400, 500, 400, 300, 200, 400 })
                       ;

                var notification = builder.Build();
                notificationManager.Notify(myId, notification);
            }
        }

        

        // GetMyMemoryState fills in importance for this process only. Any state other than
        // Foreground, such as visible or service, counts as background here.
        private bool isApplicationInTheBackground ()
        {
            ActivityManager.RunningAppProcessInfo runningAppProcessInfo = new ActivityManager.RunningAppProcessInfo();
            ActivityManager.GetMyMemoryState(runningAppProcessInfo);
            return runningAppProcessInfo.Importance != Importance.Foreground;
        }
        private bool isApplicationInTheForeGround()
        {
            ActivityManager.RunningAppProcessInfo runningAppProcessInfo = new ActivityManager.RunningAppProcessInfo();
            ActivityManager.GetMyMemoryState(runningAppProcessInfo);
           return runningAppProcessInfo.Importance == Importance.Foreground;
        }
    }

  
}
