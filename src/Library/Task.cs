/*
 * Downloads one HTTP resource into a local file using several threads, each fetching its own byte
 * range. Task first requests the content length, fills the file with zeros to that size, and then
 * splits it into Chunk objects. Start runs each chunk on its own thread, and each chunk writes its
 * range at its own offset through a shared-write FileStream. Task's progress, percent and speed
 * are sums over its chunks' counters, polled from other threads. Lengths up to 512000 bytes get
 * one chunk, and larger ones get five.
 */
using System;
using System.Net;
using System.IO;
using System.Windows.Forms;
using System.Collections.Generic;

namespace mideVio.Library
{
    /// <summary>
    /// Holds one byte range of the file and the thread that fetches it. Progress counts bytes
    /// written since from, and position is the absolute file offset of the next byte.
    /// </summary>
    public sealed class Chunk
    {
        /// <summary>
        /// Holds the progress value at the previous Speed call, so Speed can report the bytes
        /// written since then.
        /// </summary>
        private int lastprogress;
        private int progress;
        private int from;
        private int to;
        /// <summary>
        /// Bytes requested per read. It starts at 1024 and shrinks near the end of the range.
        /// </summary>
        private int buffer;
        private int position;
        private bool isrun;
        private bool isdone;

        private string url;
        private string path;
        private System.Threading.Thread thread;

        public int From { get { return from; } }
        public int To { get { return to; } }

        public Chunk(string u, string p, int f, int t)
        {
            url = u;
            path = p;
            from = f;
            to = t;
            position = from;
            lastprogress = 0;
            progress = 0;
            buffer = 1024;
            isrun = false;
            isdone = false;
            // Start replaces this thread with a new one before running, so this instance itself is
            // never started.
            thread = new System.Threading.Thread(new System.Threading.ThreadStart(ChunkStart));
        }

        public bool IsRun()
        {
            return isrun;
        }

        public bool IsDone()
        {
            return isdone;
        }

        /// <summary>
        /// Returns the bytes written since the last call and moves the baseline forward. For
        /// example, progress 5120 after 2048 at the previous call gives 3072.
        /// </summary>
        public int Speed()
        {
            int speed = progress - lastprogress;
            lastprogress = progress;
            return speed;
        }
        public int Progress()
        {
            return progress;
        }

        /// <summary>
        /// Absolute offset reached: a chunk starting at 204800 with 1024 bytes done reports 205824.
        /// </summary>
        public int Position()
        {
            return progress + from;
        }

        public void Start()
        {
            if (!isrun)
            {
                // A thread starts only once, so a stopped or failed chunk starts on a new one.
                thread = new System.Threading.Thread(new System.Threading.ThreadStart(ChunkStart));
                thread.Start();
            }
        }

        private void ChunkStart()
        {
            // The flag is set here, on the worker thread, so IsRun reads true only once the thread
            // is actually running.
            if (!isrun)
            {
                HttpWebRequest request = null;
                isrun = true;
                try
                {
                    request = (HttpWebRequest)WebRequest.Create(url);
                    request.Method = "GET";
                    request.AllowAutoRedirect = true;//自动跳转页面
                    request.ServicePoint.ConnectionLimit = 10;//最大并发请求数为10
                    request.Timeout = 10000;//设置请求超时为间为10妙
                    // The range starts at position rather than from, so a restarted chunk resumes
                    // after the bytes it already wrote. HTTP ranges include both ends.
                    request.AddRange(position, to);

                    using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                    {
                        // FileMode.Open needs the file that BindChunk created. FileShare.ReadWrite
                        // lets every chunk thread hold the file open at the same time.
                        using (FileStream fs = new FileStream(path, FileMode.Open, FileAccess.ReadWrite, FileShare.ReadWrite))
                        {
                            fs.Seek(position, SeekOrigin.Begin);//当前位置
                            using (Stream stream = response.GetResponseStream())
                            {
                                int count = -1;//每次读取的字节数
                                byte[] b = new byte[buffer];
                                // count starts at -1 so the loop runs at least once. A Read that
                                // returns 0 means the response has ended.
                                while (count != 0)
                                {
                                    count = stream.Read(b, 0, buffer);
                                    fs.Write(b, 0, count);
                                    progress += count;
                                    position = progress + from;
                                    // Shrinks the next read so it stops at to. For example, at
                                    // position 204000 with to 204800 and buffer 1024, buffer
                                    // becomes 800.
                                    if (position + buffer > to)
                                    {
                                        buffer = to - position;
                                    }
                                    // Ends the chunk at its end offset even if the server keeps
                                    // sending data.
                                    if (position >= to)
                                    {
                                        break;
                                    }
                                }
                                stream.Close();

                                stream.Dispose();
                            }
                            fs.Close();
                            fs.Dispose();
                        }
                        response.Close();
                    }
                    request.Abort();
                    // Reached only when the response was read to the end of the range without an
                    // exception.
                    isdone = true;
                }
                catch
                {
                    // Any failure, including the 10000 ms timeout or an abort from Stop, leaves
                    // the chunk not done. Because the next line clears isrun, Task.Start can run
                    // it again.
                    isdone = false;
                }

                isrun = false;
            }
        }

