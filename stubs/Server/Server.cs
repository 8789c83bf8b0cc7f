// Stand-in for the learning platform's server. It answers the SOAP 1.1 calls of ClientService,
// UserService, ChapterService and LastLogin, and serves each episode encrypted in the .cpt form,
// honouring Range requests, all from a data file (data.xml beside it unless one is named).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Security;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Xml;

namespace Server
{
    static class Program
    {
        private const string SoapNamespace = "http://schemas.xmlsoap.org/soap/envelope/";
        private static readonly byte[] Key = Encoding.ASCII.GetBytes("mideVio.Chapter!");
        private static readonly byte[] IV = Encoding.ASCII.GetBytes("mideVio.Vector!!");
        private static readonly Dictionary<string, string> hosts = new Dictionary<string, string>();
        private static readonly Dictionary<string, byte[]> encrypted = new Dictionary<string, byte[]>();
        private static XmlElement data;
        private static string folder;

        static void Main(string[] args)
        {
            string file = Path.GetFullPath(args.Length > 0 ? args[0] : AppDomain.CurrentDomain.BaseDirectory + "data.xml");
            string prefix = args.Length > 1 ? args[1] : "http://127.0.0.1:8731/";
            XmlDocument document = new XmlDocument();
            document.Load(file);
            data = document.DocumentElement;
            folder = Path.GetDirectoryName(file);
            HttpListener listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            Console.WriteLine("Serving {0} at {1}", file, prefix);
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                ThreadPool.QueueUserWorkItem(delegate { Handle(context); });
            }
        }

        private static void Handle(HttpListenerContext context)
        {
            try
            {
                if (context.Request.HttpMethod == "POST")
                {
                    Soap(context);
                }
                else
                {
                    Chapter(context);
                }
                context.Response.Close();
            }
            catch (Exception ex)
            {
                // A client that reads only the length closes the connection early.
                Console.WriteLine(ex.Message);
                context.Response.Abort();
            }
        }

        private static void Soap(HttpListenerContext context)
        {
            XmlDocument request = new XmlDocument();
            request.Load(context.Request.InputStream);
            XmlNode call = request.GetElementsByTagName("Body", SoapNamespace)[0].SelectSingleNode("*");
            string userid = Argument(call, "userid"), pwd = Argument(call, "pwd"), host = Argument(call, "hostName");
            XmlElement account = Account(userid, pwd);
            string result = null;
            switch (call.LocalName)
            {
                case "CheckEdition":
                    result = Bool(Argument(call, "edition") == data.GetAttribute("Edition"));
                    break;
                case "Verification":
                    result = Bool(account != null);
                    break;
                case "GetUser":
                    if (account != null)
                    {
                        result = Element("UserID", userid) + Element("UserPWD", pwd);
                    }
                    break;
                case "GetList":
                    result = Products(userid);
                    break;
                case "GetState":
                    lock (hosts)
                    {
                        string last;
                        result = Bool(account != null && hosts.TryGetValue(userid, out last) && last == host);
                    }
                    break;
                case "SetLogin":
                    lock (hosts)
                    {
                        if (account != null)
                        {
                            hosts[userid] = host;
                        }
                    }
                    break;
                case "SetLogout":
                    lock (hosts)
                    {
                        string last;
                        if (account != null && hosts.TryGetValue(userid, out last) && last == host)
                        {
                            hosts.Remove(userid);
                        }
                    }
                    break;
            }
            string body = string.Format("<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"{0}\"><soap:Body><{1}Response xmlns=\"http://tempuri.org/\">{2}</{1}Response></soap:Body></soap:Envelope>",
                SoapNamespace, call.LocalName, result == null ? "" : Element(call.LocalName + "Result", result, false));
            Write(context.Response, "text/xml; charset=utf-8", Encoding.UTF8.GetBytes(body), 0, -1);
        }

