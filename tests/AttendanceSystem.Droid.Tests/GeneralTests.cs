using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Android.App;
using Android.Graphics;
using AttendanceSystem.Droid.Api;
using netDumbster.smtp;
using SkiaSharp;
using Xunit;

namespace AttendanceSystem.Droid.Tests
{
    public class GeneralTests : AppTest
    {
        [Fact]
        public void LogoutRemovesOnlyUserIdAndOpensSignIn()
        {
            Prefs.Edit().PutString("strUserId", "7").PutString("strDeviceId", "phone-1").Commit();
            General.Logout(Application.Context);
            Assert.Null(Prefs.GetString("strUserId", null));
            Assert.Equal("phone-1", Prefs.GetString("strDeviceId", null));
            Assert.IsType<MainActivity>(Assert.Single(Activity.OnScreen));
        }

        [Fact]
        public void NetworkChecksFailOfflineAndToastOnlyWhenAsked()
        {
            var general = new General();
            Assert.False(general.CheckNetworkAvailibity());
            Assert.False(general.CheckNetworkAvailibity("Home", true, "Offline"));
            Assert.False(general.CheckNetworkAvailibity("Home", false));
            Assert.False(general.CheckNetworkAvailibity1());
            Assert.False(General.CheckNetworkAvailibityForLogout());
            Assert.Equal(new[] { "Toast: No Internet Connection Available. Try Again Later.", "Toast: Offline" }, Lines("Toast"));
        }

        [Fact]
        public void ReachabilityNeedsAnAnswer()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
            probe.Stop();
            var reachability = new Reachability(Application.Context, url);
            using (var listener = new HttpListener())
            {
                listener.Prefixes.Add(url);
                listener.Start();
                listener.GetContextAsync().ContinueWith(t => { t.Result.Response.StatusCode = 404; t.Result.Response.Close(); });
                Assert.True(reachability.IsHostReachable(url));
            }
            Assert.False(reachability.IsHostReachable(url));
        }

        [Fact]
        public void LoadingDialogShowsTheMessageAndHides()
        {
            General.progress = null;
            General.HideLoading();
            General.ShowLoading(Application.Context);
            General.ShowLoading(Application.Context, "Saving");
            General.HideLoading();
            Assert.Equal(new[] { "Progress dialog: Loading... Please wait...", "Progress dialog: Saving", "Progress dialog dismissed" }, Lines("Progress dialog"));
        }

        [Fact]
        public void ImageBecomesBase64OfJpegAtQuality50()
        {
            var file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".png");
            using (var bitmap = new SKBitmap(30, 20))
            using (var stream = File.Create(file))
            {
                bitmap.Erase(SKColors.Teal);
                bitmap.Encode(stream, SKEncodedImageFormat.Png, 100);
            }
            var text = new General().getEncoded64ImageStringFromBitmap(BitmapFactory.DecodeFile(file));

            var jpeg = Convert.FromBase64String(text);
            using (var codec = SKCodec.Create(new MemoryStream(jpeg)))
            {
                Assert.Equal(SKEncodedImageFormat.Jpeg, codec.EncodedFormat);
                Assert.Equal((30, 20), (codec.Info.Width, codec.Info.Height));
            }
            Assert.Equal(SKBitmap.Decode(file).Encode(SKEncodedImageFormat.Jpeg, 50).ToArray(), jpeg);
            File.Delete(file);
        }

        [Fact]
        public void AppVersionComesFromTheManifest()
        {
            Assert.Equal("1.0", General.GetAppVersion());
            Assert.Equal(1, General.GetAppVersionCode());
        }

        [Fact]
        public void CrashReportIsMailedAndFailureOnlyLogged()
        {
            Prefs.Edit().PutString("strUserId", "7").PutString("strDeviceId", "phone-1").Commit();
            using (var server = SimpleSmtpServer.Start(587))
            {
                General.EmailSender("NullReferenceException at AttendanceActivity", Application.Context);
                var mail = Assert.Single(server.ReceivedEmail);
                Assert.Equal("crashlog@crashreports.example", mail.FromAddress.Address);
                Assert.Equal("support@crashreports.example", mail.Headers["To"]);
                Assert.Equal("crashlog@crashreports.example", mail.Headers["Cc"]);
                Assert.Equal("Client AttendanceSystem Crash Log", mail.Headers["Subject"]);
                var body = mail.MessageParts[0].BodyData;
                foreach (var part in new[] { "UserId:7", "DeviceId:phone-1", "App Version:1.0", "NullReferenceException at AttendanceActivity" })
                {
                    Assert.Contains(part, body);
                }
            }

            General.EmailSender("No server", Application.Context);
            Assert.Single(Lines("Exception:"));
        }
    }
}
