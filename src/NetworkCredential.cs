/*
 * Plain username and password pair that the simulator's HTTP calls send as credentials.
 */
using Newtonsoft.Json;
using System.Net;
using System.Net.Http;

namespace RpaRobotSimulator
{
    public class NetworkCredential
    {
        public string Username { get; set; }
        public string Password { get; set; }
    }
}
