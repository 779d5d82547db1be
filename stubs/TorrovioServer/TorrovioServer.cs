// Stand-in for the Torrovio server, which can't be had here. It answers, on 127.0.0.1, the calls
// the simulator sends and only those: case types and work queues, case creation and queue counts,
// robot registration, heartbeats, profiles, work assignments and sign-off, the robot service
// operator's calls, and the endpoint list. All state is held in memory.
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;

namespace TorrovioServer
{
    public class TorrovioServer : IDisposable
    {
        #region Private classes
        private class Account
        {
            public string Password;
            public string Workgroup;
            public string PendingCommand;
            public string PendingPackageId;
            public string PendingConfigId;
        }

        private class Assignment
        {
            public string Id;
            public string CaseId;
            public string CaseTypeId;
            public string Queue;
            public string TakenBy;
            public string Result;
        }

        private class ServiceOperator
        {
            public List<string> Robots = new List<string>();
            public HashSet<string> WantedRunning = new HashSet<string>();
            public Dictionary<string, string> PendingCommands = new Dictionary<string, string>();
            public bool ProfilePending;
            public int HeartbeatSeconds;
        }
        #endregion

        #region Private variables
        private static readonly string[] CASE_TYPES =
        {
            "BP-BankerPro-Work-AddressChange", "BP-BankerPro-Work-OpenAccount", "BP-BankerPro-Work-OrderChecks",
            "BP-BankerPro-Work-DisputeCharge", "BP-BankerPro-Work-OrderNewCard"
        };

        private readonly object mLock = new object();
        private readonly HttpListener mListener = new HttpListener();
        private readonly Dictionary<string, string> mOperators;
        private readonly Dictionary<string, Account> mRobots = new Dictionary<string, Account>();
        private readonly Dictionary<string, ServiceOperator> mServices = new Dictionary<string, ServiceOperator>();
        private readonly List<Assignment> mAssignments = new List<Assignment>();
        private readonly List<string> mRequests = new List<string>();
        private readonly int mHeartbeatSeconds;
        private readonly int mPollingSeconds;
        private readonly bool mEndpointDetails;
        private int mNextId;
        #endregion

        public TorrovioServer(int port, IDictionary<string, string> operators, int heartbeatSeconds, int pollingSeconds, bool endpointDetails)
        {
            Port = port;
            mOperators = new Dictionary<string, string>(operators);
            mHeartbeatSeconds = heartbeatSeconds;
            mPollingSeconds = pollingSeconds;
            mEndpointDetails = endpointDetails;
            mListener.Prefixes.Add($"http://127.0.0.1:{port}/");
            mListener.Prefixes.Add($"http://localhost:{port}/");
        }

        public int Port { get; }

        /// <summary>
        /// The status of a poll when there is no work: 404, or 500 as some servers answer then.
        /// </summary>
        public int NoWorkStatus { get; set; } = 404;

        /// <summary>
        /// One line a request: method, path, the operator it came from and its body.
        /// </summary>
        public List<string> Requests
        {
            get { lock (mLock) { return new List<string>(mRequests); } }
        }

        public void Start()
        {
            mListener.Start();
            var thread = new Thread(Listen) { IsBackground = true };
            thread.Start();
        }

        public void Dispose()
        {
            mListener.Close();
        }

        #region Commands set by a test or the admin route
        /// <summary>
        /// The robot's next heartbeat answers this command (stop, stop_now, profile).
        /// </summary>
        public void SetRobotCommand(string robot, string command)
        {
            lock (mLock) { GetRobot(robot).PendingCommand = command; }
        }

        /// <summary>
        /// The robot's next heartbeat answers this package and configuration.
        /// </summary>
        public void SetRobotPackage(string robot, string packageId, string configId)
        {
            lock (mLock)
            {
                GetRobot(robot).PendingPackageId = packageId;
                GetRobot(robot).PendingConfigId = configId;
            }
        }

        /// <summary>
        /// The next heartbeat of the service that holds the robot answers this command for it (start,
        /// stop, kill, stop_now).
        /// </summary>
        public void SetServiceRobotCommand(string robot, string command)
        {
            lock (mLock)
            {
                mServices.Values.First(s => s.Robots.Contains(robot)).PendingCommands[robot] = command;
            }
        }

        /// <summary>
        /// The service's next heartbeat asks it to fetch its profile again, with a new heartbeat
        /// interval where one is given.
        /// </summary>
        public void SetServiceProfilePending(string serviceOperator, int? heartbeatSeconds = null)
        {
            lock (mLock)
            {
                mServices[serviceOperator].ProfilePending = true;
                mServices[serviceOperator].HeartbeatSeconds = heartbeatSeconds ?? mServices[serviceOperator].HeartbeatSeconds;
            }
        }

