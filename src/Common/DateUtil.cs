/*
 * Time helpers: Unix timestamps, reading a stored "yyyyMMddHH:mm:ss" string back, and splitting
 * the time left on a countdown into days, hours, minutes and seconds. CountTimeRemain takes a
 * start time, the current time and a full duration, and returns a TimeRemain. TimeRemain's
 * formatters then turn that result into plain or localized text.
 */
using System;
using System.Globalization;

namespace Common
{
    public class DateUtil
    {
        /// <summary>
        /// 获取当前时间戳
        /// </summary>
        /// <param name="bflag">为true则获取到秒级别的10位时间戳，为false则获取到毫秒级别的13位时间戳</param>
        /// <returns></returns>
        public static long GetTimeStamp(bool bflag = true)
        {
            // The span is measured from the Unix epoch in UTC, so the result does not depend on
            // the device's time zone.
            var ts = DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0);
            long ret;
            // Convert.ToInt64 rounds the fractional seconds or milliseconds to the nearest whole
            // value instead of cutting them off, so 12.6 s gives 13.
            if (bflag)
                ret = Convert.ToInt64(ts.TotalSeconds);
            else
                ret = Convert.ToInt64(ts.TotalMilliseconds);

            return ret;
        }

        public static DateTime GetFromTimeStamp(long timeStamp)
        {
            // The argument is read as milliseconds, so it pairs with GetTimeStamp(false); a
            // 10-digit seconds value would give a date in January 1970.
            var dto = DateTimeOffset.FromUnixTimeMilliseconds(timeStamp);

            // LocalDateTime converts the UTC instant to the device's time zone.
            return dto.LocalDateTime;
        }
        
        /// <summary>
        /// Reads a time that ToString("yyyyMMddHH:mm:ss") stored in the culture of its day: as the
        /// current culture wrote it, else on the Gregorian calendar with either time separator that
        /// cultures use, so a save still reads after the region or language changes.
        /// </summary>
        public static DateTime ParseTime(string time)
        {
            DateTime result;
            if (DateTime.TryParseExact(time, "yyyyMMddHH:mm:ss", CultureInfo.CurrentCulture, DateTimeStyles.None, out result))
            {
                return result;
            }
            // Unlike the first attempt, this overload throws FormatException when neither pattern
            // matches.
            return DateTime.ParseExact(time, new[] { "yyyyMMddHH:mm:ss", "yyyyMMddHH.mm.ss" }, CultureInfo.InvariantCulture, DateTimeStyles.None);
        }

        /// <summary>
        /// 把before时间与now时间相差的时间戳，分配到对应天小时分钟秒的时间结构中
        /// </summary>
        /// <param name="before">较早时间</param>
        /// <param name="now">较晚时间</param>
        /// <param name="timeRemain">剩余时间</param>
        /// <returns>如果before-now超过timeRemain则返回0；否则返回剩余时间</returns>
        public static TimeRemain CountTimeRemain(DateTime before, DateTime now, TimeRemain timeRemain)
        {
            var time = new TimeRemain(0, 0, 0, 0);

            // MinValue marks a start that was never recorded, and it yields the same all-zero
            // result as an expired countdown.
            if (before == DateTime.MinValue)
            {
                return time;
            }

            var remainSeconds = now - before;
            var remainSecondsTotal = Convert.ToInt64(remainSeconds.TotalSeconds);
            // The full duration in seconds, e.g. 1 day 2 h gives 86400 + 7200 = 93600.
            var totalTime = timeRemain.hours * 60 * 60 + timeRemain.min * 60 + timeRemain.sec + timeRemain.day * 24 * 60 * 60;
            
            // Elapsed time at or past the duration returns the all-zero TimeRemain, which isZero
            // reports as true.
            if (remainSecondsTotal >= totalTime)
            {
                return time;
            }

            // Worked example: a 1 h duration (3600 s) with 100 s elapsed gives diff 3500, so sec
            // 20, carryMin 58, min 58, hours 0 and day 0. If now is earlier than before, elapsed
            // is negative and the result exceeds the duration.
            var diff = totalTime - remainSecondsTotal;
            time.sec = diff % 60;
            var carryMin = (diff - time.sec) / 60;
            time.min = carryMin % 60;
            var carryhour = (carryMin - time.min) / 60;
            time.hours = carryhour % 24;
            time.day = (carryhour - time.hours) / 24;
            return time;
        }

        /// <summary>
        /// A countdown value held as separate unit fields; the hour, minute and second arguments
        /// default to zero. The fields are public and are not normalized when assigned.
        /// </summary>
        public class TimeRemain
        {
            public long day;
            public long hours;
            public long min;
            public long sec;

            public TimeRemain(long d, long h = 0, long m = 0, long s = 0)
            {
                day = d;
                hours = h;
                min = m;
                sec = s;
            }

            public bool isZero()
            {
                if (hours == 0 && min == 0 && sec == 0 && day == 0) return true;
                return false;
            }


            /// <summary>
            /// Formats as hours:mm:ss, leaving out days and not padding hours, e.g. 1 h 5 min 7 s
            /// gives "1:05:07".
            /// </summary>
            public string toString()
            {
                var outString = "";
                outString += hours + ":";
                if (min < 10) outString += "0";
                outString += min + ":";
                if (sec < 10) outString += "0";
                outString += sec;
                return outString;
            }

            public string toStringMin()
            {
                var outString = "";
                // Rounds a partial minute up for display and carries into the hours, so 0 h 9 min
                // 30 s shows "0:10", 0 h 59 min 30 s "1:00" and 0 h 9 min 0 s "0:09".
                var newMin = sec > 0 ? min + 1 : min;
                outString += (hours + newMin / 60) + ":";
                newMin %= 60;
                if (newMin < 10) outString += "0";
                outString += newMin;
                return outString;
            }


            /// <summary>
            /// With at least one day left it fills one localized pattern with days and hours;
            /// otherwise it fills another with hours, minutes and seconds.
            /// </summary>
            public string tpStringByLocal()
            {
                if (day > 0)
                {
                    return string.Format(Lean.Localization.LeanLocalization.GetTranslationText("UI/FreeKey1"), day, hours);
                }

                return string.Format(Lean.Localization.LeanLocalization.GetTranslationText("UI/FreeKey2"), hours, min, sec);
            }
        }
    }
}
