/*
 * Tests ProxyForm's OK button against a small HTTP proxy that Serve runs on a loopback port. Each
 * case fills in the form, clicks OK, and checks ValidProxy, the messages shown and the request
 * lines the proxy received. Serve runs on a pool thread and adds request lines under a lock, and
 * the test compares the list after stopping the listener.
 */
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using Xunit;

namespace DownloadManager.Tests
{
    /// <summary>
    /// In the same collection as ProgramTests, so these runs never overlap with theirs.
    /// </summary>
    [Collection("stand-ins")]
    public class ProxyFormTests
    {
        /// <summary>
        /// Acts as an HTTP proxy that answers every request with 200, recording its request line
        /// </summary>
        private static void Serve(TcpListener listener, List<string> requests)
        {
            // Keeps serving connections one at a time until AcceptTcpClient throws, which happens
            // once the test stops the listener.
            while (true)
            {
                using (TcpClient client = listener.AcceptTcpClient())
                using (NetworkStream stream = client.GetStream())
                {
                    StreamReader reader = new StreamReader(stream, Encoding.ASCII);
                    lock (requests)
                        requests.Add(reader.ReadLine());
                    // Skips the remaining header lines up to the blank line that ends them, so the
                    // answer comes after the whole request.
                    while (reader.ReadLine() != string.Empty) { }
                    // A Content-Length of 2 matches the body "ok", and Connection: close ends the
                    // exchange after one answer.
                    byte[] answer = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: 2\r\nConnection: close\r\n\r\nok");
                    stream.Write(answer, 0, answer.Length);
                }
            }
        }

        [Theory]
        [InlineData("secret", "secret", true, false, true)]
        [InlineData("secret", "other", true, false, false)]
        [InlineData("secret", "secret", false, false, false)]
        [InlineData("secret", "secret", true, true, false)] // an HTTPS proxy of its own that does not answer
        public void OkTestsTheEnteredProxy(string password, string verification, bool proxyAnswers, bool httpsProxyRefuses, bool valid)
        {
            // Takes a free port and stops listening on it right away, so connections to closedPort
            // are expected to be refused.
            TcpListener closed = new TcpListener(IPAddress.Loopback, 0);
            closed.Start();
            string closedPort = ((IPEndPoint)closed.LocalEndpoint).Port.ToString();
            closed.Stop();
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            string port = ((IPEndPoint)listener.LocalEndpoint).Port.ToString();
            List<string> requests = new List<string>();
            // When the proxy should not answer, the listener is stopped, so the HTTP port refuses
            // connections too.
            if (proxyAnswers)
                Task.Run(() => Serve(listener, requests));
            else
                listener.Stop();
            ProxyData proxyData = new ProxyData { HttpAddress = "initial.example" };
            string shownAddress = null;
            bool validAfterOk = false;

            // ProxyForm receives proxyData by ref, so the ValidProxy read after OK is the form's
            // result.
            List<string> messages = StandIns.RunUI(() => new ProxyForm("1033", ref proxyData, "http://auserver.invalid/XLMAUWebSite").ShowDialog(), form =>
            {
                TextBox address = StandIns.Field<TextBox>(form, "HttpAddressTextBox");
                shownAddress = address.Text;
                address.Text = "127.0.0.1";
                StandIns.Field<TextBox>(form, "HttpPortTextBox").Text = port;
                if (httpsProxyRefuses)
                {
                    StandIns.Field<TextBox>(form, "HttpsAddressTextBox").Text = "127.0.0.1";
                    StandIns.Field<TextBox>(form, "HttpsPortTextBox").Text = closedPort;
                }
                StandIns.Field<TextBox>(form, "PasswordTextBox").Text = password;
                StandIns.Field<TextBox>(form, "VerifyPasswordTextBox").Text = verification;
                StandIns.Field<Button>(form, "OkButton").PerformClick();
                validAfterOk = proxyData.ValidProxy;
                // After a failed test of the proxy the form is still open and is closed with
                // Cancel.
                if (form.Visible)
                    StandIns.Field<Button>(form, "CancelProxyButton").PerformClick();
            });
            listener.Stop();

            Assert.Equal("initial.example", shownAddress);
            Assert.Equal(valid, validAfterOk);
            Assert.False(proxyData.ValidProxy && !valid);
            Assert.Equal(valid ? 0 : 1, messages.Count);
            // Only the refusing HTTPS proxy produces the message ending in "-- (HTTPS)"; the other
            // failing cases produce a different one.
            Assert.Equal(httpsProxyRefuses, messages.Count == 1 && messages[0].EndsWith("-- (HTTPS)"));
            // The proxy gets the GET only when it answers and the passwords match; mismatched
            // passwords stop before any request. HTTP is still tested in the case where the HTTPS
            // proxy then fails.
            bool httpTested = proxyAnswers && password == verification;
            Assert.Equal(httpTested ? new[] { "GET http://auserver.invalid/XLMAUWebSite HTTP/1.1" } : new string[0], requests.ToArray());
        }
    }
}
