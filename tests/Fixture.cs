using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace mideVio.Tests
{
    /// <summary>
    /// The server stand-in on the port the settings name, serving this test data.
    /// </summary>
    public sealed class ServerFixture : IDisposable
    {
        public const string User = "student", Password = "pass123";
        public readonly string Folder = Path.Combine(Path.GetTempPath(), "mideVio.Tests");
        public readonly byte[] Episode = new byte[600000];
        private Process server;

        public ServerFixture()
        {
            // The runner holds thread-pool threads, and Mono's web requests wait on the pool.
            ThreadPool.SetMinThreads(32, 32);
            new Random(7).NextBytes(Episode);
            Directory.CreateDirectory(Folder);
            File.WriteAllBytes(Path.Combine(Folder, "big.swf"), Episode);
            File.WriteAllBytes(Path.Combine(Folder, "small.swf"), Episode.Take(1000).ToArray());
            Start("1.0.1.1");
        }

        /// <summary>
        /// (Re)starts the server; edition is the client version it accepts.
        /// </summary>
        public void Start(string edition)
        {
            Stop();
            File.WriteAllText(Path.Combine(Folder, "data.xml"), string.Format(@"<Platform Edition='{0}'>
  <Account UserID='{1}' UserPWD='{2}' />
  <Product ProductID='11' ProductName='Free' Sort='1' IsFree='true'>
    <Chapter ChapterID='1' ChapterName='Big' Sort='1' IsFree='false' File='big.swf' />
    <Chapter ChapterID='2' ChapterName='Small' Sort='2' IsFree='false' File='small.swf' />
  </Product>
  <Product ProductID='12' ProductName='Paid' Sort='2' IsFree='false'>
    <Chapter ChapterID='3' ChapterName='Vip' Sort='1' IsFree='false' File='small.swf' />
    <Chapter ChapterID='6' ChapterName='Gone' Sort='2' IsFree='false' File='gone.swf' />
  </Product>
  <Product ProductID='13' ProductName='Expired' Sort='3' IsFree='false'>
    <Chapter ChapterID='4' ChapterName='Vip' Sort='1' IsFree='false' File='small.swf' />
  </Product>
  <Product ProductID='14' ProductName='Unpaid' Sort='4' IsFree='false'>
    <Chapter ChapterID='5' ChapterName='Vip' Sort='1' IsFree='false' File='small.swf' />
  </Product>
  <Purchase UserID='{1}' ProductID='12' End='{3:yyyy-MM-dd}' />
  <Purchase UserID='{1}' ProductID='13' End='{4:yyyy-MM-dd}' />
</Platform>", edition, User, Password, DateTime.Today.AddDays(30), DateTime.Today.AddDays(-1)));
            server = Process.Start(new ProcessStartInfo("mono", string.Format("\"{0}\" \"{1}\"", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Server.exe"), Path.Combine(Folder, "data.xml"))) { UseShellExecute = false });
            Ui.Wait(delegate
            {
                try { new TcpClient("127.0.0.1", 8731).Close(); return true; }
                catch (SocketException) { return false; }
            });
        }

        public void Stop()
        {
            if (server != null)
            {
                server.Kill();
                server.WaitForExit();
                server = null;
            }
        }

        public void Dispose()
        {
            Stop();
        }
    }

    [CollectionDefinition("server")]
    public class ServerCollection : ICollectionFixture<ServerFixture>
    {
    }

    /// <summary>
    /// Drives the program's windows as a user would, pumping their messages on the test's thread.
    /// </summary>
    public static class Ui
    {
        public static void Wait(Func<bool> until, int seconds = 30)
        {
            Stopwatch watch = Stopwatch.StartNew();
            while (!until())
            {
                Assert.True(watch.Elapsed.TotalSeconds < seconds, "timed out");
                Application.DoEvents();
                Thread.Sleep(20);
            }
        }

        public static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true)[0];
        }

        /// <summary>
        /// Opens the sign-in window and signs in; the Progress dialog runs inside the click.
        /// </summary>
        public static Login SignIn(string user, string password)
        {
            Login login = new Login();
            login.Show();
            Find<TextBox>(login, "UserID").Text = user;
            Find<TextBox>(login, "Password").Text = password;
            Find<Button>(login, "btnLogn").PerformClick();
            return login;
        }

        /// <summary>
        /// The text of the balloon on the sign-in window.
        /// </summary>
        public static string Balloon(Login login)
        {
            return login.Controls.OfType<Label>().Single(label => label.GetType() == typeof(Label)).Text;
        }

        /// <summary>
        /// From now on, answers the next count dialogs of the named type (MessageBoxForm: a message
        /// box) with result, and hands back what they said once all are answered.
        /// </summary>
        public static Func<string> Answer(string type, DialogResult result, int count = 1)
        {
            string said = null, heard = "";
            Form last = null;
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += delegate
            {
                Form dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(form => form != last && form.Visible && form.GetType().Name == type);
                if (dialog != null)
                {
                    last = dialog;
                    heard += string.Join("\n", dialog.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic)
                        .Select(field => field.GetValue(dialog)).OfType<string>());
                    dialog.DialogResult = result;
                    if (--count == 0)
                    {
                        timer.Stop();
                        said = heard;
                    }
                }
            };
            timer.Start();
            return delegate { return said; };
        }
    }
}
