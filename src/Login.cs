/*
 * Shows a borderless login window over an animated background. On submit it hands Submit to a
 * Progress dialog, which checks the client version, verifies the credentials and, on a match,
 * loads the user record and product list. Submit talks only through fields: btnLogn_Click fills
 * userid and pwd before opening the dialog and reads _Edition and Exist after it closes. It then
 * either shows a version prompt, closes with OK, or shows a balloon message through Again. Callers
 * read UserInfo and Productlist once the form has closed with OK.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Diagnostics;
using mideVio.Controls;

namespace mideVio
{
    public class Login : Form
    {

        #region Private Fields

        private const int CS_DROPSHADOW = 0x00020000;
        private const int GCL_STYLE = (-26);
        /// <summary>
        /// userid and pwd are written by btnLogn_Click before Progress starts and are read by
        /// Submit. _Edition, Exist, userinfo and productlist flow the other way.
        /// </summary>
        private string userid;
        private string pwd;
        private string info;
        private Boolean Exist;
        private Boolean _Edition;
        private mideVio.Controls.Progress progress;
        private UserInfo userinfo;
        private List<ProductManager> productlist;
        private System.ComponentModel.IContainer components;
        private mideVio.Controls.ShockWave shockWave1;
        private DevComponents.DotNetBar.Controls.TextBoxX UserID;
        private DevComponents.DotNetBar.Controls.TextBoxX Password;
        private DevComponents.DotNetBar.ButtonX btnLogn;
        private DevComponents.DotNetBar.ButtonX btnReg;
        private DevComponents.DotNetBar.ButtonX btnExit;
        private DevComponents.DotNetBar.SuperTooltip superTooltip1;
        private DevComponents.DotNetBar.BalloonTip balloonTip1;

        #endregion

        #region Public Properties

        public UserInfo UserInfo
        {
            get { return userinfo; }
        }

        public List<ProductManager> Productlist
        {
            get { return productlist; }
        }

        #endregion

        #region Constructors

        public Login()
        {
            this.InitializeComponent();

            #region 控件素材
            string flash = string.Format("{0}log.itk",AppDomain.CurrentDomain.BaseDirectory);
            // The background file is written from the embedded resource only when it is missing,
            // so an existing log.itk in the base directory is reused as is.
            if (!File.Exists(flash))
            {
                using (FileStream fs = new FileStream(flash, FileMode.Create))
                {
                    fs.Write(Resource1.log, 0, Resource1.log.Length);
                    fs.Close();
                    fs.Dispose();
                }
            }
            this.shockWave1.Ware = flash;

            // ORs CS_DROPSHADOW into the window-class style so the borderless form casts a shadow.
            // Reading Handle here also forces the window handle to be created.
            SetClassLong(this.Handle, GCL_STYLE, GetClassLong(this.Handle, GCL_STYLE) | CS_DROPSHADOW);
            #endregion


            Exist = false;
            _Edition = false;

            userid = string.Empty;
            pwd = string.Empty;
            info = string.Empty;


        }

        #endregion

        #region Public Methods
        /// <summary>
        /// 设置指定窗口类的信息
        /// </summary>
        /// <param name="hwnd">窗口句柄</param>
        /// <param name="nIndex">要设置的信息索引</param>
        /// <param name="dwNewLong">新的值</param>
        /// <returns></returns>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern int SetClassLong(IntPtr hwnd, int nIndex, int dwNewLong);

        /// <summary>
        /// 获取指定窗口类的信息
        /// </summary>
        /// <param name="hwnd">视窗句柄</param>
        /// <param name="nIndex">要取得的信息索引</param>
        /// <returns></returns>
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern int GetClassLong(IntPtr hwnd, int nIndex);

        #endregion

        #region Other

        private void btnLogn_Click(object sender, System.EventArgs e)
        {
            // Starting from Cancel means every path except the verified one leaves the form's
            // result at Cancel.
            DialogResult = DialogResult.Cancel;
            info = string.Empty;

            // Both fields are trimmed and lowercased before the empty check, so input made only of
            // spaces counts as empty. The lowercased password is the one sent and later stored in
            // UserPWD.
            userid = this.UserID.Text.Trim().ToLower();
            pwd = this.Password.Text.Trim().ToLower();

            if (userid != "" && pwd != "")
            {
                #region 多线程
                progress = new Progress(new System.Threading.ThreadStart(Submit));
                // OK means Submit ran to completion; Cancel and Abort get their own messages. Any
                // other result falls through with info still empty.
                DialogResult result = progress.ShowDialog();
                progress.Dispose();
                switch (result)
                {
                    case DialogResult.OK://登录凭证成功
                        // The version is tested before the credentials, so an outdated client
                        // never reaches the credential branch. Returning here skips Again whether
                        // or not the user chose to download.
                        if (!_Edition)
                        {
                            DialogResult dlg = Box.YN("客户端的版本已过期，请下载新版本！");
                            if (dlg == DialogResult.Yes)
                            {
                                Process.Start("http://www.learning-portal.example/");
                                DialogResult = DialogResult.Cancel;
                                this.Close();
                            }
                            return;
                        }
                        if (Exist)//用户凭证存在
                        {
                            DialogResult = DialogResult.OK;
                            this.Close();
                            return;
                        }
                        else//用户凭证不存在
                        {
                            info = "帐号或密码错误，请重新输入！或检查网络连接";
                        }
                        break;

                    case DialogResult.Cancel://异常中止
                        info = "异常中止！";
                        break;

                    case DialogResult.Abort://超时
                        info = "连接超时！";
                        break;
                }
                #endregion
            }
            else
            {
                //请输入帐号和密码
                info = "请输入帐号和密码！";
            }
            Again();
            UserID.Focus();
        }

        /// <summary>
        /// 提交数据
        /// </summary>
        private void Submit()
        {
            try
            {
                #region 检查版本

                ClientService client = new ClientService();
                // Credentials are checked only when the server accepts this client version string.
                _Edition = client.CheckEdition("1.0.1.1");
                if (_Edition)
                {
                    #endregion
                    #region 检查登录

                    UserService user = new UserService();
                    Exist = user.Verification(userid, pwd);
                    if (Exist)
                    {
                        //获取用户信息
                        userinfo = user.GetUser(userid, pwd);
                        userinfo.UserPWD = pwd;

                        //获取用户课程信息
                        ChapterService chapter = new ChapterService();
                        ProductManager[] list = chapter.GetList(userid, pwd);
                        productlist = new List<ProductManager>();
                        productlist.AddRange(list);
                        // SetLogin runs only after the user and product calls succeed; an
                        // exception from any of them skips it.
                        Users.SetLogin(userid, pwd);
                    }
                    #endregion
                }
                
                
                // Done is called on both the normal path and the catch path, so every run of
                // Submit signals progress once.
                progress.Done();
            }
            catch
            {
                // Any failure, including one after verification succeeded, leaves Exist false. An
                // OK result is then reported as a credential or network error instead of closing
                // the form.
                Exist = false;
                progress.Done();

            }
        }

        /// <summary>
        /// 重新输入
        /// </summary>
        private void Again()
        {
            string caption="提示信息：";
            // Clears only the password and leaves the user id selected, so it can be kept or
            // retyped.
            this.Password.Text = string.Empty;
            this.UserID.Focus();
            this.UserID.SelectAll();
            balloonTip1.SetBalloonCaption(this.UserID, caption);
            balloonTip1.SetBalloonText(this.UserID, info);
            balloonTip1.ShowBalloon(this.UserID);
            // Caption and text are reset to null right after ShowBalloon, so the next call starts
            // with only the message in info.
            balloonTip1.SetBalloonCaption(this.UserID, null);
            balloonTip1.SetBalloonText(this.UserID, null);
        }

        private void btnExit_Click(object sender, System.EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            this.Close();
        }

        private void btnReg_Click(object sender, System.EventArgs e)
        {
            System.Diagnostics.Process.Start("http://www.learning-portal.example/Register.aspx");
        }

        private void Password_KeyDown(object sender, KeyEventArgs e)
        {
            // Wired to KeyDown of both text boxes, so any keystroke dismisses an open balloon.
            balloonTip1.CloseBalloon();
        }

        private void UserID_MouseDown(object sender, MouseEventArgs e)
        {
            balloonTip1.CloseBalloon();
        }
        private void Password_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Wired to both text boxes. Enter in a non-empty UserID moves focus to Password, and
            // Enter in a non-empty Password starts login. Enter in an empty box does nothing.
            if (e.KeyChar == (char)Keys.Enter)
            {
                Control ctl = (Control)sender;
                if (ctl.Text.Trim().Length > 0)
                {
                    if (ctl.Name == "UserID")
                    {
                        Password.Focus();
                        return;
                    }
                    else if (ctl.Name == "Password")
                    {
                        // Passing nulls works because btnLogn_Click reads neither argument.
                        this.btnLogn_Click(null, null);
                    }
                }
            }
        }


        #endregion

        #region Windows Form Designer generated code

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Password_KeyPress tells the two boxes apart by the Name values set here, so renaming
        /// either box breaks Enter handling.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Login));
            this.UserID = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.Password = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.btnLogn = new DevComponents.DotNetBar.ButtonX();
            this.btnReg = new DevComponents.DotNetBar.ButtonX();
            this.btnExit = new DevComponents.DotNetBar.ButtonX();
            this.superTooltip1 = new DevComponents.DotNetBar.SuperTooltip();
            this.balloonTip1 = new DevComponents.DotNetBar.BalloonTip();
            this.shockWave1 = new mideVio.Controls.ShockWave();
            this.SuspendLayout();
            // 
            // UserID
            // 
            this.UserID.Border.Class = "TextBoxBorder";
            this.UserID.Location = new System.Drawing.Point(143, 133);
            this.UserID.MaxLength = 16;
            this.UserID.Name = "UserID";
            this.UserID.Size = new System.Drawing.Size(100, 21);
            this.UserID.TabIndex = 0;
            this.UserID.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Password_KeyDown);
            this.UserID.MouseDown += new System.Windows.Forms.MouseEventHandler(this.UserID_MouseDown);
            this.UserID.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Password_KeyPress);
            // 
            // Password
            // 
            this.Password.Border.Class = "TextBoxBorder";
            this.Password.Location = new System.Drawing.Point(143, 166);
            this.Password.MaxLength = 16;
            this.Password.Name = "Password";
            this.Password.PasswordChar = '●';
            this.Password.Size = new System.Drawing.Size(100, 21);
            this.Password.TabIndex = 1;
            this.Password.KeyDown += new System.Windows.Forms.KeyEventHandler(this.Password_KeyDown);
            this.Password.MouseDown += new System.Windows.Forms.MouseEventHandler(this.UserID_MouseDown);
            this.Password.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.Password_KeyPress);
            // 
            // btnLogn
            // 
            this.btnLogn.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btnLogn.Location = new System.Drawing.Point(165, 206);
            this.btnLogn.Name = "btnLogn";
            this.btnLogn.Size = new System.Drawing.Size(78, 23);
            this.btnLogn.TabIndex = 2;
            this.btnLogn.Text = "登 录";
            this.btnLogn.Click += new System.EventHandler(this.btnLogn_Click);
            // 
            // btnReg
            // 
            this.btnReg.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btnReg.Location = new System.Drawing.Point(95, 206);
            this.btnReg.Name = "btnReg";
            this.btnReg.Size = new System.Drawing.Size(64, 23);
            this.btnReg.TabIndex = 3;
            this.btnReg.Text = "注册";
            this.btnReg.Click += new System.EventHandler(this.btnReg_Click);
            // 
            // btnExit
            // 
            this.btnExit.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btnExit.Location = new System.Drawing.Point(547, 12);
            this.btnExit.Name = "btnExit";
            this.btnExit.Size = new System.Drawing.Size(43, 23);
            this.btnExit.TabIndex = 4;
            this.btnExit.Text = "退出";
            this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
            // 
            // superTooltip1
            // 
            this.superTooltip1.DelayTooltipHideDuration = 1;
            // 
            // balloonTip1
            // 
            this.balloonTip1.AlertAnimation = DevComponents.DotNetBar.eAlertAnimation.TopToBottom;
            // 
            // shockWave1
            // 
            this.shockWave1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.shockWave1.Location = new System.Drawing.Point(0, 0);
            this.shockWave1.Name = "shockWave1";
            this.shockWave1.Size = new System.Drawing.Size(602, 363);
            this.shockWave1.TabIndex = 7;
            this.shockWave1.TabStop = false;
            this.shockWave1.Ware = " ";
            // 
            // Login
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(602, 363);
            this.Controls.Add(this.btnExit);
            this.Controls.Add(this.btnReg);
            this.Controls.Add(this.btnLogn);
            this.Controls.Add(this.Password);
            this.Controls.Add(this.UserID);
            this.Controls.Add(this.shockWave1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "Login";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "在线学习平台";
            this.ResumeLayout(false);
        }

        #endregion

    }

}
