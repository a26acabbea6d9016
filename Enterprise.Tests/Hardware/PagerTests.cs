/*
 * Checks two pager transmitters against local servers. One pages over HTTP and reads back a short
 * status answer; the other speaks a line-based XML protocol over TCP. The HTTP helper finds a free
 * port, serves one request on a thread, and returns the query string it saw along with any
 * PagerException raised. The TCP test leaves the first connection ungreeted so Initialize throws,
 * then expects the next page to open a second connection, log in and send its request.
 */
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Microsoft.Extensions.Logging.Abstractions;
using Syrator.Hardware;
using Syrator.Hardware.Pager;
using Xunit;

namespace Enterprise.Tests.Hardware
{
    /// <summary>
    /// A page sent to an HME pager base over HTTP; a loopback listener stands in for the base and
    /// answers with its status code.
    /// </summary>
    public class PagerTests
    {
        private static NameValueCollection Page(string answer, out PagerException error)
        {
            // Started and stopped only to learn a free port number for the HTTP listener.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var address = "127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            NameValueCollection query = null;
            error = null;
            using (var listener = new HttpListener())
            {
                listener.Prefixes.Add("http://" + address + "/");
                listener.Start();
                var serve = new Thread(() =>
                {
                    // Blocks until the transmitter's single request arrives; the thread serves
                    // nothing after it.
                    var context = listener.GetContext();
                    query = context.Request.QueryString;
                    // Only the /send_page.php path gets the chosen answer; any other path gets an
                    // empty body.
                    var body = Encoding.ASCII.GetBytes(context.Request.Url.AbsolutePath == "/send_page.php" ? answer : "");
                    context.Response.OutputStream.Write(body, 0, body.Length);
                    context.Response.Close();
                });
                serve.Start();
                var transmitter = new HmePagerTransmitter(new PagerSettings { Address = address }, NullLogger<HmePagerTransmitter>.Instance);
                try
                {
                    transmitter.SendPage("12", "Table ready");
                }
                catch (PagerException exception)
                {
                    error = exception;
                }
                // Waits at most 5 seconds, so a request that never arrives cannot hang the test;
                // query then stays null.
                serve.Join(5000);
            }
            return query;
        }

        [Fact]
        public void SendsAPageAndReportsTheBasesRefusal()
        {
            // The answer 00c0 lets the send succeed and 00h0 makes it throw. The first call also
            // shows the pager number and the text arriving as the pager and msg query parameters.
            var query = Page("00c0", out var error);
            Assert.Null(error);
            Assert.Equal("12", query["pager"]);
            Assert.Equal("Table ready", query["msg"]);

            Page("00h0", out error);
            Assert.NotNull(error);
        }

        [Fact]
        public void LrsNetPageReportsASilentBaseAsAPagerErrorAndPagesOnANewConnection()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            string page = null;
            // A background thread, so a server still blocked in accept or read cannot keep the
            // test process alive.
            var serve = new Thread(() =>
            {
                // Stopping the listener in finally can end a pending accept with SocketException,
                // which is swallowed so the thread ends quietly.
                try
                {
                    // The first client is held open without a greeting until the second exchange
                    // ends, so the transmitter's read on it gets nothing and times out.
                    using (listener.AcceptTcpClient())
                    using (var second = listener.AcceptTcpClient())
                    using (var reader = new StreamReader(second.GetStream(), Encoding.ASCII))
                    using (var writer = new StreamWriter(second.GetStream(), Encoding.ASCII) { AutoFlush = true })
                    {
                        // On the second connection the server greets, reads one line, answers with
                        // result 0, then keeps the next line as the page.
                        writer.Write("LRS NetPage\r\n");
                        reader.ReadLine();
                        writer.Write("<LoginResponse result=\"0\" />\r\n");
                        page = reader.ReadLine();
                    }
                }
                catch (SocketException)
                {
                }
            }) { IsBackground = true };
            serve.Start();
            try
            {
                var transmitter = new LrsNetPagePagerTransmitter(new PagerSettings { Address = "127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port }, NullLogger<LrsNetPagePagerTransmitter>.Instance);
                // The first connection is never greeted, so its read runs out of time.
                Assert.Throws<PagerException>(() => transmitter.Initialize());

                // No further Initialize is called here, so SendPage itself must open the new
                // connection and log in.
                transmitter.SendPage("12", "Table ready");

                Assert.True(serve.Join(5000), "the page did not reach the base on a new connection");
                // The page id starts at 0, and the pager number is sent with a ;Text suffix.
                Assert.Equal("<PageRequest id=\"0\" pager=\"12;Text\" system_id=\"1\" message=\"Table ready\" />", page);
            }
            finally
            {
                listener.Stop();
            }
        }
    }
}
