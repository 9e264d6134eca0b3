/*
 * Wraps file and directory operations so that every failure comes back as a Result instead of an
 * exception. An instance holds one FileStream between Open and Close, and Size, Read and Write act
 * on it. Each static helper runs a single System.IO call through Run. Any caught exception is
 * reduced by ToCode to UnauthorizedAccess, OutOfMemory or Failed and returned together with the
 * exception.
 */
using System;
using System.IO;
using UnityEngine;

namespace Briletro
{
/// <summary>
/// ファイル入出力。失敗は例外ではなく Result で返す。
/// パスはデバイスのパス (GetDevicePath) を前に付けたフルパスで指定する。
/// </summary>
public class FileIO
{
	private FileStream _stream;

	// デバイスのパスを取得する (末尾は "/")。どのデバイスもプレイヤーのデータフォルダ以下
	public static string GetDevicePath(FileDevice device)
	{
		return Application.persistentDataPath + "/";
	}

	/// <summary>
	/// Read opens an existing file only, Write creates or truncates the file, and any other mode
	/// opens or creates it for both reading and writing.
	/// </summary>
	public Result Open(string path, FileOpen mode)
	{
		try {
			switch (mode) {
			case FileOpen.Read:
				_stream = new FileStream(path, FileMode.Open, FileAccess.Read);
				break;
			case FileOpen.Write:
				_stream = new FileStream(path, FileMode.Create, FileAccess.Write);
				break;
			default:
				_stream = new FileStream(path, FileMode.OpenOrCreate, FileAccess.ReadWrite);
				break;
			}
			return new Result(ResultCode.Success);
		}
		catch (Exception e) {
			return new Result(ToCode(e), e);
		}
	}

	public Result Close()
	{
		// Calling Close with no open stream reports Failed rather than throwing.
		if (_stream == null) {
			return new Result(ResultCode.Failed);
		}
		try {
			_stream.Dispose();
			return new Result(ResultCode.Success);
		}
		catch (Exception e) {
			return new Result(ToCode(e), e);
		}
		finally {
			// The field is cleared in finally, so a second Close reports Failed even if Dispose
			// threw.
			_stream = null;
		}
	}

	public long Size()
	{
		return _stream != null ? _stream.Length : 0;
	}

	// size バイト読み込む。ファイルの終わりで止まったら Failed
	public Result Read(byte[] buffer, long size)
	{
		try {
			// FileStream.Read may return fewer bytes than asked, so this loops until size bytes
			// are in. A zero return means end of file, and the count read so far comes back with
			// Failed.
			int read = 0;
			while (read < size) {
				int n = _stream.Read(buffer, read, (int)size - read);
				if (n <= 0) {
					return new Result(ResultCode.Failed, read);
				}
				read += n;
			}
			return new Result(ResultCode.Success, read);
		}
		catch (Exception e) {
			return new Result(ToCode(e), e);
		}
	}

	public Result Write(byte[] buffer, long size)
	{
		try {
			_stream.Write(buffer, 0, (int)size);
			return new Result(ResultCode.Success, size);
		}
		catch (Exception e) {
			return new Result(ToCode(e), e);
		}
	}

	public static Result Copy(string src, string dst, bool overwrite)
	{
		return Run(() => File.Copy(src, dst, overwrite));
	}

	public static Result Move(string src, string dst)
	{
		return Run(() => File.Move(src, dst));
	}

	public static Result Delete(string path)
	{
		return Run(() => File.Delete(path));
	}

	public static Result CreateDirectory(string path)
	{
		return Run(() => Directory.CreateDirectory(path));
	}

	public static Result DeleteDirectoryRecursive(string path)
	{
		return Run(() => Directory.Delete(path, true));
	}

	private static Result Run(Action action)
	{
		try {
			action();
			return new Result(ResultCode.Success);
		}
		catch (Exception e) {
			return new Result(ToCode(e), e);
		}
	}

	private static ResultCode ToCode(Exception e)
	{
		if (e is UnauthorizedAccessException) {
			return ResultCode.UnauthorizedAccess;
		}
		if (e is OutOfMemoryException) {
			return ResultCode.OutOfMemory;
		}
		return ResultCode.Failed;
	}
}
} // namespace Briletro
