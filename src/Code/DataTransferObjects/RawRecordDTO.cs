/*
 * Holds one day's prices and volume, filled by parsing a single comma-separated line of a raw
 * price file.
 */
using System;
using System.Globalization;

namespace DTO
{
    //store one day of a raw price file
    public class RawRecordDTO
    {
        public DateTime Date { get; set; }
        public double OpenPrice { get; set; }
        public double HighPrice { get; set; }
        public double LowPrice { get; set; }
        public double ClosePrice { get; set; }
        public long Volume { get; set; }

        //Fill the record from one line: Date,Open,High,Low,Close,Volume[,Adj Close]
        public void GetData(string line)
        {
            // Fields are split on bare commas and parsed with the invariant culture, so decimals
            // use a dot; a seventh field is ignored, fewer than six throw IndexOutOfRangeException
            // and a header word throws FormatException.
            string[] parts = line.Trim().Split(',');
            Date = Convert.ToDateTime(parts[0], CultureInfo.InvariantCulture);
            OpenPrice = Convert.ToDouble(parts[1], CultureInfo.InvariantCulture);
            HighPrice = Convert.ToDouble(parts[2], CultureInfo.InvariantCulture);
            LowPrice = Convert.ToDouble(parts[3], CultureInfo.InvariantCulture);
            ClosePrice = Convert.ToDouble(parts[4], CultureInfo.InvariantCulture);
            Volume = Convert.ToInt64(parts[5], CultureInfo.InvariantCulture);
        }
    }
}
