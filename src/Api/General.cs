/*
 * Static helpers shared by the activities. They cover one shared loading dialog, reachability
 * checks, base64 JPEG encoding, a crash-report email and logout. The network checks pass the
 * static generalContext to Reachability and Toast, so it must be set first;
 * SplashActivity.OnCreate sets it. ShowLoading and HideLoading share the static progress field. If
 * Logout fails, it runs the static reachability check and, only when that passes, sends the
 * exception through EmailSender.
 */
using System;
using System.Net;
using System.Net.Mail;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Widget;
using Java.Lang;
using Console = System.Console;

namespace AttendanceSystem.Droid.Api
{
    public class General
    {

        /// <summary>
        /// Builds a spinner dialog that the user cannot cancel, shows it, and keeps it in the
        /// static progress field for HideLoading.
        /// </summary>
        public static void ShowLoading(Context context, string Message = "Loading... Please wait...")
        {
            progress = new Android.App.ProgressDialog(context);
            progress.Indeterminate = true;
            progress.SetProgressStyle(Android.App.ProgressDialogStyle.Spinner);
            progress.SetMessage(Message);
            // Non-cancelable means the back key cannot close the dialog, so only HideLoading
            // removes it.
            progress.SetCancelable(false);
            progress.Progress = 0;
            progress.Max = 100;
            progress.Show();
        }

        /// <summary>
        /// Dismisses whichever dialog ShowLoading stored last; before any ShowLoading call the
        /// field is null and nothing happens.
        /// </summary>
        public static void HideLoading()
        {
            if (progress != null)
            {
                progress.Dismiss();
            }
        }

        /// <summary>
        /// Returns true only when Reachability reports the fixed host reachable. An unreachable
        /// host with DisplayMessage true also shows a long toast through generalContext. An
        /// exception is logged and returns false with no toast.
        /// </summary>
        public bool CheckNetworkAvailibity(string PageName = "", bool DisplayMessage = true, string Msg = "")
        {
            Console.WriteLine("CheckNetworkAvailibity call");
            bool blnStatus = false;
            try
            {
                Console.WriteLine("CheckNetworkAvailibity call 1");
                Reachability r = new Reachability(generalContext, "http://google.com");
                if (r.IsHostReachable("http://google.com"))
                {
                    blnStatus = true;
                    Console.WriteLine("CheckNetworkAvailibity true");
                }
                else
                {
                    Console.WriteLine("CheckNetworkAvailibity false");
                    blnStatus = false;
                    if (DisplayMessage)
                    {
                        // Only an exact empty string gets the default text; a null Msg is not
                        // equal to string.Empty and is passed to the toast as is.
                        Msg = Msg == string.Empty ? "No Internet Connection Available. Try Again Later." : Msg;
                        var toast = Toast.MakeText(generalContext, Msg, ToastLength.Long);
                        toast.Show();
                    }
                }

            }
            catch (System.Exception ex)
            {
                blnStatus = false;
                Console.WriteLine("Exception :" + ex.ToString());
            }
            return blnStatus;
        }
        /// <summary>
        /// Same reachability test as CheckNetworkAvailibity, but it never shows a toast on either
        /// branch.
        /// </summary>
        public bool CheckNetworkAvailibity1(string PageName = "", bool DisplayMessage = true, string Msg = "")
        {
            Console.WriteLine("CheckNetworkAvailibity1 call");
            bool blnStatus = false;
            try
            {
                Reachability r = new Reachability(generalContext, "http://google.com");
                Console.WriteLine("CheckNetworkAvailibity1 call 1");
                if (r.IsHostReachable("http://google.com"))
                {
                    Console.WriteLine("CheckNetworkAvailibity1 true");
                    blnStatus = true;
                }
                else
                {
                    Console.WriteLine("CheckNetworkAvailibity1 false");
                    blnStatus = false;
                }

            }
            catch (System.Exception ex)
            {
                blnStatus = false;
                Console.WriteLine("Exception :" + ex.ToString());
            }
            return blnStatus;
        }

