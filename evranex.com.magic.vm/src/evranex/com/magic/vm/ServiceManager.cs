using System;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using evranex.com.magic.config;
using evranex.com.magic.events;
using evranex.com.utils;

namespace evranex.com.magic.vm
{
    /// <summary>
    /// Client of the content and sign-in server at Config.ServerURL. Each request posts its values as JSON to
    /// ServerURL + its path; the answer comes back in an event, raised on the thread that sent the request.
    /// </summary>
    public class ServiceManager
    {
        private static readonly HttpClient _objHttpClient = new HttpClient();

        public static ServiceManager Instance { get; } = new ServiceManager();

        /// <summary>
        /// Raised after a sign-in answer has been kept, so the persistent log-in file is brought up to date.
        /// </summary>
        public event EventHandler SavePersistentLogInData;

        /// <summary>
        /// Answer to GetToken and RegisterUser: the user's details, with at least "token", "userType" and "screenType".
        /// </summary>
        public event EventHandler<ServiceResponseEventArgs> TokenReceived;

        /// <summary>
        /// Answer to GetTenantModuleConfigInfo: the tenant's configuration and the modules it may use.
        /// </summary>
        public event EventHandler<ServiceResponseEventArgs> TenantModuleConfigInfoReceived;

        /// <summary>
        /// Answer to ValidateToken: it fails when the token is no longer valid.
        /// </summary>
        public event EventHandler<ServiceResponseEventArgs> TokenValidated;

        /// <summary>
        /// Answer to SubmitForgotPassword.
        /// </summary>
        public event EventHandler<ServiceResponseEventArgs> ForgotPasswordSubmitted;

        /// <summary>
        /// Answer to GetNotifications: {"notifications": [...]}, kept in CommonUtil._strNotificationsResponse.
        /// </summary>
        public event EventHandler<ServiceResponseEventArgs> NotificationsReceived;

        /// <summary>
        /// Answer to GetAssessmentAssignmentCount: "notificationcount", "pendingAssessmentCount" and "pendingAssignmentCount".
        /// </summary>
        public event EventHandler<ServiceResponseEventArgs> AssessmentAssignmentCountReceived;

        /// <summary>
        /// Signs in with a user name and password, or with the data a single sign-on portal handed over.
        /// A renewal of the session passes no tenant and app id: it signs in to the ones of the sign-in.
        /// </summary>
        public void GetToken(string strUserName, string strPassword, string strSSOData, string strSSOToken, string strTCMCleverData, string strCampionUserName, string strTenant, string strAppID)
        {
            strTenant = string.IsNullOrEmpty(strTenant) ? Config.Tenant : strTenant;
            strAppID = string.IsNullOrEmpty(strAppID) ? Config.AppID : strAppID;
            Post("token", new { userName = strUserName, password = strPassword, ssoData = strSSOData, ssoToken = strSSOToken, tcmCleverData = strTCMCleverData, campionUserName = strCampionUserName, tenant = strTenant, appId = strAppID }, OnTokenAnswer);
        }

        /// <summary>
        /// Creates an account and signs it in.
        /// </summary>
        public void RegisterUser(string strUserName, string strPassword, string strTenant, string strAppID)
        {
            Post("register", new { userName = strUserName, password = strPassword, tenant = strTenant, appId = strAppID }, OnTokenAnswer);
        }

        /// <summary>
        /// Asks the server to send the user the way to reset the password.
        /// </summary>
        public void SubmitForgotPassword(string strUserName, string strTenant)
        {
            Post("forgotpassword", new { userName = strUserName, tenant = strTenant }, objAnswer => Raise(ForgotPasswordSubmitted, objAnswer));
        }

        public void GetTenantModuleConfigInfo(string strTenant, string strAppID)
        {
            Post("tenantmoduleconfig", new { tenant = strTenant, appId = strAppID }, objAnswer =>
            {
                if (objAnswer.Success)
                    CommonUtil._strTenantConfigInfo = objAnswer.Response;
                Raise(TenantModuleConfigInfoReceived, objAnswer);
            });
        }

        public void ValidateToken(string strToken)
        {
            Post("validatetoken", new { token = strToken }, objAnswer => Raise(TokenValidated, objAnswer));
        }

        /// <summary>
        /// Records a learning event (such as a log-in or log-out) for the user of the token; nothing waits for the answer.
        /// </summary>
        public void LogEvent(string strToken, string strVerb, string strEvent)
        {
            Post("log", new { token = strToken, verb = strVerb, eventName = strEvent, time = DateTime.UtcNow }, null);
        }

        public void GetNotifications(string strToken)
        {
            Post("notifications", new { token = strToken }, objAnswer =>
            {
                if (objAnswer.Success)
                    CommonUtil._strNotificationsResponse = objAnswer.Response;
                Raise(NotificationsReceived, objAnswer);
            });
        }

        /// <summary>
        /// Answer to GetProducts: the user's product list, {"products": [...]}, each product with the Products
        /// table's column names and its "Filters" ({filter name: value}).
        /// </summary>
        public event EventHandler<ServiceResponseEventArgs> ProductsReceived;

        public void GetProducts(string strToken)
        {
            Post("products", new { token = strToken }, objAnswer =>
            {
                if (objAnswer.Success)
                    CommonUtil._strProducts = objAnswer.Response;
                Raise(ProductsReceived, objAnswer);
            });
        }

        /// <summary>
        /// Marks the notifications of the ids read (every one when strIDs is null); nothing waits for the answer.
        /// </summary>
        public void MarkNotificationsRead(string strToken, string[] strIDs)
        {
            Post("notifications/read", new { token = strToken, ids = strIDs }, null);
        }

