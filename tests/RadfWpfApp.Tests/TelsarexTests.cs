/*
 * Uses xUnit to check how CsvFileHelper.ParseCsv reads a part-number database from a CSV file and
 * how TelsarexLogger.logging writes to a log file. xUnit builds a new TelsarexTests for each test,
 * so each test gets its own temporary folder from the field initializer, and Dispose deletes that
 * folder and its files afterwards.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Spatial.RADF.Desktop;
using Xunit;

namespace RadfWpfApp.Tests
{
	public class TelsarexTests : System.IDisposable
	{
		readonly string m_Folder = Directory.CreateTempSubdirectory("radf-tests").FullName;

		public void Dispose()
		{
			Directory.Delete(m_Folder, true);
		}

		string writeDatabase(string text)
		{
			string file = Path.Combine(m_Folder, "parts.csv");
			// Encoding.UTF8 writes a byte order mark, so the first header can be read as plain
			// "partnumber" only if ParseCsv drops that mark.
			File.WriteAllText(file, text, System.Text.Encoding.UTF8);
			return file;
		}

		[Fact]
		public void ParseCsv_ReadsColumnsRowsCodesAndAlterColumns()
		{
			// "length(L)" should give the column header "length" and a pair under key "L" with two
			// empty values, one for each row. "hole" has no bracket, so only L and W become pairs.
			// The hole_alter column is flagged as an alter column, and its _altervalue is the same
			// list as its _value.
			string file = writeDatabase(
				"partnumber,modelingTempletFileName,length(L),width(W),hole,hole_alter\n" +
				"BR-L120-W40,bracket,,,5,C1\n" +
				"BR-L200-W60,bracket,,,8,N\n");
			Hashtable paraPairs = new Hashtable();

			List<TelsarexParaColumn> columns = CsvFileHelper.ParseCsv(file, paraPairs);

			Assert.Equal(new[] { "partnumber", "modelingTempletFileName", "length", "width", "hole", "hole_alter" },
				columns.ConvertAll(column => column._header));
			Assert.Equal(new[] { "BR-L120-W40", "BR-L200-W60" }, columns[0]._value);
			Assert.Equal(new[] { "5", "8" }, columns[4]._value);
			Assert.False(columns[4]._alter);

			Assert.Equal(2, paraPairs.Count);
			TelsarexParaPair length = (TelsarexParaPair)paraPairs["L"];
			Assert.Equal("length", length._argument);
			Assert.Equal(new[] { "", "" }, length._value);
			Assert.Equal("width", ((TelsarexParaPair)paraPairs["W"])._argument);

			TelsarexParaColumn alter = columns[5];
			Assert.True(alter._alter);
			Assert.Equal(new[] { "C1", "N" }, alter._altervalue);
			Assert.Same(alter._value, alter._altervalue);
		}

		[Fact]
		public void ParseCsv_ReadsMissingCellsAsEmptyAndSkipsBlankLines()
		{
			// "BR-L1" has one cell, so hole and length read as "". The empty line and the blank
			// line give no rows. "extra" has no header, and only the three headed columns are
			// checked.
			string file = writeDatabase("partnumber,hole,length(L)\nBR-L1\n\nBR-L2,3,4,extra\n   \n");

			List<TelsarexParaColumn> columns = CsvFileHelper.ParseCsv(file, new Hashtable());

			Assert.Equal(new[] { "BR-L1", "BR-L2" }, columns[0]._value);
			Assert.Equal(new[] { "", "3" }, columns[1]._value);
			Assert.Equal(new[] { "", "4" }, columns[2]._value);
		}

		[Fact]
		public void Logging_AppendsEachMessageAsOneLineAfterTheEarlierOnes()
		{
			string log = Path.Combine(m_Folder, "timer.log");
			TelsarexLogger logger = new TelsarexLogger();

			// The log file does not exist yet. Two calls must leave both lines in order, so each
			// call appends and does not overwrite.
			logger.logging(log, "Load Database parts.csv : 3ms");
			logger.logging(log, "============================");

			Assert.Equal(new[] { "Load Database parts.csv : 3ms", "============================" }, File.ReadAllLines(log));
		}
	}
}
