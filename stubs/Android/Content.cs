// Stand-in for the Android host: the Android.Content and Android.Content.PM types that the app calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Android.App;
using Android.Content.PM;
using Android.OS;

namespace Android.Content
{
    public enum FileCreationMode
    {
        Private = 0,
        Append = 32768,
    }

    [Flags]
    public enum ActivityFlags
    {
        ClearTop = 0x4000000,
        NewTask = 0x10000000,
    }

    /// <summary>
    /// The app's view of the host: preferences, activities, system services and package details.
    /// </summary>
    public class Context
    {
        public const string NotificationService = "notification";
        static readonly NotificationManager notificationManager = new NotificationManager();

        public Context ApplicationContext => Application.Context;
        public string PackageName => (string)PackageManager.Manifest().Attribute("package");
        public PackageManager PackageManager { get; } = new PackageManager();

        /// <summary>
        /// Unlike Android, which hands back one cached instance per name, each call here gives a
        /// new object, the mode is ignored, and every GetString rereads the file.
        /// </summary>
        public ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode)
        {
            return new SharedPreferences(name);
        }

        public void StartActivity(Type type)
        {
            StartActivity(new Intent(this, type));
        }

        /// <summary>
        /// Unlike Android, this starts the activity synchronously and ignores the intent's flags,
        /// so ClearTop or NewTask change nothing.
        /// </summary>
        public void StartActivity(Intent intent)
        {
            Activity.Start(intent);
        }

        public object GetSystemService(string name)
        {
            // Only the notification service exists here; Android's other services give null in
            // this stub.
            return name == NotificationService ? notificationManager : null;
        }
    }

    public class Intent
    {
        public Intent()
        {
        }

        public Intent(Context packageContext, Type type)
        {
            Component = type;
        }

        public Type Component { get; }
        public ActivityFlags Flags { get; private set; }
        public Bundle Extras { get; private set; }

        public Intent AddFlags(ActivityFlags flags) { Flags |= flags; return this; }
        public Intent SetFlags(ActivityFlags flags) { Flags = flags; return this; }

        public Intent PutExtra(string name, string value)
        {
            (Extras ??= new Bundle()).PutString(name, value);
            return this;
        }

        public string GetStringExtra(string name)
        {
            return Extras?.Get(name) as string;
        }
    }

    public interface ISharedPreferences
    {
        string GetString(string key, string defValue);
        ISharedPreferencesEditor Edit();
    }

    public interface ISharedPreferencesEditor
    {
        ISharedPreferencesEditor PutString(string key, string value);
        ISharedPreferencesEditor Remove(string key);
        bool Commit();
    }

    /// <summary>
    /// One preference file, shared_prefs/NAME.xml in the app's folder, kept as Android keeps it.
    /// </summary>
    class SharedPreferences : ISharedPreferences, ISharedPreferencesEditor
    {
        static readonly object fileLock = new object();
        readonly string file;
        readonly Dictionary<string, string> changes = new Dictionary<string, string>();

        public SharedPreferences(string name)
        {
            file = Path.Combine(AppContext.BaseDirectory, "shared_prefs", name + ".xml");
        }

        Dictionary<string, string> Read()
        {
            lock (fileLock)
            {
                return File.Exists(file)
                    ? XElement.Load(file).Elements("string").ToDictionary(e => (string)e.Attribute("name"), e => e.Value)
                    : new Dictionary<string, string>();
            }
        }

        public string GetString(string key, string defValue)
        {
            return Read().GetValueOrDefault(key, defValue);
        }

        public ISharedPreferencesEditor Edit()
        {
            return new SharedPreferences(Path.GetFileNameWithoutExtension(file));
        }

        public ISharedPreferencesEditor PutString(string key, string value) { changes[key] = value; return this; }
        public ISharedPreferencesEditor Remove(string key) { changes[key] = null; return this; }

        public bool Commit()
        {
            lock (fileLock)
            {
                var map = Read();
                foreach (var change in changes)
                {
                    if (change.Value == null)
                    {
                        map.Remove(change.Key);
                    }
                    else
                    {
                        map[change.Key] = change.Value;
                    }
                }
                Directory.CreateDirectory(Path.GetDirectoryName(file));
                new XElement("map", map.Select(p => new XElement("string", new XAttribute("name", p.Key), p.Value))).Save(file);
                return true;
            }
        }
    }
}

namespace Android.Content.PM
{
    public enum ScreenOrientation
    {
        Portrait = 1,
    }

    [Flags]
    public enum ConfigChanges
    {
        Orientation = 0x80,
        ScreenSize = 0x400,
    }

    public class PackageInfo
    {
        public string PackageName { get; set; }
        public int VersionCode { get; set; }
        public string VersionName { get; set; }
    }

    /// <summary>
    /// Reads the app's package details from the AndroidManifest.xml beside it.
    /// </summary>
    public class PackageManager
    {
        internal static XElement Manifest()
        {
            return XElement.Load(Path.Combine(AppContext.BaseDirectory, "AndroidManifest.xml"));
        }

        /// <summary>
        /// The flags are ignored, and only the package name, version code and version name are
        /// filled, from the manifest's attributes.
        /// </summary>
        public PackageInfo GetPackageInfo(string packageName, int flags)
        {
            var manifest = Manifest();
            if ((string)manifest.Attribute("package") != packageName)
            {
                throw new NameNotFoundException(packageName);
            }
            XNamespace android = "http://schemas.android.com/apk/res/android";
            return new PackageInfo
            {
                PackageName = packageName,
                VersionCode = (int)manifest.Attribute(android + "versionCode"),
                VersionName = (string)manifest.Attribute(android + "versionName"),
            };
        }

        public class NameNotFoundException : Exception
        {
            public NameNotFoundException(string name) : base(name)
            {
            }
        }
    }
}
