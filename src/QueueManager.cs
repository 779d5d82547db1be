/*
 * Keeps named work queues supplied with cases by polling a server over HTTP and posting new cases
 * when a queue runs low. Callers add and remove queue entries under the write lock, and the first
 * add starts a background thread. Every three seconds, under the read lock, that thread drops
 * entries marked for removal, reads each queue's count with a GET, and posts cases up to the
 * maximum when the count is below the minimum or zero. Progress and errors go out as RTF-formatted
 * strings through MessageGenerated, counts through QueueCaseCountReported, and manual add results
 * through AddCaseFinished.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;

namespace RpaRobotSimulator
{
    public class QueueManager
    {
        #region class level fields
        /// <summary>
        /// {0} is filled with the escaped queue name by string.Format after UrlCombine, so the
        /// combined URL must not contain other braces.
        /// </summary>
        private const string TORROVIO_DATA_PAGE_PATH = "api/v1/data/D_pxQueueCount?Queue={0}";
        /// <summary>
        /// Path for case creation, combined with RobotManagerUrl; the request body comes from
        /// BuildGeneralCaseString.
        /// </summary>
        private const string TORROVIO_CREATE_CASE_PATH = "api/v1/cases/";
        /// <summary>
        /// RTF line-break control word, kept verbatim so the backslash survives; every message here
        /// is meant to be inserted into RTF text.
        /// </summary>
        private const string NEWLINE = @"\line";


        public event SendMessageHandler MessageGenerated;

        /// <summary>
        /// Keyed by queue name. Entries are added only by AddQueueManagementInfo under the write
        /// lock and removed only by the loop thread at the start of a pass.
        /// </summary>
        private Dictionary<string, QueueManagementInfo> mQueueInfoList;
        /// <summary>
        /// Names marked by RemoveQueueManagementInfo, drained and cleared by the loop thread before
        /// it walks the dictionary.
        /// </summary>
        private List<string> mQueuesToDispose = new List<string>();
        private Random mRand;
        /// <summary>
        /// Volatile so that a flag set by Start or Stop on a caller's thread is seen by the loop
        /// thread without a lock.
        /// </summary>
        private volatile bool isRunning;
        /// <summary>
        /// The loop thread compares itself with this field each pass, so a newer Start makes any
        /// older loop exit when it next wakes.
        /// </summary>
        private volatile Thread mLoopThread;

        /// <summary>
        /// Adds and removes take the write lock, while the loop holds the read lock for a whole
        /// pass, HTTP calls included. An add or remove therefore waits until the current pass ends.
        /// </summary>
        ReaderWriterLockSlim mAddRemoveItemLock;

        public event UpdateCaseCountHandler QueueCaseCountReported;
        public event ReportAddCaseResultHandler AddCaseFinished;

        readonly string[] DisputeResultList = StaticDataStore.DisputeResultList;
        readonly string[] AccountTypeList = StaticDataStore.AccountTypeList;
        readonly string[] NameList = StaticDataStore.NameList;
        readonly string[] CityList = StaticDataStore.CityList;
        readonly string[] StateList = StaticDataStore.StateList;
        readonly string[] StreetPostfix = StaticDataStore.StreetPostfix;


        #endregion

        #region ctor
        /// <summary>
        /// Nothing is polled yet; the loop thread is started by the first successful call to
        /// AddQueueManagementInfo.
        /// </summary>
        public QueueManager()
        {
            mRand = new Random();
            mAddRemoveItemLock = new ReaderWriterLockSlim();
            mQueueInfoList = new Dictionary<string, QueueManagementInfo>();
        }

        #endregion

        #region class level properties

        /// <summary>
        /// Still contains the {0} placeholder; GetCurrentCaseCount fills it with the escaped queue
        /// name.
        /// </summary>
        private string DataPageUrl
        {
            get => Settings.UrlCombine(Settings.RobotManagerUrl, TORROVIO_DATA_PAGE_PATH);
        }

        private string AddCaseUrl
        {
            get => Settings.UrlCombine(Settings.RobotManagerUrl, TORROVIO_CREATE_CASE_PATH);
        }

        #endregion

        #region class level public functions or events



        /// <summary>
        /// Takes object so it can run as a thread or callback argument; anything other than a
        /// QueueManagementInfo throws InvalidCastException. A queue name that is already present is
        /// ignored without a message; an added queue is marked running until it is removed.
        /// </summary>
        public void AddQueueManagementInfo(object infoToAdd)
        {
            // The cast runs before the lock is taken, so a wrong argument type throws without
            // touching any shared state.
            QueueManagementInfo newInfo = (QueueManagementInfo)infoToAdd;

            try
            {
                mAddRemoveItemLock.EnterWriteLock();

                // A queue switched on again before the loop has dropped it is kept.
                mQueuesToDispose.Remove(newInfo.QueueName);
                if (!mQueueInfoList.ContainsKey(newInfo.QueueName))
                {
                    newInfo.IsRunning = true;
                    mQueueInfoList.Add(newInfo.QueueName, newInfo);

                    string messg = GetTimeStampInRTF() + $"-- Queue Name: {newInfo.QueueName} -- CaseId: {newInfo.CaseId} Added -- CurrentCaseCount: {newInfo.CurrentCaseCount} {NEWLINE}";
                    MessageGenerated?.Invoke(messg, RobotMessageType.QueueManagement);
                }

                // Starts the polling thread only when none is marked running; the check and Start
                // run under the write lock, so two adds do not start two loops.
                if (!isRunning)
                    Start();
            }
            finally
            {
                mAddRemoveItemLock.ExitWriteLock();
            }
        }




        public void RemoveQueueManagementInfo(object infoToDelete)
        {
            QueueManagementInfo deletingInfo = (QueueManagementInfo)infoToDelete;
            // Only the flag and the pending-removal list change here, under the write lock, so
            // between two passes; the dictionary entry stays until the next pass of the loop thread.
            try
            {
                mAddRemoveItemLock.EnterWriteLock();

                if (mQueueInfoList.ContainsKey(deletingInfo.QueueName))
                {
                    mQueueInfoList[deletingInfo.QueueName].IsRunning = false;
                    mQueuesToDispose.Add(deletingInfo.QueueName);
                }
            }
            finally
            {
                mAddRemoveItemLock.ExitWriteLock();
            }

            // Sent whether or not the name was present, so removing an unknown queue still
            // produces a Removed message.
            string messg = GetTimeStampInRTF() + $"-- Queue Name: {deletingInfo.QueueName} -- CaseId: {deletingInfo.CaseId} Removed -- CurrentCaseCount: {deletingInfo.CurrentCaseCount} {NEWLINE}";

            MessageGenerated?.Invoke(messg, RobotMessageType.QueueManagement);

            if (mQueueInfoList.Count < 1)
                Stop();
        }

        public void Stop()
        {
            // The flag is volatile so the loop thread sees it; the loop finishes its current pass
            // and sleep before exiting, unless an add has started a new loop that replaces it.
            isRunning = false;
        }

        /// <summary>
        /// Takes object for use as a thread or callback argument; anything other than a string
        /// throws InvalidCastException. A failed post for any reason, whether an error status or an
        /// exception, is reported as an incorrect case ID.
        /// </summary>
        public void AddOneCase(object caseId)
        {
            if (AddCaseToQueue((string)caseId, 1))
            {
                AddCaseFinished?.Invoke("Added 1 Case Successfully");
                string messg = GetTimeStampInRTF() + $@"-- CaseId: {caseId} Added" + NEWLINE;
                MessageGenerated?.Invoke(messg, RobotMessageType.QueueManagement);
            }
            else
            {
                AddCaseFinished?.Invoke("Incorrect CaseID: " + caseId);
                string messg = GetTimeStampInRTF() + $@"-- Incorrect CaseId: {caseId}{NEWLINE}";
                MessageGenerated?.Invoke(messg, RobotMessageType.QueueManagement);
            }
        }

        /// <summary>
        /// The posts run in sequence and stop at the first failure. If the third post fails, two
        /// cases have already been created when the incorrect-ID message is sent.
        /// </summary>
        public void AddFiveCase(object caseId)
        {
            if (AddCaseToQueue((string)caseId, 5))
            {
                AddCaseFinished?.Invoke("Added 5 Cases Successfully");
                string messg = GetTimeStampInRTF() + $"-- Five Cases Added with CaseId: {caseId} {NEWLINE}";
                MessageGenerated?.Invoke(messg, RobotMessageType.QueueManagement);
            }
            else
            {
                AddCaseFinished?.Invoke("Incorrect CaseID: " + caseId);
                string messg = GetTimeStampInRTF() + $"-- Incorrect CaseId: {caseId} " + NEWLINE;
                MessageGenerated?.Invoke(messg, RobotMessageType.QueueManagement);
            }
        }
        #endregion

        #region private functions
        /// <summary>
        /// Called only from AddQueueManagementInfo while it holds the write lock. mLoopThread is
        /// set before Start so the new thread passes its own identity check and any older loop
        /// fails its check.
        /// </summary>
        private void Start()
        {
            isRunning = true;
            mLoopThread = new Thread(LoopThroughQueueInfos);
            mLoopThread.Start();
        }


        private void LoopThroughQueueInfos()
        {
            // A loop that was stopped ends when it wakes, even if an add has set the flag again and
            // started the loop that replaces it.
            while (isRunning && mLoopThread == Thread.CurrentThread)
            {
                try
                {
                    mAddRemoveItemLock.EnterReadLock();

                    // Entries leave the dictionary only here, before enumeration begins, so the
                    // foreach below never walks a collection that is changing. Adds and removes
                    // are blocked on the write lock meanwhile.
                    mQueuesToDispose.ForEach(q => mQueueInfoList.Remove(q));
                    mQueuesToDispose.Clear();

                    foreach (QueueManagementInfo info in mQueueInfoList.Values)
                    {
                        // One GET per queue per pass; a pass therefore takes at least as long as
                        // all of these requests together.
                        int currentCaseCount = GetCurrentCaseCount(info.QueueName);

                        string messg = GetTimeStampInRTF() + $"-- Current Case Count: {currentCaseCount} " + NEWLINE;
                        MessageGenerated?.Invoke(messg, RobotMessageType.QueueManagement);

                        // Listeners receive the raw value, including -1 when the lookup failed.
                        QueueCaseCountReported?.Invoke(info.QueueName, currentCaseCount);

                        // Refills when the count is below the minimum, and also whenever it is
                        // zero; GetCurrentCaseCount returns -1 on any failed lookup, and then
                        // nothing is added, as the number of cases in the queue is not known.
                        if (currentCaseCount >= 0 && (info.DesiredCaseCountMin > currentCaseCount || currentCaseCount == 0))
                        {
                            AddCaseToQueue(info, currentCaseCount);

                            // The count is read again after posting, and that fresh total is what
                            // listeners and the message below receive. For example, with 3 cases
                            // before, a maximum of 10 and every post accepted, the value would be
                            // 10 if nothing else changed the queue.
                            currentCaseCount = GetCurrentCaseCount(info.QueueName);
                            QueueCaseCountReported?.Invoke(info.QueueName, currentCaseCount);

                            string newMessg = GetTimeStampInRTF() + $"-- Queue name: {info.QueueName} -- cases Added to the queue: {currentCaseCount} -- CaseId: {info.CaseId}" + NEWLINE;
                            MessageGenerated?.Invoke(newMessg, RobotMessageType.QueueManagement);
                        }
                    }
                }
                finally
                {
                    mAddRemoveItemLock.ExitReadLock();
                }
                // Sleeping outside the lock lets waiting adds and removes get the write lock
                // between passes. The period is therefore three seconds plus the time the pass
                // took.
                Thread.Sleep(3000);
            }
        }

        /// <summary>
        /// Wraps the local 24-hour time and the label in RTF bold, using \b to turn bold on and \b0
        /// to turn it off; the message text that follows is plain.
        /// </summary>
        private string GetTimeStampInRTF() => @"\b" + $"@{DateTime.Now:HH:mm:ss} Queue Management " + @"\b0";

        private string ConvertContentToBoldInRTF(string messg) => @"\b" + $"@{DateTime.Now:HH:mm:ss} Queue Management " + @"\b0";

        /// <summary>
        /// Returns -1 when HTTP_Get failed and returned an empty status, when the status is 300 or
        /// above, or when the body is not a JSON object. It also returns -1 when the count token is
        /// missing or not numeric, since the cast then throws inside the try. For example, status
        /// 200 with body {"pxResults":[{"pySummaryCount":[4]}]} returns 4.
        /// </summary>
        private int GetCurrentCaseCount(string queueName)
        {
            // Escaping keeps the name from breaking the query string; a queue called "My Queue"
            // becomes "My%20Queue".
            string url = string.Format(DataPageUrl, Uri.EscapeDataString(queueName));

            string[] results = HTTP_Get(url, Settings.QueueUsername, Settings.QueuePassword);

            // Element 0 holds the numeric status code as a string; element 1 holds the body.
            if (string.IsNullOrEmpty(results[0]) || Convert.ToInt32(results[0]) >= 300)
            {
                return -1;
            }

            try
            {
                JToken jsonObject = JObject.Parse(results[1]);

                return (int)jsonObject.SelectToken("pxResults[0].pySummaryCount[0]");
            }
            catch
            {
                return -1;
            }
        }

        /// <summary>
        /// Posts one case per iteration and returns false at the first failed post, leaving earlier
        /// cases in place. A count of zero or less posts nothing and returns true.
        /// </summary>
        public bool AddCaseToQueue(string caseId, int numberOfCaseToAdd)
        {
            for (; numberOfCaseToAdd > 0; numberOfCaseToAdd--)
            {
                string requestContent = BuildGeneralCaseString(caseId);

                bool postSucceed = HTTP_Post(AddCaseUrl, requestContent, Settings.QueueUsername, Settings.QueuePassword);
                if (!postSucceed)
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Used by the loop thread. Since the loop holds the read lock during the call,
        /// RemoveQueueManagementInfo cannot change IsRunning while this runs.
        /// </summary>
        public bool AddCaseToQueue(QueueManagementInfo info, int currentCount)
        {
            string caseId = info.CaseId;
            // Tops the queue up to the maximum, not the minimum; e.g. max 10 and current 3 posts 7
            // cases.
            int numberOfCaseToAdd = info.DesiredCaseCountMax - currentCount;
            // When the current count is already at or above the maximum, the difference is zero or
            // negative, nothing is posted and the result is true.
            for (; numberOfCaseToAdd > 0 && info.IsRunning; numberOfCaseToAdd--)
            {
                string requestContent = BuildGeneralCaseString(caseId);

                bool postSucceed = HTTP_Post(AddCaseUrl, requestContent, Settings.QueueUsername, Settings.QueuePassword);
                if (!postSucceed)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Blocks on .Result, so it runs synchronously on the calling thread. It logs the payload
        /// and URL first, and returns true only for a 2xx status. Error statuses are logged with
        /// their body and return false. Exceptions are logged as Error messages and also return
        /// false, never reaching the caller.
        /// </summary>
        private bool HTTP_Post(string url, string content, string username, string password)
        {
            using HttpClient client = GetClient(username, password);

            bool result;
            try
            {
                string messg = GetTimeStampInRTF() + $"-- Add case request payload: {content} -- Url: {url} " + NEWLINE;

                MessageGenerated?.Invoke(messg, RobotMessageType.QueueManagement);
                StringContent stringContent = new StringContent(content, UTF8Encoding.UTF8);

                using HttpResponseMessage responseMessage = client.PostAsync(url, stringContent).Result;

                if (responseMessage.IsSuccessStatusCode)
                {
                    string newMessg = GetTimeStampInRTF() + $"-- Http post request was successfull {NEWLINE}-------------------- Response Content --------------------{NEWLINE} { responseMessage.Content.ReadAsStringAsync().Result } {NEWLINE}-------------------- End of Response Content --------------------" + NEWLINE;

                    MessageGenerated?.Invoke(newMessg, RobotMessageType.QueueManagement);

                    result = true;
                }
                else
                {
                    string newMessg = GetTimeStampInRTF() + $"-- Http post request was failed with status {responseMessage.StatusCode} {NEWLINE}-------------------- Response Content --------------------{NEWLINE} { responseMessage.Content.ReadAsStringAsync().Result } {NEWLINE}-------------------- End of Response Content --------------------" + NEWLINE;

                    MessageGenerated?.Invoke(newMessg, RobotMessageType.QueueManagement);

                    result = false;
                }
            }
            catch (WebException webEx)
            {
                string newMessg = GetTimeStampInRTF() + $"-- Add Case -- Error Occured while adding case -- Status: {webEx.Status} {NEWLINE}-- Message: {(webEx.InnerException == null ? webEx.Message : webEx.InnerException.ToString())} {NEWLINE}-- End of Error Message" + NEWLINE;
                MessageGenerated?.Invoke(newMessg, RobotMessageType.Error);
                return false;
            }
            catch (Exception ex)
            {
                // A failure inside .Result arrives wrapped in an AggregateException, so the inner
                // exception printed here is usually the underlying request error.
                string newMessg = GetTimeStampInRTF() + $"-- Add Case -- Error Occured while adding case {NEWLINE}-- Message: {(ex.InnerException == null ? ex.Message : ex.InnerException.ToString())} {NEWLINE}-- End of Error Message" + NEWLINE;

                MessageGenerated?.Invoke(newMessg, RobotMessageType.Error);
                return false;
            }

            return result;
        }

        /// <summary>
        /// Returns the status code, body and ETag for any response, including error statuses; the
        /// caller decides what counts as success. On an exception it logs the error and returns two
        /// empty strings instead.
        /// </summary>
        private string[] HTTP_Get(string url, string username, string password)
        {
            using HttpClient client = GetClient(username, password);
            try
            {
                string messg = GetTimeStampInRTF() + $"-- Get case request -- Url: {url} " + NEWLINE;
                MessageGenerated?.Invoke(messg, RobotMessageType.QueueManagement);


                using HttpResponseMessage responseMessage = client.GetAsync(url).Result;
                // Stays empty when the response carries no ETag header.
                string eTag = "";

                // The body is logged before the status is checked, so failed lookups also show
                // their response content.
                string newMessg = GetTimeStampInRTF() + $"-- Http post request was successfull {NEWLINE}-------------------- Response Content --------------------{NEWLINE} { responseMessage.Content.ReadAsStringAsync().Result } {NEWLINE}-------------------- End of Response Content --------------------" + NEWLINE;
                MessageGenerated?.Invoke(newMessg, RobotMessageType.QueueManagement);

                if (responseMessage.Headers.ETag != null)
                    eTag = responseMessage.Headers.ETag.Tag;

                return new string[] { ((int)responseMessage.StatusCode).ToString(), responseMessage.Content.ReadAsStringAsync().Result, eTag };
            }
            catch (WebException webEx)
            {
                string newMessg = GetTimeStampInRTF() + $"-- Get Case -- Error Occured while adding case -- {webEx.Status} {NEWLINE}-- Message: {(webEx.InnerException == null ? webEx.Message : webEx.InnerException.ToString())} {NEWLINE}-- End of Error Message" + NEWLINE;

                MessageGenerated?.Invoke(newMessg, RobotMessageType.Error);
            }
            catch (Exception ex)
            {
                string msg = GetTimeStampInRTF() + $"==== Error Occured in http get request {url} with following message===={NEWLINE} { ex.InnerException?.ToString() ?? ex.Message} {NEWLINE}====== End of Error Message======" + NEWLINE;

                MessageGenerated?.Invoke(msg, RobotMessageType.Error);
            }

            // Has only two elements, but index 0 is all that GetCurrentCaseCount reads before it
            // returns -1.
            return new string[] { string.Empty, string.Empty };
        }

        /// <summary>
        /// A new client and handler are built for every request; the queue calls dispose theirs
        /// once answered.
        /// </summary>
        internal static HttpClient GetClient(string username, string password)
        {
            // Requests go through the system default proxy, whichever authentication mode is used.
            HttpClientHandler handler = new HttpClientHandler();
            handler.Proxy = WebRequest.DefaultWebProxy;

            HttpClient client;
            // In Kerberos mode the process's own Windows credentials authenticate the call and the
            // password is not used. The username, if not blank, travels Base64-encoded in an
            // OperatorID header.
            if (Settings.AuthenticationMode == ServerAuthMode.Kerberos)
            {
                handler.UseDefaultCredentials = true;
                client = new HttpClient(handler);

                if (!string.IsNullOrWhiteSpace(username))
                {
                    string encodedName = Convert.ToBase64String(UTF8Encoding.UTF8.GetBytes(username));
                    client.DefaultRequestHeaders.Add("OperatorID", encodedName);
                }
            }
            else
            {
                client = new HttpClient(handler);
                // Basic authentication encodes "user:password" as ASCII, so "a:b" becomes "YTpi";
                // characters outside ASCII turn into '?' before encoding.
                string encodedValue = Convert.ToBase64String(ASCIIEncoding.ASCII.GetBytes($"{username}:{password}"));
                client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Basic", encodedValue);
            }

            return client;
        }

        /// <summary>
        /// Builds the case-creation body from an anonymous object, whose property order is kept in
        /// the JSON. For caseId "X-1" the result is
        /// {"caseTypeID":"X-1","processID":"pyStartCase","content":{}}.
        /// </summary>
        private string BuildGeneralCaseString(string caseId)
        {
            string caseContent = string.Empty;
            try
            {
                var caseRequest = new { caseTypeID = caseId, processID = "pyStartCase", content = new { } };
                caseContent = JsonConvert.SerializeObject(caseRequest);
            }
            catch (Exception ex)
            {
                // On failure the empty string set above is returned and still posted by the
                // caller.
                string msg = GetTimeStampInRTF() + $"==== Error occured while building the general case string with follwoing message ===={NEWLINE} { ex.Message} {NEWLINE}====== End of error message ======" + NEWLINE;
                MessageGenerated?.Invoke(msg, RobotMessageType.Error);
            }

            return caseContent;
        }



        #endregion
    }
}
