using Android.App;
using Android.OS;

namespace AttendanceSystem.Droid
{
    /// <summary>
    /// Sign-in screen. userSessionPref names the preference file that keeps the signed-in user.
    /// </summary>
    [Activity(Label = "MainActivity")]
    public class MainActivity : Activity
    {
        public static string userSessionPref = "userPrefs";

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }
    }
}