        public int OpenAssignments(string queue)
        {
            lock (mLock) { return mAssignments.Count(a => a.Queue == queue && a.Result == null); }
        }
        #endregion

        #region Request handling
        private void Listen()
        {
            while (mListener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = mListener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                new Thread(() => Handle(context)) { IsBackground = true }.Start();
            }
        }

        private void Handle(HttpListenerContext context)
        {
            var request = context.Request;
            string body = new StreamReader(request.InputStream, Encoding.UTF8).ReadToEnd();
            string path = request.Url.AbsolutePath.Trim('/');
            int status;
            object answer;
            try
            {
                lock (mLock)
                {
                    string user = Authenticate(request);
                    string signIn = request.Headers["Authorization"] == null ? " [kerberos]" : string.Empty;
                    mRequests.Add($"{request.HttpMethod} {path} {user}{signIn} {body}");
                    Console.WriteLine($"{DateTime.Now:HH:mm:ss} {request.HttpMethod} {request.Url.PathAndQuery} ({user})");
                    if (path.StartsWith("admin/", StringComparison.OrdinalIgnoreCase))
                    {
                        status = Admin(path.Substring(6), ParseBody(body), out answer);
                    }
                    else if (user == null)
                    {
                        status = 401;
                        answer = new { error = "Unknown operator or wrong password" };
                    }
                    else
                    {
                        status = Route(request.HttpMethod, path, request.QueryString, user, ParseBody(body), out answer);
                    }
                }
            }
            catch (Exception ex)
            {
                status = 400;
                answer = new { error = ex.Message };
            }

            byte[] bytes = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(answer));
            context.Response.StatusCode = status;
            context.Response.ContentType = "application/json";
            context.Response.ContentLength64 = bytes.Length;
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }

        /// <summary>
        /// A Basic header must name a known operator with its password. No header stands in for a
        /// Kerberos sign-in, named by the OperatorID header where there is one.
        /// </summary>
        private string Authenticate(HttpListenerRequest request)
        {
            string header = request.Headers["Authorization"];
            if (header == null)
            {
                string operatorId = request.Headers["OperatorID"];
                return operatorId == null ? string.Empty : Encoding.UTF8.GetString(Convert.FromBase64String(operatorId));
            }
            if (!header.StartsWith("Basic ", StringComparison.OrdinalIgnoreCase))
            {
                return null;
            }
            string[] credentials = Encoding.ASCII.GetString(Convert.FromBase64String(header.Substring(6))).Split(new[] { ':' }, 2);
            string name = credentials[0];
            string password = credentials.Length > 1 ? credentials[1] : string.Empty;
            bool known = (mOperators.TryGetValue(name, out string operatorPassword) && operatorPassword == password)
                || (mRobots.TryGetValue(name, out Account robot) && robot.Password == password);
            return known ? name : null;
        }

        private int Route(string method, string path, System.Collections.Specialized.NameValueCollection query, string user, JObject body, out object answer)
        {
            string[] parts = path.Split('/');
            string robotics = parts.Length >= 4 && parts[0].Equals("PRRestService", StringComparison.OrdinalIgnoreCase)
                && (parts[1] == "robotics" || parts[1] == "roboticsSSO") ? string.Join("/", parts.Skip(3)) : null;

            if (robotics != null)
            {
                return Robotics(robotics, user, body, out answer);
            }
            if (path == "api/robotics/v1/RM/details" || path == "api/roboticsSSO/v1/RM/details")
            {
                return EndpointDetails(parts[1], out answer);
            }
            if (path == "api/v1/casetypes")
            {
                answer = new { caseTypes = CASE_TYPES.Select(t => new { ID = t, name = QueueOf(t), CanCreate = "true" }) };
                return 200;
            }
            if (path == "api/v1/data/D_WorkBasketList")
            {
                answer = new { pxResults = CASE_TYPES.Select(t => new { pyWorkBasket = QueueOf(t) }) };
                return 200;
            }
            if (path == "api/v1/data/D_pxQueueCount")
            {
                if (!CASE_TYPES.Any(t => QueueOf(t) == query["Queue"]))
                {
                    answer = new { error = "No such work queue" };
                    return 404;
                }
                answer = new { pxResults = new[] { new { pySummaryCount = new[] { OpenAssignments(query["Queue"]) } } } };
                return 200;
            }
            if (path == "api/v1/cases")
            {
                return method == "GET" ? Profile(out answer) : Cases(user, body, out answer);
            }
            if (parts.Length == 4 && path.StartsWith("api/v1/cases/"))
            {
                var assignment = mAssignments.FirstOrDefault(a => a.CaseId == parts[3]);
                answer = assignment == null ? (object)new { error = "No such case" } : new { ID = assignment.CaseId, caseTypeID = assignment.CaseTypeId };
                return assignment == null ? 404 : 200;
            }
            if (path == "api/v1/assignments/next")
            {
                return NextAssignment(user, out answer);
            }
            if (parts.Length == 4 && path.StartsWith("api/v1/assignments/") && method == "POST")
            {
                var assignment = mAssignments.FirstOrDefault(a => a.Id == parts[3] && a.Result == null);
                if (assignment == null)
                {
                    answer = new { error = "No such assignment" };
                    return 404;
                }
                assignment.Result = (string)body.SelectToken("content.pyWorkPage.caseResult") ?? "Completed";
                answer = new { ID = assignment.Id, result = assignment.Result };
                return 200;
            }
            answer = new { error = "Not found" };
            return 404;
        }