        /// <summary>
        /// Static copy of the silent check, so Logout's catch block can call it without a General
        /// instance; it still needs generalContext.
        /// </summary>
        public static bool CheckNetworkAvailibityForLogout(string PageName = "", bool DisplayMessage = true, string Msg = "")
        {
            Console.WriteLine("CheckNetworkAvailibity1 call");
            bool blnStatus = false;
            try
            {
                Reachability r = new Reachability(generalContext, "http://google.com");
                Console.WriteLine("CheckNetworkAvailibity1 call 1");
                if (r.IsHostReachable("http://google.com"))
                {
                    Console.WriteLine("CheckNetworkAvailibity1 true");
                    blnStatus = true;
                }
                else
                {
                    Console.WriteLine("CheckNetworkAvailibity1 false");
                    blnStatus = false;
                }

            }
            catch (System.Exception ex)
            {
                blnStatus = false;
                Console.WriteLine("Exception :" + ex.ToString());
            }
            return blnStatus;
        }

        /// <summary>
        /// Compresses the bitmap as JPEG at quality 50 into memory and base64-encodes the bytes.
        /// Base64 gives 4 characters per 3 bytes, so a 300-byte JPEG becomes a 400-character
        /// string.
        /// </summary>
        public string getEncoded64ImageStringFromBitmap(Bitmap bitmap)
        {
            using (var stream = new System.IO.MemoryStream())
            {
                bitmap.Compress(Bitmap.CompressFormat.Jpeg, 50, stream);
                return System.Convert.ToBase64String(stream.ToArray());
            }
        }

        /// <summary>
        /// Activity context kept for the reachability checks and their toasts; it stays null until
        /// an activity assigns it.
        /// </summary>
        public static Context generalContext = null;
        public static Android.App.ProgressDialog progress = null;

        /// <summary>
        /// Same file name as SplashActivity.userSessionPref, so EmailSender reads the strUserId and
        /// strDeviceId keys that the login flow stores.
        /// </summary>
        public static string userSessionPref = "userPrefs";
        /// <summary>
        /// Reassigned on every EmailSender call from the context passed in.
        /// </summary>
        static ISharedPreferences session;

        /// <summary>
        /// Builds a plain-text report of device, firmware, app version, and stored user and device
        /// ids, then appends messageToSend. It sends the report over SMTP on port 587 with SSL,
        /// blocking the calling thread until Send returns. Any failure, in preferences, formatting
        /// or sending, is only written to the console, so the caller cannot tell whether the mail
        /// went out.
        /// </summary>
        public static void EmailSender(string messageToSend, Context context)
        {
            Console.WriteLine("EmailSender call");
            session = context.GetSharedPreferences(userSessionPref, FileCreationMode.Append);

            try
            {
                string newline = "\n";
                //Get device information
                StringBuilder sb = new StringBuilder();
                sb.Append("\n************ DEVICE INFORMATION ***********\n");
                sb.Append("Brand: ");
                sb.Append(Build.Brand);
                sb.Append(newline);
                sb.Append("Device: ");
                sb.Append(Build.Device);
                sb.Append(newline);
                sb.Append("Model: ");
                sb.Append(Build.Model);
                sb.Append(newline);
                sb.Append("Id: ");
                sb.Append(Build.Id);
                sb.Append(newline);
                sb.Append("Product: ");
                sb.Append(Build.Product);
                sb.Append(newline);

                //Get firmware/OS information
                sb.Append("\n************ FIRMWARE ************\n");
                sb.Append("SDK: ");
                sb.Append(Build.VERSION.Sdk);
                sb.Append(newline);
                sb.Append("Release: ");
                sb.Append(Build.VERSION.Release);
                sb.Append(newline);
                sb.Append("Incremental: ");
                sb.Append(Build.VERSION.Incremental);
                sb.Append(newline);

                //Get APP version
                sb.Append("\n************ APPLICATION INFORMATION ***********\n");
                sb.Append("App Package Name:");
                sb.Append(Android.App.Application.Context.ApplicationContext.PackageName);
                sb.Append(newline);
                sb.Append("App Version Code:");
                // The version helpers swallow their own exceptions, so a failed package lookup
                // adds 0 here and never aborts the report.
                sb.Append(GetAppVersionCode());
                sb.Append(newline);
                sb.Append("App Version:");
                sb.Append(GetAppVersion());
                sb.Append(newline);
                Console.WriteLine("before user detail");
                //User Info
                sb.Append("\n************ USER INFORMATION ***********\n");
                sb.Append("UserId:");
               // A missing key returns the null default rather than throwing.
               sb.Append(session.GetString("strUserId",null));
                sb.Append(newline);
                sb.Append("DeviceId:");
                sb.Append(session.GetString("strDeviceId",null));
                sb.Append(newline);
			
                //Exception
                sb.Append("\n **************** Error Log ****************\n");
                sb.Append(messageToSend);

                //Send an email
                using SmtpClient mySmtpClient = new SmtpClient("mail.crashreports.example");

                using MailMessage myMail = new MailMessage();
                myMail.From = new MailAddress("crashlog@crashreports.example");
                myMail.To.Add("support@crashreports.example");
                myMail.CC.Add("crashlog@crashreports.example");
                myMail.Subject = "Client AttendanceSystem Crash Log";
                myMail.Body = sb.ToString();

                mySmtpClient.Port = 587;
                mySmtpClient.EnableSsl = true;
                mySmtpClient.UseDefaultCredentials = false;
                mySmtpClient.Credentials = new NetworkCredential("crashlog@crashreports.example", "SMTP_PASSWORD");
                mySmtpClient.Send(myMail);
            }
            catch(System.Exception ex)
            {
				Console.WriteLine("Exception:"+ex.ToString());
            }
        }

