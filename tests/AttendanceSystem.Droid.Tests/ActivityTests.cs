/*
 * ActivityTests checks that starting the splash activity ends on sign-in when no user is stored
 * and on home once a user id is stored. PushTests checks what a push does to the session, the
 * notification channel and the screen, depending on whether anything is on screen and on the SDK
 * level.
 */
using System.Linq;
using System.Threading;
using Android.App;
using Android.Content;
using Android.OS;
using Xunit;

namespace AttendanceSystem.Droid.Tests
{
    public class ActivityTests : AppTest
    {
        static void Launch()
        {
            Application.Context.StartActivity(typeof(SplashActivity));
            // Fails if any SplashActivity is still on screen after 5000 ms.
            Assert.True(SpinWait.SpinUntil(() => !Activity.OnScreen.OfType<SplashActivity>().Any(), 5000));
        }

        [Fact]
        public void LaunchRoutesToSignInOrHome()
        {
            Launch();
            Assert.Contains("Content view: activity_splash", Output);
            // AppTest cleared the user id and the screen, so sign-in should be the only activity.
            Assert.IsType<MainActivity>(Assert.Single(Activity.OnScreen));

            Prefs.Edit().PutString("strUserId", "7").Commit();
            Launch();
            // Last rather than Single, since the first launch's MainActivity may still be on
            // screen.
            Assert.IsType<AttendanceActivity>(Activity.OnScreen.Last());
        }

        [Fact]
        public void TestActivityOpensWithNoLayout()
        {
            Application.Context.StartActivity(typeof(TestActivity));
            Assert.IsType<TestActivity>(Assert.Single(Activity.OnScreen));
            // The host prints a Content view line for each SetContentView call, so no such line
            // means no layout was set.
            Assert.Empty(Lines("Content view"));
        }
    }

    public class PushTests : AppTest
    {
        const string ChannelId = "default_channel_id";

        static NotificationManager Notifications => (NotificationManager)Application.Context.GetSystemService(Context.NotificationService);

        public PushTests()
        {
            // The notification manager is static across tests, so each test starts without the
            // channel.
            Notifications.DeleteNotificationChannel(ChannelId);
        }

        static void Push(string body)
        {
            new MyFirebaseMessagingService().HandleIntent(new Intent().PutExtra("from", "server").PutExtra("gcm.notification.body", body));
        }

        [Fact]
        public void PushSignsOutAndNotifiesInBackground()
        {
            Prefs.Edit().PutString("strUserId", "7").Commit();
            Push("Signed in on another phone");
            Assert.Null(Prefs.GetString("strUserId", null));
            Assert.Equal(new[] { "Notification 0 [default_channel_id]: BRAVATEC OTG: Signed in on another phone" }, Lines("Notification 0"));
            // With nothing on screen the host reports background importance, so a notification is
            // expected but no activity start.
            Assert.Empty(Lines("Activity started"));

            Prefs.Edit().PutString("strUserId", "7").Commit();
            // Without a body extra, GetNotification gives null; sign-out and a notification with
            // empty text are still expected.
            new MyFirebaseMessagingService().HandleIntent(new Intent().PutExtra("from", "server"));
            Assert.Null(Prefs.GetString("strUserId", null));
            Assert.Equal("Notification 0 [default_channel_id]: BRAVATEC OTG: ", Lines("Notification 0").Last());
        }

        [Fact]
        public void PushInForegroundOpensSignIn()
        {
            Application.Context.StartActivity(typeof(AttendanceActivity));
            Push("Second");
            // An activity on screen makes the importance foreground, and sign-in is then expected
            // on top.
            Assert.IsType<MainActivity>(Activity.OnScreen.Last());
        }

        [Fact]
        public void ChannelIsMadeOnceFromAndroidO()
        {
            Push("First");
            var channel = Notifications.GetNotificationChannel(ChannelId);
            Assert.NotNull(channel);
            Push("Second");
            Assert.Same(channel, Notifications.GetNotificationChannel(ChannelId));

            Notifications.DeleteNotificationChannel(ChannelId);
            // 25 is below O (26), where no channel should be made; finally restores the static
            // value for later tests.
            Build.VERSION.SdkInt = (BuildVersionCodes)25;
            try
            {
                Push("Old phone");
            }
            finally
            {
                Build.VERSION.SdkInt = BuildVersionCodes.O;
            }
            Assert.Null(Notifications.GetNotificationChannel(ChannelId));
            Assert.Equal("Notification 0 [default_channel_id]: BRAVATEC OTG: Old phone", Lines("Notification 0").Last());
        }
    }
}