        /// <summary>
        /// POST api/v1/cases: the v1 robot calls by their Path field, else case creation.
        /// </summary>
        private int Cases(string user, JObject body, out object answer)
        {
            string robotPath = (string)(body["Path"] ?? body["path"]);
            switch (robotPath)
            {
                case "Torrovio-Robot-Register":
                    return Register((string)body.SelectToken("Body.robotName"), (string)body.SelectToken("Body.robotPassword"), (string)body.SelectToken("Body.workbasket"), out answer);
                case "Torrovio-Robot-Heartbeat":
                    return Heartbeat(user, out answer);
                case "Torrovio-Robot-Signoff":
                    answer = new { signedOff = user };
                    return 200;
            }

            string caseType = (string)body["caseTypeID"];
            if (!CASE_TYPES.Contains(caseType))
            {
                answer = new { error = "Unknown case type " + caseType };
                return 404;
            }
            string caseId = "C-" + (++mNextId);
            mAssignments.Add(new Assignment { Id = "A-" + mNextId, CaseId = caseId, CaseTypeId = caseType, Queue = QueueOf(caseType) });
            answer = new { ID = caseId };
            return 201;
        }

        private int Robotics(string operation, string user, JObject body, out object answer)
        {
            switch (operation)
            {
                case "register":
                    return Register((string)body["RequestedOperatorID"] ?? (string)body.SelectToken("Body.robotName"),
                        (string)body["Password"] ?? (string)body.SelectToken("Body.robotPassword"),
                        (string)body["Workgroup"] ?? (string)body.SelectToken("Body.workbasket"), out answer);
                case "heartbeat":
                    return Heartbeat(user, out answer);
                case "profile":
                    return Profile(out answer);
                case "signoff":
                case "commandstatus":
                case "rpaservice/commandstatus":
                    answer = new { };
                    return 200;
                case "rpaservice/register":
                    return RegisterService(body, out answer);
                case "rpaservice/profile":
                    answer = new { pyHeartbeatInterval = mServices[user].HeartbeatSeconds, pyReloadSettingsDateTime = ReloadTime() };
                    return 200;
                case "rpaservice/heartbeat":
                    return ServiceHeartbeat(user, body, out answer);
            }
            answer = new { error = "Not found" };
            return 404;
        }

        private int Register(string name, string password, string workgroup, out object answer)
        {
            if (string.IsNullOrEmpty(name) || string.IsNullOrEmpty(password))
            {
                answer = new { error = "Robot name and password are required" };
                return 400;
            }
            var robot = GetRobot(name);
            robot.Password = password;
            robot.Workgroup = workgroup;
            answer = new { registered = name };
            return 200;
        }

        /// <summary>
        /// Answers the robot's pending command and package change once, else an empty object.
        /// </summary>
        private int Heartbeat(string user, out object answer)
        {
            var robot = GetRobot(user);
            var result = new JObject();
            if (robot.PendingCommand != null)
            {
                result["command"] = robot.PendingCommand;
            }
            if (robot.PendingPackageId != null)
            {
                // The robot reads a package change only from an answer that carries a command.
                result["command"] = robot.PendingCommand ?? "update";
                result["package_id"] = robot.PendingPackageId;
                result["config_id"] = robot.PendingConfigId;
            }
            robot.PendingCommand = robot.PendingPackageId = robot.PendingConfigId = null;
            answer = result;
            return 200;
        }

        private int Profile(out object answer)
        {
            answer = new
            {
                pyHeartbeatInterval = mHeartbeatSeconds.ToString(),
                pyWorkPollingInterval = mPollingSeconds.ToString(),
                pyReloadSettingsDateTime = ReloadTime()
            };
            return 200;
        }

