/*
 * Maps JSON whose caseTypes array lists case types, each with ID, name and CanCreate kept as
 * strings.
 */
using Newtonsoft.Json;

namespace RpaRobotSimulator
{
    public class CaseDataDTO
    {
        [JsonProperty("caseTypes")]
        public CaseData[] CaseTypes { get; set; }
    }

    public class CaseData
    {
        [JsonProperty("CanCreate")]
        public string CanCreate { get; set; }

        [JsonProperty("ID")]
        public string Id { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        /// <summary>
        /// Text display of a CaseData shows only its ID.
        /// </summary>
        public override string ToString()
        {
            return Id;
        }
    }
}
