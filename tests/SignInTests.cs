using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using mideVio.Controls;
using Xunit;

namespace mideVio.Tests
{
    [Collection("server")]
    public class SignInTests
    {
        private readonly ServerFixture server;

        public SignInTests(ServerFixture server)
        {
            this.server = server;
        }

        [Fact]
        public void AnEmptyFieldAsksForBothAndExitCloses()
        {
            // A password of only a space is treated as empty, and the balloon asks for both
            // account and password.
            Login login = Ui.SignIn(ServerFixture.User, " ");
            Assert.Contains("请输入帐号和密码！", Ui.Balloon(login));
            Ui.Find<Button>(login, "btnExit").PerformClick();
            Assert.Equal(DialogResult.Cancel, login.DialogResult);
            // Exit cancels the dialog and disposes the form.
            Assert.True(login.IsDisposed);
        }

        [Fact]
        public void SignInListsTheCoursesWithTheirPurchasesAndClosingSignsOut()
        {
            // The client trims and lower-cases what is typed.
            Login login = Ui.SignIn(" Student ", "PASS123");
            Assert.Equal(DialogResult.OK, login.DialogResult);
            // The second product is paid and current, the third is paid but expired, and the
            // fourth is unpaid. The play tests rely on this mix.
            ProductManager[] products = login.Productlist.ToArray();
            Assert.True(products[1].IsRemittance && !products[1].IsTimeOut);
            Assert.True(products[2].IsRemittance && products[2].IsTimeOut);
            Assert.False(products[3].IsRemittance);

            MainForm main = new MainForm(login.Productlist, login.UserInfo);
            // As under a debugger on Windows, a control touched off its own thread throws.
            Control.CheckForIllegalCrossThreadCalls = true;
            main.Show();
            Button count = Ui.Find<Button>(main, "buttonX1");
            Ui.Wait(() => count.Text == "课程表：共（4）个");
            // The cross-thread check is a static setting, so it is turned off again once loading
            // is done to keep it from affecting later tests.
            Control.CheckForIllegalCrossThreadCalls = false;
            Assert.Equal(new[] { "第1集 Big", "第2集 Small" }, Ui.Find<TreePro>(main, "treeView1").Nodes[0].Nodes.Cast<TreeNode>().Select(node => node.Text));
            Assert.True(Users.MyState(ServerFixture.User, ServerFixture.Password));
            main.Close();
            // Closing the main form signs the user out on the server.
            Assert.False(Users.MyState(ServerFixture.User, ServerFixture.Password));
        }

        [Fact]
        public void AWrongPasswordAndAnOutdatedClientAreRefused()
        {
            Login login = Ui.SignIn(ServerFixture.User, "wrong");
            Assert.Contains("帐号或密码错误", Ui.Balloon(login));
            TextBox password = Ui.Find<TextBox>(login, "Password");
            // A refused password is cleared from the box.
            Assert.Equal("", password.Text);

            server.Start("1.0.2.0");
            try
            {
                password.Text = ServerFixture.Password;
                var said = Ui.Answer("MessageBoxForm", DialogResult.No);
                Ui.Find<Button>(login, "btnLogn").PerformClick();
                Assert.Contains("客户端的版本已过期", said());
                // After the version refusal the password is kept and the form stays open.
                Assert.Equal(ServerFixture.Password, password.Text);
                Assert.False(login.IsDisposed);
            }
            finally
            {
                server.Start("1.0.1.1");
                login.Close();
            }
        }

        [Fact]
        public void AFailedRefreshCanBeRetriedAndSigningInOnAnotherHostEndsThisSession()
        {
            Login login = Ui.SignIn(ServerFixture.User, ServerFixture.Password);
            MainForm main = new MainForm(login.Productlist, login.UserInfo);
            main.Show();
            Button count = Ui.Find<Button>(main, "buttonX1");
            Ui.Wait(() => count.Text == "课程表：共（4）个");
            TreePro tree = Ui.Find<TreePro>(main, "treeView1");

            // With the server down, the session check and the list each report the error.
            server.Stop();
            // Two error boxes are expected, one from the session check and one from the list
            // refresh, and both are answered OK.
            var failed = Ui.Answer("MessageBoxForm", DialogResult.OK, 2);
            tree.ContextMenuStrip.Items["menu_refresh"].PerformClick();
            Ui.Wait(() => failed() != null);
            Assert.Empty(tree.Nodes);
            server.Start("1.0.1.1");
            // The session is registered again before retrying against the restarted server.
            Users.SetLogin(ServerFixture.User, ServerFixture.Password);
            tree.ContextMenuStrip.Items["menu_refresh"].PerformClick();
            Ui.Wait(() => tree.Nodes.Count == 4);

            // Recording a sign-in from another host makes the next refresh end this session and
            // close the main form.
            new LastLogin().SetLogin(ServerFixture.User, ServerFixture.Password, "elsewhere");
            try
            {
                var said = Ui.Answer("MessageBoxForm", DialogResult.OK);
                tree.ContextMenuStrip.Items["menu_refresh"].PerformClick();
                Ui.Wait(() => main.IsDisposed);
                Assert.Contains("您的登录被注销", said());
            }
            finally
            {
                // Clears the static flag set when the session was ended elsewhere, so later tests
                // start signed in normally.
                Users.OtherLogin = false;
            }
        }

        [Fact]
        public void ASignInThatGetsNoAnswerTimesOutOrIsCancelled()
        {
            server.Stop();
            // A listener on the server's port accepts connections but never replies, so the client
            // waits until it times out.
            TcpListener silent = new TcpListener(IPAddress.Loopback, 8731);
            silent.Start();
            try
            {
                Login login = Ui.SignIn(ServerFixture.User, ServerFixture.Password);
                Assert.Contains("连接超时！", Ui.Balloon(login));

                Ui.Find<TextBox>(login, "Password").Text = ServerFixture.Password;
                // Cancelling the progress dialog stops the sign-in, which is reported as aborted.
                Ui.Answer("Progress", DialogResult.Cancel);
                Ui.Find<Button>(login, "btnLogn").PerformClick();
                Assert.Contains("异常中止！", Ui.Balloon(login));
                login.Close();
            }
            finally
            {
                // The silent listener must release port 8731 before the real server can start on
                // it again.
                silent.Stop();
                server.Start("1.0.1.1");
            }
        }
    }
}
