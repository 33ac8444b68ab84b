/*
 * Computes technical indicators over arrays of daily prices indexed by day, each call evaluating
 * one day, curIndex, over a trailing window of period days. Most methods return NaN when the
 * window falls outside the array, and the array-returning ones return null; the Aroon and William
 * methods have no such check and read the arrays directly. The change-based indicators compare
 * each day with the day before, so their windows need one extra earlier element. EMA is recomputed
 * from the first element on every call, and MACD and ROC of EMA build on it, so their cost grows
 * with curIndex.
 */
using System;

namespace DAO
{
    public static class IndicatorsDAO
    {
        // Calculate RSI of CurrentPrice
        public static double CalculateRSI(double[] closePrices, int curIndex, int period)
        {
            // The window runs from curIndex - period + 1 to curIndex, and each step reads the
            // previous close, so the lowest index read is curIndex - period; that index must be at
            // least 0, hence the bound of 1. Example: curIndex 7 with period 7 reads indices 0..7.
            if (curIndex - period + 1 < 1 || curIndex > closePrices.Length - 1) return Double.NaN;
            double diffPositive = 0;
            double diffNegative = 0;
            double currentDif;
            for (int i = curIndex - period + 1; i <= curIndex; i++)
            {
                currentDif = closePrices[i] - closePrices[i - 1];
                if (currentDif > 0)
                    diffPositive += currentDif;
                else if (currentDif < 0)
                    diffNegative += Math.Abs(currentDif);
            }
            // Gains as a share of total movement, scaled to 0-100. A window with no change at all
            // gives 0/0, which is NaN. Example: gains of 3 and losses of 1 give 3 * 100 / 4 = 75.
            double rsi = diffPositive * 100 / (diffPositive + diffNegative);
            return rsi;
        }
        // Calculate PSY - RF
        public static double CalculatePSY(double[] closePrices, int curIndex, int period)
        {
            // Same bound as CalculateRSI, since each step compares with the previous close.
            if (curIndex - period + 1 < 1 || curIndex > closePrices.Length - 1) return Double.NaN;
            double psy;
            int upNum = 0;
            for (int i = curIndex - period + 1; i <= curIndex; i++)
            {
                if (closePrices[i] > closePrices[i - 1])
                    upNum++;
            }
            // Percentage of up days; unchanged days count as not up. Example: 4 up days with
            // period 5 give 80.
            psy = (double)upNum / period * 100;
            return psy;
        }
        // Find the max among 3 numbers
        private static double FindMax(double a, double b, double c)
        {
            double max = a;
            if (b > max)
                max = b;
            if (c > max)
                max = c;
            return max;
        }
        // Calculate DIU - RF
        public static double CalculateDIU(double[] closePrices, double[] highPrices, double[] lowPrices, int curIndex, int period)
        {
            if (curIndex - period + 1 < 1 || curIndex > closePrices.Length - 1) return double.NaN;
            double highChange = 0;
            double trueRangeSum = 0;
            for (int i = curIndex - period + 1; i <= curIndex; i++)
            {
                // The sum of consecutive high differences reduces to highPrices[curIndex] -
                // highPrices[curIndex - period], so it can be negative. Example: highs 10, 12, 11
                // with period 2 sum to 1.
                highChange += highPrices[i] - highPrices[i - 1];
                double trueRange = FindMax(highPrices[i] - lowPrices[i], highPrices[i] - closePrices[i - 1], Math.Abs(lowPrices[i] - closePrices[i - 1]));
                trueRangeSum += trueRange;
            }
            // Normalised by the true ranges summed over the same days. A window whose ranges sum
            // to zero divides by zero and yields an infinity or NaN.
            double diu = highChange / trueRangeSum * 100;
            return diu;
        }
        // Calculate DID - RF
        public static double CalculateDID(double[] closePrices, double[] highPrices, double[] lowPrices, int curIndex, int period)
        {
            if (curIndex - period + 1 < 1 || curIndex > closePrices.Length - 1) return double.NaN;
            double lowChange = 0;
            double trueRangeSum = 0;
            for (int i = curIndex - period + 1; i <= curIndex; i++)
            {
                // As in CalculateDIU, this sum reduces to lowPrices[curIndex] - lowPrices[curIndex
                // - period].
                lowChange += lowPrices[i] - lowPrices[i - 1];
                double trueRange = FindMax(highPrices[i] - lowPrices[i], highPrices[i] - closePrices[i - 1], Math.Abs(lowPrices[i] - closePrices[i - 1]));
                trueRangeSum += trueRange;
            }
            double did = lowChange / trueRangeSum * 100;
            return did;
        }
        // Calculate VR - RF
        public static double CalculateVR(double[] closePrices, long[] volumes, int curIndex, int period)
        {
            if (curIndex - period + 1 < 1 || curIndex > closePrices.Length - 1) return double.NaN;
            double vr;
            double unchangedDayVolume = 0;
            long upVolume = 0;
            long downVolume = 0;
            for (int i = curIndex - period + 1; i <= curIndex; i++)
            {
                // Each day's volume goes to the up, down or unchanged total by comparing its close
                // with the previous close.
                if (closePrices[i] > closePrices[i - 1])
                    upVolume += volumes[i];
                else if (closePrices[i] < closePrices[i - 1])
                    downVolume += volumes[i];
                else
                    unchangedDayVolume += volumes[i];
            }
            // Half of the unchanged volume is added to each side of the ratio. Example: up 300,
            // down 100 and unchanged 200 give (300 + 100) / (100 + 100) = 2.
            unchangedDayVolume /= 2;
            // Adding the double makes both sums double, so this is floating-point division. With
            // zero down and unchanged volume the result is infinity, or NaN if every volume is
            // zero.
            vr = (upVolume + unchangedDayVolume) / (downVolume + unchangedDayVolume);
            return vr;
        }
        // Calculate MFI - RF
        public static double CalculateMFI(double[] closePrices, double[] highPrices, double[] lowPrices, long[] volumes, int curIndex, int period)
        {
            if (curIndex - period + 1 < 1 || curIndex > closePrices.Length - 1) return double.NaN;
            double mfi;
            double upMoney = 0;
            double downMoney = 0;
            for (int i = curIndex - period + 1; i <= curIndex; i++)
            {
                // Typical price is the mean of close, high and low. Days are classified by
                // comparing it with the previous day's typical price, and a day with an equal
                // value adds to neither side.
                double typicalPrice = (closePrices[i] + highPrices[i] + lowPrices[i]) / 3;
                double typicalPriceBefore = (closePrices[i - 1] + highPrices[i - 1] + lowPrices[i - 1]) / 3;
                if (typicalPrice > typicalPriceBefore)
                    upMoney += typicalPrice * volumes[i];
                else if (typicalPrice < typicalPriceBefore)
                    downMoney += typicalPrice * volumes[i];
            }
            // Up money flow as a percentage of all flow. Example: up 600 and down 200 give 75.
            mfi = upMoney * 100 / (upMoney + downMoney);
            return mfi;
        }
        // Calculate SMA
        public static double CalculateSMA(double[] closePrices, int curIndex, int period)
        {
             // SMA never reads the previous day, so its window may start at index 0, unlike the
             // change-based methods.
             if (curIndex - period + 1 < 0 || curIndex > closePrices.Length - 1) return Double.NaN;
             double sma = 0;
             for (int i = curIndex - period + 1; i <= curIndex; i++)
                 sma += closePrices[i];
             // Example: closes 2, 4, 6 with period 3 give 4.
             sma /= period;
             return sma;
        }

