/*
 * Maps a settings JSON object onto properties through Newtonsoft.Json attributes, so each
 * snake_case key fills the property beneath it. A key missing from the JSON leaves its property at
 * the default value, null or false.
 */
using Newtonsoft.Json;

namespace RpaRobotSimulator
{
    public class SettingsFileDto
    {
        [JsonProperty("url")]
        public string Url { get; set; }

        [JsonProperty("rpa_service_url")]
        public string UrlRpaService { get; set; }

        [JsonProperty("robot_username")]
        public string RobotUsername { get; set; }

        [JsonProperty("robot_password")]
        public string RobotPassword { get; set; }

        [JsonProperty("queue_username")]
        public string QueueUsername { get; set; }

        [JsonProperty("queue_password")]
        public string QueuePassword { get; set; }

        /// <summary>
        /// Kept as raw text; nothing here converts it to ServerAuthMode.
        /// </summary>
        [JsonProperty("authentication_mode")]
        public string AuthenticationMode { get; set; }

        [JsonProperty("api_registration_version")]
        public string ApiRegistrationVersion { get; set; }

        [JsonProperty("api_heartbeat_version")]
        public string ApiHeartbeatVersion { get; set; }

        [JsonProperty("api_signoff_version")]
        public string ApiSignoffVersion { get; set; }

        [JsonProperty("api_profile_version")]
        public string ApiProfileVersion { get; set; }

        [JsonProperty("proxy_url")]
        public string ProxyServer { get; set; }

        /// <summary>
        /// Held as a string, so callers must parse it before they can use it as a number.
        /// </summary>
        [JsonProperty("proxy_port")]
        public string Port { get; set; }

        [JsonProperty("use_proxy")]
        public bool UseProxy { get; set; }
    }
}
