/*
 * Names four RPA service phases: registration, heartbeat, stopping and stopped.
 */
namespace RpaRobotSimulator
{
    public enum RPAServiceState
    {
        Registration,
        Heartbeat,
        Stopping,
        Stopped
    }
}
