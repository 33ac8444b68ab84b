/*
 * Exercises RawDataDAO against SAMPLE.csv in the test output directory: loading all or a date
 * range, forming one day's inputs, writing training files of several types and deriving the ID
 * from the file name. The file lists days newest first, while loaded records come back oldest
 * first.
 */
using System;
using System.IO;
using System.Linq;
using DAO;
using DTO;
using Xunit;

namespace BackEnd.Tests
{
    public class RawDataDAOTests
    {
        //40 trading days from 2014-01-02 to 2014-02-26, newest first
        public static readonly string SAMPLE = Path.Combine(AppContext.BaseDirectory, "SAMPLE.csv");

        [Fact]
        public void LoadData_GivesTheRecordsOldestFirst()
        {
            RawDataDTO raw = new RawDataDAO().LoadData(SAMPLE);
            Assert.Equal("SAMPLE", raw.ID);
            Assert.Equal(40, raw.RawRecords.Count);
            Assert.Equal(new DateTime(2014, 1, 2), raw.From);
            Assert.Equal(new DateTime(2014, 2, 26), raw.To);
            for (int i = 1; i < raw.RawRecords.Count; i++)
                Assert.True(raw.RawRecords[i - 1].Date < raw.RawRecords[i].Date);
            //2014-01-02,50.00,50.65,49.70,50.25,1000000,50.25
            RawRecordDTO first = raw.RawRecords[0];
            Assert.Equal(new DateTime(2014, 1, 2), first.Date);
            Assert.Equal(new double[] { 50.00, 50.65, 49.70, 50.25 }, new[] { first.OpenPrice, first.HighPrice, first.LowPrice, first.ClosePrice });
            Assert.Equal(1000000, first.Volume);
        }

        [Fact]
        public void LoadData_BetweenDates_KeepsOnlyThoseDays()
        {
            // The bounds match no record, so the first and last kept days are the nearest ones
            // inside.
            RawDataDTO raw = new RawDataDAO().LoadData(SAMPLE, new DateTime(2014, 2, 8), new DateTime(2014, 2, 23));
            Assert.Equal("SAMPLE", raw.ID);
            Assert.Equal(10, raw.RawRecords.Count);
            Assert.Equal(new DateTime(2014, 2, 10), raw.From);
            Assert.Equal(new DateTime(2014, 2, 21), raw.To);
        }

        [Fact]
        public void FormInput_GivesThe13InputsOfTheDay()
        {
            RawDataDAO dao = new RawDataDAO();
            InputDTO input = dao.FormInput(SAMPLE, new DateTime(2014, 2, 26));
            double[] closes = dao.LoadData(SAMPLE).RawRecords.Select(r => r.ClosePrice).ToArray();
            Assert.Equal(62.19, input.CurClosePrice);
            Assert.Equal(13, input.Input.Length);
            Assert.Equal(62.19, input.Input[0]);
            // Input[1] is labelled BB-Mid in the example program; skipping the first 20 of 40
            // closes averages the last 20 days.
            Assert.Equal(closes.Skip(20).Average(), input.Input[1], 9);
            // Input[8], labelled ROC1, is the percent change from the previous close 62.61.
            Assert.Equal((62.19 - 62.61) * 100 / 62.61, input.Input[8], 9);
            Assert.DoesNotContain(input.Input, double.IsNaN);

            // A date with no record is rejected even though it lies inside the file's range.
            Exception e = Assert.Throws<Exception>(() => dao.FormInput(SAMPLE, new DateTime(2014, 2, 22)));
            Assert.Equal("Current Date is invalid!", e.Message);
        }

        //3 days before, 2 days ahead: 40 - 21 - 2 = 17 rows
        [Theory]
        [InlineData(1, 5 + 3 + 1, false)]
        [InlineData(2, 5 + 3 + 1, true)]
        [InlineData(3, 5 + 2 + 1, false)]
        [InlineData(4, 5 + 2 + 1, true)]
        [InlineData(6, 5 + 13 + 1, true)]
        public void ProcessRawData_WritesIdCountHeaderAndARowADay(int type, int columns, bool rocOutput)
        {
            string outFile = Path.GetTempFileName();
            new RawDataDAO().ProcessRawData(SAMPLE, outFile, type, 3, 2);
            // The file is the ID, the row count, a header and one line per row, hence 3 + 17
            // lines; the header has as many comma fields as each row.
            string[] lines = File.ReadAllLines(outFile);
            Assert.Equal("SAMPLE", lines[0]);
            Assert.Equal("17", lines[1]);
            Assert.Equal(3 + 17, lines.Length);
            // Columns are five fixed fields, the type's inputs (3 for types 1 and 2, 2 for 3 and
            // 4, 13 for 6) and one output.
            Assert.All(lines.Skip(2), l => Assert.Equal(columns, l.Split(',').Length));

            //first row: day 21 (2014-01-31, 55.55) against day 23 (2014-02-04, 58.36)
            string[] row = lines[3].Split(',');
            Assert.Equal(new DateTime(2014, 2, 4), Convert.ToDateTime(row[0]));
            Assert.Equal(55.55, Convert.ToDouble(row[1]));
            Assert.Equal(58.36, Convert.ToDouble(row[2]));
            double output = rocOutput ? (58.36 - 55.55) * 100 / 55.55 : 58.36;
            // Even types here end with the percent change from current to actual close, odd types
            // with the actual close itself.
            Assert.Equal(output, Convert.ToDouble(row[columns - 1]), 9);
            File.Delete(outFile);
        }

        [Fact]
        public void IdIsTheFileNameAfterTheLastSlash()
        {
            // The directory name holds a dot, so getting ABC shows the ID is cut from the name
            // after the last separator, not at the path's first dot.
            string dir = Path.Combine(Path.GetTempPath(), "prices.x" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string file = Path.Combine(dir, "ABC.csv");
            File.Copy(SAMPLE, file);
            RawDataDAO dao = new RawDataDAO();
            Assert.Equal("ABC", dao.LoadData(file).ID);
            dao.ProcessRawData(file, Path.Combine(dir, "ABC.train"), 6, 5, 1);
            Assert.Equal("ABC", File.ReadLines(Path.Combine(dir, "ABC.train")).First());
            Directory.Delete(dir, true);
        }
    }
}
