/*
 * Resets shared host state before each test: it finishes every on-screen activity, removes the
 * stored user and device ids, points General at the application context and captures the console
 * into a buffer that Output and Lines read. Dispose restores the console. Because all of this
 * state is static, the assembly attribute turns off parallel test runs.
 */
using System;
using System.IO;
using System.Linq;
using Android.App;
using Android.Content;
using AttendanceSystem.Droid.Api;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AttendanceSystem.Droid.Tests
{
    /// <summary>
    /// Starts each test signed out with nothing on screen, and records what the app prints.
    /// </summary>
    public abstract class AppTest : IDisposable
    {
        readonly TextWriter console = Console.Out;
        readonly StringWriter output = new StringWriter();

        protected AppTest()
        {
            // OnScreen hands back a copy, so Finish can remove from the list during this loop.
            foreach (var activity in Activity.OnScreen)
            {
                activity.Finish();
            }
            Prefs.Edit().Remove("strUserId").Remove("strDeviceId").Commit();
            General.generalContext = Application.Context;
            Console.SetOut(TextWriter.Synchronized(output));
        }

        protected static ISharedPreferences Prefs => Application.Context.GetSharedPreferences(MainActivity.userSessionPref, FileCreationMode.Private);

        protected string Output => output.ToString();

        protected string[] Lines(string prefix)
        {
            return Output.Split(Environment.NewLine).Where(l => l.StartsWith(prefix)).ToArray();
        }

        public void Dispose()
        {
            Console.SetOut(console);
        }
    }
}
