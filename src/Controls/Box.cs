/*
 * Wraps MessageBox.Show in static shortcuts that always use the information icon. Show displays an
 * OK-only dialog and YN a Yes/No dialog whose result is returned. The one-argument overloads use a
 * fixed caption, and the two-argument overloads take the caption from the caller.
 */
using System.Windows.Forms;

namespace mideVio.Controls
{
    public static class Box
    {
        /// <summary>
        /// 信息提示框
        /// </summary>
        /// <param name="msg">提示内容</param>
        public static void Show(string msg)
        {
            // The result is discarded, since an OK-only dialog offers a single choice.
            MessageBox.Show(msg, "提示信息",
                 MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// 信息提示框
        /// </summary>
        /// <param name="msg">提示内容</param>
        /// <param name="title">提示标题</param>
        public static void Show(string msg, string title)
        {
            MessageBox.Show(msg, title,
                 MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// 是否提示框
        /// </summary>
        /// <param name="msg">提示内容</param>
        public static DialogResult YN(string msg)
        {
            // Callers compare the returned value with DialogResult.Yes or DialogResult.No to learn
            // which button was pressed.
            return MessageBox.Show(msg, "提示信息",
                 MessageBoxButtons.YesNo, MessageBoxIcon.Information);
        }

        /// <summary>
        /// 是否提示框
        /// </summary>
        /// <param name="msg">提示内容</param>
        /// <param name="title">提示标题</param>
        public static DialogResult YN(string msg, string title)
        {
            return MessageBox.Show(msg, title,
                 MessageBoxButtons.YesNo, MessageBoxIcon.Information);
        }


    }
}
