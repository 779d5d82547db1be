/*
 * Callback signature that delivers a message string together with its RobotMessageType category.
 */
namespace RpaRobotSimulator
{
    public delegate void SendMessageHandler(string message, RobotMessageType type);
}
