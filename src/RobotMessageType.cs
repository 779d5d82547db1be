/*
 * Categories for robot messages, passed with each message through SendMessageHandler.
 */
namespace RpaRobotSimulator
{
    public enum RobotMessageType
    {
        Heartbeat,
        Polling,
        Work,
        Registration,
        CommandStatus,
        QueueManagement,
        Error,
        GetEndpoints,
        Profile
    }
}