        /// <summary>
        /// Reads the version name of this package; on failure it logs and returns null.
        /// </summary>
        public static string GetAppVersion()
        {
            try
            {
                return Android.App.Application.Context.ApplicationContext.PackageManager.GetPackageInfo(Android.App.Application.Context.ApplicationContext.PackageName, 0).VersionName;
            }
            catch (System.Exception ex)
            {
				Console.WriteLine("Exception:"+ex.ToString());
                return null;
            }
        }

        /// <summary>
        /// Same lookup as GetAppVersion but returns the numeric version code, or 0 on failure.
        /// </summary>
        public static int GetAppVersionCode()
        {
            try
            {
                return Android.App.Application.Context.ApplicationContext.PackageManager.GetPackageInfo(Android.App.Application.Context.ApplicationContext.PackageName, 0).VersionCode;
            }
            catch (System.Exception ex)
            {
				Console.WriteLine("Exception:"+ex.ToString());
                return 0;
            }
        }

        /// <summary>
        /// Removes only strUserId from the preferences named MainActivity.userSessionPref, leaving
        /// strDeviceId and other keys, then opens MainActivity. SplashActivity treats an empty
        /// strUserId as logged out, so later launches go to MainActivity.
        /// </summary>
        public static void Logout(Context context)
        {
            try
            {
                ISharedPreferencesEditor sesEditorLogout;
                ISharedPreferences sessionLogout;

                sessionLogout = context.GetSharedPreferences(MainActivity.userSessionPref, FileCreationMode.Private);
                sesEditorLogout = sessionLogout.Edit();
                // Commit writes synchronously, so the key is gone before MainActivity starts.
                sesEditorLogout.Remove("strUserId").Commit();

                var OutputActivityLogout = new Intent(context, typeof(MainActivity));
                context.StartActivity(OutputActivityLogout);
            }
            catch (System.Exception ex)
            {
                // The crash mail is attempted only when the host is reachable; otherwise the
                // exception is dropped.
                if (General.CheckNetworkAvailibityForLogout())
                {
                    General.EmailSender(ex.ToString(), context);
                }
            }
        }

        /// <summary>
        /// Values are fixed explicitly, with 0 for Unknown, so stored or compared numbers keep
        /// their meaning if members are reordered.
        /// </summary>
        public enum NetworkStatus
        {
            Unknown = 0,
            Disconnected = 1,
            ConnectedViaWifi = 2,
            ConnectedViaMobile = 3,
        }
    }
}
