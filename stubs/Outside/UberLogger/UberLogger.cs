// Stand-in for the UberLogger library: the logger interface and the log entry it is handed.
using System.Collections.Generic;

namespace UberLogger
{
	public interface ILogger
	{
		void Log(LogInfo logInfo);
	}

	public class LogInfo
	{
		public string Message;
		public List<LogStackFrame> Callstack;

		public LogInfo(string message, List<LogStackFrame> callstack)
		{
			Message = message;
			Callstack = callstack ?? new List<LogStackFrame>();
		}
	}

	public class LogStackFrame
	{
		public string MethodName;
		public string FileName;
		public int LineNumber;

		public LogStackFrame(string methodName, string fileName, int lineNumber)
		{
			MethodName = methodName;
			FileName = fileName;
			LineNumber = lineNumber;
		}

		public string GetFormattedMethodNameWithFileName()
		{
			return string.Format("{0} (at {1}:{2})", MethodName, FileName, LineNumber);
		}
	}
}