        private int NextAssignment(string user, out object answer)
        {
            var assignment = mAssignments.FirstOrDefault(a => a.Result == null && a.TakenBy == null);
            if (assignment == null)
            {
                answer = new { error = "No work" };
                return NoWorkStatus;
            }
            assignment.TakenBy = user;
            answer = new { ID = assignment.Id, caseID = assignment.CaseId, pyAutomationID = "AUTO-" + assignment.Id };
            return 200;
        }

        private int RegisterService(JObject body, out object answer)
        {
            string name = (string)body["service_operator_id"];
            var service = new ServiceOperator { HeartbeatSeconds = mHeartbeatSeconds };
            foreach (var robot in body["associated_robots"] ?? new JArray())
            {
                service.Robots.Add((string)robot["robot_id"]);
            }
            service.WantedRunning.UnionWith(service.Robots);
            mServices[name] = service;
            GetRobot(name).Password = (string)body["password"];
            answer = new { registered = name };
            return 200;
        }

        /// <summary>
        /// Starts each wanted robot the service reports as not running, and hands on the commands
        /// it holds for its robots.
        /// </summary>
        private int ServiceHeartbeat(string user, JObject body, out object answer)
        {
            var service = mServices[user];
            var robots = new List<object>();
            foreach (var robot in body["associated_robots"] ?? new JArray())
            {
                string id = (string)robot["robot_id"];
                if (service.PendingCommands.TryGetValue(id, out string command))
                {
                    service.PendingCommands.Remove(id);
                    if (command == "start")
                    {
                        service.WantedRunning.Add(id);
                    }
                    else
                    {
                        service.WantedRunning.Remove(id);
                    }
                    robots.Add(new { robot_id = id, command });
                }
                else if (service.WantedRunning.Contains(id) && (string)robot["runtime_process_exists"] == "False")
                {
                    robots.Add(new { robot_id = id, command = "start" });
                }
            }
            var commands = service.ProfilePending ? new[] { "profile" } : new string[0];
            service.ProfilePending = false;
            answer = new { associated_robots = robots, commands };
            return 200;
        }

        private int EndpointDetails(string robotics, out object answer)
        {
            if (!mEndpointDetails)
            {
                answer = new { error = "Not found" };
                return 404;
            }
            string prefix = "PRRestService/" + robotics + "/v1/";
            var endpoints = new Dictionary<string, string>
            {
                { "Registration", prefix + "register" },
                { "Heartbeat", prefix + "heartbeat" },
                { "Signoff", prefix + "signoff" },
                { "RobotProfile", prefix + "profile" },
                { "CommandStatus", prefix + "commandstatus" },
                { "GetNextWork", "api/v1/assignments/next" },
                { "GetCaseContent", "api/v1/cases/{0}" },
                { "WorkResult", "api/v1/assignments/{0}" },
                { "RpaRegistration", prefix + "rpaservice/register" },
                { "RpaProfile", prefix + "rpaservice/profile" },
                { "RpaHeartbeat", prefix + "rpaservice/heartbeat" },
                { "RpaCommandStatus", prefix + "rpaservice/commandstatus" }
            };
            answer = new { endpoints = endpoints.Select(e => new { name = e.Key, path = e.Value }) };
            return 200;
        }

        /// <summary>
        /// admin/robot-command, admin/service-command and admin/service-profile, for a person
        /// trying the simulator by hand.
        /// </summary>
        private int Admin(string operation, JObject body, out object answer)
        {
            string robot = (string)body["robot"];
            switch (operation)
            {
                case "robot-command":
                    if (body["command"] != null) SetRobotCommand(robot, (string)body["command"]);
                    if (body["package_id"] != null) SetRobotPackage(robot, (string)body["package_id"], (string)body["config_id"]);
                    break;
                case "service-command":
                    SetServiceRobotCommand(robot, (string)body["command"]);
                    break;
                case "service-profile":
                    SetServiceProfilePending((string)body["service"]);
                    break;
                default:
                    answer = new { error = "Not found" };
                    return 404;
            }
            answer = new { };
            return 200;
        }
        #endregion

        #region Helpers
        private Account GetRobot(string name)
        {
            if (!mRobots.TryGetValue(name, out Account robot))
            {
                robot = new Account();
                mRobots[name] = robot;
            }
            return robot;
        }

        private static string QueueOf(string caseType)
        {
            return caseType.Substring(caseType.LastIndexOf('-') + 1);
        }

        /// <summary>
        /// A UTC time just past, without a zone, so the new profile values apply at once.
        /// </summary>
        private static string ReloadTime()
        {
            return DateTime.UtcNow.AddSeconds(-1).ToString("yyyy-MM-dd HH:mm:ss");
        }

        private static JObject ParseBody(string body)
        {
            return string.IsNullOrWhiteSpace(body) ? new JObject() : JObject.Parse(body);
        }
        #endregion
    }
}
