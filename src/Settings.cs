/*
 * Holds the connection, credential and endpoint settings that every window reads. The static
 * constructor loads settings.json from the assembly's folder once, fills defaults for anything
 * missing and derives the endpoint paths. SaveSettings replaces the values, derives the paths
 * again and rewrites the whole file. SetEndpoints picks the paths by version and auth mode, and
 * LoadEndpointCache can overwrite them with the server's own list until the next SetEndpoints. It
 * also generates random passwords and lets borderless windows be dragged.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace RpaRobotSimulator
{
    /// <summary>
    /// Program-wide settings. They are read once from settings.json in the program's folder,
    /// written back by SaveSettings, and the endpoint paths follow the chosen API versions.
    /// </summary>
    public static class Settings
    {
        #region Constants
        private const string SETTINGS_FILE_NAME = "settings.json";
        private const string SIM_FILE_NAME = "robots.sim";
        private const string CASES_PATH = "api/v1/cases";
        /// <summary>
        /// GenerateRandomPassword picks each of its 16 characters from this set independently.
        /// </summary>
        private const string PASSWORD_CHARACTERS = "abcdefghijkmnopqrstuvwxyzABCDEFGHJKLMNPQRSTUVWXYZ23456789";
        private const int PASSWORD_LENGTH = 16;
        /// <summary>
        /// Sent with HTCAPTION as the hit-test code, this makes Windows treat a press as one on the
        /// title bar.
        /// </summary>
        private const int WM_NCLBUTTONDOWN = 0xA1;
        private const int HTCAPTION = 0x2;
        #endregion

        static Settings()
        {
            var settingsFile = new SettingsFileDto();
            // With no file, every value keeps its default; a file holding JSON null deserializes
            // to null, and the ?? keeps the empty DTO.
            if (File.Exists(SettingsFilePath))
            {
                // Text that is not valid JSON throws here, inside the type initializer, so every
                // later use of Settings throws TypeInitializationException.
                settingsFile = JsonConvert.DeserializeObject<SettingsFileDto>(File.ReadAllText(SettingsFilePath)) ?? settingsFile;
            }

            RobotManagerUrl = settingsFile.Url ?? string.Empty;
            RobotManagerUrlRpaService = settingsFile.UrlRpaService ?? string.Empty;
            RobotUsername = settingsFile.RobotUsername ?? string.Empty;
            RobotPassword = settingsFile.RobotPassword ?? string.Empty;
            QueueUsername = settingsFile.QueueUsername ?? string.Empty;
            QueuePassword = settingsFile.QueuePassword ?? string.Empty;
            AuthenticationMode = ParseAuthenticationMode(settingsFile.AuthenticationMode);
            // Missing versions become "1", which SetEndpoints maps to the cases path for each
            // versioned endpoint.
            EndpointVersionRegistration = VersionOrDefault(settingsFile.ApiRegistrationVersion);
            EndpointVersionHeartbeat = VersionOrDefault(settingsFile.ApiHeartbeatVersion);
            EndpointVersionSignoff = VersionOrDefault(settingsFile.ApiSignoffVersion);
            EndpointVersionProfile = VersionOrDefault(settingsFile.ApiProfileVersion);
            // Proxy values are copied as read, so a missing server or port stays null.
            Proxy = new ProxySettings
            {
                UseProxy = settingsFile.UseProxy,
                ProxyServer = settingsFile.ProxyServer,
                Port = settingsFile.Port
            };
            // The Synchronous Processing box starts checked.
            IsSynchronous = true;
            // This must come last, because the paths depend on AuthenticationMode and the four
            // versions set above.
            SetEndpoints();
        }

        #region Properties
        /// <summary>
        /// The robot rows are saved here, next to settings.json.
        /// </summary>
        public static string SimDataFilePath => Path.Combine(ProgramFolder, SIM_FILE_NAME);

        private static string SettingsFilePath => Path.Combine(ProgramFolder, SETTINGS_FILE_NAME);

        /// <summary>
        /// Assembly.Location gives the loaded file's full path, so both files sit beside the
        /// program rather than in the working folder.
        /// </summary>
        private static string ProgramFolder => Path.GetDirectoryName(typeof(Settings).Assembly.Location);

        public static string RobotManagerUrl { get; set; }
        public static string RobotManagerUrlRpaService { get; set; }
        public static string RobotUsername { get; set; }
        public static string RobotPassword { get; set; }
        public static string QueueUsername { get; set; }
        public static string QueuePassword { get; set; }
        public static ServerAuthMode AuthenticationMode { get; set; }
        public static string EndpointVersionRegistration { get; set; }
        public static string EndpointVersionHeartbeat { get; set; }
        public static string EndpointVersionSignoff { get; set; }
        public static string EndpointVersionProfile { get; set; }
        public static ProxySettings Proxy { get; set; }
        /// <summary>
        /// This value is not read from or written to the file, so each start resets it to true.
        /// </summary>
        public static bool IsSynchronous { get; set; }

        public static string EndpointRegistration { get; private set; }
        public static string EndpointHeartbeat { get; private set; }
        public static string EndpointSignoff { get; private set; }
        public static string EndpointRobotProfile { get; private set; }
        public static string EndpointCommandStatus { get; private set; }
        public static string EndpointGetNextWork { get; private set; }
        public static string EndpointGetCaseContent { get; private set; }
        public static string EndpointWorkResult { get; private set; }
        public static string EndpointRpaRegistration { get; private set; }
        public static string EndpointRpaProfile { get; private set; }
        public static string EndpointRpaHeartbeat { get; private set; }
        public static string EndpointRpaCommandStatus { get; private set; }

        /// <summary>
        /// Set once the server's endpoint list has been read; SetEndpoints clears it again.
        /// </summary>
        public static bool IsEndpointCacheLoaded { get; private set; }
        #endregion

        #region Public Methods
        /// <summary>
        /// Takes every setting except the proxy, which is read from Settings.Proxy as
        /// NetworkProxyForm left it.
        /// </summary>
        public static void SaveSettings(string url, string urlRpaService, string username, string password,
            string queueUsername, string queuePassword, string authMode, string registrationVersion,
            string heartbeatVersion, string signoffVersion, string profileVersion)
        {
            RobotManagerUrl = url;
            RobotManagerUrlRpaService = urlRpaService;
            RobotUsername = username;
            RobotPassword = password;
            QueueUsername = queueUsername;
            QueuePassword = queuePassword;
            // The raw mode text goes to the file below, while the parsed value is used in memory;
            // unknown text parses to Basic.
            AuthenticationMode = ParseAuthenticationMode(authMode);
            // Versions are stored as given: an empty one stays empty until the next start turns it
            // into "1", and both give the cases path, since neither is "5" or "6".
            EndpointVersionRegistration = registrationVersion;
            EndpointVersionHeartbeat = heartbeatVersion;
            EndpointVersionSignoff = signoffVersion;
            EndpointVersionProfile = profileVersion;
            SetEndpoints();

            var settingsFile = new SettingsFileDto
            {
                Url = url,
                UrlRpaService = urlRpaService,
                RobotUsername = username,
                RobotPassword = password,
                QueueUsername = queueUsername,
                QueuePassword = queuePassword,
                AuthenticationMode = authMode,
                ApiRegistrationVersion = registrationVersion,
                ApiHeartbeatVersion = heartbeatVersion,
                ApiSignoffVersion = signoffVersion,
                ApiProfileVersion = profileVersion,
                ProxyServer = Proxy.ProxyServer,
                Port = Proxy.Port,
                UseProxy = Proxy.UseProxy
            };
            // The whole file is overwritten, with the proxy fields taken from the current Proxy
            // object.
            File.WriteAllText(SettingsFilePath, JsonConvert.SerializeObject(settingsFile, Formatting.Indented));
        }

        /// <summary>
        /// Sets the paths from the chosen versions, as the Settings tab labels them. Kerberos mode
        /// takes the SSO routes. The endpoint cache is dropped, so the next registration asks the
        /// server again.
        /// </summary>
        public static void SetEndpoints()
        {
            // Example: Kerberos with registration version "5" gives the roboticsSSO/v1/register
            // route, while version "1" gives api/v1/cases.
            string robotics = "PRRestService/" + (AuthenticationMode == ServerAuthMode.Kerberos ? "roboticsSSO" : "robotics") + "/v1/";

            EndpointRegistration = EndpointVersionRegistration == "5" ? robotics + "register" : CASES_PATH;
            EndpointHeartbeat = EndpointVersionHeartbeat == "5" ? robotics + "heartbeat" : CASES_PATH;
            EndpointSignoff = EndpointVersionSignoff == "5" ? robotics + "signoff" : CASES_PATH;
            // The profile path switches on "6", while the other three switch on "5".
            EndpointRobotProfile = EndpointVersionProfile == "6" ? robotics + "profile" : CASES_PATH;
            EndpointCommandStatus = robotics + "commandstatus";
            EndpointGetNextWork = "api/v1/assignments/next";
            // These two paths keep a {0} slot for an id to be formatted in.
            EndpointGetCaseContent = "api/v1/cases/{0}";
            EndpointWorkResult = "api/v1/assignments/{0}";
            EndpointRpaRegistration = robotics + "rpaservice/register";
            EndpointRpaProfile = robotics + "rpaservice/profile";
            EndpointRpaHeartbeat = robotics + "rpaservice/heartbeat";
            EndpointRpaCommandStatus = robotics + "rpaservice/commandstatus";

            // The flag is cleared because the paths just set replace any the server supplied.
            IsEndpointCacheLoaded = false;
        }

        /// <summary>
        /// Puts each endpoint the server names onto its path; names it does not know are ignored.
        /// </summary>
        public static void LoadEndpointCache(IEnumerable<Endpoint> endpoints)
        {
            foreach (var endpoint in endpoints)
            {
                // Names are matched case-sensitively, and when a name repeats in the list, the
                // last path given wins.
                switch (endpoint.Name)
                {
                    case "Registration": EndpointRegistration = endpoint.Path; break;
                    case "Heartbeat": EndpointHeartbeat = endpoint.Path; break;
                    case "Signoff": EndpointSignoff = endpoint.Path; break;
                    case "RobotProfile": EndpointRobotProfile = endpoint.Path; break;
                    case "CommandStatus": EndpointCommandStatus = endpoint.Path; break;
                    case "GetNextWork": EndpointGetNextWork = endpoint.Path; break;
                    case "GetCaseContent": EndpointGetCaseContent = endpoint.Path; break;
                    case "WorkResult": EndpointWorkResult = endpoint.Path; break;
                    case "RpaRegistration": EndpointRpaRegistration = endpoint.Path; break;
                    case "RpaProfile": EndpointRpaProfile = endpoint.Path; break;
                    case "RpaHeartbeat": EndpointRpaHeartbeat = endpoint.Path; break;
                    case "RpaCommandStatus": EndpointRpaCommandStatus = endpoint.Path; break;
                }
            }
            // The flag is set even for an empty list, which leaves the computed paths unchanged.
            IsEndpointCacheLoaded = true;
        }

        /// <summary>
        /// Joins a base URL and a path with exactly one '/' between them.
        /// </summary>
        public static string UrlCombine(string baseUrl, string path)
        {
            // Example: "base/" and "/path" give "base/path"; a null base gives "/path", and a null
            // path gives "base/".
            return (baseUrl ?? string.Empty).TrimEnd('/') + "/" + (path ?? string.Empty).TrimStart('/');
        }

        public static string GenerateRandomPassword(Random random)
        {
            var password = new StringBuilder(PASSWORD_LENGTH);
            for (int i = 0; i < PASSWORD_LENGTH; i++)
            {
                // Next(n) returns 0 to n - 1, so every index is in range; the same seeded Random
                // gives the same password.
                password.Append(PASSWORD_CHARACTERS[random.Next(PASSWORD_CHARACTERS.Length)]);
            }
            return password.ToString();
        }

        /// <summary>
        /// Lets a borderless form be dragged by its body: the press is handed to Windows as a
        /// press on the caption.
        /// </summary>
        public static void SendMessage(IntPtr handle)
        {
            // SendMessage is synchronous, so Windows runs its move loop before this returns.
            SendMessage(handle, WM_NCLBUTTONDOWN, HTCAPTION, 0);
        }
        #endregion

        #region Private Methods
        private static ServerAuthMode ParseAuthenticationMode(string authMode)
        {
            // Matching ignores case, and null or unknown text falls back to Basic; Enum.TryParse
            // also accepts numeric text.
            return Enum.TryParse(authMode, true, out ServerAuthMode mode) ? mode : ServerAuthMode.Basic;
        }

        private static string VersionOrDefault(string version)
        {
            // Only null or empty counts as missing; whitespace is kept and later matches neither
            // "5" nor "6".
            return string.IsNullOrEmpty(version) ? "1" : version;
        }
        #endregion

        #region Windows Native Functions
        [DllImport("user32.dll")]
        public static extern bool ReleaseCapture();

        [DllImport("user32.dll", EntryPoint = "SendMessage")]
        private static extern int SendMessage(IntPtr hWnd, int msg, int wParam, int lParam);
        #endregion
    }
}
