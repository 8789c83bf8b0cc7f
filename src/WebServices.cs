/*
 * SOAP client proxies for four web services, each reading its address from the application
 * settings and making document-style calls in the tempuri.org namespace through
 * SoapHttpClientProtocol.Invoke. Each method passes its arguments in order and casts the first
 * element of the returned array to its result type; the void calls ignore the result. UserInfo,
 * ProductManager and ChapterManager are plain property types that the XML serializer fills from
 * the responses, with each product carrying its chapters.
 */
using System.Web.Services;
using System.Web.Services.Protocols;
using mideVio.Properties;

namespace mideVio
{
    /// <summary>
    /// 客户端版本服务
    /// </summary>
    [WebServiceBinding(Name = "ClientServiceSoap", Namespace = "http://tempuri.org/")]
    public class ClientService : SoapHttpClientProtocol
    {
        public ClientService()
        {
            // Because the address comes from the settings, it can change in the configuration file
            // without rebuilding.
            Url = Settings.Default.mideVio_ClientService;
        }

        [SoapDocumentMethod("http://tempuri.org/CheckEdition")]
        public bool CheckEdition(string edition)
        {
            // Invoke looks this method up by name for its SOAP attributes and parameters, so the
            // parameter names become the request's element names and must match the service.
            return (bool)Invoke("CheckEdition", new object[] { edition })[0];
        }
    }

    /// <summary>
    /// 用户服务
    /// </summary>
    [WebServiceBinding(Name = "UserServiceSoap", Namespace = "http://tempuri.org/")]
    public class UserService : SoapHttpClientProtocol
    {
        public UserService()
        {
            Url = Settings.Default.mideVio_UserService;
        }

        [SoapDocumentMethod("http://tempuri.org/Verification")]
        public bool Verification(string userid, string pwd)
        {
            return (bool)Invoke("Verification", new object[] { userid, pwd })[0];
        }

        [SoapDocumentMethod("http://tempuri.org/GetUser")]
        public UserInfo GetUser(string userid, string pwd)
        {
            return (UserInfo)Invoke("GetUser", new object[] { userid, pwd })[0];
        }
    }

    /// <summary>
    /// 课程服务
    /// </summary>
    [WebServiceBinding(Name = "ChapterServiceSoap", Namespace = "http://tempuri.org/")]
    public class ChapterService : SoapHttpClientProtocol
    {
        public ChapterService()
        {
            Url = Settings.Default.mideVio_ChapterService;
        }

        [SoapDocumentMethod("http://tempuri.org/GetList")]
        public ProductManager[] GetList(string userid, string pwd)
        {
            return (ProductManager[])Invoke("GetList", new object[] { userid, pwd })[0];
        }
    }

    /// <summary>
    /// 登录状态服务
    /// </summary>
    [WebServiceBinding(Name = "LastLoginSoap", Namespace = "http://tempuri.org/")]
    public class LastLogin : SoapHttpClientProtocol
    {
        public LastLogin()
        {
            Url = Settings.Default.mideVio_LastLogin;
        }

        [SoapDocumentMethod("http://tempuri.org/GetState")]
        public bool GetState(string userid, string pwd, string hostName)
        {
            return (bool)Invoke("GetState", new object[] { userid, pwd, hostName })[0];
        }

        [SoapDocumentMethod("http://tempuri.org/SetLogin")]
        public void SetLogin(string userid, string pwd, string hostName)
        {
            // Nothing is returned, but a SOAP fault from the service still throws a SoapException
            // here.
            Invoke("SetLogin", new object[] { userid, pwd, hostName });
        }

        [SoapDocumentMethod("http://tempuri.org/SetLogout")]
        public void SetLogout(string userid, string pwd, string hostName)
        {
            Invoke("SetLogout", new object[] { userid, pwd, hostName });
        }
    }

    /// <summary>
    /// The XML serializer maps elements to these properties by name, so renaming one breaks the
    /// reading of GetUser's result.
    /// </summary>
    public class UserInfo
    {
        public string UserID { get; set; }
        public string UserPWD { get; set; }
    }

    public class ProductManager
    {
        public int ProductID { get; set; }
        public string ProductName { get; set; }
        public int Sort { get; set; }
        public bool IsFree { get; set; }
        public bool IsRemittance { get; set; }
        public bool IsTimeOut { get; set; }
        public ChapterManager[] ChapterList { get; set; }
    }

    public class ChapterManager
    {
        public int ChapterID { get; set; }
        public string ChapterName { get; set; }
        public int Sort { get; set; }
        public bool IsFree { get; set; }
    }
}
