/*
 * Holds the queue manager, optional robot and service simulators, and three binding lists of robot
 * simulations, service simulations and queue profiles. The lists are saved together as one
 * indented JSON document and loaded back by clearing and refilling them in place, so controls
 * bound to them see the change. Only the queue manager is created here; the two simulators stay
 * null unless a derived form sets them. Every read, parse, serialize and write error is shown in a
 * message box and the method returns without rethrowing. The virtual methods at the end are empty
 * hooks for derived forms.
 */
namespace RpaRobotSimulator
{
    using Newtonsoft.Json;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;

    public class BaseForm : Form
    {
        protected RobotSimulator mRobotSimulator;
        protected QueueManager mQueueManager;
        protected RPAServiceSimulator mRpaServiceSimulator;
        protected BindingList<QueueManagementInfo> mQueueManagementList;
        protected BindingList<RPAServiceInfo> mRpaServiceSimList;
        protected BindingList<RobotSimulationInfo> mRobotSimList;

        /// <summary>
        /// Read from Settings once, when the form is constructed.
        /// </summary>
        protected string mDefaultSimFile = Settings.SimDataFilePath;

        public RobotSimulator RobotSimulator
        {
            get { return mRobotSimulator; }
        }

        public QueueManager QueueManager
        {
            get { return mQueueManager; }
        }

        public RPAServiceSimulator RpaServiceSimulator
        {
            get { return mRpaServiceSimulator; }
        }

        public BindingList<QueueManagementInfo> QueueManagementList
        {
            get { return mQueueManagementList; }
        }

        public BaseForm()
        {
            mRobotSimList = new BindingList<RobotSimulationInfo>();
            mQueueManagementList = new BindingList<QueueManagementInfo>();
            mRpaServiceSimList = new BindingList<RPAServiceInfo>();

            mQueueManager = new QueueManager();
        }

        /// <summary>
        /// A missing file or a read error returns with all three lists untouched.
        /// </summary>
        protected void LoadJsonFile(string path)
        {
            if (!File.Exists(path))
            {
                return;
            }

            string jsonData;
            try
            {
                jsonData = File.ReadAllText(path);
            }
            catch (Exception e)
            {
                MessageBoxEx.Show(this, e.ToString());
                return;
            }

            // The lock only holds off other code that locks the same list object.
            lock (mRobotSimList)
            {
                try
                {
                    // Each list is cleared just before it is refilled, so an exception partway
                    // through leaves earlier lists replaced and later ones as they were.
                    var jsonObject = JsonConvert.DeserializeObject<SimulationJson>(jsonData);
                    mRobotSimList.Clear();
                    if (jsonObject.RobotSimulations != null)
                    {
                        foreach (var item in jsonObject.RobotSimulations)
                        {
                            if (item != null)
                            {
                                // Loaded robots, services and queue profiles always start stopped,
                                // whatever state or handle was saved. Null entries in any section
                                // are skipped.
                                item.IsRunning = false;
                                item.SimulationHandleId = null;
                                mRobotSimList.Add(item);
                            }
                        }
                    }

                    mRpaServiceSimList.Clear();
                    if (jsonObject.RobotServices != null)
                    {
                        foreach (var item in jsonObject.RobotServices)
                        {
                            if (item != null)
                            {
                                item.IsRunning = false;
                                // Only service entries get a reference back to this form.
                                item.Parent = this;
                                mRpaServiceSimList.Add(item);
                            }
                        }
                    }

                    mQueueManagementList.Clear();
                    if (jsonObject.QueueManagementProfiles != null)
                    {
                        foreach (var item in jsonObject.QueueManagementProfiles)
                        {
                            if (item != null)
                            {
                                item.IsRunning = false;
                                mQueueManagementList.Add(item);
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    MessageBoxEx.Show(this, e.ToString());
                    return;
                }

            }
        }

        /// <summary>
        /// A null or empty path saves to a new default file; ToArray takes a snapshot of each list
        /// at this moment.
        /// </summary>
        protected void SaveJsonFile(string path)
        {
            if (string.IsNullOrEmpty(path))
            {
                path = GetDefaultSaveFilePath();
            }

            string json;
            try
            {
                SimulationJson saveRobotsFormat = new SimulationJson
                {
                    RobotSimulations = mRobotSimList.ToArray(),
                    RobotServices = mRpaServiceSimList.ToArray(),
                    QueueManagementProfiles = mQueueManagementList.ToArray()
                };
                // If serialization fails, nothing is written to disk.
                json = JsonConvert.SerializeObject(saveRobotsFormat, Formatting.Indented);
            }
            catch (Exception ex)
            {
                MessageBoxEx.Show(this, ex.ToString());
                return;
            }

            try
            {
                File.WriteAllText(path, json);
            }
            catch (Exception e)
            {
                MessageBoxEx.Show(this, e.ToString());
                return;
            }
        }

        /// <summary>
        /// Writes a caller-built object instead of the current lists, with the same path defaulting
        /// and error handling.
        /// </summary>
        protected void SaveJsonFile(string path, SimulationJson jsonObject)
        {
            if (string.IsNullOrEmpty(path))
            {
                path = GetDefaultSaveFilePath();
            }

            string json;
            try
            {
                json = JsonConvert.SerializeObject(jsonObject, Formatting.Indented);
            }
            catch (Exception ex)
            {
                MessageBoxEx.Show(this, ex.ToString());
                return;
            }

            try
            {
                File.WriteAllText(path, json);
            }
            catch (Exception e)
            {
                MessageBoxEx.Show(this, e.ToString());
                return;
            }
        }

        /// <summary>
        /// Picks the first unused name in the current working directory: if robots.sim exists it
        /// tries robots1.sim, then robots2.sim, and so on.
        /// </summary>
        static string GetDefaultSaveFilePath()
        {
            string directory = Directory.GetCurrentDirectory();
            string baseName = "robots";
            string extension = ".sim";
            int counter = 1;
            string path = Path.Combine(directory, baseName + extension);
            while (File.Exists(path))
            {
                path = Path.Combine(directory, baseName + counter + extension);
                counter++;
            }
            return path;
        }

        /// <summary>
        /// No-op defaults; forms that need these updates override them.
        /// </summary>
        public virtual void UpdateToolTip(int rowIndex, Dictionary<string, string> data) { }

        public virtual void UpdateRPAGrid() { }

        public virtual void UpdateRowEditability(int index) { }
    }
}
