using System.Net.Http;
using System.Text;

namespace RpaRobotSimulator
{
    /// <summary>
    /// HTTP calls of the robots, with the same client as the queue management: Basic mode sends the
    /// user name and password; Kerberos mode signs in with the process's credentials and names the
    /// operator in the OperatorID header.
    /// </summary>
    public static class RobotClient
    {
        public static HttpResponseMessage HttpGet(string url, string username, string password)
        {
            return QueueManager.GetClient(username, password).GetAsync(url).Result;
        }

        public static HttpResponseMessage HttpPost(string url, string jsonContent, string username, string password)
        {
            var content = new StringContent(jsonContent, Encoding.UTF8, "application/json");
            return QueueManager.GetClient(username, password).PostAsync(url, content).Result;
        }
    }

    /// <summary>
    /// HTTP calls of the robot service operator, handed on to RobotClient.
    /// </summary>
    public static class RpaServiceClient
    {
        public static HttpResponseMessage HttpGet(string url, NetworkCredential credential)
        {
            return RobotClient.HttpGet(url, credential.Username, credential.Password);
        }

        public static HttpResponseMessage HttpPost(string url, string jsonBody, NetworkCredential credential)
        {
            return RobotClient.HttpPost(url, jsonBody, credential.Username, credential.Password);
        }
    }
}
