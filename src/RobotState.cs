/*
 * Steps of a robot's work cycle, from registration through sign-off.
 */
namespace RpaRobotSimulator
{
    public enum RobotState
    {
        Registration,
        GetProfile,
        GetAssignment,
        GetCase,
        ReportResult,
        WaitBeforeSignOff,
        SignOff
    }
}
