/*
 * Pins the static IndicatorsDAO calculations to values worked out by hand from six small price
 * rows, then checks gaps, unchanged days, money flow and the NaN or null results for indices with
 * too little history. Each call takes the series, the index of the measured day and a period or
 * offset.
 */
using System;
using DAO;
using Xunit;

namespace BackEnd.Tests
{
    public class IndicatorsDAOTests
    {
        //moves +1, +1, -1, +2, +1; highs one above and lows one below the close
        static readonly double[] closes = { 10, 11, 12, 11, 13, 14 };
        static readonly double[] highs = { 11, 12, 13, 12, 14, 15 };
        static readonly double[] lows = { 9, 10, 11, 10, 12, 13 };
        static readonly long[] volumes = { 100, 200, 300, 400, 500, 600 };

        [Fact]
        public void Indicators_GiveKnownValues()
        {
            Assert.Equal(500.0 / 6, IndicatorsDAO.CalculateRSI(closes, 5, 5), 9);
            Assert.Equal(80, IndicatorsDAO.CalculatePSY(closes, 5, 5), 9);
            // Highs and lows each move 1, 1, -1, 2, 1, a net +4, and true ranges sum to 11 because
            // day four's low 12 sits above the previous close 11, widening its range to 3; hence
            // 100 * 4 / 11.
            Assert.Equal(400.0 / 11, IndicatorsDAO.CalculateDIU(closes, highs, lows, 5, 5), 9);
            Assert.Equal(400.0 / 11, IndicatorsDAO.CalculateDID(closes, highs, lows, 5, 5), 9);
            Assert.Equal(4, IndicatorsDAO.CalculateVR(closes, volumes, 5, 5), 9);
            Assert.Equal(12.2, IndicatorsDAO.CalculateSMA(closes, 5, 5), 9);
            double[] bb = IndicatorsDAO.CalculateBB(closes, 5, 5, 2);
            Assert.Equal(12.2, bb[0], 9);
            Assert.Equal(12.2 + 2 * Math.Sqrt(1.36), bb[1], 9);
            Assert.Equal(12.2 - 2 * Math.Sqrt(1.36), bb[2], 9);
            // Period 3 weights each new close by 2 / (3 + 1) = 0.5 from a seed at the first close:
            // 10, then 10.5, then 11.25.
            Assert.Equal(11.25, IndicatorsDAO.CalculateEMA(closes, 2, 3), 9);
            // Reading 1 and 3 as the two EMA periods, the difference runs 0, 0.5, 0.75 over days 0
            // to 2, and smoothing that series the same way gives the signal 0.5.
            double[] macd = IndicatorsDAO.CalculateMACD(closes, 2, 1, 3, 3);
            Assert.Equal(0.75, macd[0], 9);
            Assert.Equal(0.5, macd[1], 9);
            // A negative offset compares with an earlier close and a positive one with a later
            // close: (14 - 13) / 13 and (12 - 10) / 10, times 100.
            Assert.Equal(100.0 / 13, IndicatorsDAO.CalculateROC(closes, 5, -1), 9);
            Assert.Equal(20, IndicatorsDAO.CalculateROC(closes, 0, 2), 9);
            Assert.Equal(75.0 / 10.5, IndicatorsDAO.CalculateROCofEMA(closes, 2, -1, 3), 9);
            // The highest close is today, giving 100; the lowest, 11, is two days back, so
            // AroonDown is (3 - 2) / 3 * 100.
            Assert.Equal(100, IndicatorsDAO.CalculateAroonUp(closes, 5, 3), 9);
            Assert.Equal(100.0 / 3, IndicatorsDAO.CalculateAroonDown(closes, 5, 3), 9);
            Assert.Equal(-20, IndicatorsDAO.CalculateWilliam(closes, highs, lows, 5, 3), 9);
        }

        [Fact]
        public void DIU_DID_VR_CountGapsAndUnchangedDays()
        {
            //a gap down: the previous close 10 is above the high 9, so the true range is 10 - 7
            double[] gapCloses = { 10, 8 };
            Assert.Equal(-200.0 / 3, IndicatorsDAO.CalculateDIU(gapCloses, new double[] { 11, 9 }, new double[] { 9, 7 }, 1, 1), 9);
            Assert.Equal(-200.0 / 3, IndicatorsDAO.CalculateDID(gapCloses, new double[] { 11, 9 }, new double[] { 9, 7 }, 1, 1), 9);
            //up 200, unchanged 300, down 400: half the unchanged volume goes to each side
            double[] flatCloses = { 10, 11, 11, 10 };
            Assert.Equal(350.0 / 550, IndicatorsDAO.CalculateVR(flatCloses, volumes, 3, 3), 9);
            //no down day: up 200, unchanged 301
            Assert.Equal(350.5 / 150.5, IndicatorsDAO.CalculateVR(flatCloses, new long[] { 100, 200, 301 }, 2, 2), 9);
        }

        [Fact]
        public void Indicators_GiveNaNOrNullWhenTheIndexIsTooEarly()
        {
            // RSI needs period changes, so index 5 is the earliest for period 5, while SMA needs
            // period closes and already accepts index 4.
            Assert.True(double.IsNaN(IndicatorsDAO.CalculateRSI(closes, 4, 5)));
            Assert.True(double.IsNaN(IndicatorsDAO.CalculateMFI(closes, highs, lows, volumes, 4, 5)));
            Assert.True(double.IsNaN(IndicatorsDAO.CalculateSMA(closes, 3, 5)));
            Assert.False(double.IsNaN(IndicatorsDAO.CalculateSMA(closes, 4, 5)));
            Assert.Null(IndicatorsDAO.CalculateBB(closes, 3, 5, 2));
            Assert.True(double.IsNaN(IndicatorsDAO.CalculateEMA(closes, -1, 3)));
            Assert.Null(IndicatorsDAO.CalculateMACD(closes, -1, 1, 3, 3));
            Assert.True(double.IsNaN(IndicatorsDAO.CalculateROC(closes, 0, -1)));
            Assert.True(double.IsNaN(IndicatorsDAO.CalculateROC(closes, 5, 1)));
            Assert.True(double.IsNaN(IndicatorsDAO.CalculateROC(closes, 3, 0)));
            Assert.True(double.IsNaN(IndicatorsDAO.CalculateROCofEMA(closes, 0, -1, 3)));
        }

        [Fact]
        public void CalculateMFI_IsTheShareOfMoneyOnUpDays()
        {
            double[] rising = { 10, 11, 12, 13 };
            Assert.Equal(100, IndicatorsDAO.CalculateMFI(rising, rising, rising, volumes, 3, 3), 9);
            //up money 11*200 + 12*300 + 13*500 + 14*600, down money 11*400
            Assert.Equal(2070000.0 / 25100, IndicatorsDAO.CalculateMFI(closes, highs, lows, volumes, 5, 5), 9);
        }
    }
}
