/*
 * These tests build a tips master table in memory and check that MasterTipsData finds records by
 * id and rejects a table with the wrong version.
 */
using System.IO;
using System.Text;
using Xunit;

namespace Briletro.Tests
{
	public class MasterTableTests
	{
		// signature, version, count, then id and two UTF-16 strings per record, as MasterTipsData reads them
		static byte[] TipsTable(int version, params (int id, string title, string tips)[] records)
		{
			var ms = new MemoryStream();
			var w = new BinaryWriter(ms);
			// The signature is written as zero, and the tests don't depend on its value.
			w.Write(0);
			w.Write(version);
			w.Write(records.Length);
			foreach (var r in records)
			{
				w.Write(r.id);
				foreach (var s in new[] { r.title, r.tips })
				{
					var raw = Encoding.Unicode.GetBytes(s);
					// The prefix is the length in bytes, not characters, so "Fishing" gets 14.
					w.Write7BitEncodedInt(raw.Length);
					w.Write(raw);
				}
			}
			return ms.ToArray();
		}

		[Fact]
		public void TableFindsLoadedRecordById()
		{
			var table = new MasterTipsData();
			Assert.True(table.LoadBinary(TipsTable(1, (3, "Fishing", "Use bait."), (8, "Mining", "Use a pick."))));
			Assert.Equal("Use a pick.", table.GetById(8).tips);
			Assert.Equal("Fishing", table.GetById(3).title);
			Assert.Null(table.GetById(5));
		}

		[Fact]
		public void WrongVersionLeavesTableEmpty()
		{
			var table = new MasterTipsData();
			// A version-2 table is refused and its records are dropped, so version 1 is the one
			// accepted.
			Assert.False(table.LoadBinary(TipsTable(2, (3, "Fishing", "Use bait."))));
			Assert.Empty(table.records);
			Assert.Null(table.GetById(3));
		}
	}
}
