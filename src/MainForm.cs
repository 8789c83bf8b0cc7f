/*
 * Builds the main window around one ChapterList, handing it the sign-in's products and user and
 * four status items that go into a strip at the bottom. The list's tree is bound once the form is
 * shown, and the list logs out when the form closes.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using mideVio.Controls;

namespace mideVio
{
    /// <summary>
    /// 主窗口：课程表和播放器，下方为状态栏
    /// </summary>
    public class MainForm : Form
    {
        private ChapterList chapterList1;

        public MainForm(List<ProductManager> productlist, UserInfo userinfo)
        {
            chapterList1 = new ChapterList();
            chapterList1.Dock = DockStyle.Fill;
            chapterList1.State = new LabelItem();
            chapterList1.LoadName = new LabelItem();
            chapterList1.LoadTitle = new LabelItem();
            chapterList1.ProgressBar = new ProgressBarItem();
            chapterList1.State.Spring = true;
            chapterList1.State.TextAlign = ContentAlignment.MiddleLeft;
            StatusStrip statusStrip1 = new StatusStrip();
            statusStrip1.Items.AddRange(new ToolStripItem[] { chapterList1.State, chapterList1.LoadName, chapterList1.LoadTitle, chapterList1.ProgressBar });
            chapterList1.ProductList = productlist;
            chapterList1.UserInfo = userinfo;
            chapterList1.DelegateClose = Close;
            Controls.Add(chapterList1);
            // Added second, the strip is docked first, and the list, at the front of the z-order,
            // fills whatever space is left.
            Controls.Add(statusStrip1);
            ClientSize = new Size(1035, 622);
            StartPosition = FormStartPosition.CenterScreen;
            Text = "在线学习平台";
            Shown += delegate { chapterList1.BindTreeThread(); };
            FormClosed += delegate { chapterList1.Logout(); };
        }
    }
}
