/*
 * Runs each command-line argument as a command against the app, left to right in one process, so
 * state one command leaves behind (the stored user id, the on-screen activities) is seen by the
 * next. General.generalContext is set to the application context before any command runs. The
 * push, signed-in, crash and image commands consume the following argument, and network takes it
 * only when it is not itself a command name. An unknown word prints the command list and ends the
 * run, so later arguments are never processed.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Graphics;
using AttendanceSystem.Droid.Api;

namespace AttendanceSystem.Droid.Example
{
    /// <summary>
    /// Does the Android host's part: runs each command given, in order, in one process.
    /// </summary>
    class Program
    {
        static readonly string[] Commands = { "launch", "push", "signed-in", "logout", "crash", "network", "loading", "image", "version" };

        static void Main(string[] args)
        {
            var context = Application.Context;
            General.generalContext = context;
            var general = new General();
            for (int i = 0; i < args.Length; i++)
            {
                switch (args[i])
                {
                    case "launch":
                        // Picks the first type in the app's assembly whose Activity attribute sets
                        // MainLauncher; First throws if no type does.
                        var launcher = typeof(SplashActivity).Assembly.GetTypes().First(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
                        context.StartActivity(launcher);
                        // Polls every 50 ms until no activity of the launcher type is on screen,
                        // so the next command starts only after the launcher has finished.
                        while (Activity.OnScreen.Any(a => a.GetType() == launcher))
                        {
                            Thread.Sleep(50);
                        }
                        break;
                    case "push":
                        var intent = new Intent().PutExtra("from", "example").PutExtra("gcm.notification.body", args[++i]);
                        new MyFirebaseMessagingService().HandleIntent(intent);
                        break;
                    case "signed-in":
                        // Commit writes at once, so a later launch or push in the same run finds
                        // this user id.
                        context.GetSharedPreferences(MainActivity.userSessionPref, FileCreationMode.Private).Edit().PutString("strUserId", args[++i]).Commit();
                        break;
                    case "logout":
                        General.Logout(context);
                        break;
                    case "crash":
                        General.EmailSender(args[++i], context);
                        break;
                    case "network":
                        // Example: "network Offline version" uses Offline as the message, while
                        // "network version" leaves it empty and runs version next.
                        var msg = i + 1 < args.Length && !Commands.Contains(args[i + 1]) ? args[++i] : "";
                        Console.WriteLine("CheckNetworkAvailibity: " + general.CheckNetworkAvailibity("", true, msg));
                        Console.WriteLine("CheckNetworkAvailibity1: " + general.CheckNetworkAvailibity1());
                        Console.WriteLine("CheckNetworkAvailibityForLogout: " + General.CheckNetworkAvailibityForLogout());
                        break;
                    case "loading":
                        General.ShowLoading(context);
                        General.HideLoading();
                        break;
                    case "image":
                        var text = general.getEncoded64ImageStringFromBitmap(BitmapFactory.DecodeFile(args[++i]));
                        // Math.Min keeps Substring in range when the text is shorter than 60
                        // characters.
                        Console.WriteLine("Base64 (" + text.Length + " characters): " + text.Substring(0, Math.Min(60, text.Length)) + "...");
                        break;
                    case "version":
                        Console.WriteLine("Version: " + General.GetAppVersion() + " (code " + General.GetAppVersionCode() + ")");
                        break;
                    default:
                        Console.WriteLine("Unknown command: " + args[i] + " (commands: " + string.Join(", ", Commands) + ")");
                        return;
                }
            }
        }
    }
}
