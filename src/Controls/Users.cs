/*
 * Keeps process-wide login state and forwards state checks, logins and logouts to a new LastLogin
 * object, passing the user's credentials and this machine's host name. Every exception from these
 * calls is shown in a Box dialog and is not passed on to the caller. Num picks one random
 * four-digit number on first use and returns that same value on every later call.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Web;
using Microsoft.Win32;
using System.Windows.Forms;

namespace mideVio.Controls
{
    /// <summary>
    /// 用户操作
    /// </summary>
    public static class Users
    {
        #region 状态
        public static bool OtherLogin = false;

        public static int _Num = 0;
        public static int Num()
        {
            // Zero means no number has been chosen yet. Next(1000, 9999) excludes its upper bound,
            // so the value lies in 1000 to 9998, is never zero, and is drawn only once.
            if (_Num == 0)
            {
                Random num = new Random();
                _Num = num.Next(1000, 9999);
            }
            return _Num;
        }
        /// <summary>
        /// 判断软件是否在其它机器登录
        /// </summary>
        /// <returns></returns>
        public static bool MyState(string userid, string pwd)
        {
            try
            {
                // The local host name goes along with the credentials on each of the three calls.
                string hostName = Dns.GetHostName();
                LastLogin ws = new LastLogin();
                return ws.GetState(userid, pwd, hostName);
            }
            catch (Exception ex)
            {
                Box.Show(ex.Message);
                // A failure also returns true, so callers cannot tell an error from a check that
                // answered true.
                return true;
            }
        }
        public static void SetLogout(string userid, string pwd)
        {
            try
            {
                string hostName = Dns.GetHostName();
                LastLogin ws = new LastLogin();
                ws.SetLogout(userid, pwd, hostName);
            }
            catch (Exception ex)
            {
                // The error is shown and swallowed, so the caller continues as if the logout had
                // been sent.
                Box.Show(ex.Message);
            }
        }
        public static void SetLogin(string userid, string pwd)
        {
            try
            {
                string hostName = Dns.GetHostName();
                LastLogin ws = new LastLogin();
                ws.SetLogin(userid, pwd, hostName);
            }
            catch (Exception ex)
            {
                Box.Show(ex.Message);
            }
        }

        #endregion
    }
}
