/*
 * Reads the processed CSV files written by RawDataDAO.ProcessRawData into a ProcessedDataDTO of
 * parallel arrays, with one element per row. A file starts with an ID line, a row-count line and a
 * header. Each data row then holds the date, current close, actual close, current EMA, actual EMA,
 * the input columns and a final output column. One overload reads the stored number of rows; the
 * other skips ahead to a date range and counts the rows itself. Both take the input width as the
 * column count minus those six fixed columns.
 */
using System;
using System.Collections.Generic;
using DTO;
using System.IO;

namespace DAO
{
    public class ProcessedDataDAO
    {
        //Load processed data for fileName
        public ProcessedDataDTO LoadData(string fileName, DateTime startDay, DateTime endDay)
        {
            try
            {
                TimeSpan span = endDay.Subtract(startDay);
                // Requires endDay to be at least one whole day after startDay.
                if (span.Days <= 0) throw new Exception("End day must > start day!");

                ProcessedDataDTO ret;
                ret = new ProcessedDataDTO();
                List<DateTime> dates = new List<DateTime>();

                List<double> curClosePrice = new List<double>();
                List<double> actualClosePrice = new List<double>();
                List<double> curEMA = new List<double>();
                List<double> actualEMA = new List<double>();
                List<double[]> inputs = new List<double[]>();
                List<double> actualOutputs = new List<double>();

                StreamReader sr = new StreamReader(fileName);

                string line = sr.ReadLine();
                ret.ID = line;
                // The stored row count is discarded here, because the count comes from the rows
                // actually kept. The next read skips the header.
                line = sr.ReadLine();

                line = sr.ReadLine();
                string[] parts;
                do
                {
                    line = sr.ReadLine();
                    // Throws once the reader reaches the end of the file while scanning for the
                    // first row in range.
                    if (sr.EndOfStream == true) throw new Exception("Start day is invalid!");
                    parts = line.Split(',');
                    DateTime rowDate = Convert.ToDateTime(parts[0]);
                    TimeSpan spn = rowDate.Subtract(startDay);
                    // Rows are taken to be in ascending date order, as ProcessRawData writes them,
                    // so the first row on or after startDay starts the range.
                    if (spn.Days >= 0) break;
                }
                while (true);

                double curPrice, actualPrice, currentEMA, actualNextEMA,actualOutput;
                double[] input;
                curPrice = Convert.ToDouble(parts[1]);
                actualPrice = Convert.ToDouble(parts[2]);
                currentEMA = Convert.ToDouble(parts[3]);
                actualNextEMA = Convert.ToDouble(parts[4]);
                actualOutput = Convert.ToDouble(parts[parts.Length - 1]);
                // Columns 5 through Length - 2 are inputs and the last column is the output.
                // Example: 19 columns give 13 inputs.
                input = new double[parts.Length - 6];
                for (int i = 0; i < input.Length; i++)
                    input[i] = Convert.ToDouble(parts[5 + i]);

                dates.Add(Convert.ToDateTime(parts[0]));
                curClosePrice.Add(curPrice);
                actualClosePrice.Add(actualPrice);
                curEMA.Add(currentEMA);
                actualEMA.Add(actualNextEMA);
                inputs.Add(input);
                actualOutputs.Add(actualOutput);

                do
                {
                    line = sr.ReadLine();
                    parts = line.Split(',');
                    DateTime rowDate = Convert.ToDateTime(parts[0]);
                    // Stops at the first row at least a whole day past endDay, so rows dated
                    // endDay itself are kept and nothing after the stopping row is read.
                    if (rowDate.Subtract(endDay).Days > 0) break;
                    curPrice = Convert.ToDouble(parts[1]);
                    actualPrice = Convert.ToDouble(parts[2]);
                    currentEMA = Convert.ToDouble(parts[3]);
                    actualNextEMA = Convert.ToDouble(parts[4]);
                    actualOutput = Convert.ToDouble(parts[parts.Length-1]);
                    input = new double[parts.Length - 6];
                    for (int i = 0; i < input.Length; i++)
                        input[i] = Convert.ToDouble(parts[5 + i]);

                    dates.Add(Convert.ToDateTime(parts[0]));
                    curClosePrice.Add(curPrice);
                    actualClosePrice.Add(actualPrice);
                    curEMA.Add(currentEMA);
                    actualEMA.Add(actualNextEMA);
                    inputs.Add(input);
                    actualOutputs.Add(actualOutput);
                }
                while (sr.EndOfStream == false);
                sr.Close();

                int count = dates.Count;
                // The width comes from the first kept row, and every row is copied at that width.
                int dim = inputs[0].Length;
                ret.Dates = new DateTime[count];
                ret.CurClosePrices = new double[count];
                ret.ActualClosePrices = new double[count];
                ret.CurEMAs = new double[count];
                ret.ActualEMAs = new double[count];
                ret.ActualOutputs = new double[count];
                ret.Inputs = new double[count][];

                for (int i = 0; i < count; i++)
                {
                    ret.Dates[i] = dates[i];
                    ret.CurClosePrices[i] = curClosePrice[i];
                    ret.ActualClosePrices[i] = actualClosePrice[i];
                    ret.CurEMAs[i] = curEMA[i];
                    ret.ActualEMAs[i] = actualEMA[i];
                    ret.ActualOutputs[i] = actualOutputs[i];
                    ret.Inputs[i] = new double[dim];
                    for (int j = 0; j < dim; j++)
                        ret.Inputs[i][j] = inputs[i][j];
                }
                // From and To are the first and last kept dates.
                ret.From = ret.Dates[0];
                ret.To = ret.Dates[count - 1];
                return ret;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        public ProcessedDataDTO LoadData(string fileName)
        {
            try
            {
                ProcessedDataDTO ret = new ProcessedDataDTO();
                StreamReader sr = new StreamReader(fileName);
                string line = sr.ReadLine();
                ret.ID = line;

                line = sr.ReadLine();
                // This count is relied on as written. With fewer rows in the file, ReadLine
                // returns null and Split throws; extra rows are ignored.
                int count = Convert.ToInt32(line);

                line = sr.ReadLine();
                string[] parts = line.Split(',');
                // The header has the same number of columns as the data rows ProcessRawData
                // writes, so the input width can be taken from it.
                int dim = parts.Length - 6;

                ret.Dates = new DateTime[count];
                ret.CurClosePrices = new double[count];
                ret.ActualClosePrices = new double[count];
                ret.CurEMAs = new double[count];
                ret.ActualEMAs = new double[count];
                ret.ActualOutputs = new double[count];
                ret.Inputs = new double[count][];
                for (int i = 0; i < count; i++)
                {
                    line = sr.ReadLine();
                    parts = line.Split(',');
                    // Dates and numbers are parsed with the current culture, matching the default
                    // formatting ProcessRawData used only under the same culture.
                    ret.Dates[i] = Convert.ToDateTime(parts[0]);
                    ret.CurClosePrices[i] = Convert.ToDouble(parts[1]);
                    ret.ActualClosePrices[i] = Convert.ToDouble(parts[2]);
                    ret.CurEMAs[i] = Convert.ToDouble(parts[3]);
                    ret.ActualEMAs[i] = Convert.ToDouble(parts[4]);
                    // Same column layout as in the ranged overload.
                    ret.ActualOutputs[i] = Convert.ToDouble(parts[parts.Length - 1]);
                    ret.Inputs[i] = new double[dim];
                    for (int j = 0; j < dim; j++)
                        ret.Inputs[i][j] = Convert.ToDouble(parts[5 + j]);

                }
                sr.Close();
                ret.From = ret.Dates[0];
                ret.To = ret.Dates[count - 1];
                return ret;
            }
            catch (Exception e)
            {
                throw e;
            }
        }
      
    }
}
