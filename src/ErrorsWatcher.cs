/*
 * Tracks trial errors and completed themes to decide when further attempts are blocked.
 * logNewTrialCompletion adds each trial's errors to the total kept by ProgressManager and, once
 * that total reaches the maximum, starts an unlock countdown and flags a block to be sent.
 * resetErrorsCounterIfNeeded clears the total once the auto-unlock period has passed since the
 * last send date. The completed count and last failure time live only in static fields, so they
 * restart with the process.
 */
using System;

namespace Lorlevex
{
    class ErrorsWatcher
    {
        private static int completedCount = 0;
        private static DateTime lastFailDate;

        private static readonly int MAX_THEMES = 5;
        
        public static void resetCounter()
        {
            ProgressManager.updateErrorsCount(0);
        }
        public static void resetErrorsCounterIfNeeded()
        {
            if (!ProgressManager.isRegistered()) return;
            
            // Returns early when not registered; the last send date is only read for registered
            // users.
            DateTime lastSend = Helpers.dateFromString(ProgressManager.getLastSendDateString());
            long seconds = Helpers.getDatesDeltaInSeconds(DateTime.Now, lastSend);
            int autoUnlockHours = ProgressManager.getAutoUnlockDurationInHours();
            // Hours are converted to seconds, e.g. 24 hours gives 86400, so the reset happens only
            // after more than a day.
            if (seconds > 3600*autoUnlockHours)
            {
                resetCounter();
            }
        }
        public static void logNewTrialCompletion(Trial trial)
        {
            // Trials with no exam or that were cancelled leave the counters and the failure time
            // untouched.
            if (trial.exam == null || trial.isCancelled) return;
            ProgressManager.updateErrorsCount(ProgressManager.currentErrorsCount() + trial.errorsCount());
            if (isErrorsLimitReached())
            {
                // Block duration is converted from hours to seconds, e.g. 2 hours sets 7200.
                ProgressManager.setSecondsToUnlock(ProgressManager.getBlockDurationInHours() * 60 * 60);
                ProgressManager.setMustSendBlock(true);
            }
            // Any result other than EXAM_COMPLETED counts as a failure and restarts the 30-second
            // wait in isNeedToWaitForNextTry.
            if (trial.result == Trial.EXAM_COMPLETED)
                completedCount++;
            else
                lastFailDate = DateTime.Now;
        }
        private static bool isErrorsLimitReached()
        {
            return ProgressManager.currentErrorsCount() >= ProgressManager.getMaxErrors();
        }
        public static bool isThemesLimitReached()
        {
            return ErrorsWatcher.completedCount >= MAX_THEMES;
        }
        public static bool isNeedToWaitForNextTry()
        {
            long delta = Helpers.getDatesDeltaInSeconds(DateTime.Now, lastFailDate);
            int seconds = 30;
            return delta < seconds;
        }
    }
}
