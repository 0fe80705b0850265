namespace AttendanceSystem.Droid
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Xamarin.Android.Build.Tasks", "1.0.0.0")]
    public partial class Resource
    {
        public partial class Drawable
        {
            // aapt resource value: 0x7F020000
            public const int logo = 2130837504;
        }

        public partial class Layout
        {
            // aapt resource value: 0x7F030000
            public const int activity_splash = 2130903040;
        }
    }
}