        // Calculate Standard Deviation
        private static double CalculateSD(double[] closePrices, int curIndex, int period)
        {
            double sma = CalculateSMA(closePrices, curIndex, period);
            // An out-of-range window passes NaN straight through and skips the loop.
            if (Double.IsNaN(sma)) return sma;
            double sd = 0;
            for (int i = curIndex - period + 1; i <= curIndex; i++)
                sd += (closePrices[i] - sma) * (closePrices[i] - sma);
            // Dividing by period rather than period - 1 gives the population deviation about the
            // SMA.
            sd = Math.Sqrt(sd / period);
            return sd;
        }

        // Calculate Bollinger Bands value including middle band, upper band and lower band
        public static double[] CalculateBB(double[] closePrices, int curIndex, int period, double multiplier)
        {
            // An out-of-range window returns null rather than NaN, so callers must check before
            // indexing. Index 0 holds the SMA, 1 the upper band and 2 the lower band.
            if (curIndex - period + 1 < 0 || curIndex > closePrices.Length - 1) return null;
            double[] ret = new double[3];
            ret[0] = CalculateSMA(closePrices, curIndex, period);
            double sd=CalculateSD(closePrices, curIndex, period);
            // Example: SMA 50, deviation 2 and multiplier 2 give bands of 54 and 46.
            ret[1] = ret[0] + multiplier * sd;
            ret[2] = ret[0] - multiplier * sd;
            return ret;
        }

        // Calculate Exponential Moving Average
        public static double CalculateEMA(double[] closePrices, int curIndex, int period)
        {
            if (curIndex < 0 || curIndex > closePrices.Length - 1) return double.NaN;
            // Seeds with the first close and steps forward to curIndex, so the result depends on
            // the whole history and period only sets the weight. curIndex 0 returns
            // closePrices[0].
            double yesterdayEMA = closePrices[0];
            double ema=yesterdayEMA;
            // Example: period 3 gives alpha 0.5, so closes of 10 then 12 give 10 + (12 - 10) * 0.5
            // = 11.
            double alpha = 2.0 / (period + 1);

            for (int i = 1; i <= curIndex; i++)
            {
                ema = (closePrices[i] - yesterdayEMA) * alpha + yesterdayEMA;
                yesterdayEMA = ema;
            }
            return ema;
        }