        /// <summary>
        /// Clears both flags before aborting, so the chunk reports as not running. Bytes already
        /// counted in progress and position are kept for a later resume.
        /// </summary>
        public void Stop()
        {
            isrun = false;
            isdone = false;
            thread.Abort();
        }

    }

    /// <summary>
    /// 文件下载
    /// </summary>
    public sealed class Task
    {
        /// <summary>
        /// Size threshold in bytes: any length up to this value is downloaded by a single chunk.
        /// </summary>
        private const int downloadmax = 512000;
        private string url;
        private string path;
        private int length;
        private int threadcount;
        private int chunklength;
        public List<Chunk> list;

        public bool IsRun()
        {
            foreach (Chunk chunk in list)
            {
                if (chunk.IsRun())
                {
                    return true;
                }
            }
            return false;
        }

        public bool IsDone()
        {
            foreach (Chunk chunk in list)
            {
                if (!chunk.IsDone())
                {
                    return false;
                }
            }
            // A task with no chunks, as when the length request failed, has downloaded nothing.
            return list.Count > 0;
        }

        /// <summary>
        /// Returns the summed chunk progress as a truncated whole percentage. For example, 256000
        /// of 512000 bytes gives 50. A zero length gives 0 instead of dividing by zero.
        /// </summary>
        public int ProgressPercent()
        {
            int progress = 0;
            foreach (Chunk chunk in list)
            {
                progress += chunk.Progress();
            }
            return length > 0 ? (int)((double)progress / length * 100) : 0;
        }

        public int Progress()
        {
            int progress = 0;
            foreach (Chunk chunk in list)
            {
                progress += chunk.Progress();
            }
            return progress;
        }

        /// <summary>
        /// Only running, unfinished chunks are polled. A skipped chunk's Speed baseline is not
        /// advanced, so its bytes show up in the first poll that includes it.
        /// </summary>
        public int Speed()
        {
            int speed = 0;
            foreach (Chunk chunk in list)
            {
                if (chunk.IsRun() && !chunk.IsDone())
                {
                    speed += chunk.Speed();
                }
            }
            return speed;
        }

        public int Length()
        {
            return length;
        }

        public int ThreadCount()
        {
            return threadcount;
        }

        public List<Chunk> List()
        {
            return list;
        }
        /// <summary>
        /// The len argument is stored but then overwritten by GetLength, so the server-reported
        /// length always wins.
        /// </summary>
        public Task(string u, string p, int len)
        {
            url = u;
            path = p;
            length = len;
            threadcount = 5;
            chunklength = 0;
            list = new List<Chunk>();
            if (!url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) && !url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
            {
                url = "http://" + url;
            }
            length = GetLength();
            // Must run after the length is known, because BindChunk sizes the file and the ranges
            // from it.
            BindChunk();
        }

        public Task(string u, string p) : this(u, p, 0) { }