        public void GetAssessmentAssignmentCount(string strToken)
        {
            Post("assessmentassignmentcount", new { token = strToken }, objAnswer =>
            {
                if (objAnswer.Success)
                    CommonUtil._strAssessmentAssignmentCountResponse = objAnswer.Response;
                Raise(AssessmentAssignmentCountReceived, objAnswer);
            });
        }

        /// <summary>
        /// Sends the reader's data of a product (the ProductInformation rows, as JSON) to the server.
        /// </summary>
        public void SaveProductData(string strToken, string strProductID, string strRows, Action<ServiceResponseEventArgs> onAnswer)
        {
            Post("productdata/save", new { token = strToken, productId = strProductID, rows = strRows }, onAnswer);
        }

        /// <summary>
        /// Asks for the user's reader data of a product; the answer holds its rows, {"rows": [...]}.
        /// </summary>
        public void GetProductData(string strToken, string strProductID, Action<ServiceResponseEventArgs> onAnswer)
        {
            Post("productdata", new { token = strToken, productId = strProductID }, onAnswer);
        }

        /// <summary>
        /// Sends the files the user made in a product (the AnnotationFilesData rows with their files' contents, as JSON).
        /// </summary>
        public void SaveProductResources(string strToken, string strProductID, string strRows, Action<ServiceResponseEventArgs> onAnswer)
        {
            Post("productresources/save", new { token = strToken, productId = strProductID, rows = strRows }, onAnswer);
        }

        /// <summary>
        /// Takes the product off the user's library on the server; nothing waits for the answer.
        /// </summary>
        public void ArchiveProduct(string strToken, string strProductID)
        {
            Post("archiveproduct", new { token = strToken, productId = strProductID }, null);
        }

        /// <summary>
        /// Starts the download of a file at strPath (an address of its own, or one relative to ServerURL), from
        /// byte lFrom on; the answer's headers come back first and its body is read as a stream.
        /// </summary>
        public Task<HttpResponseMessage> GetFile(string strPath, long lFrom, CancellationToken objToken)
        {
            HttpRequestMessage objRequest = new HttpRequestMessage(HttpMethod.Get, new Uri(new Uri(Config.ServerURL), strPath));
            if (lFrom > 0)
                objRequest.Headers.Range = new RangeHeaderValue(lFrom, null);
            return _objHttpClient.SendAsync(objRequest, HttpCompletionOption.ResponseHeadersRead, objToken);
        }

        /// <summary>
        /// Asks for the newest version of the app, or of the reader ("app" or "reader"): {"version": "1.2.3", "url": "..."}.
        /// </summary>
        public void GetLatestVersion(string strOf, Action<ServiceResponseEventArgs> onAnswer)
        {
            Post("latestversion", new { of = strOf }, onAnswer);
        }

        /// <summary>
        /// Downloads the file at strPath to strFile, telling onProgress (if any) the percent done; false when it
        /// failed, and then no file is left.
        /// </summary>
        public async Task<bool> DownloadFile(string strPath, string strFile, Action<int> onProgress = null)
        {
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(strFile));
                using (HttpResponseMessage objResponse = (await GetFile(strPath, 0, CancellationToken.None)).EnsureSuccessStatusCode())
                using (FileStream objFile = File.Create(strFile))
                {
                    long lTotal = objResponse.Content.Headers.ContentLength ?? 0, lDone = 0;
                    Stream objBody = await objResponse.Content.ReadAsStreamAsync();
                    byte[] buffer = new byte[81920];
                    for (int iRead; (iRead = await objBody.ReadAsync(buffer, 0, buffer.Length)) > 0;)
                    {
                        await objFile.WriteAsync(buffer, 0, iRead);
                        lDone += iRead;
                        if (lTotal > 0 && onProgress != null)
                            onProgress((int)(lDone * 100 / lTotal));
                    }
                }
                return true;
            }
            catch (Exception ex) when (ex is HttpRequestException || ex is IOException || ex is UriFormatException)
            {
                if (File.Exists(strFile))
                    File.Delete(strFile);
                return false;
            }
        }

        private void OnTokenAnswer(ServiceResponseEventArgs objAnswer)
        {
            if (objAnswer.Success)
                CommonUtil._strUserDetails = objAnswer.Response;
            Raise(TokenReceived, objAnswer);
            if (objAnswer.Success && SavePersistentLogInData != null)
                SavePersistentLogInData(this, EventArgs.Empty);
        }

        private void Raise(EventHandler<ServiceResponseEventArgs> handler, ServiceResponseEventArgs objAnswer)
        {
            if (handler != null)
                handler(this, objAnswer);
        }

        // The await resumes on the sender's thread (the UI thread), so the answer's events are raised there.
        private async void Post(string strPath, object objRequest, Action<ServiceResponseEventArgs> onAnswer)
        {
            ServiceResponseEventArgs objAnswer = new ServiceResponseEventArgs();
            try
            {
                HttpResponseMessage objResponse = await _objHttpClient.PostAsync(Config.ServerURL + strPath, new StringContent(JsonConvert.SerializeObject(objRequest), Encoding.UTF8, "application/json"));
                objAnswer.Response = await objResponse.Content.ReadAsStringAsync();
                if (!objResponse.IsSuccessStatusCode)
                    objAnswer.ErrorCode = ((int)objResponse.StatusCode).ToString();
            }
            catch (Exception ex)
            {
                objAnswer.ErrorCode = ex.Message;
            }
            if (onAnswer != null)
                onAnswer(objAnswer);
        }
    }
}
