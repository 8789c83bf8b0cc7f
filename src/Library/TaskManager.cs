/*
 * Decides whether a course episode plays from the local cache or needs a download, and holds the
 * download Task for it. Exist sets the cache path from the product and chapter sort numbers. When
 * no file is there, it calls SetID to build a Task for the episode's address. Start, Stop, IsRun,
 * IsDone and ProgressPercent pass straight to whichever Task was built last.
 */
using System;
using System.IO;
using mideVio.Properties;

namespace mideVio.Library
{
    /// <summary>
    /// 课程下载管理
    /// </summary>
    public sealed class TaskManager
    {
        private Task task;
        private string path;

        /// <summary>
        /// 本地缓存文件
        /// </summary>
        public string Path
        {
            get { return path; }
        }

        public TaskManager()
        {
            task = new Task();
            path = string.Empty;
        }

        /// <summary>
        /// 0 无可播放的课程，1 已准备下载，2 课程已在本地缓存
        /// </summary>
        public int Exist(string userid, string pwd, int productID, int chapterID, int productSort, int chapterSort)
        {
            // For product sort 2 and chapter sort 5 this is <base>Chapter\2_5.cpt; it is set
            // before the check so Path names the file even on a cache hit.
            path = CachePath(productSort, chapterSort);
            if (File.Exists(path))
            {
                return 2;
            }
            SetID(userid, pwd, productID, chapterID, productSort, chapterSort);
            return task.Length() > 0 ? 1 : 0;
        }

        /// <summary>
        /// 准备下载课程
        /// </summary>
        public void SetID(string userid, string pwd, int productID, int chapterID, int productSort, int chapterSort)
        {
            path = CachePath(productSort, chapterSort);
            // Creates the cache folder if it is absent.
            Directory.CreateDirectory(AppDomain.CurrentDomain.BaseDirectory + "Chapter");
            string url = string.Format(Settings.Default.ChapterUrl, Uri.EscapeDataString(userid), Uri.EscapeDataString(pwd), productID, chapterID);
            task = new Task(url, path);
        }

        private static string CachePath(int productSort, int chapterSort)
        {
            return string.Format(@"{0}Chapter\{1}_{2}.cpt", AppDomain.CurrentDomain.BaseDirectory, productSort, chapterSort);
        }

        public void Start()
        {
            task.Start();
        }

        public void Stop()
        {
            task.Stop();
        }

        public bool IsRun()
        {
            return task.IsRun();
        }

        public bool IsDone()
        {
            return task.IsDone();
        }

        public int ProgressPercent()
        {
            return task.ProgressPercent();
        }
    }
}
