using Newtonsoft.Json;
using System.Collections.Generic;

namespace RpaRobotSimulator
{
    /// <summary>
    /// Body of the server's RM/details answer: the endpoints it serves, each by name and path.
    /// </summary>
    public class EndpointCollection
    {
        [JsonProperty("endpoints")]
        public List<Endpoint> Endpoints { get; set; } = new List<Endpoint>();
    }

    public class Endpoint
    {
        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("path")]
        public string Path { get; set; }
    }
}
