using System;
using System.Net;
using System.Net.Http;
using System.Text;

namespace RpaRobotSimulator
{
    /// <summary>
    /// HTTP calls of the robots. Basic mode sends the user name and password; Kerberos mode signs
    /// in with the process's credentials and names the operator in the OperatorID header.
    /// </summary>
    public static class RobotClient
    {
        public static HttpResponseMessage HttpGet(string url, string username, string password)
        {
            return GetClient(username, password).GetAsync(url).Result;
        }

        public static HttpResponseMessage HttpPost(string url, string jsonContent, string username, string password)
        {
            var content = new StringContent(jsonContent, Encoding.UTF8, "application/json");
            return GetClient(username, password).PostAsync(url, content).Result;
        }

        private static HttpClient GetClient(string username, string password)
        {
            HttpClientHandler handler = new HttpClientHandler();
            handler.Proxy = WebRequest.DefaultWebProxy;

            HttpClient client;
            if (Settings.AuthenticationMode == ServerAuthMode.Kerberos)
            {
                handler.UseDefaultCredentials = true;
                client = new HttpClient(handler);

                if (!string.IsNullOrWhiteSpace(username))
                {
                    client.DefaultRequestHeaders.Add("OperatorID", Convert.ToBase64String(Encoding.UTF8.GetBytes(username)));
                }
            }
            else
            {
                client = new HttpClient(handler);
                string encodedValue = Convert.ToBase64String(Encoding.ASCII.GetBytes($"{username}:{password}"));
                client.DefaultRequestHeaders.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Basic", encodedValue);
            }

            return client;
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
