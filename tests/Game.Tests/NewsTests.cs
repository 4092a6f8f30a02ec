/*
 * Checks the news screen and its exclamation mark against a local news server. The server is
 * started on a free port and passed to the host with --news-host, and the screen is checked again
 * once that server has stopped.
 */
using System.IO;
using System.Net;
using System.Net.Sockets;
using Xunit;

namespace Game.Tests
{
    public class NewsTests
    {
        static int FreePort()
        {
            // Port 0 makes the system pick a free port. The listener is stopped at once so that
            // the server can bind that port.
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        [Fact]
        public void NewNewsLightsTheExclamationUntilRead()
        {
            int port = FreePort();
            string save = HostProcess.NewSave();
            File.WriteAllText(save, RunTests.Veteran);
            string news = "--news-host http://127.0.0.1:" + port;
            // The server serves the files under stubs/NewsServer/files and stops when the using
            // block ends.
            using (new NewsServer.Server(port, Path.Combine(HostProcess.Root(), "stubs", "NewsServer", "files")))
            {
                // The three shows come before opening the news, after opening it, and after
                // leaving and opening it again.
                string[] first = HostProcess.Shows(HostProcess.Run(save, "show;click Btn_News;wait 2;show;"
                    + "click Panel_News/Btn_Back;wait 1;click Btn_News;wait 2;show", news));
                Assert.Contains("exclamation marks: Btn_News/Sprite_Exclamation", first[0]);
                Assert.Contains("ScrollPanel/Lbl_NewsText: NEWS", first[1]);
                Assert.Contains("New ships sail in from the north.", first[1]);
                Assert.Contains("Three bosses wait for the bravest captains.", first[1]);
                Assert.Contains("news picture ", first[1]);
                // Left and opened again, the news and its picture load anew.
                Assert.Contains("New ships sail in from the north.", first[2]);
                Assert.Contains("news picture ", first[2]);
                Assert.Equal("2", RunTests.Saved(save, "latestNewsRead"));

                // A second start on the same save has already read the latest news, so no mark is
                // shown.
                string second = HostProcess.Shows(HostProcess.Run(save, "show", news))[0];
                Assert.DoesNotContain("exclamation marks:", second);
            }
            // With the server gone the news screen says it can't connect.
            string offline = HostProcess.Shows(HostProcess.Run(save, "click Btn_News;wait 2;show", news))[0];
            Assert.Contains("Lbl_NewsText: UNABLE TO CONNECT | CHECK YOUR INTERNET CONNECTION", offline);
            File.Delete(save);
        }
    }
}
