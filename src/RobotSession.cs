/*
 * Simulates a set of robots against a robot manager's HTTP API, stepping each through a state
 * machine of registration, profile retrieval, work polling, opening a case, a random working time,
 * reporting a result and sign-off. StartLoopThroughRobots can drive every robot from the calling
 * thread once a second. Alternatively, when Settings.IsSynchronous is false, AddRobot gives each
 * robot its own thread through StartRobotAsync and RunRobot. Both drivers send due heartbeats
 * first and then run the step named by the robot's NextState, and heartbeat responses can push a
 * robot into stop, profile reload or package switching, which route it through WaitBeforeSignOff
 * and SignOff. The robot list, the worker map and the random generator are shared between threads
 * under locks, while the intervals from the last profile are held per session and copied to a
 * robot when applied; all progress and errors go out as RTF text through MessageGenerated.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace RpaRobotSimulator
{
    /// <summary>
    /// Holds one session's robots and drives their state machine. In the normal path a robot goes
    /// from Registration to GetAssignment after its profile, to GetCase once work is assigned, to
    /// ReportResult after the working time, and back to GetAssignment; stop commands and package
    /// changes divert it to WaitBeforeSignOff and SignOff.
    /// </summary>
    public class RobotSession
    {
        /// <summary>
        /// Form that owns this session; Torrovio_GetCase reads its QueueManagementList to find
        /// per-case timing and failure overrides.
        /// </summary>
        private BaseForm mParent;
        /// <summary>
        /// Cleared by StopLoopThroughRobots and read on every pass of StartLoopThroughRobots and of
        /// each RunRobot thread; volatile so a loop on another thread sees the change instead of a
        /// cached value.
        /// </summary>
        private volatile bool mIsRunning;

        /// <summary>
        /// Worker threads of the asynchronous mode, keyed by robot name. The dictionary is also the
        /// lock object for its own changes, and Dictionary.Add throws ArgumentException if a name
        /// is already present.
        /// </summary>
        private readonly Dictionary<string, Thread> mRobotWorkers = new Dictionary<string, Thread>();

        #region Properties

        /// <summary>
        /// Simulation settings: robot count, name prefix, start-up package and config, timing,
        /// failure rate, work basket and switching time. The management constructor leaves it null,
        /// so registration and the switching waits, which read WorkBasket and SwitchingTime, need
        /// it set through Info first.
        /// </summary>
        private RobotSimulationInfo mInfo;

        /// <summary>
        /// Lets a session built by the management constructor receive its settings later.
        /// </summary>
        public RobotSimulationInfo Info
        {
            get { return mInfo; }
            set { mInfo = value; }
        }

        private List<Robot> mRobotList;

        /// <summary>
        /// Returns the same list object this class changes and locks on, not a snapshot such as
        /// CopyRobotList gives.
        /// </summary>
        public List<Robot> RobotList
        {
            get { return mRobotList; }
        }

        /// <summary>
        /// Used for working times and case outcomes; both uses lock on it because worker threads
        /// share it.
        /// </summary>
        private Random mRand;

        #endregion Properties

        #region Events

        /// <summary>
        /// Carries every status and error line to the UI with its message type. It is invoked
        /// directly at each report, so a handler must be attached before robots are added or run.
        /// </summary>
        public event SendMessageHandler MessageGenerated;

        // Value that replicated with \n and send to the UI
        private const string NEWLINE = "\\line";

        #endregion Events

        #region CurrentValues

        /// <summary>
        /// Heartbeat interval in milliseconds from the last profile read by any robot of this
        /// session; UpdateRobotProfileValues copies it to a robot.
        /// </summary>
        private int mHeartbeatInterval;
        /// <summary>
        /// Milliseconds from now until the profile's load time, set just before
        /// DelayProfileResponseUpdate is started.
        /// </summary>
        private double mDelayProfileUpdate;
        /// <summary>
        /// Work polling interval in milliseconds, kept like the heartbeat interval: shared by the
        /// session, applied per robot.
        /// </summary>
        private int mWorkPollInterval;
        /// <summary>
        /// True after a successful endpoint retrieval, false after a 404 from the details endpoint;
        /// only used to decide whether Torrovio_GetRobotProfile logs an unparsable load time.
        /// </summary>
        private bool mIsEndpointRetrievalSupported;

        #endregion CurrentValues

        #region Life cycle methods

        /// <summary>
        /// Constructor for use when doing management purposes
        /// </summary>
        /// <param name="mainForm"></param>
        public RobotSession(BaseForm mainForm)
        {
            // No robots are created and mInfo stays null here; robots come in through AddRobot.
            this.mParent = mainForm;
            // Masking with 0xFFFF keeps only the lowest 16 bits of the tick count, so the seed is
            // a non-negative number below 65536.
            mRand = new Random((int)(DateTime.Now.Ticks & 0xFFFF));
            mRobotList = new List<Robot>();
            // Starts true so that a loop started later runs until StopLoopThroughRobots.
            mIsRunning = true;
        }

        /// <summary>
        /// Builds the session and its initial robots from info. seedOffset is added to the
        /// time-based seed so that sessions created close together, whose masked tick counts can
        /// coincide, still draw different random sequences.
        /// </summary>
        public RobotSession(RobotSimulationInfo info, BaseForm mainForm, int seedOffset)
        {
            this.mParent = mainForm;
            this.mInfo = info;
            mRand = new Random((int)(DateTime.Now.Ticks & 0xFFFF) + seedOffset);

            this.mRobotList = new List<Robot>();
            mIsRunning = true;

            // Creates RobotCount robots; none is registered or started here, which happens on the
            // first Registration step of whichever loop drives them.
            for (var i = 0; i < mInfo.RobotCount; i++)
            {
                // The index is padded to at least two digits: a prefix of Bot gives Bot00 to
                // Bot09, then Bot10, and index 100 gives Bot100.
                var robotName = mInfo.RobotNamePrefix + i.ToString("00");
                // Every robot starts with the same package, config, application status, processing
                // time range and failure rate; Torrovio_GetCase may later override the timing and
                // failure rate per case type.
                var robot = new Robot(robotName)
                {
                    PackageId = mInfo.StartupPackage,
                    ConfigId = mInfo.StartupConfig,
                    ApplicationStatus = mInfo.RobotApplicationStatus,
                    ProcessMinTime = mInfo.ProcTimeMin,
                    ProcessMaxTime = mInfo.ProcTimeMax,
                    FailurePercent = mInfo.FailurePercentage
                };

                mRobotList.Add(robot);
            }
        }

        /// <summary>
        /// Synchronous driver: blocks the calling thread until StopLoopThroughRobots, visiting
        /// every listed robot once per pass and sleeping a second between passes, so all robots
        /// share one thread and one slow HTTP call delays the rest.
        /// </summary>
        public void StartLoopThroughRobots()
        {
            while (mIsRunning)
            {
                // Each pass works on a snapshot so robots added or removed by other threads during
                // a pass do not disturb the enumeration.
                var list = CopyRobotList();
                foreach (Robot robot in list)
                {
                    // Heartbeats are checked before the wait check, so a robot waiting out a
                    // package switch keeps sending them.
                    if (robot.HeartbeatReady())
                    {
                        Torrovio_SendHeartbeatMessage(robot);
                        robot.HeartbeatStopwatch.Restart();
                    }

                    // A waiting robot skips its state step for this pass but is visited again on
                    // the next.
                    if (robot.IsWaiting())
                        continue;

                    switch (robot.NextState)
                    {
                        case RobotState.Registration:
                            Torrovio_RegisterRobot(robot);
                            break;

                        case RobotState.GetProfile:
                            Torrovio_GetRobotProfile(robot);
                            break;

                        case RobotState.GetAssignment:
                            // The continue applies to the foreach and moves to the next robot.
                            // Example: with a 30000 ms interval and 12000 ms elapsed the poll is
                            // skipped; once elapsed passes 30000, or when the stopwatch was
                            // stopped after an assignment, the poll goes out.
                            if (robot.WorkPollStopwatch.IsRunning
                                && robot.WorkPollStopwatch.ElapsedMilliseconds <= robot.WorkPollInterval)
                                continue;
                            Torrovio_GetAssignment(robot);
                            break;

                        case RobotState.GetCase:
                            Torrovio_GetCase(robot);
                            break;

                        case RobotState.ReportResult:
                            // Simulated work: the result is reported only once the elapsed working
                            // time exceeds the boundary drawn in Torrovio_GetCase, so a 12000 ms
                            // boundary with 9000 ms elapsed waits for another pass.
                            if (robot.WorkingTimeStopwatch.IsRunning
                                && robot.WorkingTimeStopwatch.ElapsedMilliseconds <= robot.WorkingTimeBoundary)
                                continue;
                            Torrovio_ReportCaseResult(robot);
                            break;

                        case RobotState.WaitBeforeSignOff:
                            Torrovio_SwitchingPackageWaitBeforeSignoff(robot);
                            break;

                        case RobotState.SignOff:
                            Torrovio_SignOffRobot(robot);
                            break;
                    }
                }

                // Sets the granularity of all timing gates: an interval is honoured to within
                // about a second plus the time the pass spends in HTTP calls.
                Thread.Sleep(1000);
            }

            //Report case result for created robots, from a copy again: a robot holding a stop command
            //is removed from mRobotList by its sign-off
            foreach (Robot robot in CopyRobotList())
            {
                // Robots that never finished registration are skipped without a report or
                // sign-off.
                if (!robot.IsCreated)
                    continue;

                // These shutdown sign-offs run on this same thread one robot after another,
                // including their retry pauses.
                ReportAndSignOff(robot);
            }
        }

        /// <summary>
        /// One thread per robot. The thread is tracked by name so that DisposeRobotWorker can abort
        /// it later. The robot list and this map are changed from several threads, so each change
        /// takes its lock.
        /// </summary>
        public void StartRobotAsync(Robot robot)
        {
            // The thread runs RunRobot with the robot as its argument and is a default foreground
            // thread. It is started and recorded under the same lock, so DisposeRobotWorker cannot
            // look up the name between the two steps.
            Thread th = new Thread(RunRobot);
            lock (mRobotWorkers)
            {
                th.Start(robot);
                mRobotWorkers.Add(robot.Name, th);
            }
        }

        /// <summary>
        /// Per-robot counterpart of StartLoopThroughRobots for the asynchronous mode; the timing
        /// gates are written as conditions to make the call rather than to skip it, and the loop
        /// runs until the session stops.
        /// </summary>
        private void RunRobot(object robotObject)
        {
            // The thread start argument is the Robot passed by StartRobotAsync.
            Robot robot = (Robot)robotObject;
            while (mIsRunning)
            {
                if (robot.HeartbeatReady())
                {
                    Torrovio_SendHeartbeatMessage(robot);
                    robot.HeartbeatStopwatch.Restart();
                }

                if (robot.IsWaiting()) continue;

                switch (robot.NextState)
                {
                    case RobotState.Registration:
                        Torrovio_RegisterRobot(robot);
                        break;

                    case RobotState.GetAssignment:
                        // Polls when no poll has been timed yet or the last one is more than
                        // WorkPollInterval ms old; otherwise the step does nothing this second.
                        if (!robot.WorkPollStopwatch.IsRunning || robot.WorkPollStopwatch.ElapsedMilliseconds > robot.WorkPollInterval)
                            Torrovio_GetAssignment(robot);
                        break;

                    case RobotState.GetCase:
                        Torrovio_GetCase(robot);
                        break;

                    case RobotState.ReportResult:
                        // Reports once the working time exceeds the drawn boundary; a stopped
                        // stopwatch also lets the report through.
                        if (!robot.WorkingTimeStopwatch.IsRunning || robot.WorkingTimeStopwatch.ElapsedMilliseconds > robot.WorkingTimeBoundary)
                            Torrovio_ReportCaseResult(robot);
                        break;

                    case RobotState.WaitBeforeSignOff:
                        Torrovio_SwitchingPackageWaitBeforeSignoff(robot);
                        break;

                    case RobotState.SignOff:
                        Torrovio_SignOffRobot(robot);
                        break;
                }

                // Each robot's thread sleeps on its own, so slow calls for one robot do not hold
                // up the others.
                Thread.Sleep(1000);
            }

            //Termination Request  by Robot.
            if (robot.IsCreated)
            {
                // Runs on this robot's own thread after the loop ends, so the shutdown sign-offs
                // of different robots proceed in parallel.
                ReportAndSignOff(robot);
            }
        }

        /// <summary>
        /// Final report and sign-off used at shutdown and by RemoveRobot. Any case in hand is
        /// closed at once with whatever working time has elapsed, and a random outcome is still
        /// drawn.
        /// </summary>
        private void ReportAndSignOff(Robot robot)
        {
            //Report without checking the time boundaries.
            if (!string.IsNullOrEmpty(robot.CaseId))
            {
                Torrovio_ReportCaseResult(robot);
            }

            //Trying signoff maximum 3 times.
            int retrySignOff = 3;
            // Torrovio_SignOffRobot returns false on any HTTP failure. Once the three attempts are
            // used up, the robot is left without a successful sign-off.
            while (retrySignOff > 0 && !Torrovio_SignOffRobot(robot))
            {
                // With three attempts, a first failure leaves 2, a second 1 and a third 0, which
                // ends the loop: at most three sign-off calls, each failure followed by a 500 ms
                // pause. A successful call ends the loop at once.
                retrySignOff--;
                Thread.Sleep(500);
            }
        }

        /// <summary>
        /// Builds the bold prefix of each log line: the RTF control word \b switches bold on and
        /// \b0 off around a 24-hour timestamp, giving for example \b@14:05:09 Robot: \b0.
        /// </summary>
        private string GetTimeStampInRTF()
        {
            return @"\b" + string.Format("@{0:HH:mm:ss} Robot: ", DateTime.Now) + @"\b0";
        }

        private string ConvertContentToBoldInRTF(string messg)
        {
            return @"\b" + string.Format("@{0:HH:mm:ss} Robot: ", DateTime.Now) + @"\b0";
        }

        /// <summary>
        /// Only clears the flag and returns at once; each loop notices it at the top of its next
        /// pass, after up to a second of sleep, and then reports and signs off its created robots.
        /// </summary>
        public void StopLoopThroughRobots()
        {
            // It will read from mIsRunning
            mIsRunning = false;
        }
        #endregion Life cycle methods

        #region Management methods

        /// <summary>
        /// Joins a robot to the running session: a name already listed is ignored, otherwise the
        /// robot is announced, added under the list lock and, in asynchronous mode, given its own
        /// thread. In synchronous mode StartLoopThroughRobots picks it up on its next pass through
        /// a fresh copy.
        /// </summary>
        public void AddRobot(Robot robot)
        {
            var createdRobot = FindRobot(robot.Name);
            if (createdRobot != null)
            {
                return;
            }

            string msg = GetTimeStampInRTF() + $"{robot.Name} -- Robot started" + NEWLINE;
            MessageGenerated(msg, RobotMessageType.Heartbeat);

            lock (mRobotList)
            {
                mRobotList.Add(robot);
            }
            if (!Settings.IsSynchronous)
            {
                StartRobotAsync(robot);
            }
        }

        /// <summary>
        /// Takes a robot out of the session: it is dropped from the list first, so no further pass
        /// visits it, then, unless IsKill is set, a registered robot reports any open case and
        /// signs off with retries before its worker thread is disposed.
        /// </summary>
        public void RemoveRobot(Robot robot, bool IsKill = false)
        {
            // Lookup is by name; a robot that is not listed is ignored, so a second removal does
            // nothing.
            var createdRobot = FindRobot(robot.Name);

            if (createdRobot == null)
            {
                return;
            }

            string msg = GetTimeStampInRTF() + $"{robot.Name} -- Robot is terminating" + NEWLINE;
            MessageGenerated(msg, RobotMessageType.Heartbeat);

            lock (mRobotList)
            {
                mRobotList.Remove(robot);
            }
            // Send stop request to Robot.
            if (!IsKill && robot.IsCreated)
            {
                ReportAndSignOff(robot);
            }

            msg = GetTimeStampInRTF() + $"{robot.Name} -- Robot is terminated" + NEWLINE;
            MessageGenerated(msg, RobotMessageType.Heartbeat);

            if (!Settings.IsSynchronous)
            {
                // When the stop command's sign-off calls RemoveRobot from a robot's own RunRobot
                // thread, the worker disposed here is the calling thread.
                DisposeRobotWorker(robot);
            }
        }

        /// <summary>
        /// Aborts and forgets the worker recorded for the robot's name; a name with no recorded
        /// worker is ignored.
        /// </summary>
        private void DisposeRobotWorker(Robot robot)
        {
            lock (mRobotWorkers)
            {
                if (mRobotWorkers.ContainsKey(robot.Name))
                {
                    try
                    {
                        Thread th = mRobotWorkers[robot.Name];
                        th.Abort();
                    }
                    finally
                    {
                        // In the finally block so the map entry is removed even if Abort throws.
                        mRobotWorkers.Remove(robot.Name);
                    }
                }
            }
        }

        /// <summary>
        /// Return name status for all given keys
        /// </summary>
        /// <param name="robots"></param>
        /// <returns></returns>
        public Dictionary<string, string> GetRobotsStatus(IList<Robot> robots)
        {
            // Maps each given name to Running when a robot of that name is listed, whether or not
            // it has registered, and to Stopped otherwise. A name given twice makes Dictionary.Add
            // throw ArgumentException.
            Dictionary<string, string> results = new Dictionary<string, string>();

            foreach (Robot robot in robots)
            {
                var robotExist = FindRobot(robot.Name);

                if (robotExist != null)
                {
                    results.Add(robot.Name, "Running");
                }
                else
                {
                    results.Add(robot.Name, "Stopped");
                }
            }

            return results;
        }

        /// <summary>
        /// Return if robot is currently running
        /// </summary>
        /// <param name="robot"></param>
        /// <returns></returns>
        public bool IsRobotRunning(Robot robot)
        {
            if (mRobotList == null)
            {
                return false;
            }

            var robotExist = FindRobot(robot.Name);
            // Stricter than GetRobotsStatus: a listed robot counts as running only once
            // registration and activation have set IsCreated.
            return robotExist == null ? false : robotExist.IsCreated;
        }

        /// <summary>
        /// The robot list is changed from several threads, so it is read under its lock.
        /// </summary>
        private Robot FindRobot(string name)
        {
            // Exact, case-sensitive name comparison; the first match wins if names repeat.
            lock (mRobotList)
            {
                return mRobotList.FirstOrDefault(r => r.Name == name);
            }
        }

        private List<Robot> CopyRobotList()
        {
            lock (mRobotList)
            {
                // A shallow copy: the robots are the same objects, so state changes still show,
                // but later additions or removals do not.
                return new List<Robot>(mRobotList);
            }
        }

        /// <summary>
        /// Gets endpoints from EndpointDispatcher
        /// </summary>
        /// <returns> If endpoint retreival failed, return false.</returns>
        private bool GetEndpoints(Robot robot)
        {
            // Asks the robot manager for its endpoint list with the robot's dispatcher account and
            // loads the result into the Settings endpoint cache. Returns true only after the cache
            // was loaded.
            MessageGenerated(GetTimeStampInRTF() + "-- Getting endpoints from Robot Manager..." + NEWLINE, RobotMessageType.GetEndpoints);

            string endpointUrl;
            // Kerberos mode uses the SSO variant of the details path; every other mode uses the
            // plain one.
            if (Settings.AuthenticationMode == ServerAuthMode.Kerberos)
            {
                endpointUrl = "/api/roboticsSSO/v1/RM/details";
            }
            else
            {
                endpointUrl = "/api/robotics/v1/RM/details";
            }

            var url = Settings.UrlCombine(Settings.RobotManagerUrl, endpointUrl);
            try
            {
                // Sent through RobotClient directly rather than through the HttpGet helper, so the
                // response object and its status are examined here.
                var response = RobotClient.HttpGet(url, robot.DispatchUser, robot.DispatcherPassword);

                // Check for older Robot Manager version
                if (response.StatusCode == System.Net.HttpStatusCode.NotFound)
                {
                    // The flag only makes Torrovio_GetRobotProfile report an unparsable load time
                    // from a server that lists its endpoints. It does not change which endpoints
                    // are used.
                    mIsEndpointRetrievalSupported = false;
                    string msg = @"=================== Error Message ===================" + NEWLINE +
                        @" Robot Manager does not support endpoint retrieval feature. Falling back to old endpoints..." + NEWLINE;
                    MessageGenerated(msg, RobotMessageType.GetEndpoints);
                    return false;
                }

                // Any other non-success status is logged with its body, and the support flag keeps
                // its earlier value.
                if (!response.IsSuccessStatusCode)
                {
                    string msg = @"=================== Error Message ===================" + NEWLINE +
                        $" Robot {robot.Name}  FAILED: status code: {response.StatusCode} " + NEWLINE +
                        @"-------------------- Response Content --------------------" + NEWLINE +
                        $" {response.Content.ReadAsStringAsync().Result} " + NEWLINE +
                        @"-------------------- End of Response Content --------------------" +
                        NEWLINE +
                        @"=================== End of Error Message ===================";
                    MessageGenerated(msg + NEWLINE, RobotMessageType.GetEndpoints);
                    return false;
                }
                else
                {
                    // Result blocks this thread until the body has been read.
                    string json = response.Content.ReadAsStringAsync().Result;
                    // A body that cannot be mapped to EndpointCollection throws into the catch
                    // below.
                    var endpointCollection = JsonConvert.DeserializeObject<EndpointCollection>(json);

                    Settings.LoadEndpointCache(endpointCollection.Endpoints);
                    mIsEndpointRetrievalSupported = true;

                    string msg = GetTimeStampInRTF() + @"-- GetEndpoints succeeded for Robot: " + robot.Name + NEWLINE;
                    MessageGenerated(msg, RobotMessageType.GetEndpoints);
                    return true;
                }
            }
            catch (Exception e)
            {
                // Any failure, including bad JSON, is written to the console and the log.
                // Registration then goes ahead with whatever endpoints are already configured.
                System.Console.WriteLine(e);
                MessageGenerated(@"=================== Error Message ===================" + NEWLINE +
                    $" Robot {robot.Name} GetEndpoints FAILED: {e.Message} " + NEWLINE +
                    @"=================== End of Error Message ===================" + NEWLINE, RobotMessageType.GetEndpoints);
                return false;
            }
        }
        #endregion Management methods

        #region Torrovio API Calls

        /// <summary>
        /// Register, create, activate and get profile
        /// </summary>
        private void Torrovio_RegisterRobot(Robot robot)
        {
            // skip registration if robot is already created and activated
            if (!robot.IsCreated)
            {
                // Each registration draws a fresh password from a Random seeded by
                // NewPasswordSeed, so robots registered in the same tick on parallel threads still
                // get different passwords, and a retried registration draws a new one.
                robot.Password = Settings.GenerateRandomPassword(new Random(NewPasswordSeed()));
                string url;
                string content = string.Empty;
                string[] result;

                //CREATE ROBOT
                // Registration of the robot must happen with the configured username and password
                var endpointVersionRegistration = Settings.EndpointVersionRegistration;
                // Version 5 sends a flat object with RequestedOperatorID, Workgroup and Password;
                // any other value, null included, sends the wrapped Path and Body form with
                // lower-case field names.
                switch (endpointVersionRegistration)
                {
                    case "5":
                        var endpointVersion5Content = new Dictionary<string, string>();
                        endpointVersion5Content.Add("RequestedOperatorID", robot.Name);
                        endpointVersion5Content.Add("Workgroup", mInfo.WorkBasket);
                        endpointVersion5Content.Add("Password", robot.Password);
                        content = JsonConvert.SerializeObject(endpointVersion5Content);
                        break;
                    default:
                        content = JsonConvert.SerializeObject(new
                        {
                            Path = "Torrovio-Robot-Register",
                            Body = new
                            {
                                robotName = robot.Name,
                                robotPassword = robot.Password,
                                workbasket = mInfo.WorkBasket
                            }
                        });
                        break;
                }

                // If dispatch user is empty, get from Robot setting directly
                if (string.IsNullOrEmpty(robot.DispatchUser) || string.IsNullOrEmpty(robot.DispatcherPassword))
                {
                    // Both credentials are replaced when either is missing, so a half-set pair is
                    // never mixed with the configured defaults.
                    robot.DispatchUser = Settings.RobotUsername;
                    robot.DispatcherPassword = Settings.RobotPassword;
                }

                // Retrieve endpoints
                if (!Settings.IsEndpointCacheLoaded)
                {
                    // Called only while the cache is not loaded; its success flag is not checked
                    // here.
                    GetEndpoints(robot);
                }

                // Registration call uses dispatcher user account
                // Endpoint update support
                url = Settings.UrlCombine(Settings.RobotManagerUrl, Settings.EndpointRegistration);
                // In Basic mode the dispatcher user name is sent with its password; in any other
                // mode a null user name goes with the dispatcher password.
                result = HttpPost(url,
                    content,
                    Settings.AuthenticationMode == ServerAuthMode.Basic ? robot.DispatchUser : null,
                    robot.DispatcherPassword);

                // An empty status means HttpPost caught an exception; any code of 300 or more
                // counts as failure, so 200 and 201 pass while 302 or 409 fail.
                if (String.IsNullOrEmpty(result[0]) || Convert.ToInt32(result[0]) >= 300)
                {
                    //Failed. Exit
                    string msg = GetTimeStampInRTF() + $"{robot.Name} Registration Failed on POST" + NEWLINE;
                    MessageGenerated(msg, RobotMessageType.Registration);

                    msg = $@"=================== Error Message ===================" + NEWLINE +
                    $" Status code: {result[0]} " + NEWLINE +
                    $@"-------------------- Response Content --------------------" + NEWLINE +
                    $" {result[1]} " + NEWLINE +
                    $@" -------------------- End of Response Content --------------------" + NEWLINE +
                    $@"=================== End of Error Message ===================" + NEWLINE;

                    MessageGenerated(msg, RobotMessageType.Error);

                    // IsCreated stays false, so the next Registration step repeats the whole
                    // sequence with a new password.
                    return;
                }

                // The activation body reports success as true only for exactly 200, so a 201
                // registration passes the check above but sends false; the registration response
                // body is forwarded as the message.
                content = JsonConvert.SerializeObject(new
                {
                    success = result[0].Equals("200") ? "true" : "false",
                    message = result[1]
                });

                // ACTIVATE
                // Notifies that setup was done, so the robot can start processing
                // Endpoint update support
                url = Settings.UrlCombine(Settings.RobotManagerUrl, Settings.EndpointCommandStatus);
                // Activation authenticates as the robot itself, with the name and password just
                // registered.
                result = HttpPost(url, content, robot.Name, robot.Password);
                if (String.IsNullOrEmpty(result[0]) || Convert.ToInt32(result[0]) >= 300)
                {
                    string msg = GetTimeStampInRTF() + $"{robot.Name} -- Robot activation Failed on POST" + NEWLINE;
                    MessageGenerated(msg, RobotMessageType.CommandStatus);

                    msg = $@"=================== Error Message ===================" + NEWLINE +
                    $" Status code: {result[0]} " + NEWLINE +
                    $@"-------------------- Response Content --------------------" + NEWLINE +
                    $" {result[1]} " + NEWLINE +
                    $@" -------------------- End of Response Content --------------------" + NEWLINE +
                    $@"=================== End of Error Message ===================" + NEWLINE;

                    MessageGenerated(msg, RobotMessageType.Error);
                    return;
                }

                string activatedMsg = GetTimeStampInRTF() + $"{robot.Name} -- Robot activated " + NEWLINE;
                MessageGenerated(activatedMsg, RobotMessageType.CommandStatus);

                // Set only after both POSTs succeed; from now on a Registration step skips
                // straight to the profile fetch, which runs after this block for new and already
                // created robots alike.
                robot.IsCreated = true;
            }

            // UPDATE THE PROFILE CONFIGURATION
            Torrovio_GetRobotProfile(robot);

            return;
        }

        /// <summary>
        /// Builds a 32-bit seed from four cryptographically random bytes, so it can be any int,
        /// negative ones included, and does not depend on the clock.
        /// </summary>
        private static int NewPasswordSeed()
        {
            var bytes = new byte[4];
            using (var rng = RandomNumberGenerator.Create())
            {
                rng.GetBytes(bytes);
            }
            return BitConverter.ToInt32(bytes, 0);
        }

        /// <summary>
        /// Reads the heartbeat and polling intervals for the robot and applies them now or at the
        /// profile's load time, then moves a freshly registered robot on to polling and starts its
        /// heartbeat timing. Called after registration and on a profile command from a heartbeat.
        /// </summary>
        private void Torrovio_GetRobotProfile(Robot robot)
        {
            //GET THE CONFIGURATION DATA (HEARTBEAT/POLLING REQUENCY)
            // Gets values for the Heartbeat and Polling rate
            // Endpoint update support
            var url = Settings.UrlCombine(Settings.RobotManagerUrl, Settings.EndpointRobotProfile);
            // Authenticated with the robot's own credentials from registration.
            string[] result = HttpGet(url, robot.Name, robot.Password);
            // On failure the state is left untouched: a robot still in Registration repeats that
            // step on the next pass, which skips creation because IsCreated is set and comes
            // straight back here.
            if (String.IsNullOrEmpty(result[0]) || Convert.ToInt32(result[0]) >= 300)
            {
                //Failed. Exit
                string msg = GetTimeStampInRTF() + $"{robot.Name} -- Registration Failed on GET" + NEWLINE;
                MessageGenerated(msg, RobotMessageType.Registration);

                msg = $@"=================== Error Message ===================" + NEWLINE +
                    $@" Status code: {result[0]} " + NEWLINE +
                    $@"-------------------- Response Content --------------------" + NEWLINE +
                    $@" {result[1]} " + NEWLINE +
                    $@" -------------------- End of Response Content --------------------" + NEWLINE +
                    $@"=================== End of Error Message ===================" + NEWLINE;

                MessageGenerated(msg, RobotMessageType.Error);

                return;
            }

            string json = result[1];
            // JObject.Parse throws on a body that is not a JSON object, and nothing in this method
            // catches it.
            dynamic configObject = JObject.Parse(json);
            // Values arrive in seconds, so 30 becomes 30000 ms. A missing token casts to null,
            // which Convert.ToInt32 turns into 0, while non-numeric text throws FormatException.
            mWorkPollInterval = Convert.ToInt32((string)configObject.SelectToken("pyWorkPollingInterval")) * 1000;
            mHeartbeatInterval = Convert.ToInt32((string)configObject.SelectToken("pyHeartbeatInterval")) * 1000;

            // This allows to send buffer time for Heartbeat and Pywork Polling Interval.
            string loadTime = (string)configObject.SelectToken("pyReloadSettingsDateTime");
            DateTime newLoadTime;
            // If there is no usable pyReloadSettingsDateTime, the new intervals apply at once. The
            // load time is UTC, and one with a zone is taken to UTC.
            if (!DateTime.TryParse(loadTime, null, System.Globalization.DateTimeStyles.AdjustToUniversal, out newLoadTime))
            {
                // The notice appears only after a successful endpoint retrieval; otherwise the
                // values are applied without it.
                if (mIsEndpointRetrievalSupported)
                {
                    string msg = GetTimeStampInRTF() + "-- Load time received in incorrect format. Profile values will be updated immediately." + NEWLINE;
                    MessageGenerated(msg, RobotMessageType.GetEndpoints);
                }
                // Update profile values immediately
                UpdateRobotProfileValues(robot);
            }
            else
            {
                // Both times are shown in local time, while the comparison below is made in UTC.
                string msg = GetTimeStampInRTF() +
                    $"-- Load time received: {newLoadTime.ToLocalTime()} Current time: {DateTime.UtcNow.ToLocalTime()}" + NEWLINE;
                MessageGenerated(msg, RobotMessageType.Registration);
                // If profile update is past load time, update now
                if (DateTime.UtcNow > newLoadTime)
                {
                    msg = GetTimeStampInRTF() + $"--  Current time is already past the load time. Updating values..." + NEWLINE;
                    MessageGenerated(msg, RobotMessageType.Profile);
                    // For example a load time of 10:00:00 UTC seen at 10:00:05 UTC applies the new
                    // intervals now.
                    UpdateRobotProfileValues(robot);
                }
                else
                {
                    // Delay profile update depending on received update buffer
                    mDelayProfileUpdate = (newLoadTime - DateTime.UtcNow).TotalMilliseconds;
                    // Example: a load time of 10:05:00 UTC at 10:02:30 UTC gives a delay of 150000
                    // ms, logged as 2 minutes because only the Minutes component of the span is
                    // shown.
                    msg = GetTimeStampInRTF() +
                        $"--  Received buffer time. Delaying update by {(newLoadTime - DateTime.UtcNow).Minutes} minutes." + NEWLINE;
                    MessageGenerated(msg, RobotMessageType.Profile);
                    // The returned task is not awaited: this method carries on at once, so the
                    // robot polls with its old intervals until the delay ends.
                    DelayProfileResponseUpdate(robot);
                }
            }

            // After registration the robot moves on to polling, whether or not the intervals have
            // been applied yet; a profile command leaves a case or a stop in hand where it is.
            if (robot.NextState == RobotState.Registration || robot.NextState == RobotState.GetProfile)
            {
                robot.NextState = RobotState.GetAssignment;
            }
            // Starting an already running stopwatch has no effect, so repeated profile fetches do
            // not reset heartbeat timing.
            robot.HeartbeatStopwatch.Start();

            // Logs the session value, which may not yet be the robot's own interval when the
            // update is delayed.
            string msgTxt = GetTimeStampInRTF() + $"--  GetRobotProfile succeeded. Received heartbeat: {mHeartbeatInterval} ms." + NEWLINE;
            MessageGenerated(msgTxt, RobotMessageType.Profile);
        }

        /// <summary>
        /// Waits the delay computed by Torrovio_GetRobotProfile, rounded to whole milliseconds
        /// (150000.6 becomes 150001), then applies the intervals. The delay is read when the method
        /// is called, but the intervals are copied only at the end, so a profile read by any robot
        /// of the session in between supplies the values applied.
        /// </summary>
        private async Task DelayProfileResponseUpdate(Robot robot)
        {
            await Task.Delay(Convert.ToInt32(this.mDelayProfileUpdate));
            string msg = GetTimeStampInRTF() + $"--  Waiting for update done. Updating values now..." + NEWLINE;
            MessageGenerated(msg, RobotMessageType.Profile);

            UpdateRobotProfileValues(robot);
        }

        /// <summary>
        /// Copies the session-wide intervals onto one robot; the work poll gates in both loops read
        /// robot.WorkPollInterval.
        /// </summary>
        private void UpdateRobotProfileValues(Robot robot)
        {
            robot.HeartbeatInterval = this.mHeartbeatInterval;
            robot.WorkPollInterval = this.mWorkPollInterval;
        }

        /// <summary>
        /// Posts a command status with success always set to true and the given text as message,
        /// authenticated with the configured robot user from Settings rather than the robot's own
        /// account; a failure is only logged.
        /// </summary>
        private void Torrovio_SendCommandStatus(Robot robot, string error)
        {
            // Endpoint update support
            var url = Settings.UrlCombine(Settings.RobotManagerUrl, Settings.EndpointCommandStatus);
            var content = JsonConvert.SerializeObject(new
            {
                success = "true",
                message = error
            });

            string[] result = HttpPost(url, content, Settings.RobotUsername, Settings.RobotPassword);
            if (String.IsNullOrEmpty(result[0]) || Convert.ToInt32(result[0]) >= 300)
            {
                string msg = GetTimeStampInRTF() + $"{robot.Name} -- Command status Failed on POST" + NEWLINE;
                MessageGenerated(msg, RobotMessageType.CommandStatus);

                msg = $@"=================== Error Message ===================" + NEWLINE +
                $" Status code: {result[0]} " + NEWLINE +
                $@"-------------------- Response Content --------------------" + NEWLINE +
                $" {result[1]} " + NEWLINE +
                $@" -------------------- End of Response Content --------------------" + NEWLINE +
                $@"=================== End of Error Message ===================" + NEWLINE;

                MessageGenerated(msg, RobotMessageType.Error);
                return;
            }

        }

        /// <summary>
        /// Polls for the next assignment. A 404 means no work and restarts the poll timer, a 500 is
        /// handled the same way without a log line, and a success stores the assignment and moves
        /// the robot to GetCase.
        /// </summary>
        private void Torrovio_GetAssignment(Robot robot)
        {
            // A robot whose ApplicationStatus is false never polls: it stays in GetAssignment and
            // returns here each pass.
            if (!robot.ApplicationStatus)
            {
                return;
            }

            // Endpoint update support
            var url = Settings.UrlCombine(Settings.RobotManagerUrl, Settings.EndpointGetNextWork);
            string[] result = HttpGet(url, robot.Name, robot.Password);
            string outcome = "";
            string msg = "";

            // && binds tighter than ||, so this is a failure when the status is empty, or when it
            // is 300 or more and neither 404 nor 500. Example: 503 fails here, 404 and 500 fall
            // through, 200 passes.
            if (String.IsNullOrEmpty(result[0]) || Convert.ToInt32(result[0]) >= 300 &&
                Convert.ToInt32(result[0]) != 404 && Convert.ToInt32(result[0]) != 500)
            {
                outcome = "Polling Failed on GET";
                msg = GetTimeStampInRTF() + $"Robot: {robot.Name} Heartbeat: {robot.HeartbeatIntSec()}s Poll: {robot.WorkPollingIntSec()}s -- {outcome} " + NEWLINE;
                MessageGenerated(msg, RobotMessageType.Polling);

                msg = $@"=================== Error Message ===================" + NEWLINE +
                $" Status code: {result[0]} " + NEWLINE +
                $@"-------------------- Response Content --------------------" + NEWLINE +
                $" {result[1]} " + NEWLINE +
                $@" -------------------- End of Response Content --------------------" + NEWLINE +
                $@"=================== End of Error Message ===================" + NEWLINE;
                MessageGenerated(msg, RobotMessageType.Error);
                // A failure leaves the poll stopwatch as it was, so the gate lets the next pass
                // poll again once its interval has run out.
                return;
            }

            if (Convert.ToInt32(result[0]) == 404)
            {
                // No work available
                outcome = "Polling No Work";

                // The next poll waits a full WorkPollInterval from now.
                robot.WorkPollStopwatch.Restart();
                // Leave state GETWORK
            }
            else if (Convert.ToInt32(result[0]) == 500)
            {
                // We can get a server error if there is no work to view. This is not a failure. The robot
                // waits a polling interval before asking again, as after no work, while the other
                // robots of the loop go on.
                robot.WorkPollStopwatch.Restart();
                return;
            }
            else
            {
                // OK, we have an assignment
                string json = result[1];
                // A success body that is not a JSON object makes JObject.Parse throw out of this
                // method.
                dynamic configObject = JObject.Parse(json);
                // Missing tokens leave these fields null.
                robot.AssignmentId = (string)configObject.SelectToken("ID");
                robot.CaseId = (string)configObject.SelectToken("caseID");
                robot.AutomationId = (string)configObject.SelectToken("pyAutomationID");

                // Stopping rather than restarting means that, after the case is reported, the
                // first poll goes out without waiting an interval.
                robot.WorkPollStopwatch.Stop();
                robot.NextState = RobotState.GetCase;

                outcome = $"Polling Work Assigned (ID: {robot.CaseId})";
            }

            msg = GetTimeStampInRTF() + $"{robot.Name} Heartbeat: {robot.HeartbeatIntSec()}s Poll: {robot.WorkPollingIntSec()}s -- {outcome} " + NEWLINE;
            MessageGenerated(msg, RobotMessageType.Polling);
        }

        /// <summary>
        /// Opens the assigned case, applies any per-case-type overrides, draws the simulated
        /// working time and starts timing it; on failure the robot stays in GetCase and retries
        /// next pass.
        /// </summary>
        private void Torrovio_GetCase(Robot robot)
        {
            // OPEN ASSIGNMENT (CASE)
            // Endpoint update support
            var url = Settings.UrlCombine(Settings.RobotManagerUrl, string.Format(Settings.EndpointGetCaseContent, robot.CaseId));
            // The CaseId from the assignment fills the format placeholder of the case content
            // endpoint.
            string[] result = HttpGet(url, robot.Name, robot.Password);
            string outcome = "";
            string msg = "";

            // Command status
            if (String.IsNullOrEmpty(result[0]) || Convert.ToInt32(result[0]) >= 300)
            {
                outcome = GetTimeStampInRTF() +
                    $"{robot.Name} Heartbeat: {robot.HeartbeatIntSec()}s Poll: {robot.WorkPollingIntSec()}s -- Start Case Failed on GET (ID: {robot.CaseId})" + NEWLINE;
                MessageGenerated(outcome, RobotMessageType.Work);

                msg = $@"=================== Error Message ===================" + NEWLINE +
                $" Status code: {result[0]} " + NEWLINE +
                $@"-------------------- Response Content --------------------" + NEWLINE +
                $" {result[1]} " + NEWLINE +
                $@" -------------------- End of Response Content --------------------" + NEWLINE +
                $@"=================== End of Error Message ===================" + NEWLINE;
                MessageGenerated(msg, RobotMessageType.Error);
                return;
            }

            // OK, we can start the case
            string json = result[1];
            // From here CaseId holds the response's caseTypeID, which is what the queue lookup
            // matches and what later log lines show.
            dynamic configObject = JObject.Parse(json);

            // Store the case ID, since its now in the format of CaseName Case ID
            robot.CaseId = (string)configObject.SelectToken("caseTypeID");

            // get config value for later use in post
            QueueManagementInfo queueManagementInfo = mParent.QueueManagementList.FirstOrDefault(q => q.CaseId == robot.CaseId);
            // Overrides come from the first queue entry with that case ID. Timing changes only
            // when min is below max, and then each bound only if positive: min 5 max 20 sets both,
            // min 0 max 20 sets only max, min 20 max 5 sets neither. They stay on the robot for
            // later cases until another entry replaces them.
            if (queueManagementInfo != null)
            {
                // If Min Time and Max Time both specified, then re-calc
                if (queueManagementInfo.ProcessMinTime < queueManagementInfo.ProcessMaxTime)
                {
                    if (queueManagementInfo.ProcessMinTime > 0)
                    {
                        robot.ProcessMinTime = queueManagementInfo.ProcessMinTime;
                    }

                    if (queueManagementInfo.ProcessMaxTime > 0)
                    {
                        robot.ProcessMaxTime = queueManagementInfo.ProcessMaxTime;
                    }
                }

                // A positive failure percent replaces the robot's; zero keeps it.
                if (queueManagementInfo.FailurePercent > 0)
                {
                    robot.FailurePercent = queueManagementInfo.FailurePercent;
                }
            }

            // We do not close the assignment, and we wait until the working time has expired
            // This is mimicking doing actual work
            // The worker threads share mRand, which is not thread-safe.
            lock (mRand)
            {
                // Next excludes its upper bound, so adding 1 makes the maximum reachable: min 5
                // and max 20 give 5 to 20 seconds, and a draw of 12 becomes 12000 ms. A minimum
                // greater than max + 1 makes Next throw ArgumentOutOfRangeException.
                robot.WorkingTimeBoundary = mRand.Next(robot.ProcessMinTime, robot.ProcessMaxTime + 1) * 1000;
            }

            robot.NextState = RobotState.ReportResult;
            // Timing starts only after the boundary is drawn, and the ReportResult gate compares
            // the two.
            robot.WorkingTimeStopwatch.Restart();

            // The target is shown in whole seconds with at least two digits, for example 05s.
            outcome = GetTimeStampInRTF()
                + $"{robot.Name} Heartbeat: {robot.HeartbeatIntSec()}s Poll: {robot.WorkPollingIntSec()}s -- Started Case (ID: {robot.CaseId} Time: {(robot.WorkingTimeBoundary / 1000).ToString("00")}s Target)" + NEWLINE;
            MessageGenerated(outcome, RobotMessageType.Work);
        }

        /// <summary>
        /// Closes the current case with a random outcome and clears it, then returns the robot to
        /// polling or, during a package switch, to the wait before sign-off. ReportAndSignOff also
        /// calls it, without the time gate.
        /// </summary>
        private void Torrovio_ReportCaseResult(Robot robot)
        {
            robot.WorkingTimeStopwatch.Stop();
            // Whole seconds, truncated: 12980 ms is reported as 12.
            var reportedTimeInSeconds = robot.WorkingTimeStopwatch.ElapsedMilliseconds / 1000;

            var allOutcomes = new string[] { "Completed", "Completed with errors", "Did not complete" };
            string reportedOutcome;
            lock (mRand)
            {
                // Next(1, 3) returns 1 or 2, so the provisional outcome is always one of the two
                // failure texts.
                reportedOutcome = allOutcomes[mRand.Next(1, 3)];
                // Next(1, 101) gives 1 to 100, and anything above FailurePercent turns the outcome
                // into Completed. With FailurePercent 20 the draws 21 to 100 complete and 1 to 20
                // keep the failure, about one case in five; 0 never fails and 100 always does.
                if (mRand.Next(1, 101) > robot.FailurePercent)
                {
                    reportedOutcome = allOutcomes[0];
                }
            }

            // The case is identified by AutomationId inside pyWorkPage, while the assignment ID
            // goes into the URL.
            var json = JsonConvert.SerializeObject(new
            {
                content = new
                {
                    pyWorkPage = new
                    {
                        id = robot.AutomationId,
                        caseResult = reportedOutcome
                    }
                }
            });

            var url = Settings.UrlCombine(Settings.RobotManagerUrl, string.Format(Settings.EndpointWorkResult, robot.AssignmentId));
            string[] result = HttpPost(url, json, robot.Name, robot.Password);
            string msg = "";

            if (String.IsNullOrEmpty(result[0]) || Convert.ToInt32(result[0]) >= 300)
            {
                msg = GetTimeStampInRTF() +
                $"{robot.Name} Heartbeat: {robot.HeartbeatIntSec()}s Poll: {robot.WorkPollingIntSec()}s -- Close Case Falied on POST (ID: {robot.CaseId})" + NEWLINE;
                MessageGenerated(msg, RobotMessageType.Work);

                msg = $@"=================== Error Message ===================" + NEWLINE +
                $" Status code: {result[0]} " + NEWLINE +
                $@"-------------------- Response Content --------------------" + NEWLINE +
                $" {result[1]} " + NEWLINE +
                $@" -------------------- End of Response Content --------------------" + NEWLINE +
                $@"=================== End of Error Message ===================" + NEWLINE;
                MessageGenerated(msg, RobotMessageType.Error);
            }
            else
            {
                msg = GetTimeStampInRTF() +
                $"{robot.Name} Heartbeat: {robot.HeartbeatIntSec()}s Poll: {robot.WorkPollingIntSec()}s -- Close Case Succeeded [{reportedOutcome}] (ID: {robot.CaseId} Time: {reportedTimeInSeconds.ToString("00")}s)" + NEWLINE;
                MessageGenerated(msg, RobotMessageType.Work);
            }

            // Reset work case variables
            robot.CaseId = string.Empty;
            // The case fields are cleared whether or not the POST succeeded, so a failed report is
            // not retried and ReportAndSignOff then finds no case to report.
            robot.AssignmentId = string.Empty;
            robot.AutomationId = string.Empty;

            // A package switch learned during the case is acted on only now, after the case is
            // closed.
            if (robot.IsSwitchingPackage)
            {
                robot.NextState = RobotState.WaitBeforeSignOff;
            }
            else
            {
                robot.NextState = RobotState.GetAssignment;
            }
            return;
        }

        /// <summary>
        /// Sends one heartbeat and acts on the command in its response: stop, stop_now, profile, or
        /// a change of package or config.
        /// </summary>
        private void Torrovio_SendHeartbeatMessage(Robot robot)
        {
            string content;

            // Package and config go into the body only while not switching and when a PackageId is
            // set; otherwise only the application status is sent.
            var doWithUpdatePackageId = true;
            if (robot.IsSwitchingPackage || string.IsNullOrWhiteSpace(robot.PackageId))
            {
                doWithUpdatePackageId = false;
            }

            if (doWithUpdatePackageId)
            {
                content = JsonConvert.SerializeObject(new
                {
                    path = "Torrovio-Robot-Heartbeat",
                    command = "pyStartCase",
                    applicationStatus = robot.ApplicationStatus,
                    body = new
                    {
                        packageId = robot.PackageId,
                        configId = robot.ConfigId
                    }
                });
            }
            else
            {
                content = JsonConvert.SerializeObject(new
                {
                    path = "Torrovio-Robot-Heartbeat",
                    command = "pyStartCase",
                    applicationStatus = robot.ApplicationStatus
                });
            }

            var url = Settings.UrlCombine(Settings.RobotManagerUrl, Settings.EndpointHeartbeat);
            // Posted as the robot; an empty status from a caught exception counts as failure like
            // any code of 300 or more.
            var postResponse = HttpPost(url, content, robot.Name, robot.Password);

            bool heartbeatFailed;
            if (String.IsNullOrEmpty(postResponse[0]) || Convert.ToInt32(postResponse[0]) >= 300)
            {
                heartbeatFailed = true;
            }
            else
            {
                heartbeatFailed = false;
            }

            var outcome = heartbeatFailed ? "Failed" : "Succeeded";

            string msg = GetTimeStampInRTF() + $"{robot.Name} Heartbeat: {robot.HeartbeatIntSec()}s Poll: {robot.WorkPollingIntSec()}s -- Send Heartbeat {outcome}" + NEWLINE; ;
            MessageGenerated(msg, RobotMessageType.Heartbeat);

            msg = GetTimeStampInRTF() + $"{robot.Name} Heartbeat: {robot.HeartbeatIntSec()}s Poll: {robot.WorkPollingIntSec()}s -- Current PackageId: {robot.PackageId}, ConfigId: {robot.ConfigId}" + NEWLINE;
            MessageGenerated(msg, RobotMessageType.Polling);

            if (heartbeatFailed)
            {
                msg = $@"=================== Error Message ===================" + NEWLINE +
                $" Status code: {postResponse[0]} " + NEWLINE +
                $@"-------------------- Response Content --------------------" + NEWLINE +
                $" {postResponse[1]} " + NEWLINE +
                $@" -------------------- End of Response Content --------------------" + NEWLINE +
                $@"=================== End of Error Message ===================" + NEWLINE;
                MessageGenerated(msg, RobotMessageType.Error);
                // A failed heartbeat carries no command, and the robot's state is left unchanged.
                return;
            }

            // Parse or token errors from the heartbeat response are logged. The robot's state then
            // stays as the commands before the error left it.
            try
            {
                string json = postResponse[1];
                dynamic configObject = JObject.Parse(json);

                string newPackageId = (string)configObject.SelectToken("package_id");
                string newConfigId = (string)configObject.SelectToken("config_id");
                string command = (string)configObject.SelectToken("command");

                // A response without a command returns here, so package and config changes are
                // acted on only when some command is present.
                if (string.IsNullOrEmpty(command))
                {
                    return;
                }
                switch (command)
                {
                    case "stop":
                        // stop: the robot first waits SwitchingTime seconds and then signs off,
                        // posting a stop status before the sign-off because IsStop is set. The
                        // return skips the package fields.
                        robot.NextState = RobotState.WaitBeforeSignOff;
                        // 'IsStop' origin flag will be reset.
                        robot.IsStop = true;
                        MessageGenerated(GetTimeStampInRTF() + " Stop command received." + NEWLINE, RobotMessageType.Heartbeat);
                        return;
                    // stop_now: sign-off on the next step without the wait; unlike stop it carries
                    // on to the package check below.
                    case "stop_now":
                        // 'IsStop' origin flag will be reset.
                        robot.NextState = RobotState.SignOff;
                        robot.IsStop = true;
                        MessageGenerated(GetTimeStampInRTF() + " Stop_Now command received." + NEWLINE, RobotMessageType.Heartbeat);
                        break;
                    // profile: the intervals are reloaded within this heartbeat, and the package
                    // check below still runs. Any other command text is ignored and also reaches
                    // the package check.
                    case "profile":
                        MessageGenerated(GetTimeStampInRTF() + " Profile command received." + NEWLINE, RobotMessageType.Profile);
                        Torrovio_GetRobotProfile(robot);
                        break;
                }

                // A blank package ID means no switch is requested.
                if (string.IsNullOrWhiteSpace(newPackageId))
                {
                    return;
                }

                // A blank config is normalised to null so that it matches a robot whose ConfigId
                // is null: robot config null and an empty config_id compare equal and cause no
                // switch.
                if (string.IsNullOrWhiteSpace(newConfigId))
                {
                    newConfigId = null;
                }

                // Any difference in either ID starts a switch. Only a robot in GetAssignment is
                // sent straight to the wait; one in GetCase or ReportResult finishes its case
                // first, and Torrovio_ReportCaseResult then routes it to WaitBeforeSignOff.
                if (newPackageId != robot.PackageId || newConfigId != robot.ConfigId)
                {
                    //Switching package the case will be terminated in next signoff
                    robot.IsSwitchingPackage = true;
                    // The new IDs are stored now, but while IsSwitchingPackage is set they are
                    // left out of heartbeat bodies.
                    robot.PackageId = newPackageId;
                    robot.ConfigId = newConfigId;

                    //Force termination, if polling work.
                    if (robot.NextState == RobotState.GetAssignment)
                    {
                        // From GetAssingment to SignOff will be following previous command.
                        robot.NextState = RobotState.WaitBeforeSignOff;
                    }

                    msg = GetTimeStampInRTF() + $"{robot.Name} Heartbeat: {robot.HeartbeatIntSec()}s Poll: {robot.WorkPollingIntSec()}s -- Switching Package now." + NEWLINE;
                    MessageGenerated(msg, RobotMessageType.Heartbeat);
                    msg = GetTimeStampInRTF() + $"{robot.Name} Heartbeat: {robot.HeartbeatIntSec()}s Poll: {robot.WorkPollingIntSec()}s -- New PackageId: {newPackageId}, ConfigId: {newConfigId}" + NEWLINE;
                    MessageGenerated(msg, RobotMessageType.Heartbeat);
                }
            }
            catch (Exception e)
            {
                // Only the exception message is logged, under Error; nothing is retried.
                MessageGenerated(GetTimeStampInRTF() + $"{robot.Name} -- Heartbeat response could not be handled: {e.Message}" + NEWLINE, RobotMessageType.Error);
            }
        }

        /// <summary>
        /// Starts the robot's wait of SwitchingTime seconds, so 15 gives 15000 ms, and makes
        /// SignOff the next step; heartbeats continue during the wait because both loops check them
        /// before IsWaiting. Always returns true.
        /// </summary>
        private bool Torrovio_SwitchingPackageWaitBeforeSignoff(Robot robot)
        {
            robot.StartWait(mInfo.SwitchingTime * 1000);
            robot.NextState = RobotState.SignOff;
            return true;
        }

        /// <summary>
        /// Signs the robot off. Returns false on any failed POST and leaves NextState unchanged, so
        /// a state loop tries again next pass and ReportAndSignOff retries up to three times.
        /// </summary>
        private bool Torrovio_SignOffRobot(Robot robot)
        {
            string content;
            string url;
            // With IsStop set, the stop command is acknowledged as delivered before the sign-off;
            // a failed acknowledgement returns before the sign-off is attempted, and a retry
            // repeats both calls.
            if (robot.IsStop)
            {
                //STOP_NOW IS NOT DESIRABLE TO RESERVE THE STATUS CODE - 501
                content = JsonConvert.SerializeObject(new
                {
                    robotName = robot.Name,
                    code = "stop",
                    status = "delivered",
                    message = ""
                });
                url = Settings.UrlCombine(Settings.RobotManagerUrl, Settings.EndpointCommandStatus);
                string[] response = HttpPost(url, content, robot.Name, robot.Password);

                if (String.IsNullOrEmpty(response[0]) || Convert.ToInt32(response[0]) >= 300)
                {
                    string msg = $@"=================== Error Message ===================" + NEWLINE +
                    $" Robot {robot.Name} Command status FAILED: status code: {response[0]} " + NEWLINE +
                    $@"-------------------- Response Content --------------------" + NEWLINE +
                    $" {response[1]} " + NEWLINE +
                    $@"-------------------- End of Response Content --------------------" + NEWLINE +
                    $@"=================== End of Error Message ===================" + NEWLINE;
                    MessageGenerated(msg, RobotMessageType.CommandStatus);
                    return false;
                }
                else
                {
                    string msg = GetTimeStampInRTF() + $"{robot.Name} Command Status for command [STOP] delivered." + NEWLINE;
                    MessageGenerated(msg, RobotMessageType.CommandStatus);
                }
            }

            //SIGNOFF
            content = JsonConvert.SerializeObject(new
            {
                path = "Torrovio-Robot-Signoff",
                command = "pyStartCase"
            });

            // The sign-off is posted with the robot's own credentials.
            url = Settings.UrlCombine(Settings.RobotManagerUrl, Settings.EndpointSignoff);
            string[] result = HttpPost(url, content, robot.Name, robot.Password);

            bool signOffFailed;
            if (String.IsNullOrEmpty(result[0]) || Convert.ToInt32(result[0]) >= 300)
            {
                signOffFailed = true;
            }
            else
            {
                signOffFailed = false;
            }
            var outcome = signOffFailed ? "Failed" : "Succeeded";

            string signOffMsg = GetTimeStampInRTF() + $"{robot.Name} Heartbeat: {robot.HeartbeatIntSec()}s Poll: {robot.WorkPollingIntSec()}s -- Robot Signoff {outcome}" + NEWLINE; ;
            MessageGenerated(signOffMsg, RobotMessageType.Registration);

            if (signOffFailed)
            {
                string msg = $@"=================== Error Message ===================" + NEWLINE +
                    $@" Status code: {result[0]} " + NEWLINE +
                    $@"-------------------- Response Content --------------------" + NEWLINE +
                    $@" {result[1]} " + NEWLINE +
                    $@" -------------------- End of Response Content --------------------" + NEWLINE +
                    $@"=================== End of Error Message ===================" + NEWLINE;
                MessageGenerated(msg, RobotMessageType.Error);
                return false;
            }

            // After a switching sign-off the robot is Reset and then made to wait another
            // SwitchingTime seconds before it steps again.
            if (robot.IsSwitchingPackage)
            {
                robot.Reset();
                robot.StartWait(mInfo.SwitchingTime * 1000);
            }

            // A stopped robot is Reset and removed from the session through RemoveRobot, which in
            // asynchronous mode disposes its worker; when called from RunRobot that is the thread
            // running this code.
            if (robot.IsStop)
            {
                robot.Reset();
                // It will be remove from mRobotList in FormMain
                RemoveRobot(robot);
            }

            return true;
        }

        #endregion Torrovio API Calls

        #region HttpCalls

        /// <returns>[0] - HttpCode, [1] - Content</returns>
        private string[] HttpGet(string url, string username, string password)
        {
            // Performs a GET and returns the status code as decimal text, the body, and the ETag
            // tag as a third entry, empty when there is none. Any exception, including a failed
            // body read, is logged and turned into three empty strings, which callers treat as
            // failure through the empty status.
            try
            {
                var response = RobotClient.HttpGet(url, username, password);
                string eTag = "";
                if (response.Headers.ETag != null)
                {
                    eTag = response.Headers.ETag.Tag;
                }
                // Status codes become their numeric text, so NotFound becomes 404, which callers
                // parse with Convert.ToInt32.
                return new[] { ((int)response.StatusCode).ToString(), response.Content.ReadAsStringAsync().Result, eTag };
            }
            catch (Exception)
            {
                MessageGenerated("FATAL -- Exception on GET call", RobotMessageType.Error);
            }

            return new[] { string.Empty, string.Empty, string.Empty };
        }

        /// <returns>[0] - HttpCode, [1] - Content</returns>
        private string[] HttpPost(string url, string content, string username, string password)
        {
            // Same contract as HttpGet but with two entries, status text and body; an exception is
            // logged with its message and yields two empty strings.
            try
            {
                var response = RobotClient.HttpPost(url, content, username, password);

                return new[] { ((int)response.StatusCode).ToString(), response.Content.ReadAsStringAsync().Result };
            }
            catch (Exception e)
            {
                MessageGenerated("FATAL -- Exception on POST call\n" + e.Message, RobotMessageType.Error);
            }
            return new[] { string.Empty, string.Empty };
        }

        #endregion HttpCalls
    }
}
