/*
 * Shows a tree of products and their chapters, downloads the chosen chapter's encrypted file
 * through a TaskManager, then decrypts it to a temporary file and plays it in the ShockWave pane.
 * A double-click or context-menu choice goes through PlayExe or ReLoadExe, which stop current
 * work, store the choice in _pm and _cm, and start a worker thread. That thread checks the login
 * with Users.MyState, then uses Invoke to run invokeCheck or invokeReload on the UI thread. Those
 * either play a cached file, start a download that timer2 polls, or open a purchase page. The host
 * must set ProductList, UserInfo and the four status-bar items before use. timer1 refreshes the
 * list hourly and timer3 rechecks the login every ten minutes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Threading;
using mideVio.Library;

namespace mideVio.Controls
{
    [ToolboxBitmap(typeof(mideVio.Controls.ShockWave), "01.ico")]
    [Docking(DockingBehavior.Ask)]
    public partial class ChapterList : UserControl
    {
        /// <summary>
        /// Worker thread started by PlayExe or ReLoadExe; Stop calls Abort on it if one has been
        /// created.
        /// </summary>
        private Thread thread;
        private bool _isrefresh;
        /// <summary>
        /// The product and chapter being played. The constructor sets them to fresh instances so
        /// that PlayExe's ID comparison has objects to read before anything is chosen.
        /// </summary>
        private ProductManager _pm;
        private ChapterManager _cm;
        private List<ProductManager> _productlist;
        private UserInfo _userinfo;
        /// <summary>
        /// Download manager: Exist or SetID set the target, Start begins the download, timer2 polls
        /// its progress, and Path is the local file that Play decrypts.
        /// </summary>
        private TaskManager _tm;
        /// <summary>
        /// Status-bar items owned by the host. They stay null until assigned, and Stop and
        /// invokeCheck write to them without checks.
        /// </summary>
        private DevComponents.DotNetBar.LabelItem _state;
        private DevComponents.DotNetBar.LabelItem _loadName;
        private DevComponents.DotNetBar.LabelItem _loadTitle;
        private DevComponents.DotNetBar.ProgressBarItem _progressBar;
        /// <summary>
        /// Sound played each time a play or reload begins.
        /// </summary>
        private System.Media.SoundPlayer sp;

        public List<ProductManager> ProductList
        {
            get { return _productlist; }
            set { _productlist = value; }
        }
        public UserInfo UserInfo
        {
            get { return _userinfo; }
            set { _userinfo = value; }
        }
        public TaskManager Tm
        {
            get { return _tm; }
            set { _tm = value; }
        }
        public DevComponents.DotNetBar.LabelItem State
        {
            get { return _state; }
            set { _state = value; }
        }
        public DevComponents.DotNetBar.LabelItem LoadName
        {
            get { return _loadName; }
            set { _loadName = value; }
        }
        public DevComponents.DotNetBar.LabelItem LoadTitle
        {
            get { return _loadTitle; }
            set { _loadTitle = value; }
        }
        public DevComponents.DotNetBar.ProgressBarItem ProgressBar
        {
            get { return _progressBar; }
            set { _progressBar = value; } 
        }

        /// <summary>
        /// Address the pane shows when no chapter is playing; it is restored before each new
        /// chapter loads.
        /// </summary>
        String flashPath = "http://ad.vendor.example/handler/flash.ashx";
        /// <summary>
        /// timer1 (3600000 ms, one hour) and timer3 (600000 ms, ten minutes) start here. timer3's
        /// handler reads _userinfo, so UserInfo must be set before its first tick.
        /// </summary>
        public ChapterList()
        {
            InitializeComponent();
            timer1.Start();
            _tm = new TaskManager();
            shockWave1.Ware = flashPath;
            _pm = new ProductManager();
            _cm = new ChapterManager();
            timer3.Start();
            sp = new System.Media.SoundPlayer(Resource1.nav);
        }
        public void BindTreeThread()
        {
            // _isrefresh stops refreshes from overlapping. The end of BindTree clears it, as does a
            // failed refresh, and menu_refresh stays disabled while it is set. BindTree touches the
            // tree, so it runs on the UI thread.
            if (!_isrefresh)
            {
                _isrefresh = true;
                BeginInvoke(new invokeThread(invokeBindTree));
            }
        }
        /// <summary>
        /// Clears the tree on the UI thread at once, then fetches the list on a worker thread. The
        /// _isrefresh guard drops calls made while a refresh is running.
        /// </summary>
        public void BindTreeRefresh()
        {
            if (!_isrefresh)
            {
                _isrefresh = true;
                treeView1.Nodes.Clear();
                Thread thr = new Thread(RefreshList);
                thr.Start();
            }
        }
        /// <summary>
        /// Builds one parent node per product and one child per chapter, with the object in Tag.
        /// PlayExe relies on parent Tags being ProductManager and child Tags being ChapterManager.
        /// </summary>
        public void BindTree()
        {
            if (_productlist == null || _userinfo == null) { return; }
            treeView1.Nodes.Clear();
            foreach (ProductManager pm in _productlist)
            {
                TreeNode parent = new TreeNode(pm.ProductName);
                parent.Tag = pm;
                // Red marks a paid product that has not timed out, and green overrides it for free
                // items. For example, IsRemittance true, IsTimeOut false, IsFree false gives red,
                // but a child whose chapter IsFree is green.
                parent.ForeColor = pm.IsRemittance && !pm.IsTimeOut ? Color.Red : Color.Black;
                parent.ForeColor = pm.IsFree ? Color.Green : parent.ForeColor;
                parent.ImageIndex = 0;
                foreach (ChapterManager cm in pm.ChapterList)
                {
                    string title = string.Format("第{0}集 {1}", cm.Sort, cm.ChapterName);
                    TreeNode child = new TreeNode(title);
                    child.Tag = cm;
                    child.ForeColor = pm.IsRemittance && !pm.IsTimeOut ? Color.Red : Color.Black;
                    child.ForeColor = pm.IsFree || cm.IsFree ? Color.Green : child.ForeColor;
                    child.ImageIndex = 1;
                    parent.Nodes.Add(child);
                }
                treeView1.Nodes.Add(parent);
                // Adds and repaints one product at a time, blocking the UI thread 50 ms each; 20
                // products take about one second.
                System.Threading.Thread.Sleep(50);
                treeView1.Refresh();

            }
            _isrefresh = false;
            // The count covers top-level product nodes only, not chapters.
            buttonX1.Text = string.Format("课程表：共（{0}）个", treeView1.Nodes.Count);
        }
        /// <summary>
        /// Runs on a worker thread. The list is emptied and refilled in place, so a host holding
        /// the same list instance sees the new items.
        /// </summary>
        public void RefreshList()
        {
            try
            {
                if (!Users.MyState(_userinfo.UserID, _userinfo.UserPWD))
                {
                    Users.OtherLogin = true;
                    this.Invoke(new invokeThread(invokeClose));
                    return;
                }

                ChapterService cs = new ChapterService();
                ProductManager[] plist = cs.GetList(_userinfo.UserID, _userinfo.UserPWD);
                _productlist.Clear();
                _productlist.AddRange(plist);
                this.Invoke(new invokeThread(invokeBindTree));
            }
            catch (Exception er)
            {
                // Clearing the flag lets a later refresh start after a failure.
                _isrefresh = false;
                Box.Show(er.Message);
            }
        }

        public void invokeBindTree()
        {
            BindTree();
        }

        /// <summary>
        /// Also stops timer1, so the hourly refresh halts; timer3 keeps running.
        /// </summary>
        public void Stop()
        {
            if (thread != null) { thread.Abort(); }

            timer1.Stop();
            timer2.Stop();
            _tm.Stop();
            _state.Text = "完成";
            _progressBar.Value = _progressBar.Minimum;
            _progressBar.Text = string.Empty;
            _loadTitle.Text = string.Empty;
        }
        private void Play()
        {
            Random rd = new Random();
            // Next's upper bound is exclusive, so names run from 100 to 998.
            int t = rd.Next(100, 999);
            string path = string.Format(@"C:\temp\{0}", t);

            if (!Directory.Exists(@"C:\temp"))
                Directory.CreateDirectory(@"C:\temp");
            EncryptFile mfile = new EncryptFile(_tm.Path, path);
            mfile.Decrypt();
            shockWave1.Ware = path;
            // The decrypted copy is deleted right after it is handed to the pane.
            File.Delete(path);
            _state.Text = string.Format("当前正在播放: 第{0}集 {1} - ({2} 系列)", _cm.Sort, _cm.ChapterName, _pm.ProductName);
        }
        /// <summary>
        /// Runs on a worker thread so the network check stays off the UI thread; only the UI work
        /// is marshalled back.
        /// </summary>
        private void CheckChapter()
        {
            if (!Users.MyState(_userinfo.UserID, _userinfo.UserPWD))
            {
                Users.OtherLogin = true;
                this.Invoke(new invokeThread(invokeClose));
                return;
            }
            this.Invoke(new invokeThread(invokeCheck));
        }

        private void invokeCheck()
        {

            _state.Text = "正在加载 : " + _cm.ChapterName + " ...";
            _progressBar.Text = "0 %";
            _loadTitle.Text = "已加载: ";
            // Access rule: a free product, a free chapter, or a paid product that has not timed
            // out. Any one of these is enough.
            bool pass = _pm.IsFree || _cm.IsFree || (_pm.IsRemittance && !_pm.IsTimeOut);

            if (pass)
            {
                int st = _tm.Exist(_userinfo.UserID, _userinfo.UserPWD, _pm.ProductID, _cm.ChapterID, _pm.Sort, _cm.Sort);
                // Code 1 starts the download and timer2's polling, and code 2 plays at once. Any
                // other code leaves the loading text as set above.
                switch (st)
                {
                    case 0:
                        break;
                    case 1:
                        _tm.Start();
                        timer2.Start();
                        break;
                    case 2:
                        _progressBar.Text = string.Empty;
                        _loadTitle.Text = string.Empty;
                        Play();
                        break;
                    default:
                        break;
                }
            }
            else
            {
                // Access denied: work stops and the product's page opens in the default browser,
                // keyed by ProductID.
                Stop();
                System.Diagnostics.Process.Start("http://www.vendor.example/chapters.aspx?id=" + _pm.ProductID.ToString());
            }

        }
        /// <summary>
        /// Clicking a product node only clears the play marker. Choosing the chapter already in _pm
        /// and _cm does nothing, so playback is not restarted.
        /// </summary>
        private void PlayExe(TreeNode tn)
        {
            if (tn.Parent == null)
            {
                treeView1.PlayNode = null;
                return;
            }
            if (((ProductManager)tn.Parent.Tag).ProductID == _pm.ProductID
                && ((ChapterManager)tn.Tag).ChapterID == _cm.ChapterID)
            {
                return;
            }
            Stop();
            shockWave1.Ware = flashPath;
            _pm = (ProductManager)tn.Parent.Tag;
            _cm = (ChapterManager)tn.Tag;
            treeView1.PlayNode = tn;
            treeView1.Refresh();
            thread = new Thread(CheckChapter);
            sp.Play();
            thread.Start();
        }
        /// <summary>
        /// Unlike PlayExe, it has no same-chapter check, so the current chapter can be fetched
        /// again.
        /// </summary>
        private void ReLoadExe(TreeNode tn)
        {
            Stop();
            shockWave1.Ware = flashPath;
            Thread.Sleep(500);
            _pm = (ProductManager)tn.Parent.Tag;
            _cm = (ChapterManager)tn.Tag;
            treeView1.PlayNode = tn;
            treeView1.Refresh();
            thread = new Thread(ReLoad);
            sp.Play();
            thread.Start();

        }

        public delegate void invokeThread();
        /// <summary>
        /// Host callback, called after a forced logout.
        /// </summary>
        public invokeThread DelegateClose;
        private void ReLoad()
        {
            if (!Users.MyState(_userinfo.UserID, _userinfo.UserPWD))
            {
                Users.OtherLogin = true;
                this.Invoke(new invokeThread(invokeClose));
                return;
            }
            this.Invoke(new invokeThread(invokeReload));
        }

        private void invokeReload()
        {
            _state.Text = string.Format("正在加载: 第{0}集 {1} - ({2} 系列)", _cm.Sort, _cm.ChapterName, _pm.ProductName);
            // Cache file named by sort numbers, e.g. product Sort 3 and chapter Sort 12 give
            // Chapter\3_12.cpt under the app folder. Deleting it makes the download start from
            // scratch.
            string path = string.Format(@"{0}Chapter\{1}_{2}.cpt", AppDomain.CurrentDomain.BaseDirectory, _pm.Sort, _cm.Sort);
            File.Delete(path);
            _state.Text = "正在加载 : " + _cm.ChapterName + " ...";
            _progressBar.Text = "0 %";
            _loadTitle.Text = "已加载: ";

            bool pass = _pm.IsFree || _cm.IsFree || (_pm.IsRemittance && !_pm.IsTimeOut);

            if (pass)
            {
                // Unlike invokeCheck, this skips the Exist lookup and always downloads.
                _tm.SetID(_userinfo.UserID, _userinfo.UserPWD, _pm.ProductID, _cm.ChapterID, _pm.Sort, _cm.Sort);
                _tm.Start();
                timer2.Start();
            }
            else
            {
                Stop();
                System.Diagnostics.Process.Start("http://www.vendor.example/chapters.aspx?id=" + _pm.ProductID.ToString());
            }
        }

        public void Logout()
        {
            // When another login has already taken the session, no logout is sent.
            if (!Users.OtherLogin)
                Users.SetLogout(_userinfo.UserID, _userinfo.UserPWD);
        }

        /// <summary>
        /// Must run on the UI thread: workers reach it through Invoke, and timer3 calls it directly
        /// because WinForms timers tick on that thread.
        /// </summary>
        private void invokeClose()
        {

            timer1.Stop();
            timer2.Stop();
            timer3.Stop();
            _tm.Stop();
            _state.Text = "完成";
            _progressBar.Value = _progressBar.Minimum;
            _progressBar.Text = string.Empty;
            _loadTitle.Text = string.Empty;
            Box.Show("您的登录被注销，原因：帐号可能在其它地方登录");
            if (DelegateClose != null)
            {
                DelegateClose();
            }

        }

        private void treeView1_NodeMouseDoubleClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            // Only chapter nodes, which have a parent, trigger playback.
            if (e.Node.Parent != null)
            {
                try
                {
                    PlayExe(e.Node);
                    
                }
                catch (Exception er)
                {
                    Box.Show(er.Message+"\r\n"+er.Source+"\r\n"+er.TargetSite);
                    Stop();
                }
                GC.Collect();
            }
        }

        private void contextMenuStrip1_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Play and reload need a selected chapter node. Refresh stays disabled while one is
            // running.
            menu_play.Enabled = menu_load.Enabled = treeView1.SelectedNode != null && treeView1.SelectedNode.Parent != null;
            menu_refresh.Enabled = !_isrefresh;
        }

        private void contextMenu_Click(object sender, EventArgs e)
        {

            ToolStripMenuItem menuitem = (ToolStripMenuItem)sender;

            // Dispatches on the Tag strings assigned to the menu items: "play", "loadchapter" and
            // "refreshlist".
            switch (menuitem.Tag.ToString())
            {
                case "play":

                    if (treeView1.SelectedNode != null && treeView1.SelectedNode.Parent != null)
                    {
                        try
                        {
                            PlayExe(treeView1.SelectedNode);

                        }
                        catch (Exception er)
                        {
                            Box.Show(er.Message);
                            Stop();
                        }
                        GC.Collect();
                    }
                    break;
                case "loadchapter":
                    if (treeView1.SelectedNode != null && treeView1.SelectedNode.Parent != null)
                    {
                        try
                        {
                            ReLoadExe(treeView1.SelectedNode);

                        }
                        catch (Exception er)
                        {
                            Box.Show(er.Message+","+er.Source+er.TargetSite);
                            Stop();
                        }
                        GC.Collect();
                    }
                    break;
                case "refreshlist":
                    BindTreeRefresh();
                    break;
                default:
                    break;
            }
        }



        private void timer1_Tick(object sender, EventArgs e)
        {
            BindTreeRefresh();
        }

        private void timer2_Tick(object sender, EventArgs e)
        {
            // The download's percentage drives both the bar value and its text.
            _progressBar.Value = _tm.ProgressPercent();
            _progressBar.Text = string.Format("{0} %", _progressBar.Value);
            bool ended = !_tm.IsRun() || _tm.IsDone();
            if (ended)
            {
                // Stop halts timer2 before Play runs. Otherwise the next tick would call Play
                // again. Stop also clears the chunks' done flags, so IsDone is read first. A
                // download that ended unfinished is not played, and its cache file is deleted so
                // that the next play fetches it again.
                bool isdone = _tm.IsDone();
                Stop();
                if (isdone)
                {
                    Play();
                }
                else
                {
                    File.Delete(_tm.Path);
                }
            }
        }

        private void timer3_Tick(object sender, EventArgs e)
        {
            // Runs on the UI thread, so the server check blocks the interface until it answers.
            if (!Users.MyState(_userinfo.UserID, _userinfo.UserPWD))
            {
                Users.OtherLogin = true;
                invokeClose();
            }
        }



    }
}
