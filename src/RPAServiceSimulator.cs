/*
 * Simulates service operators that register a set of named robots with a server and then keep them
 * alive with heartbeats. StartSimulator builds the robots and the registration body. RegisterAsync
 * first loads endpoint paths once through GetEndpoints, then posts the registration on a pool
 * task. ProcessRegistrationResponse retries every 30 seconds with a fresh password until it
 * succeeds or a stop is requested; on success it reads the heartbeat profile and starts a
 * dedicated heartbeat thread. Each heartbeat reply can carry per-robot commands, which go to the
 * form's robot simulator, and a "profile" command that re-reads the interval. Threads share state
 * through RPAServiceInfo (ServiceState, IsRunning, HeartbeatInterval, SessionPassword), and all
 * progress goes out through MessageGenerated as RTF fragments.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace RpaRobotSimulator
{
    /// <summary>
    /// JSON body posted to the registration endpoint, with snake_case keys set by JsonProperty.
    /// AssociatedRobots starts as an empty list so StartSimulator can add to it directly, and the
    /// same instance is reused on every retry with only Password replaced.
    /// </summary>
    public class RegistrationRequest
    {
        [JsonProperty("service_operator_id")]
        public string ServiceOperatorId { get; set; }
        [JsonProperty("password")]
        public string Password { get; set; }
        [JsonProperty("associated_robots")]
        public List<AssociatedRobot> AssociatedRobots { get; set; } = new List<AssociatedRobot>();
    }

    /// <summary>
    /// Robot entry in the registration body; AssociatedRobotResponse derives from it, so heartbeat
    /// replies reuse the robot_id mapping.
    /// </summary>
    public class AssociatedRobot
    {
        [JsonProperty("robot_id")]
        public string RobotId { get; set; }
    }

    /// <summary>
    /// Result of one registration attempt, handed to ProcessRegistrationResponse. StatusCode is the
    /// HTTP status, or -1 when the POST threw, in which case Data holds the exception text instead
    /// of a response body. Request is kept so a retry can resend the same robots.
    /// </summary>
    public class RegistrationResponse : EventArgs
    {
        public RegistrationResponse(RegistrationRequest request)
        {
            Request = request;
        }
        public int StatusCode { get; set; }
        public string Data { get; set; }
        public RPAServiceInfo RpaInfo { get; set; }
        public RegistrationRequest Request { get; set; }
    }

    /// <summary>
    /// Heartbeat body with one entry per robot of the service, built fresh on each beat by
    /// PrepareHeartbeatPayload.
    /// </summary>
    public class HeartbeatRequest
    {
        [JsonProperty("associated_robots")]
        public List<AssociatedRobotRequest> AssociatedRobotsRequestCollection { get; set; }
    }

    public class AssociatedRobotRequest
    {
        [JsonProperty("robot_id")]
        public string RobotId { get; set; }
        /// <summary>
        /// Filled from bool.ToString(), so the JSON value is the string "True" or "False", not a
        /// JSON boolean.
        /// </summary>
        [JsonProperty("runtime_process_exists")]
        public string IsRuntimeReady { get; set; }
    }

    /// <summary>
    /// Typed form of the command status body; its keys match the anonymous payload that
    /// SendCommandStatus posts.
    /// </summary>
    public class CommandStatusRequest
    {
        [JsonProperty("robot_id")]
        public string RobotId { get; set; }
        [JsonProperty("command")]
        public string Command { get; set; }
        [JsonProperty("status")]
        public string Status { get; set; }
        [JsonProperty("error_message")]
        public string Error { get; set; }
    }
    /// <summary>
    /// Heartbeat reply. Per-robot commands arrive in associated_robots, and service-wide commands
    /// such as "profile" arrive in commands. A list missing from the JSON stays null, and
    /// ProcessRobotCommands checks both lists for that.
    /// </summary>
    public class HeartbeatResponse
    {
        [JsonProperty("associated_robots")]
        public List<AssociatedRobotResponse> AssociatedRobotsResponses { get; set; }
        [JsonProperty("commands")]
        public List<string> Commands { get; set; }
        [JsonProperty("error_messages")]
        public string[] ErrorMessages { get; set; }
    }

    /// <summary>
    /// Adds the command the server sends for one robot; ProcessRobotCommands lower-cases it before
    /// matching.
    /// </summary>
    public class AssociatedRobotResponse : AssociatedRobot
    {
        [JsonProperty("command")]
        public string Command { get; set; }
    }

    /// <summary>
    /// Profile reply: the heartbeat interval in seconds and the time the new value takes effect.
    /// LoadTime stays a string and is parsed in GetHeartbeatProfile, where an unparsable value just
    /// means an immediate update.
    /// </summary>
    public class RpaProfileResponse
    {
        [JsonProperty("pyHeartbeatInterval")]
        public int HeartbeatInterval { get; set; }
        [JsonProperty("pyReloadSettingsDateTime")]
        public string LoadTime { get; set; }
    }
    /// <summary>
    /// One instance drives any number of services, so its private fields are shared by every
    /// service it runs.
    /// </summary>
    public class RPAServiceSimulator
    {
        /// <summary>
        /// RTF line-break control word; FormatMessage ends every log line with it, because the
        /// messages are RTF fragments and not plain text.
        /// </summary>
        private const string INTERNAL_NEWLINE = @"\line";
        /// <summary>
        /// Source of every generated registration password, both the first one and each retry.
        /// </summary>
        private Random mRand;
        /// <summary>
        /// Owning form; the heartbeat code uses its RobotSimulator to query, start and remove
        /// robots, and also updates the row tooltip through the form.
        /// </summary>
        private BaseForm mForm;
        /// <summary>
        /// Receives each log line, already formatted with RTF control words, together with a type
        /// that says which log it belongs to. It is raised from pool tasks and heartbeat threads,
        /// so handlers run off the caller's thread.
        /// </summary>
        public event SendMessageHandler MessageGenerated;

        /// <summary>
        /// Milliseconds until a future profile load time. GetHeartbeatProfile writes it just before
        /// calling UpdateProfileResponse, which reads it synchronously.
        /// </summary>
        private double mDelayProfileUpdate;
        /// <summary>
        /// GetEndpoints sets it to false on a 404 and to true after it loads endpoints;
        /// GetHeartbeatProfile reads it only to decide whether to warn about a malformed load time.
        /// </summary>
        private bool mIsEndpointRetrievalSupported;

        public RPAServiceSimulator(BaseForm main)
        {
            mRand = new Random();
            mForm = main;
        }

        /// <summary>
        /// Prepares one service and starts it. It returns after the endpoint lookup, which runs on
        /// the caller's thread, while registration and heartbeats continue in the background.
        /// </summary>
        public void StartSimulator(RPAServiceInfo rpaInfo)
        {
            // Create registration payload
            if (string.IsNullOrEmpty(rpaInfo.RPAServiceName))
            {
                // Filled only when empty, so a restarted service keeps its name. Example: prefix
                // "bot" gives "BOT_RPASERVICEOPERATOR".
                rpaInfo.RPAServiceName = (rpaInfo.RobotNamePrefix + "_RPAServiceOperator").ToUpperInvariant();
            }
            var request = new RegistrationRequest
            {
                ServiceOperatorId = rpaInfo.RPAServiceName,
                Password = Settings.GenerateRandomPassword(mRand)
            };
            // Robots are numbered 0 to RobotCount-1; a count of zero registers the operator with
            // an empty associated_robots list.
            for (int i = 0; i < rpaInfo.RobotCount; i++)
            {
                // Two-digit zero padding: prefix "bot" with 3 robots gives BOT00, BOT01 and BOT02,
                // and from index 100 on the names get three digits.
                string botName = (rpaInfo.RobotNamePrefix + i.ToString("00")).ToUpperInvariant();
                Robot robot = new Robot(botName);
                robot.DispatchUser = rpaInfo.RegOpUsername;
                robot.DispatcherPassword = rpaInfo.RegOpPassword;
                robot.ProcessMinTime = rpaInfo.ProcTimeMin;
                robot.ProcessMaxTime = rpaInfo.ProcTimeMax;
                robot.FailurePercent = rpaInfo.FailurePercentage;
                // Contains depends on Robot's equality. When a matching robot is already listed,
                // the new instance and its settings are dropped and the existing robot keeps its
                // application status.
                if (!rpaInfo.Robots.Contains(robot))
                {
                    robot.ApplicationStatus = rpaInfo.ApplicationStatus;
                    rpaInfo.Robots.Add(robot);
                }
                // Every id goes into the request, whether or not the robot was newly added to
                // Robots.
                request.AssociatedRobots.Add(new AssociatedRobot { RobotId = botName });
            }
            // Execute registration and start sending heartbeats
            RegisterAsync(rpaInfo, request);
        }

        /// <summary>
        /// Starts each service one after another on the caller's thread; each call blocks only for
        /// its own endpoint lookup.
        /// </summary>
        public void StartSimulations(RPAServiceInfo[] infos)
        {
            foreach (var info in infos)
            {
                StartSimulator(info);
            }
        }

        /// <summary>
        /// Only services with IsRunning set are stopped. A service still registering has IsRunning
        /// false here, so its ServiceState stays unchanged and its retry loop goes on.
        /// </summary>
        public void StopSimulations(RPAServiceInfo[] infos)
        {
            foreach (var info in infos)
            {
                if (info.IsRunning)
                {
                    StopSimulation(info);
                }               
            }
        }

        /// <summary>
        /// Copies the service-level ApplicationStatus onto every robot; null info or an empty robot
        /// list does nothing.
        /// </summary>
        public void UpdateApplicationStatus(RPAServiceInfo info)
        {
            if (info != null && info.Robots.Count > 0)
            {
                info.Robots.ForEach(bot =>
                {
                    bot.ApplicationStatus = info.ApplicationStatus;
                });
            }
        }

        #region Registration
        /// <summary>
        /// The endpoint lookup runs synchronously before the task is queued, so registration uses
        /// whatever endpoint paths Settings holds by then. Exceptions never escape the task: they
        /// become a -1 response and take the same retry path as a failed status.
        /// </summary>
        private void RegisterAsync(RPAServiceInfo rpaInfo, RegistrationRequest request)
        {
            // The return value is ignored; a failed or skipped lookup still goes on to register.
            GetEndpoints(rpaInfo);
            Task.Run(() =>
            {
                // Set inside the task, so ServiceState shows Registration only once the attempt
                // actually runs; StopSimulation reads this state to choose its log type.
                rpaInfo.ServiceState = RPAServiceState.Registration;
                var message = FormatMessage(rpaInfo.RPAServiceName + " -- Registering service operator...");
                MessageGenerated?.Invoke(message, RobotMessageType.Registration);
                try
                {
                    // Registration authenticates with the registration operator's account. Every
                    // later call uses the service name with the generated session password.
                    var response = HttpPost(rpaInfo, new NetworkCredential
                    {
                        Username = rpaInfo.RegOpUsername,
                        Password = rpaInfo.RegOpPassword
                    },
                        Settings.EndpointRpaRegistration, request);
                    // .Result blocks this task's thread until the body has been read.
                    ProcessRegistrationResponse(new RegistrationResponse(request)
                    {
                        StatusCode = (int)response.StatusCode,
                        Data = response.Content.ReadAsStringAsync().Result,
                        RpaInfo = rpaInfo
                    });
                }
                catch (Exception exc)
                {
                    ProcessRegistrationResponse(new RegistrationResponse(request)
                    {
                        StatusCode = -1,
                        Data = exc.ToString(),
                        RpaInfo = rpaInfo
                    });
                }
            });
        }
        #endregion

        #region Endpointretrieval
        /// <summary>
        /// Fetches endpoint paths from the server and loads them into the Settings cache, using the
        /// registration operator's credentials. It returns true only when this call loaded the
        /// cache; it returns false when the cache was already loaded, on a 404, on any other
        /// non-success status, or on an exception.
        /// </summary>
        private bool GetEndpoints(RPAServiceInfo rpaInfo)
        {
            // if endpoints are already loaded, skip this step
            if (Settings.IsEndpointCacheLoaded)
            {
                return false;
            }
            string message = FormatMessage(rpaInfo.RPAServiceName + " -- GetEndpoints from Robot Manager...");
            MessageGenerated?.Invoke(message, RobotMessageType.GetEndpoints);

            string url;
            // Kerberos mode uses the SSO variant of the details route; both are resolved against
            // RobotManagerUrl, not the RPA service URL.
            if (Settings.AuthenticationMode == ServerAuthMode.Kerberos)
            {
                url = "/api/roboticsSSO/v1/RM/details";
            }
            else
            {
                url = "/api/robotics/v1/RM/details";
            }
            var uri = Settings.UrlCombine(Settings.RobotManagerUrl, url);
            try
            {
                // Call HttpGet to fetch endpoints for rpaservice, if exception is thrown return from here as well.
                var response = RobotClient.HttpGet(uri, rpaInfo.RegOpUsername, rpaInfo.RegOpPassword);
                // A 404 means the server lacks the route and is not reported as an error; the
                // cache is not loaded here, so the next service's start asks again.
                if (response.StatusCode == HttpStatusCode.NotFound)
                {
                    mIsEndpointRetrievalSupported = false; //Robot manager doesn't support endpoint retrieval
                    message = FormatMessage(rpaInfo.RPAServiceName + " -- GetEndpoints Robot Manager does not support endpoint retrieval feature. Falling back to old endpoints...");
                    MessageGenerated?.Invoke(message, RobotMessageType.GetEndpoints);
                    return false;
                }
                else if (!response.IsSuccessStatusCode)
                {
                    message = FormatMessage(string.Format("{0} -- {1} for RPA service failed with status code: {2}.", rpaInfo.RPAServiceName, "GetEndpoints", response.StatusCode));
                    MessageGenerated?.Invoke(message, RobotMessageType.GetEndpoints);
                    return false;
                }
                // Load the endpoints returned by Robot Manager.
                string data = response.Content.ReadAsStringAsync().Result;
                // A body of "null" or an empty body deserializes to null, and the .Endpoints
                // access then throws into the catch below.
                EndpointCollection endpointsCollection = JsonConvert.DeserializeObject<EndpointCollection>(data);
                Settings.LoadEndpointCache(endpointsCollection.Endpoints);
                mIsEndpointRetrievalSupported = true;
                message = FormatMessage(rpaInfo.RPAServiceName + " -- GetEndpoints succeeded.");
                MessageGenerated?.Invoke(message, RobotMessageType.GetEndpoints);
                return true;
            }
            catch (Exception exc)
            {
                // The exception goes to both the console and the message log; the log shows only
                // exc.Message.
                Console.WriteLine(exc);
                MessageGenerated?.Invoke(FormatError(rpaInfo.RPAServiceName + " -- GetEndpoints failed. " + exc.Message), RobotMessageType.GetEndpoints);
            }
            return false;
        }
        #endregion

        #region Heartbeat Profile

        /// <summary>
        /// Reads the heartbeat profile as the registered service and applies its interval to
        /// rpaInfo, either now or, when the load time is in the future, after a delay. Any non-200
        /// status or exception sets a 30-second interval. It returns true only on 200, even when
        /// the update is deferred.
        /// </summary>
        private bool GetHeartbeatProfile(RPAServiceInfo rpaInfo)
        {
            var message = FormatMessage(rpaInfo.RPAServiceName + " -- Get heartbeat profile...");
            MessageGenerated?.Invoke(message, RobotMessageType.Registration);
            try
            {
                var response = HttpGet(new NetworkCredential
                {
                    Username = rpaInfo.RPAServiceName,
                    Password = rpaInfo.SessionPassword
                },
                     Settings.EndpointRpaProfile);
                // Only 200 counts; any other status, including other 2xx codes, takes the
                // 30-second fallback below.
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    var data = response.Content.ReadAsStringAsync().Result;
                    var responseObj = JsonConvert.DeserializeObject<RpaProfileResponse>(data);

                    //heartbeat interval
                    // A missing field deserializes to 0, which makes the heartbeat loop sleep zero
                    // seconds.
                    int heartbeatInterval = responseObj.HeartbeatInterval;
                    // profile update delay; the load time is UTC, and one with a zone is taken to UTC
                    if (!DateTime.TryParse(responseObj.LoadTime, null, System.Globalization.DateTimeStyles.AdjustToUniversal, out DateTime dateTimeLoadValue))
                    {
                        // The flag is set only when the server listed its endpoints, so the format
                        // warning shows only for such a server; the interval is updated either
                        // way.
                        if (mIsEndpointRetrievalSupported)
                        {
                            message = FormatMessage(rpaInfo.RPAServiceName + " -- Load time received in incorrect format. Profile values will be updated immediately.");
                            MessageGenerated?.Invoke(message, RobotMessageType.Heartbeat);
                        }
                        rpaInfo.HeartbeatInterval = heartbeatInterval;
                    }
                    else
                    {
                        // Both times are logged in local time, although the comparison below uses
                        // UTC.
                        message = FormatMessage(string.Format("{0} -- Load time received: {1}. Current time: {2}", rpaInfo.RPAServiceName, dateTimeLoadValue.ToLocalTime(), DateTime.UtcNow.ToLocalTime()));
                        MessageGenerated?.Invoke(message, RobotMessageType.Heartbeat);
                        // Example: with a load time of 12:10 UTC and a current time of 12:00 UTC,
                        // the delay is 600000 ms, the log says 10 minutes, and the old interval
                        // stays in effect until then.
                        if (DateTime.UtcNow > dateTimeLoadValue)
                        {
                            message = FormatMessage(rpaInfo.RPAServiceName + " -- Current time is already past the load time. Updating values...");
                            MessageGenerated?.Invoke(message, RobotMessageType.Heartbeat);
                            rpaInfo.HeartbeatInterval = heartbeatInterval;
                        }
                        else
                        {
                            // Stored in milliseconds for Task.Delay. A delay above int.MaxValue ms
                            // (about 24.8 days) makes Convert.ToInt32 throw; the exception stays
                            // in the task that UpdateProfileResponse returns.
                            mDelayProfileUpdate = (dateTimeLoadValue - DateTime.UtcNow).TotalMilliseconds;
                            message = FormatMessage(string.Format("{0} -- Delay received. Profile values will be updated after {1} minutes.", rpaInfo.RPAServiceName, (dateTimeLoadValue - DateTime.UtcNow).TotalMinutes));
                            MessageGenerated?.Invoke(message, RobotMessageType.Heartbeat);
                            // Not awaited: this method returns at once and the update runs after
                            // the delay. If another profile command arrives before then, it starts
                            // a second delayed update, and whichever finishes last sets the
                            // interval.
                            UpdateProfileResponse(heartbeatInterval, rpaInfo);
                        }
                    }

                    return true;
                }
                // On a non-200 status the interval falls back to 30 seconds, and the response body
                // is logged.
                rpaInfo.HeartbeatInterval = 30;
                message = FormatMessage(rpaInfo.RPAServiceName + " -- Get heartbeat profile failed.");
                MessageGenerated?.Invoke(message, RobotMessageType.Profile);
                message = FormatServerResponse(response.StatusCode.ToString(), response.Content.ReadAsStringAsync().Result);
                MessageGenerated?.Invoke(message, RobotMessageType.Error);
                return false;
            }
            catch (Exception exc)
            {
                message = FormatMessage(exc.Message + " -- Error Getting heartbeat profile. Using default value 30 secs.");
                rpaInfo.HeartbeatInterval = 30;
                MessageGenerated?.Invoke(message, RobotMessageType.Registration);
                return false;
            }
        }

        /// <summary>
        /// Task.Delay's argument is evaluated before the first await, so the shared
        /// mDelayProfileUpdate is read at once, and a later write for another service does not
        /// change this wait. The heartbeat loop reads HeartbeatInterval on each pass, so the new
        /// value applies from its next sleep.
        /// </summary>
        private async Task UpdateProfileResponse(int heartbeatInterval, RPAServiceInfo rpaInfo)
        {
             await Task.Delay(Convert.ToInt32(mDelayProfileUpdate));
            var message = FormatMessage(rpaInfo.RPAServiceName + " --UpdateProfileResponse -- Delay completed. Updating interval value now...");
            MessageGenerated?.Invoke(message, RobotMessageType.Heartbeat);
            rpaInfo.HeartbeatInterval = heartbeatInterval;
        }
        #endregion

        /// <summary>
        /// Serializes content to JSON, logs it, and posts it to the RPA service base URL. The
        /// RobotManagerUrl is used instead when that URL setting is blank or whitespace.
        /// </summary>
        private HttpResponseMessage HttpPost(RPAServiceInfo rpaInfo, NetworkCredential creds, string url, object content)
        {
            string jsonBody = JsonConvert.SerializeObject(content);
            var registration = content as RegistrationRequest;
            // For a RegistrationRequest only the logged copy has the password masked; the body
            // actually posted still carries the real password. Every other payload is logged
            // exactly as sent.
            var loggedBody = registration == null ? jsonBody : JsonConvert.SerializeObject(new RegistrationRequest
            {
                ServiceOperatorId = registration.ServiceOperatorId,
                Password = "********",
                AssociatedRobots = registration.AssociatedRobots
            });
            var msg = FormatMessage(rpaInfo.RPAServiceName + " -- payload " + loggedBody);
            MessageGenerated?.Invoke(msg, RobotMessageType.Work);
            var rpaServiceUrl = string.IsNullOrWhiteSpace(Settings.RobotManagerUrlRpaService) ? Settings.RobotManagerUrl : Settings.RobotManagerUrlRpaService;
            var uri = Settings.UrlCombine(rpaServiceUrl, url);
            return RpaServiceClient.HttpPost(uri, jsonBody, creds);
        }

        /// <summary>
        /// Same base URL choice as HttpPost, without body logging.
        /// </summary>
        private HttpResponseMessage HttpGet(NetworkCredential creds, string url)
        {
            var rpaServiceUrl = string.IsNullOrWhiteSpace(Settings.RobotManagerUrlRpaService) ? Settings.RobotManagerUrl : Settings.RobotManagerUrlRpaService;
            var uri = Settings.UrlCombine(rpaServiceUrl, url);
            
            return RpaServiceClient.HttpGet(uri, creds);
        }

        /// <summary>
        /// Any status other than exactly 200 is a failure, including -1 from an exception. On
        /// failure it regenerates the password, blocks the current pool thread for 30 seconds, and
        /// calls RegisterAsync again unless a stop was requested in the meantime. Each retry runs
        /// on a new task, so the chain continues until it succeeds or is stopped.
        /// </summary>
        private void ProcessRegistrationResponse(RegistrationResponse response)
        {
            string message;
            if (response.StatusCode != 200)
            {
                message = FormatMessage(response.RpaInfo.RPAServiceName + " -- Robot: " + response.RpaInfo.RobotNamePrefix + " -- Registration Failed on POST");
                MessageGenerated?.Invoke(message, RobotMessageType.Registration);
                message = FormatServerResponse(response.StatusCode.ToString(), response.Data);
                MessageGenerated?.Invoke(message, RobotMessageType.Error);
                message = FormatMessage(response.RpaInfo.RPAServiceName +" Robot: " + response.RpaInfo.RobotNamePrefix + " -- Retrying again after 30 seconds...");
                // A new password on every attempt; SessionPassword is copied from the request only
                // on success, so it always matches the password the server accepted.
                response.Request.Password = Settings.GenerateRandomPassword(mRand);
                MessageGenerated?.Invoke(message, RobotMessageType.Registration);
                System.Threading.Thread.Sleep(30000); // sleep 30 secs and try again
                // if service is in stopping or stopped state, return from here
                if (response.RpaInfo.ServiceState == RPAServiceState.Stopping || response.RpaInfo.ServiceState == RPAServiceState.Stopped)
                {
                    // Checked after the sleep, so a stop requested during the wait takes effect
                    // before the next attempt; a Stopping state is turned into Stopped here.
                    response.RpaInfo.ServiceState = RPAServiceState.Stopped;
                    return;
                }

                RegisterAsync(response.RpaInfo, response.Request);
                return;
            }

            // Success!
            message = FormatMessage(response.RpaInfo.RPAServiceName + " -- Registration Succeeded");
            MessageGenerated?.Invoke(message, RobotMessageType.Registration);
            // Later heartbeat, profile and command-status calls authenticate as the service name
            // with this password.
            response.RpaInfo.SessionPassword = response.Request.Password;
            // The profile sets this service's own heartbeat interval.
            GetHeartbeatProfile(response.RpaInfo);
            // IsRunning is set before the thread starts, so the loop does not see it still false.
            response.RpaInfo.IsRunning = true;
            // Start sending heartbeats at specified time interval
            Thread t = new Thread(SendHeartbeat);
            // The loop blocks in Thread.Sleep between beats, so it holds this dedicated thread for
            // the whole life of the service; rpaInfo is passed as the thread's object argument.
            t.Start(response.RpaInfo);
        }

        /// <summary>
        /// Each pass builds the payload from the current robot states, posts it, logs the result,
        /// dispatches the commands in a successful reply, updates the tooltip and sleeps. IsRunning
        /// is checked before each beat and again after the post, so a stop during a request skips
        /// the tooltip and the sleep; a stop during the sleep takes effect only when the sleep
        /// ends.
        /// </summary>
        private void SendHeartbeat(object rpaInfo)
        {
            RPAServiceInfo info = (RPAServiceInfo)rpaInfo;
            info.ServiceState = RPAServiceState.Heartbeat;
            while (info.IsRunning)
            {
                // Send sample heartbeat
                var message = FormatMessage(info.RPAServiceName + " -- Sending heartbeat...");
                MessageGenerated?.Invoke(message, RobotMessageType.Heartbeat);
                // Prepare heartbeat payload
                HeartbeatRequest request = PrepareHeartbeatPayload(info);
                HttpResponseMessage response = null;
                try
                {
                    response = HttpPost(info, new NetworkCredential
                    {
                        Username = info.RPAServiceName,
                        Password = info.SessionPassword
                    },
                        Settings.EndpointRpaHeartbeat, request);
                    // Both 201 and 200 count as success; any other status is logged with its body
                    // and no commands are processed.
                    if (response.StatusCode != HttpStatusCode.Created && response.StatusCode != HttpStatusCode.OK)
                    {
                        message = FormatMessage(string.Format("{0} -- Heartbeat: {1}s -- Send Heartbeat Failed", info.RPAServiceName, info.HeartbeatInterval));
                        MessageGenerated?.Invoke(message, RobotMessageType.Heartbeat);
                        var r = FormatServerResponse(response?.StatusCode.ToString(), response.Content.ReadAsStringAsync().Result);
                        MessageGenerated?.Invoke(r, RobotMessageType.Error);
                    }
                    else
                    {
                        message = FormatMessage(string.Format("{0} -- Heartbeat: {1}s -- Send Heartbeat {2} Response Success", info.RPAServiceName, info.HeartbeatInterval, response.Content.ReadAsStringAsync().Result));
                        MessageGenerated?.Invoke(message, RobotMessageType.Heartbeat);

                        var data = response.Content.ReadAsStringAsync().Result;
                        // Drops everything after the last '}' so that trailing characters do not
                        // break deserialization; for example, '{"commands":[]}' followed by a
                        // newline becomes '{"commands":[]}'. A body without '}' becomes an empty
                        // string, which deserializes to null, and ProcessRobotCommands then throws
                        // into the catch below.
                        data = data.Substring(0, data.LastIndexOf('}') + 1);
                        var responseObj = JsonConvert.DeserializeObject<HeartbeatResponse>(data);
                        ProcessRobotCommands(info, responseObj);

                    }
                }
                catch (Exception exc)
                {
                    message = FormatMessage(string.Format("{0} -- Heartbeat: {1}s -- Send Heartbeat Failed", info.RobotNamePrefix, info.HeartbeatInterval));
                    MessageGenerated?.Invoke(message, RobotMessageType.Heartbeat);
                    // response is null when HttpPost itself threw, so the status code prints as
                    // empty.
                    message = FormatError("Service Operator: " + info.RPAServiceName + ", Status Code: " + response?.StatusCode + ". " + exc.Message);
                    MessageGenerated?.Invoke(message, RobotMessageType.Error);
                }
                if (!info.IsRunning)
                {
                    break;
                }
                // The form's row for this service gets the robots' status each beat, after the
                // reply has been handled.
                mForm.UpdateToolTip(info.RowIndex, mForm.RobotSimulator.GetRobotsStatus(info.Robots));
                message = info.RPAServiceName + " -- Next heartbeat is at [" +
                    DateTime.Now.AddSeconds(info.HeartbeatInterval).TimeOfDay.ToString() + "]";
                MessageGenerated?.Invoke(FormatMessage(message), RobotMessageType.Heartbeat);
                // The interval is in seconds and is read again on every pass, so a profile change
                // applies from the next sleep.
                System.Threading.Thread.Sleep(info.HeartbeatInterval * 1000);
            }
        }

        /// <summary>
        /// One entry per robot in rpaInfo.Robots, with its runtime state queried from the form's
        /// simulator at the moment of the beat; an empty Robots list gives an empty array, not
        /// null.
        /// </summary>
        private HeartbeatRequest PrepareHeartbeatPayload(RPAServiceInfo rpaInfo)
        {
            HeartbeatRequest request = new HeartbeatRequest();
            request.AssociatedRobotsRequestCollection = new List<AssociatedRobotRequest>();
            foreach (Robot robot in rpaInfo.Robots)
            {
                request.AssociatedRobotsRequestCollection.Add(
                    new AssociatedRobotRequest
                    {
                        IsRuntimeReady = mForm.RobotSimulator.IsRobotRunning(robot).ToString(),
                        RobotId = robot.Name
                    });
            }
            return request;
        }

        /// <summary>
        /// Handles both parts of a heartbeat reply. Per-robot commands are lower-cased before
        /// matching, but the service-wide "profile" command must match exactly.
        /// SetRPAInfoForSession is called once, and only when at least one robot entry arrived.
        /// </summary>
        private void ProcessRobotCommands(RPAServiceInfo rpaInfo, HeartbeatResponse heartbeatResponseObj)
        {
            string message;
            if (heartbeatResponseObj.AssociatedRobotsResponses != null && heartbeatResponseObj.AssociatedRobotsResponses.Count > 0)
            {
                mForm.RobotSimulator.SetRPAInfoForSession(rpaInfo);
                foreach (AssociatedRobotResponse robot in heartbeatResponseObj.AssociatedRobotsResponses)
                {
                    // A robot entry with no command is reported as an invalid command, and the
                    // remaining robots and commands are still processed.
                    var command = robot.Command?.ToLowerInvariant();
                    switch (command)
                    {
                        // Only start reports a command status, and it does so before the robot is
                        // added. The status is always "delivered" because the error passed is
                        // empty.
                        case "start":
                            SendCommandStatus(rpaInfo, robot, string.Empty);
                            ProcessCommand(command, rpaInfo, robot, mForm.RobotSimulator.AddRobot);
                            break;
                        // stop, kill and stop_now all remove the robot; ProcessCommand sets the
                        // immediate flag from the command text.
                        case "stop":
                            ProcessCommand(command, rpaInfo, robot, mForm.RobotSimulator.RemoveRobot);
                            break;
                        case "kill":
                            ProcessCommand(command, rpaInfo, robot, mForm.RobotSimulator.RemoveRobot);
                            break;
                        case "stop_now":
                            ProcessCommand(command, rpaInfo, robot, mForm.RobotSimulator.RemoveRobot);
                            break;
                        default:
                            message = FormatMessage(rpaInfo.RPAServiceName + " -- Robot " + robot.RobotId + ": Invalid command [" + robot.Command + "]");
                            MessageGenerated?.Invoke(message, RobotMessageType.Heartbeat);
                            break;

                    }
                }
            }
            else
            {
                message = FormatMessage(rpaInfo.RPAServiceName + " -- No associated robots received");
                MessageGenerated?.Invoke(message, RobotMessageType.Heartbeat);
            }
            if(heartbeatResponseObj.Commands != null)
            {
                foreach (var cmd in heartbeatResponseObj.Commands)
                {
                    // Case-sensitive, and other values are ignored without a log line; each
                    // "profile" entry in the list triggers its own fetch.
                    if (cmd == "profile")
                    {
                        message = FormatMessage(rpaInfo.RPAServiceName + " -- Profile command received.");
                        MessageGenerated?.Invoke(message, RobotMessageType.Profile);
                        // The profile is re-read on the heartbeat thread; a future load time
                        // defers the change through UpdateProfileResponse.
                        GetHeartbeatProfile(rpaInfo);
                    }
                }
            }
        }

        #region Formatting consoles and forms
        /// <summary>
        /// Bold RTF prefix with the local time: at 14:05:09 it yields \b@14:05:09 Service Operator
        /// \b0. FormatMessage places it before every message.
        /// </summary>
        private string GetTimeStampInRTF()
        {
            return @"\b" + string.Format(@"@{0:HH:mm:ss} Service Operator ", DateTime.Now) + @"\b0";
        }

        private string ConvertContentToBoldInRTF(string messg)
        {
            return @"\b" + string.Format(@"@{0:HH:mm:ss} Service Operator ", DateTime.Now) + @"\b0";
        }

        /// <summary>
        /// Looks up the robot by exact, case-sensitive name and passes it to commandInvoker with a
        /// flag: true for kill and stop_now, false for start and stop. An id that is not in Robots
        /// passes null to the invoker. Exceptions are logged here, so the remaining robots are
        /// still handled.
        /// </summary>
        private void ProcessCommand(string command, RPAServiceInfo rpaInfo, AssociatedRobotResponse robot, Action<Robot, bool> commandInvoker)
        {
            string message;
            try
            {
                Robot theRobot = rpaInfo.Robots.FirstOrDefault(r => r.Name == robot.RobotId);
                message = FormatMessage(rpaInfo.RPAServiceName + " -- Robot " + robot.RobotId + ": Processing command [" + robot.Command + "]");
                MessageGenerated?.Invoke(message, RobotMessageType.Heartbeat);
                // kill and stop_now drop the robot at once; stop removes it signed off.
                if (command == "kill" || command == "stop_now")
                {
                    commandInvoker.Invoke(theRobot, true);
                }
                else if (command == "start" || command == "stop")
                {
                    commandInvoker.Invoke(theRobot, false);
                }
                message = FormatMessage(rpaInfo.RPAServiceName + " -- Robot " + robot.RobotId + ": [" + robot.Command + "] command processed");
                MessageGenerated?.Invoke(message, RobotMessageType.Heartbeat);                
            }
            catch (Exception exc)
            {
                message = FormatError(rpaInfo.RPAServiceName + " -- Robot " + robot.RobotId + ": [" + robot.Command + "]. " + exc.Message);
                MessageGenerated?.Invoke(message, RobotMessageType.Heartbeat);
            }
        }

        /// <summary>
        /// Every ordinary log line: bold timestamp, the text, then an RTF line break.
        /// </summary>
        private string FormatMessage(string message)
        {
            return GetTimeStampInRTF() + message + INTERNAL_NEWLINE;
        }

        /// <summary>
        /// Wraps the text in banner lines with RTF breaks; unlike FormatMessage it adds no
        /// timestamp.
        /// </summary>
        private string FormatError(string message)
        {
            return @"\line=================== Error Message ===================\line" +
                message + @"\line================= End of Error Message ==============\line";
        }

        /// <summary>
        /// statusCode can be "-1" after a failed registration POST, and content is then the
        /// exception text instead of a response body.
        /// </summary>
        private string FormatServerResponse(string statusCode, string content)
        {
            return "Status code: " + statusCode + @"\line" +
                "-------------------- Response Content --------------------" + @"\line" +
                content + @"\line" +
                "----------------- End of Response Content ----------------" + @"\line";

        }

        #endregion

        #region Command Status
        /// <summary>
        /// Posts the command acknowledgment with the session credentials. The status is "delivered"
        /// when error is null or empty and "NotDelivered" otherwise, and the anonymous type's
        /// member names become the JSON keys. Only 200 counts as success here, while heartbeats
        /// also accept 201. Exceptions are logged and never rethrown, so the command itself still
        /// runs.
        /// </summary>
        private void SendCommandStatus(RPAServiceInfo rpaInfo, AssociatedRobotResponse robot, string error)
        {
            try
            {
                var payload = new { robot_id = robot.RobotId, command = robot.Command, status = string.IsNullOrEmpty(error) ? "delivered" : "NotDelivered", error_message = error };
                string message = FormatMessage(rpaInfo.RPAServiceName + " -- Robot " + robot.RobotId + ": [" + robot.Command + "] Sending command status");
                MessageGenerated?.Invoke(message, RobotMessageType.CommandStatus);
                var response = HttpPost(rpaInfo, new NetworkCredential
                {
                    Username = rpaInfo.RPAServiceName,
                    Password = rpaInfo.SessionPassword
                },
                    Settings.EndpointRpaCommandStatus, payload);
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    message = FormatMessage(rpaInfo.RPAServiceName + " -- Robot " + robot.RobotId + ": [" + robot.Command + "] Command status: '" + payload.status + "' success");
                    MessageGenerated?.Invoke(message, RobotMessageType.CommandStatus);
                }
                else
                {
                    message = FormatMessage(rpaInfo.RPAServiceName + " -- Robot " + robot.RobotId + ": [" + robot.Command + "] Command status: '" + payload.status + "' failure");
                    MessageGenerated?.Invoke(message, RobotMessageType.CommandStatus);
                    message = FormatServerResponse(response.StatusCode.ToString(), response.Content.ReadAsStringAsync().Result);
                    MessageGenerated?.Invoke(message, RobotMessageType.CommandStatus);
                }
            }
            catch (Exception exc)
            {
                string message = FormatError(rpaInfo.RPAServiceName + " -- Robot " + robot.RobotId + ": [" + robot.Command + "]. " + exc.Message);
                MessageGenerated?.Invoke(message, RobotMessageType.CommandStatus);
            }
        }
        #endregion

        /// <summary>
        /// Marks the service Stopping, logs under the type of the phase it was in, resets the info,
        /// and then marks it Stopped. It does not wait for the heartbeat thread, which exits only
        /// when it reads IsRunning as false; a pending registration retry sees Stopped after its
        /// sleep and ends.
        /// </summary>
        public void StopSimulation(RPAServiceInfo rpaInfo)
        {
            var previousServiceState = rpaInfo.ServiceState;
            rpaInfo.ServiceState = RPAServiceState.Stopping;
            // A service stopped during registration logs to the Registration log; every other
            // state logs to Heartbeat.
            MessageGenerated?.Invoke(FormatMessage(rpaInfo.RPAServiceName + " -- Stopped"), previousServiceState == RPAServiceState.Registration ? RobotMessageType.Registration : RobotMessageType.Heartbeat);
            rpaInfo.Reset();
            rpaInfo.ServiceState = RPAServiceState.Stopped;
        }
     }

    /// <summary>
    /// Proxy host and port; Port is kept as a string.
    /// </summary>
    public class ProxySettings
    {
        public bool UseProxy { get; set; }
        public string ProxyServer { get; set; }
        public string Port { get; set; }
    }
}
