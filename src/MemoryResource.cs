using UnityEngine;
using System.IO;
namespace Briletro
{
/// <summary>
/// Reports the outcome of an open request through a Result instead of an exception.
/// </summary>
public delegate void FileOpenCallback(Result result);
public enum FileOpen
{
	Read,
	Write,
	ReadWrite,
}
public delegate void FileCloseCallback(Result result);
/// <summary>
/// Names the device a file is opened on. The set of devices is fixed by this enum.
/// </summary>
public enum FileDevice
{
	Disc,  ///< DVD-ROM drive
	Media, ///< Media
	HDD,   ///< HDD
	Host,  ///< Host I/O
	Stream, ///< Stream Simulator
}
/// <summary>
/// Origin for a seek offset, in the same order as the usual begin, current and end convention.
/// </summary>
public enum FileSeek
{
	Begin,   ///< Beginning of the file
	Current, ///< Current position of the file
	End,     ///< End of the file
}
/// <summary>
/// pos is the file position after the seek has completed.
/// </summary>
public delegate void FileSeekCallback(long pos, Result result);
/// <summary>
/// read is the number of bytes actually read, which can be smaller than the number requested.
/// </summary>
public delegate void FileReadCallback(long read, Result result);
public delegate void FileWriteCallback(long write, Result result);
/// <summary>
/// param is an opaque value passed back unchanged to each call made for an entry.
/// </summary>
public delegate void FileEnumDirectoryCallback(FileSystemInfo info, object param);
}
