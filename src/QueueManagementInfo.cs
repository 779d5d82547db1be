/*
 * Holds the settings for one queue: a desired case count range, a queue name and case id,
 * processing time bounds, a failure percentage and a running flag. IsReady checks only the count
 * range and the name.
 */
namespace RpaRobotSimulator
{
    public class QueueManagementInfo
    {
        public QueueManagementInfo()
        {
            IsRunning = false;
        }

        public int DesiredCaseCountMax { get; set; }

        public int DesiredCaseCountMin { get; set; }

        public string QueueName { get; set; }

        public string CaseId { get; set; }

        public bool IsRunning { get; set; }
        public int CurrentCaseCount { get; set; }
        public int ProcessMinTime { get; set; }
        public int ProcessMaxTime { get; set; }
        public int FailurePercent { get; set; }

        public bool IsReady()
        {
            {
                // Both bounds must be positive and in order. Min 5 with Max 3 fails, while Min 4
                // with Max 4 passes.
                if (DesiredCaseCountMin <= 0 || DesiredCaseCountMax <= 0 || DesiredCaseCountMax < DesiredCaseCountMin)
                {
                    return false;
                }
            }
            if (string.IsNullOrWhiteSpace(QueueName))
            {   
                return false;
            }
            return true;
        }
    }
}
