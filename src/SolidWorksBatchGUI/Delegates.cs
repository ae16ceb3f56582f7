namespace SolidWorksBatchGUI
{
    /// <summary>
    /// Passed to Invoke by worker threads: a line for the status box.
    /// </summary>
    public delegate void updateStatusDelegate(string update);

    /// <summary>
    /// Passed to Invoke by worker threads: the text of the ETA label.
    /// </summary>
    public delegate void updateETA(string updateText);
}
