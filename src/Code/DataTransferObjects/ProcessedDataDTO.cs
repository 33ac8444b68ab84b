/*
 * Holds one training file as parallel arrays, where index i of Dates, every price, EMA and output
 * array and Inputs describes one row; From and To bound its dates.
 */
using System;

namespace DTO
{
    //store the rows of one training file
    public class ProcessedDataDTO
    {
        public string ID { get; set; }
        public DateTime[] Dates { get; set; }
        public double[] CurClosePrices { get; set; }
        public double[] ActualClosePrices { get; set; }
        public double[] CurEMAs { get; set; }
        public double[] ActualEMAs { get; set; }
        public double[] ActualOutputs { get; set; }
        public double[][] Inputs { get; set; }
        public DateTime From { get; set; }
        public DateTime To { get; set; }
    }
}
