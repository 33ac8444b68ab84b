/*
 * Loads raw daily price records from a CSV file, sorts them by date and turns them into model
 * inputs. LoadData reads and sorts every record, and the date-range overload, FormInput and
 * ProcessRawData all start from it. ProcessRawData writes the processed file that ProcessedDataDAO
 * reads back: an ID line, a row count, a header, then one row per day from index CURR_INDEX_START
 * on, with feature columns that depend on the type argument. FormInput builds, for a single day
 * and in the same order, the 13 indicator values that type 6 writes, using IndicatorsDAO.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DTO;


namespace DAO
{
    //store final Raw Data structure
    public class RawDataDAO
    {
        /// <summary>
        /// Smoothing period for the current and actual EMA columns carried by every processed row.
        /// A value of 3 gives an EMA weight of 0.5.
        /// </summary>
        public const int EMA_PERIOD = 3;
        /// <summary>
        /// Index of the first record that gets a processed row. Any lookback of up to 21 days from
        /// here stays inside the array, so numDaysBefore may be at most 22 in types 1 and 2.
        /// </summary>
        public const int CURR_INDEX_START = 21;
        //Load file from fileName
        public RawDataDTO LoadData(string fileName)
        {
            RawRecordDTO rawRecord = null;
            RawDataDTO rawDataDTO = new RawDataDTO();
            
            string oneLine = "";
            System.IO.StreamReader sr = null;
            // The ID is the file name without its directory and without everything from its first
            // dot. Example: "data/ABC.csv" gives "ABC". A name with no dot makes IndexOf return
            // -1, and Remove then throws.
            rawDataDTO.ID = fileName.Substring(fileName.LastIndexOfAny(new char[] { '\\', '/' }) + 1);
            rawDataDTO.ID = rawDataDTO.ID.Remove(rawDataDTO.ID.IndexOf('.'));
            try
            {
                sr = new System.IO.StreamReader(fileName);
                // Skips the header line.
                sr.ReadLine();

                oneLine = sr.ReadToEnd();
                sr.Close();

                // Splits on newline only. Empty pieces, such as the one after a trailing newline,
                // are skipped below, and each remaining line is parsed by RawRecordDTO.GetData.
                string[] lines = System.Text.RegularExpressions.Regex.Split(oneLine, "\n");

                for (int i = 0; i < lines.Length; i++)
                {
                    if (lines[i] == "") continue;

                    oneLine = lines[i];
                    rawRecord = new RawRecordDTO();
                    rawRecord.GetData(oneLine);
                    rawDataDTO.RawRecords.Add(rawRecord);
                }

                // Exchange sort into ascending date order, quadratic in the record count. It swaps
                // only when record i lies at least a whole day after the date of record j.
                for (int i = 0; i < rawDataDTO.RawRecords.Count; i++)
                {
                    for (int j = i + 1; j < rawDataDTO.RawRecords.Count; j++)
                    {
                        if (rawDataDTO.RawRecords[i].Date.Subtract(rawDataDTO.RawRecords[j].Date.Date).Days > 0)
                        {
                            RawRecordDTO temp = rawDataDTO.RawRecords[i];
                            rawDataDTO.RawRecords[i] = rawDataDTO.RawRecords[j];
                            rawDataDTO.RawRecords[j] = temp;
                        }
                    }
                }

                // After sorting, From and To are the earliest and latest dates. A file with no
                // data rows makes RawRecords[0] throw.
                rawDataDTO.From = rawDataDTO.RawRecords[0].Date;
                rawDataDTO.To = rawDataDTO.RawRecords[rawDataDTO.RawRecords.Count - 1].Date;

            }
            catch (Exception e)
            {
                throw e;
            }
            return rawDataDTO;
        }

        public RawDataDTO LoadData(string fileName, DateTime from, DateTime to)
        {
            // Loads and sorts the whole file, then keeps the records dated from from to to
            // inclusive, in sorted order.
            RawDataDTO tmpRawDataDTO=LoadData(fileName);
            RawDataDTO rawDataDTO = new RawDataDTO();
            rawDataDTO.ID = tmpRawDataDTO.ID;
            for (int i = 0; i < tmpRawDataDTO.RawRecords.Count; i++)
            {
                if (tmpRawDataDTO.RawRecords[i].Date >= from && tmpRawDataDTO.RawRecords[i].Date <= to)
                {
                    rawDataDTO.RawRecords.Add(tmpRawDataDTO.RawRecords[i]);
                }
            }
            // Throws when no record falls in the range.
            rawDataDTO.From = rawDataDTO.RawRecords[0].Date;
            rawDataDTO.To = rawDataDTO.RawRecords[rawDataDTO.RawRecords.Count-1].Date;
            return rawDataDTO;
        }

        public InputDTO FormInput(string ifName, DateTime curDay)
        {
            try
            {
                InputDTO inputDTO = new InputDTO();
                // Indicators are computed over the full history rather than a range, because EMA
                // and MACD run from index 0.
                RawDataDTO tmpDTO = LoadData(ifName);
                double[] closePrices = new double[tmpDTO.RawRecords.Count];
                int curIndex = -1;
                for (int i = 0; i < closePrices.Length; i++)
                {
                    closePrices[i] = tmpDTO.RawRecords[i].ClosePrice;
                    // Matches the exact DateTime, time of day included. If several records match,
                    // the last one wins.
                    if (tmpDTO.RawRecords[i].Date == curDay)
                        curIndex = i;
                }
                if (curIndex == -1) throw new Exception("Current Date is invalid!");
                inputDTO.CurClosePrice = closePrices[curIndex];
                // Same 13 features in the same order as the type 6 columns of ProcessRawData.
                inputDTO.Input = new double[13];
                // Needs curIndex of at least 19, or CalculateBB returns null and BB[0] throws. RSI
                // below index 7, and ROCn below index n, come back as NaN.
                double[] BB = IndicatorsDAO.CalculateBB(closePrices, curIndex, 20, 2);
                double EMA5 = IndicatorsDAO.CalculateEMA(closePrices, curIndex, 5);
                double[] MACD = IndicatorsDAO.CalculateMACD(closePrices, curIndex, 12, 26, 9);
                double RSI = IndicatorsDAO.CalculateRSI(closePrices, curIndex, 7);
                // A negative period gives the percentage change from n days earlier to curDay.
                double ROC1 = IndicatorsDAO.CalculateROC(closePrices, curIndex, -1);
                double ROC2 = IndicatorsDAO.CalculateROC(closePrices, curIndex, -2);
                double ROC3 = IndicatorsDAO.CalculateROC(closePrices, curIndex, -3);
                double ROC4 = IndicatorsDAO.CalculateROC(closePrices, curIndex, -4);
                double ROC5 = IndicatorsDAO.CalculateROC(closePrices, curIndex, -5);
                inputDTO.Input[0] = closePrices[curIndex];
                inputDTO.Input[1] = BB[0];
                inputDTO.Input[2] = BB[1];
                inputDTO.Input[3] = BB[2];
                inputDTO.Input[4] = EMA5;
                inputDTO.Input[5] = MACD[0];
                inputDTO.Input[6] = MACD[1];
                inputDTO.Input[7] = RSI;
                inputDTO.Input[8] = ROC1;
                inputDTO.Input[9] = ROC2;
                inputDTO.Input[10] = ROC3;
                inputDTO.Input[11] = ROC4;
                inputDTO.Input[12] = ROC5;
                return inputDTO;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        //Convert raw data to Raw vs Raw, Raw vs ROC, ROC vs Raw, ROC vs ROC or indicators vs ROC;
        public void ProcessRawData(string ifName, string ofName, int type, int numDaysBefore, int numDaysPredict)
        {
            RawDataDTO rawDTO = LoadData(ifName);
            try
            {
                System.IO.StreamWriter sw = new System.IO.StreamWriter(ofName);
                string line;
                line = ifName.Substring(ifName.LastIndexOfAny(new char[] { '\\', '/' }) + 1);
                line = line.Replace(".csv", "");
                sw.WriteLine(line);
                // Equals Count - CURR_INDEX_START - numDaysPredict, the number of iterations of
                // each loop below. Example: 100 records with numDaysPredict 1 give 78 rows.
                line = ((rawDTO.RawRecords.Count - CURR_INDEX_START - 1) - numDaysPredict + 1).ToString();
                sw.WriteLine(line);
                //Write header
                line = "Date,CurClosePrice,ActualClosePrice,CurEMA,ActualEMA,";


                double[] openPrices = new double[rawDTO.RawRecords.Count];
                double[] highPrices = new double[rawDTO.RawRecords.Count];
                double[] lowPrices = new double[rawDTO.RawRecords.Count];
                double[] closePrices = new double[rawDTO.RawRecords.Count];
                long[] volumes = new long[rawDTO.RawRecords.Count];
                for (int i = 0; i < closePrices.Length; i++)
                {
                    openPrices[i] = rawDTO.RawRecords[i].OpenPrice;
                    highPrices[i] = rawDTO.RawRecords[i].HighPrice;
                    lowPrices[i] = rawDTO.RawRecords[i].LowPrice;
                    closePrices[i] = rawDTO.RawRecords[i].ClosePrice;
                    volumes[i] = rawDTO.RawRecords[i].Volume;
                }

                switch (type)
                {
                    case 1:
                        for (int i = 0; i < numDaysBefore; i++)
                            line += "ClosePrice-" + i + ",";
                        line += "ClosePrice+" + numDaysPredict;
                        sw.WriteLine(line);
                        // The loop ends numDaysPredict before the last record so that record i +
                        // numDaysPredict exists.
                        for (int i = CURR_INDEX_START; i < rawDTO.RawRecords.Count - numDaysPredict; i++)
                        {
                            // The date column is the target day i + numDaysPredict, not day i, and
                            // ActualClosePrice is the close on that target day.
                            line = rawDTO.RawRecords[i + numDaysPredict].Date.ToShortDateString() + "," + rawDTO.RawRecords[i].ClosePrice + "," +
                                rawDTO.RawRecords[i + numDaysPredict].ClosePrice + ",";
                            // Both EMAs run over the full close history; actualEMA is the EMA on
                            // the target day.
                            double curEMA = IndicatorsDAO.CalculateEMA(closePrices, i, EMA_PERIOD);
                            double actualEMA = IndicatorsDAO.CalculateEMA(closePrices, i + numDaysPredict, EMA_PERIOD);
                            line = line + curEMA + "," + actualEMA + ",";
                            // Features are the closes from day i back to day i - numDaysBefore +
                            // 1, newest first.
                            for (int j = 0; j < numDaysBefore; j++)
                                line = line + rawDTO.RawRecords[i - j].ClosePrice + ",";
                            line = line + rawDTO.RawRecords[i + numDaysPredict].ClosePrice;
                            sw.WriteLine(line);
                        }
                        break;
                    case 2:
                        for (int i = 0; i < numDaysBefore; i++)
                            line += "ClosePrice-" + i + ",";
                        line += "ROC+" + numDaysPredict;
                        sw.WriteLine(line);
                        for (int i = CURR_INDEX_START; i < rawDTO.RawRecords.Count - numDaysPredict; i++)
                        {
                            line = rawDTO.RawRecords[i + numDaysPredict].Date.ToShortDateString() + "," + rawDTO.RawRecords[i].ClosePrice + "," +
                                rawDTO.RawRecords[i + numDaysPredict].ClosePrice + ",";
                            double curEMA = IndicatorsDAO.CalculateEMA(closePrices, i, EMA_PERIOD);
                            double actualEMA = IndicatorsDAO.CalculateEMA(closePrices, i + numDaysPredict, EMA_PERIOD);
                            line = line + curEMA + "," + actualEMA + ",";
                            for (int j = 0; j < numDaysBefore; j++)
                                line = line + rawDTO.RawRecords[i - j].ClosePrice + ",";
                            // A positive period gives the percentage change from day i to day i +
                            // numDaysPredict.
                            double ROC = IndicatorsDAO.CalculateROC(closePrices, i, numDaysPredict);
                            line = line + ROC;
                            sw.WriteLine(line);
                        }
                        break;
                    case 3:
                        // ROC columns start at 1, so types 3 and 4 have numDaysBefore - 1
                        // features. The header and the rows use the same range, so their column
                        // counts match.
                        for (int i = 1; i < numDaysBefore; i++)
                            line += "ROC-" + i + ",";
                        line+="ClosePrice+" + numDaysPredict;
                        sw.WriteLine(line);
                        for (int i = CURR_INDEX_START; i < rawDTO.RawRecords.Count - numDaysPredict; i++)
                        {
                            line = rawDTO.RawRecords[i + numDaysPredict].Date.ToShortDateString() + "," + rawDTO.RawRecords[i].ClosePrice + "," +
                                rawDTO.RawRecords[i + numDaysPredict].ClosePrice + ",";
                            double curEMA = IndicatorsDAO.CalculateEMA(closePrices, i, EMA_PERIOD);
                            double actualEMA = IndicatorsDAO.CalculateEMA(closePrices, i + numDaysPredict, EMA_PERIOD);
                            line = line + curEMA + "," + actualEMA + ",";
                            for (int j = 1; j < numDaysBefore; j++)
                            {
                                // Percentage change from j days before day i to day i.
                                double ROC = IndicatorsDAO.CalculateROC(closePrices, i, -j);
                                line = line + ROC + ",";
                            }
                            // The output is the raw close on the target day.
                            double actualOutput = closePrices[i+numDaysPredict];
                            line = line + actualOutput;
                            sw.WriteLine(line);
                        }
                        break;
                    case 4:
                        for (int i = 1; i < numDaysBefore; i++)
                            line += "ROC-" + i + ",";
                        line += "ROC+" + numDaysPredict;
                        sw.WriteLine(line);
                        for (int i = CURR_INDEX_START; i < rawDTO.RawRecords.Count - numDaysPredict; i++)
                        {
                            line = rawDTO.RawRecords[i + numDaysPredict].Date.ToShortDateString() + "," + rawDTO.RawRecords[i].ClosePrice + "," +
                                rawDTO.RawRecords[i + numDaysPredict].ClosePrice + ",";
                            double curEMA = IndicatorsDAO.CalculateEMA(closePrices, i, EMA_PERIOD);
                            double actualEMA = IndicatorsDAO.CalculateEMA(closePrices, i + numDaysPredict, EMA_PERIOD);
                            line = line + curEMA + "," + actualEMA + ",";
                            for (int j = 1; j < numDaysBefore; j++)
                            {
                                double ROC = IndicatorsDAO.CalculateROC(closePrices, i, -j);
                                line = line + ROC + ",";
                            }
                            // The output is the forward percentage change, as in type 2.
                            double actualOutput = IndicatorsDAO.CalculateROC(closePrices, i, numDaysPredict);
                            line = line + actualOutput;
                            sw.WriteLine(line);
                        }
                        break;
                    case 6:
                        //Write header
                        line = line + "ClosePrice,BB-Mid,BB-Upper,BB-Lower,EMA5,MACD,SignalLine,RSI,ROC1,ROC2,ROC3,ROC4,ROC5,ROC+" + numDaysPredict;
                        sw.WriteLine(line);
                        for (int i = CURR_INDEX_START; i < rawDTO.RawRecords.Count - numDaysPredict; i++)
                        {
                            line = rawDTO.RawRecords[i + numDaysPredict].Date.ToShortDateString() + "," + rawDTO.RawRecords[i].ClosePrice + "," +
                                rawDTO.RawRecords[i + numDaysPredict].ClosePrice + ",";
                            double curEMA = IndicatorsDAO.CalculateEMA(closePrices, i, EMA_PERIOD);
                            double actualEMA = IndicatorsDAO.CalculateEMA(closePrices, i + numDaysPredict, EMA_PERIOD);
                            line = line + curEMA + "," + actualEMA + ",";
                            // Starting at index 21 keeps the 20-day Bollinger window in range, so
                            // BB is never null here.
                            double[] BB = IndicatorsDAO.CalculateBB(closePrices, i, 20, 2);
                            double EMA5 = IndicatorsDAO.CalculateEMA(closePrices, i, 5);
                            double[] MACD = IndicatorsDAO.CalculateMACD(closePrices, i, 12, 26, 9);
                            double RSI = IndicatorsDAO.CalculateRSI(closePrices, i, 7);
                            double ROC1 = IndicatorsDAO.CalculateROC(closePrices, i, -1);
                            double ROC2 = IndicatorsDAO.CalculateROC(closePrices, i, -2);
                            double ROC3 = IndicatorsDAO.CalculateROC(closePrices, i, -3);
                            double ROC4 = IndicatorsDAO.CalculateROC(closePrices, i, -4);
                            double ROC5 = IndicatorsDAO.CalculateROC(closePrices, i, -5);
                            // The target is the forward percentage change over numDaysPredict
                            // days.
                            double actualOutput = IndicatorsDAO.CalculateROC(closePrices, i, numDaysPredict);
                            line = line + closePrices[i] + "," + BB[0] + "," + BB[1] + "," + BB[2] + "," + EMA5 + "," + MACD[0] + "," + MACD[1] + "," + RSI + ","
                               + ROC1 + "," + ROC2 + "," + ROC3 + "," + ROC4 + "," + ROC5 + "," + actualOutput;
                            sw.WriteLine(line);
                        }
                        break;
                }
                // Numbers and dates are written with the current culture's default formatting, and
                // ProcessedDataDAO parses them back with the current culture.
                sw.Close();
            }
            catch (Exception e)
            {
                throw e;
            }
        }
    }
    
}
