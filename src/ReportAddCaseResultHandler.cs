/*
 * Callback signature that receives one message string about an added case result.
 */
namespace RpaRobotSimulator
{
    public delegate void ReportAddCaseResultHandler(string message);
}
