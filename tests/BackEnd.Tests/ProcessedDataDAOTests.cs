/*
 * Checks how ProcessedDataDAO reads a training file that RawDataDAO writes from the sample prices,
 * whole and by date range. xUnit builds a new instance per test, so each test gets a fresh temp
 * file from the constructor and Dispose deletes it.
 */
using System;
using System.IO;
using DAO;
using DTO;
using Xunit;

namespace BackEnd.Tests
{
    public class ProcessedDataDAOTests : IDisposable
    {
        //training file of type 6, 5 days before, 1 day ahead: 18 rows from 2014-02-03 to 2014-02-26
        private readonly string trainingFile = Path.GetTempFileName();

        public ProcessedDataDAOTests()
        {
            new RawDataDAO().ProcessRawData(RawDataDAOTests.SAMPLE, trainingFile, 6, 5, 1);
        }

        public void Dispose()
        {
            File.Delete(trainingFile);
        }

        [Fact]
        public void LoadData_ReadsEveryRow()
        {
            ProcessedDataDTO data = new ProcessedDataDAO().LoadData(trainingFile);
            Assert.Equal("SAMPLE", data.ID);
            // The 40 sample days lose 21 leading rows and one per day ahead, leaving 18; rows are
            // dated by their ahead day, so the first, holding day 21's close 55.55, carries day
            // 22's date.
            Assert.Equal(18, data.Dates.Length);
            Assert.Equal(new DateTime(2014, 2, 3), data.From);
            Assert.Equal(new DateTime(2014, 2, 26), data.To);
            Assert.Equal(55.55, data.CurClosePrices[0]);
            Assert.Equal(56.86, data.ActualClosePrices[0]);
            Assert.Equal((56.86 - 55.55) * 100 / 55.55, data.ActualOutputs[0], 9);
            Assert.Equal(13, data.Inputs[0].Length);
            Assert.Equal(55.55, data.Inputs[0][0]);
            //EMA of period 3 moves half way to the next close
            Assert.Equal((56.86 - data.CurEMAs[0]) / 2, data.ActualEMAs[0] - data.CurEMAs[0], 9);
        }

        [Fact]
        public void LoadData_BetweenDays_KeepsTheRowsFromStartToEnd()
        {
            // Neither bound is a row date, so the result starts and ends at the nearest rows
            // inside them.
            ProcessedDataDTO data = new ProcessedDataDAO().LoadData(trainingFile, new DateTime(2014, 2, 8), new DateTime(2014, 2, 23));
            Assert.Equal("SAMPLE", data.ID);
            Assert.Equal(10, data.Dates.Length);
            Assert.Equal(new DateTime(2014, 2, 10), data.From);
            Assert.Equal(new DateTime(2014, 2, 21), data.To);
            Assert.Equal(13, data.Inputs[9].Length);
        }

        [Fact]
        public void LoadData_BetweenDays_RejectsBadDays()
        {
            ProcessedDataDAO dao = new ProcessedDataDAO();
            // Equal start and end days fail, so a range must span at least two rows.
            Exception e = Assert.Throws<Exception>(() => dao.LoadData(trainingFile, new DateTime(2014, 2, 10), new DateTime(2014, 2, 10)));
            Assert.Equal("End day must > start day!", e.Message);
            e = Assert.Throws<Exception>(() => dao.LoadData(trainingFile, new DateTime(2014, 3, 1), new DateTime(2014, 3, 10)));
            Assert.Equal("Start day is invalid!", e.Message);
        }
    }
}
