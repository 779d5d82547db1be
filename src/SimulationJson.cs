/*
 * Root of the simulation JSON: three arrays, each bound by an attribute to a top-level key. A
 * missing key leaves its array null.
 */
using Newtonsoft.Json;

namespace RpaRobotSimulator
{
    public class SimulationJson
    {
        [JsonProperty("RobotSimulation")]
        public RobotSimulationInfo[] RobotSimulations { get; set; }

        [JsonProperty("RobotService")]
        public RPAServiceInfo[] RobotServices { get; set; }

        [JsonProperty("QueueManagement")]
        public QueueManagementInfo[] QueueManagementProfiles { get; set; }
    }
}
