using Newtonsoft.Json;
using System.Collections.Generic;

namespace RpaRobotSimulator
{
    /// <summary>
    /// One robot service row: the robot simulation columns plus the service operator that starts
    /// and stops its robots on the server's command. Only the columns are saved in the .sim file.
    /// </summary>
    public class RPAServiceInfo : RobotSimulationInfo
    {
        public RPAServiceInfo()
        {
            ApplicationStatus = true;
            ServiceState = RPAServiceState.Stopped;
            Robots = new List<Robot>();
        }

        public string RPAServiceName { get; set; }
        public int HeartbeatInterval { get; set; }
        public string RegOpUsername { get; set; }
        public string RegOpPassword { get; set; }
        public bool ApplicationStatus { get; set; }

        [JsonIgnore]
        public BaseForm Parent { get; set; }

        [JsonIgnore]
        public string ServerUrl { get; set; }

        [JsonIgnore]
        public int RowIndex { get; set; }

        [JsonIgnore]
        public string SessionPassword { get; set; }

        [JsonIgnore]
        public RPAServiceState ServiceState { get; set; }

        [JsonIgnore]
        public List<Robot> Robots { get; set; }

        /// <summary>
        /// Ends a run: the robots the service started leave the runtime session (signed off), and
        /// the row is unlocked and redrawn.
        /// </summary>
        public void Reset()
        {
            IsRunning = false;
            foreach (Robot robot in Robots)
            {
                Parent.RobotSimulator.RemoveRobot(robot);
            }
            Robots.Clear();
            Parent.UpdateRowEditability(RowIndex);
            Parent.UpdateRPAGrid();
        }
    }
}
