/*
 * Tests that episodes are downloaded, played, cached and reloaded through the main form, and that
 * the ranged download task splits and completes correctly. Each UI test signs in and opens the
 * main form through Open, then drives the chapter tree with DoubleClick or its context menu. The
 * test then watches the chapter list's status text and the cache file on disk. The helpers Cache,
 * Open and DoubleClick prepare that state, and every test shares the one ServerFixture of the
 * "server" collection, so these tests run one at a time.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using mideVio.Controls;
using mideVio.Library;
using Xunit;

namespace mideVio.Tests
{
    [Collection("server")]
    public class PlayTests
    {
        private readonly ServerFixture server;

        public PlayTests(ServerFixture server)
        {
            this.server = server;
        }

        /// <summary>
        /// Returns the cache path for one episode, Chapter\{product}_{chapter}.cpt under the
        /// application's base directory, and deletes any existing copy so the episode must be
        /// fetched again.
        /// </summary>
        private static string Cache(int productSort, int chapterSort)
        {
            string path = string.Format(@"{0}Chapter\{1}_{2}.cpt", AppDomain.CurrentDomain.BaseDirectory, productSort, chapterSort);
            File.Delete(path);
            return path;
        }

        /// <summary>
        /// Waits for the count button to report four courses before returning, so the tree is
        /// filled by the time a test reads its nodes.
        /// </summary>
        private static MainForm Open(out TreePro tree, out ChapterList list)
        {
            Login login = Ui.SignIn(ServerFixture.User, ServerFixture.Password);
            MainForm main = new MainForm(login.Productlist, login.UserInfo);
            main.Show();
            Button count = Ui.Find<Button>(main, "buttonX1");
            Ui.Wait(() => count.Text == "课程表：共（4）个");
            tree = Ui.Find<TreePro>(main, "treeView1");
            list = main.Controls.OfType<ChapterList>().Single();
            return main;
        }

        /// <summary>
        /// TreeView.OnNodeMouseDoubleClick is protected, so reflection raises the same event a real
        /// left-button double click on the node would raise.
        /// </summary>
        private static void DoubleClick(TreePro tree, TreeNode node)
        {
            typeof(TreeView).GetMethod("OnNodeMouseDoubleClick", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(tree, new object[] { new TreeNodeMouseClickEventArgs(node, MouseButtons.Left, 2, 0, 0) });
        }

        [Fact]
        public void AFreeEpisodeDownloadsPlaysFromTheCacheAndReloads()
        {
            string cache = Cache(1, 1);
            Cache(1, 2);
            TreePro tree;
            ChapterList list;
            MainForm main = Open(out tree, out list);
            TreeNode big = tree.Nodes[0].Nodes[0];
            DoubleClick(tree, big);
            Ui.Wait(() => list.State.Text == "当前正在播放: 第1集 Big - (Free 系列)");
            // The player reports the plain episode size of 600000 bytes, while the encrypted file
            // on disk is 600016 bytes.
            Assert.EndsWith("(600000 bytes)", Ui.Find<ShockWave>(main, "shockWave1").Text);
            string played = Path.Combine(server.Folder, "played");
            // Decrypting the cached file and comparing it byte for byte with the server's episode
            // proves that the download was stored correctly.
            new EncryptFile(cache, played).Decrypt();
            Assert.Equal(server.Episode, File.ReadAllBytes(played));

            // Stamping the cache with a fixed old time lets the test check whether the file is
            // rewritten, since playing from the cache leaves the time alone.
            DateTime fetched = new DateTime(2001, 1, 1);
            File.SetLastWriteTime(cache, fetched);
            DoubleClick(tree, tree.Nodes[0].Nodes[1]);
            Ui.Wait(() => list.State.Text.StartsWith("当前正在播放: 第2集"));
            DoubleClick(tree, big);
            Ui.Wait(() => list.State.Text.StartsWith("当前正在播放: 第1集"));
            // Switching to episode 2 and back must reuse the cache, so the timestamp is unchanged.
            Assert.Equal(fetched, File.GetLastWriteTime(cache));

            tree.SelectedNode = big;
            // The reload menu item fetches the episode again even when it is cached, which
            // rewrites the file and changes its timestamp.
            tree.ContextMenuStrip.Items["menu_load"].PerformClick();
            Ui.Wait(() => list.State.Text.StartsWith("当前正在播放: 第1集") && File.GetLastWriteTime(cache) != fetched);

            // An episode whose file the server lacks is not played.
            tree.SelectedNode = tree.Nodes[1].Nodes[1];
            tree.ContextMenuStrip.Items["menu_load"].PerformClick();
            Ui.Wait(() => list.State.Text == "正在加载 : Gone ...");
            Ui.Wait(() => list.State.Text == "完成");
            main.Close();
        }

        [Fact]
        public void AVipEpisodeIsFetchedOnlyWhileItsProductIsPaidFor()
        {
            TreePro tree;
            ChapterList list;
            MainForm main = Open(out tree, out list);
            // The list's private "thread" field holds its worker, and the loop below waits for
            // that worker to end instead of waiting for a status text that may never change.
            FieldInfo worker = typeof(ChapterList).GetField("thread", BindingFlags.Instance | BindingFlags.NonPublic);
            foreach (int sort in new[] { 4, 3 })
            {
                string cache = Cache(sort, 1);
                // Tree index is product sort minus one, so sorts 4 and 3 select the fourth and
                // third products.
                DoubleClick(tree, tree.Nodes[sort - 1].Nodes[0]);
                Ui.Wait(() => !((Thread)worker.GetValue(list)).IsAlive);
                Assert.Equal("完成", list.State.Text);
                // Neither product may leave a cache file, so nothing was fetched for them.
                Assert.False(File.Exists(cache));
            }
            Cache(2, 1);
            DoubleClick(tree, tree.Nodes[1].Nodes[0]);
            Ui.Wait(() => list.State.Text == "当前正在播放: 第1集 Vip - (Paid 系列)");
            main.Close();
        }

        [Fact]
        public void OnlyAnEpisodeOver512000BytesIsFetchedInFiveRanges()
        {
            string url = string.Format("127.0.0.1:8731/Chapter.ashx?userid={0}&pwd={1}&productid=11&chapterid=", ServerFixture.User, ServerFixture.Password);
            Task big = new Task(url + "1", Path.Combine(server.Folder, "big.cpt"));
            // The chapter-1 task reports the encrypted length, which is 16 bytes more than the
            // 600000-byte episode.
            Assert.Equal(600016, big.Length());
            // 600016 / 5 gives ranges of 120003 bytes starting at 0, 120003, 240006, 360009 and
            // 480012, and the last range ends at 600016.
            Assert.Equal(new[] { 0, 120003, 240006, 360009, 480012 }, big.List().Select(chunk => chunk.From));
            Assert.Equal(600016, big.List().Last().To);
            // Chapter 2 is too small to be split and yields one range, and a task with an empty
            // address yields none.
            Assert.Single(new Task(url + "2", Path.Combine(server.Folder, "small.cpt")).List());
            Assert.Empty(new Task("", Path.Combine(server.Folder, "none.cpt")).List());

            // A stopped task starts again.
            big.Start();
            Ui.Wait(() => big.IsDone());
            big.Stop();
            // Starting again after Stop must still finish and produce a file that decrypts to the
            // original episode.
            big.Start();
            Ui.Wait(() => big.IsDone());
            string played = Path.Combine(server.Folder, "played");
            new EncryptFile(Path.Combine(server.Folder, "big.cpt"), played).Decrypt();
            Assert.Equal(server.Episode, File.ReadAllBytes(played));
        }
    }
}
