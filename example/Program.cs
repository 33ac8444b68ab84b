/*
 * Drives the library from the command line: it loads the raw price file whole and again for its
 * last ten days, prints the inputs formed for the newest day by name, then writes a training file
 * and reads it back whole and trimmed. The processed reads only work after ProcessRawData has
 * written args[1].
 */
using System;
using DTO;
using DAO;

namespace Example
{
    //Calls the library's jobs as a caller would: Example <raw price file> <training file to write>
    public class Program
    {
        /// <summary>
        /// One label per position of the array FormInput fills; the tests expect 13 inputs.
        /// </summary>
        static readonly string[] INPUT_NAMES = { "ClosePrice", "BB-Mid", "BB-Upper", "BB-Lower", "EMA5", "MACD", "SignalLine", "RSI", "ROC1", "ROC2", "ROC3", "ROC4", "ROC5" };

        public static int Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.WriteLine("Usage: Example <raw price file> <training file to write>");
                return 1;
            }
            RawDataDAO rawDAO = new RawDataDAO();
            RawDataDTO raw = rawDAO.LoadData(args[0]);
            Console.WriteLine("Raw data " + raw.ID + ": " + raw.RawRecords.Count + " days from " + raw.From.ToShortDateString() + " to " + raw.To.ToShortDateString());

            // The tenth record from the end starts the range, so the file needs at least ten days
            // or the list index goes negative and throws.
            DateTime tenDaysFrom = raw.RawRecords[raw.RawRecords.Count - 10].Date;
            RawDataDTO lastTen = rawDAO.LoadData(args[0], tenDaysFrom, raw.To);
            Console.WriteLine("Last ten days: " + lastTen.RawRecords.Count + " days from " + lastTen.From.ToShortDateString() + " to " + lastTen.To.ToShortDateString());

            InputDTO input = rawDAO.FormInput(args[0], raw.To);
            Console.WriteLine("Inputs of " + raw.To.ToShortDateString() + " (close " + input.CurClosePrice + "):");
            for (int i = 0; i < input.Input.Length; i++)
                Console.WriteLine("  " + INPUT_NAMES[i] + " = " + input.Input[i]);

            rawDAO.ProcessRawData(args[0], args[1], 6, 5, 1);
            ProcessedDataDAO processedDAO = new ProcessedDataDAO();
            ProcessedDataDTO processed = processedDAO.LoadData(args[1]);
            Console.WriteLine("Training file " + processed.ID + ": " + processed.Dates.Length + " rows of " + processed.Inputs[0].Length + " inputs from " + processed.From.ToShortDateString() + " to " + processed.To.ToShortDateString());

            // Trimming two rows at each end needs at least six rows; with five, start and end fall
            // on the same day, which the tests show LoadData rejects.
            ProcessedDataDTO part = processedDAO.LoadData(args[1], processed.Dates[2], processed.Dates[processed.Dates.Length - 3]);
            Console.WriteLine("Training rows from " + part.From.ToShortDateString() + " to " + part.To.ToShortDateString() + ": " + part.Dates.Length);
            return 0;
        }
    }
}
