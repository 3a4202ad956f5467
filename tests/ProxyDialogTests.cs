using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Xunit;
using static MelreLix.Tests.TestEnvironment;
using static MelreLix.Tests.WindowDriver;

namespace MelreLix.Tests
{
    public class ProxyDialogTests
    {
        [Fact]
        public void DialogLoadsClearsReportsAndSavesTheProxyEntries()
        {
            WriteSettings();
            // Stored through Globals before the dialog opens, so the dialog reads them when it
            // loads.
            Globals.SetProxyXMLEntries(new ProxySettings("user", "pw", "proxy.local", "3128", true, AuthenticationSchemes.Basic));
            var dialog = Open<FrmProxySettings>();
            try
            {
                var address = Get<TextBox>(dialog, "tbProxyAddress");
                var port = Get<TextBox>(dialog, "tbProxyPort");
                var required = Get<CheckBox>(dialog, "cbProxyRequired");
                Assert.Equal(new[] { "proxy.local", "3128", "user", "pw" }, new[] { address.Text, port.Text, Get<TextBox>(dialog, "tbProxyUser").Text, Get<TextBox>(dialog, "tbProxyPwd").Text });
                Assert.Equal(AuthenticationSchemes.Basic, Get<ComboBox>(dialog, "cmbxAutMethod").SelectedItem);

                // Unchecking clears all the entries. The user name goes too, as the
                // MissingProxyUser message after rechecking shows.
                required.Checked = false;
                Assert.Equal("", address.Text);
                Assert.False(address.Enabled);

                required.Checked = true;
                // The port was cleared with the rest, so it is typed in again.
                port.Text = "8080";
                var save = Get<Button>(dialog, "btnSaveProxySettings");
                // The save checks the address before the user and shows one message for each try.
                // With both given, it shows nothing.
                Assert.Equal(new[] { FormMain.GetTranslation("MissingProxyAddress") }, Answering(save.PerformClick));
                address.Text = "proxy2.local";
                Assert.Equal(new[] { FormMain.GetTranslation("MissingProxyUser") }, Answering(save.PerformClick));
                Get<TextBox>(dialog, "tbProxyUser").Text = "u";
                Get<TextBox>(dialog, "tbProxyPwd").Text = "p";
                Assert.Empty(Answering(save.PerformClick));

                var stored = Globals.GetProxyXMLEntries();
                Assert.True(stored.ProxyRequired);
                Assert.Equal(new[] { "proxy2.local", "8080", "u", "p" }, new[] { stored.ProxyAddress, stored.ProxyPort, stored.ProxyUser, stored.ProxyPassword });
            }
            finally { Discard(dialog); }
        }

        [Fact]
        public void ProxyTestSaysSuccessOnlyWhenTheServiceAnswersThroughTheProxy()
        {
            WriteSettings();
            var dialog = Open<FrmProxySettings>();
            try
            {
                Get<CheckBox>(dialog, "cbProxyRequired").Checked = true;
                var test = Get<Button>(dialog, "btnTestProxySettings");
                using (var server = StartServer("OTHER:secret"))
                using (var proxy = new LoopbackProxy(new Uri(server.BaseAddress).Port))
                {
                    // Mono never sends loopback addresses through a proxy, so the service is named
                    // by a host that only the proxy knows the way to.
                    SetApiBasePath(server.BaseAddress.Replace("127.0.0.1", "fileexchange.test"));
                    Get<TextBox>(dialog, "tbProxyAddress").Text = "127.0.0.1";
                    Get<TextBox>(dialog, "tbProxyPort").Text = proxy.Port.ToString();
                    Assert.Equal(new[] { "success" }, Answering(test.PerformClick));
                    // One forwarded request shows that the test call went through the proxy and
                    // not straight to the service.
                    Assert.Equal(1, proxy.Forwarded);

                    // With nothing listening on the proxy port, the call cannot get through and
                    // the test reports error.
                    Get<TextBox>(dialog, "tbProxyPort").Text = FreePort().ToString();
                    Assert.Equal(new[] { "error" }, Answering(test.PerformClick));
                }
            }
            finally { Discard(dialog); }
        }
    }

    /// <summary>
    /// An HTTP proxy on loopback, one request a connection, that hands every request to the
    /// file-exchange stand-in on servicePort, whatever host the request names.
    /// </summary>
    sealed class LoopbackProxy : IDisposable
    {
        /// <summary>
        /// Port 0 lets the system pick a free loopback port, which Port reads back once the
        /// listener has started.
        /// </summary>
        readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        /// <summary>
        /// Raised with Interlocked, because the proxy thread writes it while the test reads it.
        /// </summary>
        public int Forwarded;

        public LoopbackProxy(int servicePort)
        {
            listener.Start();
            new Thread(() =>
            {
                // Connections are served one after another on this one thread. Any failure, such
                // as Stop making AcceptTcpClient throw, ends the loop quietly.
                try
                {
                    while (true)
                        using (var client = listener.AcceptTcpClient())
                            Forward(client.GetStream(), servicePort);
                }
                catch (Exception) { }
            }) { IsBackground = true }.Start();
        }

        public int Port => ((IPEndPoint)listener.LocalEndpoint).Port;

        void Forward(NetworkStream client, int servicePort)
        {
            var head = new StringBuilder();
            // Reads one byte at a time, each taken as one character, up to the blank line that
            // ends the request head.
            while (!head.ToString().EndsWith("\r\n\r\n"))
                head.Append((char)client.ReadByte());
            var lines = head.ToString().Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
            var requestLine = lines[0].Split(' ');
            string request = requestLine[0] + " " + new Uri(requestLine[1]).PathAndQuery + " HTTP/1.1\r\nHost: 127.0.0.1:" + servicePort + "\r\nConnection: close\r\n"
                + string.Concat(lines.Skip(1).Where(l => !l.StartsWith("Host:") && !l.Contains("Connection:")).Select(l => l + "\r\n")) + "\r\n";
            using (var service = new TcpClient("127.0.0.1", servicePort))
            {
                byte[] bytes = Encoding.ASCII.GetBytes(request);
                service.GetStream().Write(bytes, 0, bytes.Length);
                // Counted once the request has been sent, before the answer comes back.
                Interlocked.Increment(ref Forwarded);
                service.GetStream().CopyTo(client);
            }
        }

        public void Dispose()
        {
            listener.Stop();
        }
    }
}
