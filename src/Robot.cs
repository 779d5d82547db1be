/*
 * Holds the mutable state of one simulated robot: where it is in the RobotState cycle, its
 * credentials and identifiers, its timing settings and four stopwatches. The constructor and Reset
 * both leave it at Registration with every stopwatch stopped and zeroed, so callers start the
 * heartbeat, poll and working stopwatches themselves. StartWait and IsWaiting drive the wait
 * stopwatch as a one-shot timer.
 */
using System.Diagnostics;

namespace RpaRobotSimulator
{
    public class Robot
    {
        /// <summary>
        /// Length of the current one-shot wait. StartWait sets it, and IsWaiting zeroes it once the
        /// wait expires.
        /// </summary>
        private int WaitTimeMilliseconds { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// HeartbeatInterval and WorkPollInterval are in milliseconds, which is why the IntSec
        /// methods divide them by 1000.
        /// </summary>
        public int HeartbeatInterval { get; set; }
        public int WorkPollInterval { get; set; }
        public int WorkingTimeBoundary { get; set; }
        public string AssignmentId { get; set; }
        public string CaseId { get; set; }
        public string Password { get; set; }
        public string AutomationId { get; set; }
        public RobotState NextState { get; set; }
        public bool IsCreated { get; set; }
        public bool IsSwitchingPackage { get; set; }
        public string PackageId { get; set; }
        public string ConfigId { get; set; }
        public bool IsStop { get; set; }
        public bool ApplicationStatus { get; set; }
        public Stopwatch HeartbeatStopwatch { get; private set; }
        public Stopwatch WorkPollStopwatch { get; private set; }
        public Stopwatch WorkingTimeStopwatch { get; private set; }
        public Stopwatch WaitStopWatch { get; private set; }
        public string DispatchUser { get; set; }
        public string DispatcherPassword { get; set; }
        public int ProcessMinTime { get; set; }
        public int ProcessMaxTime { get; set; }
        public int FailurePercent { get; set; }

        public Robot(string name)
        {
            Name = name;
            HeartbeatStopwatch = new Stopwatch();
            WorkPollStopwatch = new Stopwatch();
            WorkingTimeStopwatch = new Stopwatch();
            WaitStopWatch = new Stopwatch();

            NextState = RobotState.Registration;
        }

        /// <summary>
        /// Formats whole seconds as two digits; for example, 15000 prints "15" and 5000 prints
        /// "05".
        /// </summary>
        public string HeartbeatIntSec()
        {
            return (HeartbeatInterval / 1000.0).ToString("00");
        }

        public string WorkPollingIntSec()
        {
            return (WorkPollInterval / 1000.0).ToString("00");
        }

        /// <summary>
        /// Stays false until a caller starts the stopwatch. After that it turns true once strictly
        /// more than HeartbeatInterval milliseconds have passed.
        /// </summary>
        public bool HeartbeatReady()
        {
            if (!HeartbeatStopwatch.IsRunning)
            {
                return false;
            }
            return HeartbeatStopwatch.ElapsedMilliseconds > HeartbeatInterval;
        }

        public void StartWait(int waitTimeMilliseconds)
        {
            WaitStopWatch.Restart();
            WaitTimeMilliseconds = waitTimeMilliseconds;
        }

        /// <summary>
        /// After StartWait(500), this returns true until 500 ms have passed. The first call at or
        /// past 500 ms stops the stopwatch and returns false, and later calls stay false until
        /// StartWait runs again.
        /// </summary>
        public bool IsWaiting()
        {
            if (WaitStopWatch.IsRunning)
            {
                if (WaitStopWatch.ElapsedMilliseconds >= WaitTimeMilliseconds)
                {
                    WaitStopWatch.Reset();
                    WaitTimeMilliseconds = 0;
                    return false;
                }
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Clears only the timers, the state and the two flags. Names, credentials, identifiers,
        /// intervals, IsStop and ApplicationStatus keep their values.
        /// </summary>
        public void Reset()
        {
            HeartbeatStopwatch.Reset();
            WorkPollStopwatch.Reset();
            WorkingTimeStopwatch.Reset();
            WaitStopWatch.Reset();

            NextState = RobotState.Registration;
            IsCreated = false;
            IsSwitchingPackage = false;
        }
    }
}
