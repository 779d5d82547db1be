/*
 * Carries the settings for one simulated group of robots and the handle of its run. IsReady checks
 * the robot count, name prefix, work basket and time range before a run.
 */
namespace RpaRobotSimulator
{
    /*
     * Contains the information needed to run a RobotSimulation
     */
    public class RobotSimulationInfo
    {
        public RobotSimulationInfo()
        {
            IsRunning = false;
        }

        public int RobotCount { get; set; }
        public string RobotNamePrefix { get; set; }
        public string WorkBasket { get; set; }
        public int ProcTimeMin { get; set; }

        public int ProcTimeMax { get; set; }
        public int FailurePercentage { get; set; }
        public bool IsRunning { get; set; }

        /// <summary>
        /// RobotSimulator.StartSimulation sets this and StopSimulation clears it. While it is
        /// non-empty, StartSimulation ignores this info.
        /// </summary>
        public string SimulationHandleId { get; set; }
        public string StartupPackage { get; set; }

        public string StartupConfig { get; set; }

        public int SwitchingTime { get; set; }

        /// <summary>
        /// Starts true and is copied onto every robot of the simulation by UpdateApplicationStatus.
        /// </summary>
        public bool RobotApplicationStatus { get; set; } = true;

        public bool IsReady()
        {
            // A count of zero fails here.
            if (RobotCount == 0)
            {
                return false;
            }

            if (string.IsNullOrWhiteSpace(RobotNamePrefix))
            {
                return false;
            }

            if (string.IsNullOrWhiteSpace(WorkBasket))
            {
                return false;
            }

            // Equal bounds pass. ProcTimeMin 10 with ProcTimeMax 5 fails, and so does any negative
            // bound.
            if (ProcTimeMin < 0 || ProcTimeMax < 0 || ProcTimeMin > ProcTimeMax)
            {
                return false;
            }
            return true;
        }
    }
}
