/*
 * Runs simulated robot sessions and relays their messages. Each started simulation gets its own
 * RobotSession, which loops on a separate thread and is kept in a map under a handle id that is
 * also written onto its info. A single runtime session, built from the main form, takes robots
 * added one at a time; in synchronous mode its loop thread starts on the first AddRobot. Every
 * session reports through SendMessage, which raises MessageGenerated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using System.Net.Http;
using System.Net.Http.Headers;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

namespace RpaRobotSimulator
{
    public class RobotSimulator
    {
        public RobotSimulator(BaseForm main)
        {
            mRobotSimQueueList = new Dictionary<string, RobotSession>();
            mRand = new Random();

            mRPARuntimeSession = new RobotSession(main);
            mRPARuntimeSession.MessageGenerated += SendMessage;
        }
        
        #region Public Methods
        public void StartSimulation(RobotSimulationInfo info, BaseForm mainForm = null, int seedOffset = 0)
        {
            // A non-empty handle means this info is already running, so no second session is
            // created for it.
            if (!string.IsNullOrEmpty(info.SimulationHandleId))
            {
                return;
            }

            var robotSession = new RobotSession(info, mainForm, seedOffset);
            robotSession.MessageGenerated += SendMessage;

            // For a work basket "Basket" this gives a handle such as "Basket-48213", with the
            // number drawn from 10000 to 99999. Dictionary.Add throws if the same handle is drawn
            // while an earlier one is still in the map.
            var handleId = $"{info.WorkBasket}-{mRand.Next(10000, 100000)}";

            mRobotSimQueueList.Add(handleId, robotSession);
            // The handle is written back so that the Stop methods and UpdateApplicationStatus can
            // find the session from the info alone.
            info.SimulationHandleId = handleId;

            // The thread object is not kept. Stopping goes through StopLoopThroughRobots on the
            // session held in the map.
            var thread = new Thread(robotSession.StartLoopThroughRobots);
            thread.Start();
        }

        public void SetRPAInfoForSession(RobotSimulationInfo info)
        {
            mRPARuntimeSession.Info = info;
        }

        public void AddRobot(Robot robot, bool IsKill = false)
        {
            // The runtime loop thread starts at most once, and only in synchronous mode. Otherwise
            // the robot is just handed to the session.
            if (Settings.IsSynchronous && mRPARobotWorker == null)
            {
                mRPARobotWorker = new Thread(mRPARuntimeSession.StartLoopThroughRobots);
                mRPARobotWorker.Start();
            }

            mRPARuntimeSession.AddRobot(robot);
        }
        public void RemoveRobot(Robot robot, bool IsKill = false)
        {
            if (mRPARuntimeSession != null)
            {
                mRPARuntimeSession.RemoveRobot(robot, IsKill);
            }
        }

        public Dictionary<string, string> GetRobotsStatus(IList<Robot> robots)
        {
            var returnJsonList = new Dictionary<string, string>();
            // Without a runtime session the caller gets an empty dictionary.
            if (mRPARuntimeSession != null)
            {
                returnJsonList = mRPARuntimeSession.GetRobotsStatus(robots);  
            }

            return returnJsonList;
        }

        public bool IsRobotRunning(Robot robot)
        {
            return mRPARuntimeSession != null && mRPARuntimeSession.IsRobotRunning(robot);
        }
        
        public void StartSimulations(RobotSimulationInfo[] infos, MainForm form)
        {
            // Each simulation gets a distinct seed offset, so three infos receive 1000, 2000 and
            // 3000.
            var seedOffset = 1000;
            foreach (var info in infos)
            {
                StartSimulation(info, form, seedOffset);
                seedOffset += 1000;
            }
        }

        /// <summary>
        /// Stops every session, the runtime session of the robots added one by one among them, but
        /// leaves the handles in the map and on the infos, unlike StopSimulation.
        /// </summary>
        public void Shutdown()
        {
            mRPARuntimeSession?.StopLoopThroughRobots();
            if (mRobotSimQueueList == null)
            {
                return;
            }

            foreach (var robots in mRobotSimQueueList.Values)
            {
                robots.StopLoopThroughRobots();
            }
        }

        //Only stops given simulation
        public void StopSimulation(RobotSimulationInfo info)
        {
            if (string.IsNullOrEmpty(info.SimulationHandleId))
            {
                return;
            }

            // An unknown handle leaves the info unchanged. A found session is stopped, removed and
            // its handle cleared, so the info can be started again.
            if (mRobotSimQueueList.TryGetValue(info.SimulationHandleId, out RobotSession session))
            {
                session.StopLoopThroughRobots();
                mRobotSimQueueList.Remove(info.SimulationHandleId);
                info.SimulationHandleId = string.Empty;
            }
        }
        public void StopSimulations(RobotSimulationInfo[] infos)
        {
            foreach (var info in infos)
            {
                // Infos that were never started or are already stopped are skipped. The rest go
                // through the same steps as StopSimulation.
                if (string.IsNullOrEmpty(info.SimulationHandleId))
                {
                    continue;
                }

                if (mRobotSimQueueList.TryGetValue(info.SimulationHandleId, out RobotSession session))
                {
                    session.StopLoopThroughRobots();
                    mRobotSimQueueList.Remove(info.SimulationHandleId);
                    info.SimulationHandleId = string.Empty;
                }
            }
        }

        public void UpdateApplicationStatus(RobotSimulationInfo info)
        {
            // A null info or handle does nothing, and an empty or stale handle simply misses the
            // lookup.
            if (info != null && info.SimulationHandleId != null && mRobotSimQueueList.TryGetValue(info.SimulationHandleId, out RobotSession session))
            {
                // Every robot of the simulation gets the status.
                session.RobotList.ForEach(robot => robot.ApplicationStatus = info.RobotApplicationStatus);
            }
        }

        public void SendMessage(string message, RobotMessageType type)
        {
            if (MessageGenerated != null)
            {
                MessageGenerated.Invoke(message, type);
            }
        }

        #endregion

        #region Private variables

        /// <summary>
        /// Maps each handle id to its running simulation session.
        /// </summary>
        private readonly Dictionary<string, RobotSession> mRobotSimQueueList;
        private readonly Random mRand;
        private RobotSession mRPARuntimeSession;
        /// <summary>
        /// Set on the first synchronous AddRobot, which keeps a second runtime loop from starting.
        /// </summary>
        private Thread mRPARobotWorker;
        private bool mShouldSuspendGNW;
        #endregion

        #region Public event handlers
        public event SendMessageHandler MessageGenerated;
        #endregion
    }
}
