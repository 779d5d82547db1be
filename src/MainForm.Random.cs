/*
 * Holds the form's one random number source, shared by its partial class files.
 */
using System;
using System.Windows.Forms;
using RpaRobotSimulator;

namespace RpaRobotSimulator {
    public partial class MainForm : BaseForm
    {
        /// <summary>
        /// Made once in the constructor; template rows draw name numbers 0 to 999 from it.
        /// </summary>
        private Random mRand;
    }
}
