namespace RpaRobotSimulator
{
    /// <summary>
    /// One automatic case creation started from the basic window.
    /// </summary>
    public class QueueManagementBasicInfo
    {
        public QueueManagementInfo QueueInfo { get; set; }
    }
}
