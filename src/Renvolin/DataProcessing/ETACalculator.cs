/*
 * Estimates remaining grading time and percent finished from the wall-clock time since
 * construction and the number of items processed so far. The constructor records the start time
 * that CalculateEta and the elapsed-time methods measure from; CalculateEta also accepts an
 * elapsed span and a current time that replace the clock readings.
 */
using Renvolin.Utilities;
using System;

namespace Renvolin.DataProcessing
{
    internal class ETACalculator
    {
        private readonly DateTime startTime;
        private readonly int numItemsToGrade;

        public ETACalculator(int _numItemsToGrade)
        {
            startTime = DateTime.Now;
            numItemsToGrade = _numItemsToGrade;
        }

        internal string CalculateEta(
            int currentEntryNumber, 
            TimeSpan? elapsed = null, 
            DateTime? nowtime = null
            )
        {

            string ETA;

            try
            {
                // for testing...
                TimeSpan timeElapsed = elapsed != null ? (TimeSpan)elapsed : GetTimeElapsed();
                DateTime now = nowtime != null ? (DateTime)nowtime : DateTime.Now;



                // sanity checks
                if (currentEntryNumber <  0)
                {
                    throw new Exception("Invalid input");
                }

                // Example: 10 minutes elapsed after 4 of 20 items gives 2.5 minutes each, so the
                // 16 remaining items give 40 minutes. A count of zero divides by zero.
                double AverageMinutesPerCurrentcount = timeElapsed.TotalMinutes / (1.0f * currentEntryNumber);


                int numRemaining = numItemsToGrade - currentEntryNumber;

                double numMinutesRemaining = AverageMinutesPerCurrentcount * numRemaining;

                DateTime etaTime = now.AddMinutes(numMinutesRemaining);

                TimeSpan etaDuration = etaTime - now;

                // Hours here are 0 to 23, so a 25-hour remainder shows as 01:00:00.
                ETA = "Estimated time remaining: " + etaDuration.ToString("hh\\:mm\\:ss")        // by ommitting days "dd" ETA should not exceed one day.
                         + " Ending Time: " + etaTime.ToString("t");
            }
            catch (Exception e)
            {
                ErrorReporting.ReportError(e);

                ETA = "Error calculating ETA";
            }




            return ETA;
        }




        private TimeSpan GetTimeElapsed()
        {
            return DateTime.Now - startTime;
        }

        internal TimeSpan CalculateElapsedTimeFromStart()
        {
            return DateTime.Now - startTime;
        }

        internal int CalcPercentFinished(int count)
        {
            // sanity checks
            if (count < 0)
            {
                throw new Exception("Invalid input");
            }


            // Dividing by the total plus one avoids division by zero and keeps the result under
            // 100: 10 of 10 items gives 90.9, truncated to 90.
            double progress = (1.0d * count) / (1.0d * (numItemsToGrade + 1)) * 100d;

            return (int)progress;
        }


    }
}
