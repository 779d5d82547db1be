/*
 * Callback signature that reports a queue name with its current integer count.
 */
namespace RpaRobotSimulator
{
    public delegate void UpdateCaseCountHandler(string QueueName, int curCount);
}
