/*
 * Server authentication choices: Basic or Kerberos, one value per mode.
 */
namespace RpaRobotSimulator
{
    public enum ServerAuthMode
    {
        Basic,
        Kerberos
    }
}