        /// <summary>
        /// Every product with its episodes; IsRemittance and IsTimeOut come from the account's purchase.
        /// </summary>
        private static string Products(string userid)
        {
            StringBuilder list = new StringBuilder();
            foreach (XmlElement product in data.SelectNodes("Product"))
            {
                XmlElement purchase = null;
                foreach (XmlElement item in data.SelectNodes("Purchase"))
                {
                    if (item.GetAttribute("UserID") == userid && item.GetAttribute("ProductID") == product.GetAttribute("ProductID"))
                    {
                        purchase = item;
                    }
                }
                StringBuilder chapters = new StringBuilder();
                foreach (XmlElement chapter in product.SelectNodes("Chapter"))
                {
                    chapters.Append(Element("ChapterManager", Element("ChapterID", chapter.GetAttribute("ChapterID")) + Element("ChapterName", chapter.GetAttribute("ChapterName"))
                        + Element("Sort", chapter.GetAttribute("Sort")) + Element("IsFree", chapter.GetAttribute("IsFree")), false));
                }
                list.Append(Element("ProductManager", Element("ProductID", product.GetAttribute("ProductID")) + Element("ProductName", product.GetAttribute("ProductName"))
                    + Element("Sort", product.GetAttribute("Sort")) + Element("IsFree", product.GetAttribute("IsFree"))
                    + Element("IsRemittance", Bool(purchase != null))
                    + Element("IsTimeOut", Bool(purchase != null && DateTime.Parse(purchase.GetAttribute("End")) < DateTime.Today))
                    + Element("ChapterList", chapters.ToString(), false), false));
            }
            return list.ToString();
        }

        /// <summary>
        /// An episode's file, encrypted, to an account whose password matches.
        /// </summary>
        private static void Chapter(HttpListenerContext context)
        {
            var query = context.Request.QueryString;
            XmlElement chapter = null;
            foreach (XmlElement item in data.SelectNodes("Product/Chapter"))
            {
                if (item.GetAttribute("ChapterID") == query["chapterid"] && ((XmlElement)item.ParentNode).GetAttribute("ProductID") == query["productid"])
                {
                    chapter = item;
                }
            }
            if (Account(query["userid"], query["pwd"]) == null || chapter == null)
            {
                context.Response.StatusCode = 404;
                return;
            }
            byte[] content = Encrypted(Path.Combine(folder, chapter.GetAttribute("File")));
            string range = context.Request.Headers["Range"];
            if (range == null)
            {
                Write(context.Response, "application/octet-stream", content, 0, -1);
                return;
            }
            string[] bounds = range.Substring("bytes=".Length).Split('-');
            long from = long.Parse(bounds[0]);
            long to = Math.Min(bounds[1] == "" ? long.MaxValue : long.Parse(bounds[1]), content.Length - 1);
            context.Response.AddHeader("Content-Range", string.Format("bytes {0}-{1}/{2}", from, to, content.Length));
            Write(context.Response, "application/octet-stream", content, from, to);
        }

        /// <summary>
        /// A file in the .cpt form, encrypted once: a download asks for it once whole and then in ranges.
        /// </summary>
        private static byte[] Encrypted(string file)
        {
            lock (encrypted)
            {
                byte[] content;
                if (!encrypted.TryGetValue(file, out content))
                {
                    using (Rijndael rijndael = Rijndael.Create())
                    using (ICryptoTransform encryptor = rijndael.CreateEncryptor(Key, IV))
                    {
                        byte[] plain = File.ReadAllBytes(file);
                        content = encryptor.TransformFinalBlock(plain, 0, plain.Length);
                    }
                    encrypted[file] = content;
                }
                return content;
            }
        }

        /// <summary>
        /// Sends bytes from..to of content (to = -1: all of it), with 206 for a part.
        /// </summary>
        private static void Write(HttpListenerResponse response, string type, byte[] content, long from, long to)
        {
            if (to >= 0)
            {
                response.StatusCode = 206;
            }
            else
            {
                to = content.Length - 1;
            }
            response.ContentType = type;
            response.ContentLength64 = to - from + 1;
            response.OutputStream.Write(content, (int)from, (int)(to - from + 1));
        }

        private static XmlElement Account(string userid, string pwd)
        {
            foreach (XmlElement account in data.SelectNodes("Account"))
            {
                if (account.GetAttribute("UserID") == userid && account.GetAttribute("UserPWD") == pwd)
                {
                    return account;
                }
            }
            return null;
        }

        private static string Argument(XmlNode call, string name)
        {
            XmlNode node = call.SelectSingleNode("*[local-name()='" + name + "']");
            return node == null ? null : node.InnerText;
        }

        private static string Bool(bool value)
        {
            return value ? "true" : "false";
        }

        private static string Element(string name, string value, bool escape = true)
        {
            return string.Format("<{0}>{1}</{0}>", name, escape ? SecurityElement.Escape(value) : value);
        }
    }
}
