/*
 * Smooths trend values with a per-instance running state, according to the configured filter mode
 * and depth. Each Filter call converts the value to double, updates the stored history and returns
 * the filtered double. Because the history lives in the instance, each trend needs its own
 * instance and its values must arrive in order.
 */
using System.Collections.Generic;
using RaldeRen.ProjectFileModel;

namespace RaldeRen.Runtime.TrendServer
{
    internal class TrendDataFilterObject
    {
        private readonly TrendValueFilterMode filterMode;

        /// <summary>
        /// Holds a sliding window of values when depth is positive; the running modes keep a single
        /// running value at index 0.
        /// </summary>
        private readonly List<double> lastValues = new List<double>();
        /// <summary>
        /// Number of values counted so far: the window size in the window modes, the weight of the
        /// running mean in Averaging.
        /// </summary>
        private int filterCount;
        private int filterDepth;
        
        public TrendDataFilterObject(TrendValueFilterConfiguration dataFilter)
        {
            filterMode = dataFilter.Mode;
            filterDepth = (int)dataFilter.Depth;
        }

        /// <summary>
        /// The value is converted to double before the mode is checked, so even the pass-through
        /// default case throws on input that cannot be converted.
        /// </summary>
        internal object Filter(object dirtyValue)
        {
            double dftThisValue = System.Convert.ToDouble(dirtyValue);
            double dftMeanValue = 0;

            switch (filterMode)
            {
                case TrendValueFilterMode.AverageValue:
                    // calculation of mean value from 'n' time steps

                    if (filterDepth <= 0) break;

                    // Sliding window of depth values. With depth 3 and inputs 1, 2, 3, 4, the
                    // fourth call drops 1 and returns the mean of 2, 3 and 4, which is 3.
                    if ((lastValues.Count > 0) && (lastValues.Count >= filterDepth))
                    {
                        // remove oldest value at index 0
                        lastValues.RemoveAt(0);
                    }

                    // add new value at end of queue
                    lastValues.Add(dftThisValue);
                    filterCount = lastValues.Count;

                    // calculate mean value
                    for (int iCount = 0; iCount < filterCount; iCount++) dftMeanValue += lastValues[iCount];
                    dftMeanValue /= filterCount;

                    break;

                // Running mean whose weight of the old mean is capped at depth minus one. With
                // depth 3, inputs 3, 6, 9 give 3, then (1·3+6)/2 = 4.5, then (2·4.5+9)/3 = 6;
                // later calls keep the weight at 2.
                case TrendValueFilterMode.Averaging:
                    // calculation of last mean value combined with the new value

                    if (filterCount <= 0)
                    {
                        dftMeanValue = dftThisValue;
                        lastValues.Add(dftMeanValue);
                    }
                    else
                    {
                        dftMeanValue = (filterCount * lastValues[0] + dftThisValue) / (filterCount + 1);
                        lastValues[0] = dftMeanValue;
                    }

                    // With depth zero or less the count never stops growing, which gives the plain
                    // mean of every value so far.
                    if (filterDepth <= 0 || filterCount < filterDepth - 1) filterCount++;

                    break;

                case TrendValueFilterMode.Maximum:
                    // calculation of maximum value inside of 'n' time steps
                    dftMeanValue = double.MinValue;

                    // With positive depth this is the maximum of the last depth values; depth 2
                    // with inputs 5, 3, 1 gives 5, 5, 3.
                    if (filterDepth > 0)
                    {
                        if ((lastValues.Count > 0) && (lastValues.Count >= filterDepth))
                        {
                            // remove oldest value at index 0
                            lastValues.RemoveAt(0);
                        }

                        // add new value at end of queue
                        lastValues.Add(dftThisValue);
                        filterCount = lastValues.Count;

                        // find maximum
                        for (int iCount = 0; iCount < filterCount; iCount++)
                        {
                            if (lastValues[iCount] > dftMeanValue) dftMeanValue = lastValues[iCount];
                        }
                    }
                    else
                    {
                        // With no positive depth, index 0 keeps the largest value seen since the
                        // first call, so the result never goes down.
                        if (filterCount <= 0)
                        {
                            dftMeanValue = dftThisValue;
                            lastValues.Add(dftMeanValue);
                            filterCount = 1;
                        }
                        else
                        {
                            // remember maximum at index 0
                            dftMeanValue = dftThisValue >= lastValues[0] ? dftThisValue : lastValues[0];
                            lastValues[0] = dftMeanValue;
                        }
                    }

                    break;

                case TrendValueFilterMode.Minimum:
                    // calculation of minimum value inside of 'n' time steps
                    dftMeanValue = double.MaxValue;

                    // Same window as Maximum but keeping the smallest value; depth 2 with inputs
                    // 1, 3, 5 gives 1, 1, 3.
                    if (filterDepth > 0)
                    {
                        if ((lastValues.Count > 0) && (lastValues.Count >= filterDepth))
                        {
                            // remove oldest value at index 0
                            lastValues.RemoveAt(0);
                        }

                        // add new value at end of queue
                        lastValues.Add(dftThisValue);
                        filterCount = lastValues.Count;

                        // find minimum
                        for (int iCount = 0; iCount < filterCount; iCount++)
                        {
                            if (lastValues[iCount] < dftMeanValue) dftMeanValue = lastValues[iCount];
                        }
                    }
                    else
                    {
                        // With no positive depth, index 0 keeps the smallest value seen since the
                        // first call, so the result never goes up.
                        if (filterCount <= 0)
                        {
                            dftMeanValue = dftThisValue;
                            lastValues.Add(dftMeanValue);
                            filterCount = 1;
                        }
                        else
                        {
                            // remember minimum at index 0
                            dftMeanValue = dftThisValue <= lastValues[0] ? dftThisValue : lastValues[0];
                            lastValues[0] = dftMeanValue;
                        }
                    }
                    break;
                // Any other mode returns the input unchanged, keeping its original type instead of
                // a double.
                default:
                    return dirtyValue;
            }

            return dftMeanValue;
        }
    }
}
