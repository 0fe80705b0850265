/*
 * Activity that only runs the base OnCreate; it sets no layout, so it shows an empty window.
 */
using Android.App;
using Android.OS;

namespace AttendanceSystem.Droid
{
    [Activity(Label = "TestActivity")]
    public class TestActivity : Activity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }
    }
}
