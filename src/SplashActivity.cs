/*
 * Launcher activity that records itself as General.generalContext and reads the shared
 * preferences. After half a second on a background task it opens AttendanceActivity when strUserId
 * holds a non-empty value, otherwise MainActivity. It finishes itself on both paths, and NoHistory
 * keeps it off the back stack.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using AttendanceSystem.Droid.Api;
using Java.Lang;

namespace AttendanceSystem.Droid
{
    [Activity(Label = "Demo OTG", MainLauncher = true, Icon = "@drawable/logoNew", NoHistory = true, Theme = "@style/Theme.Splash", ScreenOrientation = ScreenOrientation.Portrait, ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation)]
    public class SplashActivity : Activity
    {
        ISharedPreferences session;
        public static string userSessionPref = "userPrefs";
        private string userType = string.Empty;
        Context context;
        public int Count = 0;
        General general = new General();

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.activity_splash);

            var userid = Intent.GetStringExtra("userid");
            System.Console.WriteLine("Uid" + userid);

            var window = this.Window;
            window.ClearFlags(WindowManagerFlags.TranslucentStatus);
            // Add FLAG_DRAWS_SYSTEM_BACKGROUNDS to the window flags so that the
            // system bar background colors are drawn.
            window.AddFlags(WindowManagerFlags.DrawsSystemBarBackgrounds);

            // Set the status bar color
            window.SetStatusBarColor(Color.ParseColor("#031738"));

            try
            {
                context = this;
                // Must run before any General reachability check, because those checks build
                // Reachability and toasts from this context.
                Api.General.generalContext = this;
                session = ApplicationContext.GetSharedPreferences(userSessionPref, FileCreationMode.Append);

                // The half-second wait runs off the UI thread. StartActivity and Finish are then
                // called from that worker thread.
                System.Threading.Tasks.Task.Run(() =>
                {
                    System.Threading.Thread.Sleep(500);

                    Console.WriteLine("value from session:" + session.GetString("strUserId", ""));

                    // A missing key yields the "" default, so a missing and an empty strUserId
                    // both route to MainActivity.
                    if (session.GetString("strUserId", "") != null && session.GetString("strUserId", "") != string.Empty)
                    {
                        Console.WriteLine("session maintain");
                        Console.WriteLine("internet available");

                        StartActivity(typeof(AttendanceActivity));

                        this.Finish();
                    }
                    else
                    {
                        Console.WriteLine("Session not maintain");
                        StartActivity(typeof(MainActivity));
                        this.Finish();
                    }

                });

            }
            catch (System.Exception ex)
            {
                // Only covers setup up to starting the task; an exception thrown inside the task
                // does not reach this block.
                Toast.MakeText(context, ex.Message, ToastLength.Short).Show();
            }

        }
    }
}
