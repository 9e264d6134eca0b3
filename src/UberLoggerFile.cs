/*
 * Writes UberLogger messages to a file under Application.persistentDataPath, optionally followed
 * by one formatted line per call-stack frame. The file is truncated when the logger is
 * constructed, and AutoFlush pushes each line to disk as it is written. Log serialises writers
 * with a lock on the instance.
 */
using UnityEngine;

public class UberLoggerFile : UberLogger.ILogger
{
    // Member vars
    private System.IO.StreamWriter LogFileWriter;
    /// <summary>
    /// Set once in the constructor. When false, Log writes only the message line.
    /// </summary>
    private bool IncludeCallStacks;

    /// <summary>
    /// Construct a new unity logger file.
    /// </summary>
    /// <param name="filename">The file to log to. This must not have any path info as we will prefix it with the application data path.</param>
    public UberLoggerFile(string filename) : this(filename, true)
    {
    }

    /// <summary>
    /// Construct a new unity logger file
    /// </summary>
    /// <param name="filename">The file to log to. This must not have any path info as we will prefix it with the application data path.</param>
    /// <param name="includeCallStacks">True if we should include call stack info.</param>
    public UberLoggerFile(string filename, bool includeCallStacks)
    {
        // Save the include callstack setting.
        IncludeCallStacks = includeCallStacks;

        // Format the file to log to.
        string fileName = System.IO.Path.Combine(Application.persistentDataPath, filename);
        // Goes through Unity's Debug.Log before the writer exists, so this line never appears in
        // the file itself.
        Debug.Log("Initialising file logging to " + fileName);

        // Make sure the file is empty.
        LogFileWriter = new System.IO.StreamWriter(fileName, false);

        // Turn on auto flush.
        LogFileWriter.AutoFlush = true;
    }

    /// <summary>
    /// Log handler.
    /// </summary>
    /// <param name="logInfo"></param>
    public void Log(UberLogger.LogInfo logInfo)
    {
        // The stream writer is not thread safe. We could write to it from more than one thread (e.g. connection threads) and 
        // so we need to lock it.
        lock (this)
        {
            // Write message
            LogFileWriter.WriteLine(logInfo.Message);

            // Should we log callstack info?
            if (IncludeCallStacks && logInfo.Callstack.Count > 0)
            {
                // Frames are written in the order stored in Callstack, one formatted
                // method-and-file line each.
                for (int i = 0, count = logInfo.Callstack.Count; i < count; i++)
                {
                    UberLogger.LogStackFrame frame = logInfo.Callstack[i];
                    LogFileWriter.WriteLine(frame.GetFormattedMethodNameWithFileName());
                }
                // The blank line separates a stack trace from the next message. It is written only
                // when frames were written, so plain messages stay on consecutive lines.
                LogFileWriter.WriteLine();
            }
        }
    }
}