        /// <summary>
        /// Builds an empty task with no chunks, which SetTask can fill later.
        /// </summary>
        public Task()
        {
            url = string.Empty;
            path = string.Empty;
            length = 0;
            threadcount = 0;
            chunklength = 0;
            list = new List<Chunk>();
        }

        /// <summary>
        /// Sends a full GET but reads only ContentLength before closing the response. It returns 0
        /// on any error. A missing length gives -1, which BindChunk treats like 0 and so creates no
        /// chunks.
        /// </summary>
        private int GetLength()
        {
            int len = 0;
            HttpWebRequest request = null;
            try
            {
                request = (HttpWebRequest)WebRequest.Create(url);
                request.Method = "GET";
                request.AllowAutoRedirect = true;//自动跳转页面
                request.ServicePoint.ConnectionLimit = 10;//最大并发请求数为10
                // The timeout is 1000000 ms here, compared with 10000 ms for the chunk requests.
                request.Timeout = 1000000;

                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                {
                    len = (int)response.ContentLength;
                    response.Close();
                }
                request.Abort();
            }
            catch
            {
                if (request != null)
                {
                    request.Abort();
                }
            }
            return len;
        }

        private void BindChunk()
        {
            if (length > 0)
            {
                // FileMode.Create truncates any existing file. The zero bytes written next give it
                // its full length, so chunk threads can open it and seek to their offsets.
                using (FileStream fs = new FileStream(path, FileMode.Create, FileAccess.ReadWrite, FileShare.ReadWrite))
                {
                    byte[] b = new byte[length];
                    fs.Write(b, 0, b.Length);
                    fs.Close();
                    fs.Dispose();
                }

                if (length <= downloadmax)
                {
                    threadcount = 1;
                }


                // Integer division with the remainder going to the last chunk. For example, length
                // 1000003 with 5 threads gives chunklength 200000 and ranges 0–200000,
                // 200000–400000, and so on up to 800000–1000003.
                chunklength = length / threadcount;

                for (int i = 0; i < threadcount; i++)
                {
                    // Each chunk's end value is also the next chunk's start value.
                    int end = chunklength * (i + 1);
                    if (i == threadcount - 1)
                    {
                        end = length;
                    }
                    Chunk chunk = new Chunk(url, path, chunklength * i, end);
                    list.Add(chunk);
                }
            }
        }

        /// <summary>
        /// Finished, stopped and failed chunks all report as not running, so each of them is
        /// started again here.
        /// </summary>
        public void Start()
        {
            foreach (Chunk chunk in list)
            {
                if (!chunk.IsRun())
                {
                    chunk.Start();
                }
            }
        }

        public void Stop()
        {
            foreach (Chunk chunk in list)
            {
                chunk.Stop();
            }
        }

        /// <summary>
        /// Repeats the constructor's scheme prefix, length request and chunk setup for a new
        /// address and path. The old chunks are removed from the list without being stopped.
        /// </summary>
        public void SetTask(string u, string p)
        {
            url = u;
            path = p;
            length = 0;
            threadcount = 5;
            chunklength = 0;
            list.Clear();
            list = new List<Chunk>();
            if (!url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) && !url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
            {
                url = "http://" + url;
            }
            length = GetLength();
            BindChunk();
        }

        /// <summary>
        /// 获取下载文件长度
        /// </summary>
        /// <param name="url"></param>
        /// <returns></returns>
        public static int Len(string url)
        {
            int len = 0;
            HttpWebRequest request = null;
            try
            {
                request = (HttpWebRequest)WebRequest.Create(url);
                request.Method = "GET";
                request.AllowAutoRedirect = true;//自动跳转页面
                request.ServicePoint.ConnectionLimit = 10;//最大并发请求数为10
                request.Timeout = 1000000;

                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                {
                    len = (int)response.ContentLength;
                    response.Close();
                }
                request.Abort();
            }
            catch (Exception ex)
            {
                if (request != null)
                {
                    request.Abort();
                }
                MessageBox.Show(ex.Message, "错误提示!");
            }
            return len;
        }

    }


}