        // Calculate Moving Average Convergence Divergence
        public static double[] CalculateMACD(double[] closePrices, int curIndex, int period1, int period2, int period3)
        {
            if (curIndex < 0 || curIndex > closePrices.Length - 1) return null;
            double[] ret = new double[2];
            // Holds the fast-minus-slow EMA difference for every day from 0 to curIndex, which the
            // signal line needs as a series of its own.
            double[] macd=new double[curIndex+1];
            for (int i = 0; i < macd.Length; i++)
            {
                double ema1 = CalculateEMA(closePrices, i, period1);
                double ema2 = CalculateEMA(closePrices, i, period2);
                macd[i] = ema1 - ema2;
            }
            ret[0] = macd[curIndex];
            // The signal is an EMA of that difference series. macd has curIndex + 1 elements, so
            // the index is in range. Result 0 is the MACD value and result 1 the signal.
            ret[1] = CalculateEMA(macd, curIndex, period3);
            return ret;
        }

        // Calculate Rate Of Change
        public static double CalculateROC(double[] closePrices, int curIndex, int period)
        {
            // A positive period compares a later day with curIndex, and a negative period an
            // earlier day. A period of zero, or a target outside the array, returns NaN.
            if (curIndex<0||curIndex>closePrices.Length-1 || (period<0&&curIndex+period<0) || (period>0&&curIndex+period>closePrices.Length-1) ||period==0) return double.NaN;
            double roc;
            // Both branches measure the percentage change from the earlier day. Example: period -2
            // with closes of 10 and then 11 gives (11 - 10) * 100 / 10 = 10.
            if (period > 0)
                roc = (closePrices[curIndex + period] - closePrices[curIndex]) * 100 / closePrices[curIndex];
            else
                roc = (closePrices[curIndex] - closePrices[curIndex + period]) * 100 / closePrices[curIndex + period];
            return roc;
        }

        // Calculate Rate Of Change of EMA Indicator
        public static double CalculateROCofEMA(double[] closePrices, int curIndex, int ROCPeriod, int EMAPeriod)
        {
            if (curIndex < 0 || curIndex > closePrices.Length - 1 || (ROCPeriod < 0 && curIndex + ROCPeriod < 0) || (ROCPeriod > 0 && curIndex + ROCPeriod > closePrices.Length - 1) ||ROCPeriod==0) return double.NaN;
            double roc;
            // Both EMAs come from CalculateEMA with the same period, so the percentage follows the
            // same sign rules as CalculateROC, applied to smoothed values.
            double currentEMA = CalculateEMA(closePrices, curIndex, EMAPeriod);
            double compareEMA = CalculateEMA(closePrices, curIndex + ROCPeriod, EMAPeriod);
            if (ROCPeriod > 0)
                roc = (compareEMA - currentEMA) * 100 / currentEMA;
            else
                roc = (currentEMA - compareEMA) * 100 / compareEMA;
            return roc;
        }

        // Calculate Aroon Up Indicator
        public static double CalculateAroonUp(double[] closePrices, int curIndex, int period)
        {
            // With no range check, the scan reads back to curIndex - period + 1, so curIndex must
            // be at least period - 1.
            int currentMax = curIndex;
            for (int i = 1; i < period; i++)
            {
                // The strict comparison keeps the latest day on ties, which gives the higher
                // score.
                if (closePrices[curIndex - i] > closePrices[currentMax])
                    currentMax = curIndex - i;
            }
            // Scores 100 when the maximum is on curIndex and drops by 100 / period for each day
            // since. Example: period 5 with the maximum two days back gives 60.
            return 100 * (double)(period - (curIndex - currentMax)) / period;
        }

        // Calculate Aroon Down Indicator
        public static double CalculateAroonDown(double[] closePrices, int curIndex, int period)
        {
            // Mirrors CalculateAroonUp using the lowest close, with the same bounds and tie rule.
            int currentMin = curIndex;
            for (int i = 1; i < period; i++)
            {
                if (closePrices[curIndex - i] < closePrices[currentMin])
                    currentMin = curIndex - i;
            }
            return 100 * (double)(period - (curIndex - currentMin)) / period;
        }

        // Calculate William Indicator
        public static double CalculateWilliam(double[] closePrices, double[] highPrices, double[] lowPrices, int curIndex, int period)
        {
            // Scans for the highest high and lowest low over the last period days, with no range
            // check.
            double highPeriod = highPrices[curIndex];
            double lowPeriod = lowPrices[curIndex];
            for (int i = 1; i < period; i++)
            {
                if (highPrices[curIndex - i] > highPeriod)
                    highPeriod = highPrices[curIndex - i];
                if (lowPrices[curIndex - i] < lowPeriod)
                    lowPeriod = lowPrices[curIndex - i];
            }
            // Ranges from -100 at the low to 0 at the high. Example: high 12, low 8 and close 11
            // give -25. Equal high and low divide by zero.
            return -100 * (highPeriod - closePrices[curIndex]) / (highPeriod - lowPeriod);
        }
    }
}
