using Android.App;
using Android.OS;

namespace AttendanceSystem.Droid
{
    /// <summary>
    /// Home screen of a signed-in user.
    /// </summary>
    [Activity(Label = "AttendanceActivity")]
    public class AttendanceActivity : Activity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }
    }
}
