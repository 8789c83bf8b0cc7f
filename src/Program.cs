/*
 * Runs the sign-in window to its end, and opens the main window with the sign-in's Productlist and
 * UserInfo only if it closed with OK.
 */
using System;
using System.Windows.Forms;

namespace mideVio
{
    static class Program
    {
        /// <summary>
        /// 应用程序的主入口点：先登录，成功后打开主窗口
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Login login = new Login();
            Application.Run(login);
            if (login.DialogResult == DialogResult.OK)
            {
                Application.Run(new MainForm(login.Productlist, login.UserInfo));
            }
        }
    }
}
