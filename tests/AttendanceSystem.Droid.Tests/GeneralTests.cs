/*
 * Checks General's session, network, loading, image, version and crash-mail behaviour, reading
 * results from preferences, the on-screen list and printed lines. The reachability and crash-mail
 * tests start real local servers. One is an HTTP listener on a free loopback port. The other is an
 * SMTP server on port 587, with a self-signed certificate kept in the current user's root store
 * only while the mail is sent.
 */
using System;
using System.Buffers;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using System.Threading.Tasks;
using Android.App;
using Android.Graphics;
using AttendanceSystem.Droid.Api;
using MimeKit;
using SkiaSharp;
using SmtpServer;
using SmtpServer.ComponentModel;
using SmtpServer.Protocol;
using SmtpServer.Storage;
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
            // The device id survives logout; only strUserId is expected to be gone.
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
            // Only two toasts are expected: the default text from the call without arguments and
            // the given message. The call with false and the other two checks print none.
            Assert.Equal(new[] { "Toast: No Internet Connection Available. Try Again Later.", "Toast: Offline" }, Lines("Toast"));
        }

        [Fact]
        public void ReachabilityNeedsAnAnswer()
        {
            // Binding port 0 makes the OS pick a free port; the listener is stopped at once so
            // HttpListener can take the same port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
            probe.Stop();
            var reachability = new Reachability(Application.Context, url);
            using (var listener = new HttpListener())
            {
                listener.Prefixes.Add(url);
                listener.Start();
                // Answers the single request with 404, showing that any response counts as
                // reachable.
                listener.GetContextAsync().ContinueWith(t => { t.Result.Response.StatusCode = 404; t.Result.Response.Close(); });
                Assert.True(reachability.IsHostReachable(url));
            }
            // The HttpListener is disposed by now, so nothing listens on the port and the request
            // fails.
            Assert.False(reachability.IsHostReachable(url));
        }

        [Fact]
        public void LoadingDialogShowsTheMessageAndHides()
        {
            // With no dialog, HideLoading is expected to print nothing; of the two later shows,
            // the final HideLoading is expected to dismiss once.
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
            // A byte-for-byte match with SkiaSharp's own JPEG at quality 50 pins both the format
            // and the quality.
            Assert.Equal(SKBitmap.Decode(file).Encode(SKEncodedImageFormat.Jpeg, 50).ToArray(), jpeg);
            File.Delete(file);
        }

        [Fact]
        public void AppVersionComesFromTheManifest()
        {
            // These values come through PackageManager from the AndroidManifest.xml beside the
            // test binaries.
            Assert.Equal("1.0", General.GetAppVersion());
            Assert.Equal(1, General.GetAppVersionCode());
        }

        [Fact]
        public async Task CrashReportIsMailedOverTlsAndFailureOnlyLogged()
        {
            Prefs.Edit().PutString("strUserId", "7").PutString("strDeviceId", "phone-1").Commit();
            var mails = new MailStore();
            var request = new CertificateRequest("CN=mail.crashreports.example", RSA.Create(2048), HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
            using (var certificate = request.CreateSelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddDays(1)))
            using (var trusted = new X509Store(StoreName.Root, StoreLocation.CurrentUser))
            {
                trusted.Open(OpenFlags.ReadWrite);
                // Adding the certificate to the current user's root store lets the mail client
                // validate the server's TLS certificate; finally removes it again.
                trusted.Add(X509CertificateLoader.LoadCertificate(certificate.RawData));
                var services = new ServiceProvider();
                services.Add(mails);
                var server = new SmtpServer.SmtpServer(new SmtpServerOptionsBuilder().Endpoint(e => e.Port(587).Certificate(certificate)).Build(), services);
                // The start task is discarded; the server keeps listening in the background while
                // EmailSender runs on this thread.
                _ = server.StartAsync(CancellationToken.None);
                try
                {
                    General.EmailSender("NullReferenceException at AttendanceActivity", Application.Context);
                }
                finally
                {
                    trusted.Remove(certificate);
                    server.Shutdown();
                    await server.ShutdownTask;
                }
            }
            var (mail, secure) = Assert.Single(mails.Received);
            // True only when the session was secure, as MailStore recorded it.
            Assert.True(secure);
            Assert.Equal("crashlog@crashreports.example", mail.From.ToString());
            Assert.Equal("support@crashreports.example", mail.To.ToString());
            Assert.Equal("crashlog@crashreports.example", mail.Cc.ToString());
            Assert.Equal("Client AttendanceSystem Crash Log", mail.Subject);
            foreach (var part in new[] { "UserId:7", "DeviceId:phone-1", "App Version:1.0", "NullReferenceException at AttendanceActivity" })
            {
                Assert.Contains(part, mail.TextBody);
            }

            General.EmailSender("No server", Application.Context);
            // After shutdown nothing answers on port 587; EmailSender is expected not to throw and
            // to print exactly one Exception: line.
            Assert.Single(Lines("Exception:"));
        }

        /// <summary>
        /// Keeps each mail the test server receives, and whether it came over TLS.
        /// </summary>
        class MailStore : IMessageStore
        {
            /// <summary>
            /// Each entry pairs the parsed message with whether its session's pipe was secure.
            /// </summary>
            public readonly List<(MimeMessage, bool)> Received = new List<(MimeMessage, bool)>();

            public Task<SmtpResponse> SaveAsync(ISessionContext context, IMessageTransaction transaction, ReadOnlySequence<byte> buffer, CancellationToken cancellationToken)
            {
                Received.Add((MimeMessage.Load(new MemoryStream(buffer.ToArray())), context.Pipe.IsSecure));
                return Task.FromResult(SmtpResponse.Ok);
            }
        }
    }
}
