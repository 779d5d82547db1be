/*
 * Maps a JSON pxResults array whose entries each give a work basket name in pyWorkBasket.
 */
using Newtonsoft.Json;

namespace RpaRobotSimulator
{
    public class WorkbasketDTO
    {
        [JsonProperty("pxResults")]
        public Workbasket[] Workbaskets { get; set; }
    }

    public class Workbasket
    {
        [JsonProperty("pyWorkBasket")]
        public string Name { get; set; }
    }
}
