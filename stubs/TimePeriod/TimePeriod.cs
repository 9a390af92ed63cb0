// Stand-in for TimePeriodLibrary.NET (namespace Itenso.TimePeriod), which is not served: only the
// members that MacroFunctions, MacroExpander and JobProcessor call, written from those calls.
// Years and quarters start on the first day of the calendar's YearBaseMonth; every range runs from
// the first moment of its first month to the last tick before the month that follows it.
using System;

namespace Itenso.TimePeriod
{
    public enum YearMonth
    {
        January = 1, February, March, April, May, June,
        July, August, September, October, November, December
    }

    public enum YearType { CalendarYear, FiscalYear }

    public enum YearWeekType { Calendar }

    public class TimeCalendarConfig
    {
        public YearType YearType { get; set; } = YearType.CalendarYear;
        public YearWeekType YearWeekType { get; set; } = YearWeekType.Calendar;
        public YearMonth YearBaseMonth { get; set; } = YearMonth.January;
    }

    public class TimeCalendar
    {
        public TimeCalendar() : this(new TimeCalendarConfig()) { }

        public TimeCalendar(TimeCalendarConfig config)
        {
            YearBaseMonth = config.YearBaseMonth;
        }

        public YearMonth YearBaseMonth { get; }

        /// <summary>The first day of the year (starting in YearBaseMonth) that contains moment.</summary>
        internal DateTime YearStartOf(DateTime moment)
        {
            var year = moment.Month >= (int)YearBaseMonth ? moment.Year : moment.Year - 1;
            return new DateTime(year, (int)YearBaseMonth, 1);
        }
    }

    public interface ITimeRange
    {
        DateTime Start { get; }
        DateTime End { get; }
    }

    public static class TimeTool
    {
        /// <summary>Moves (startYear, startMonth) by count months, forwards or backwards.</summary>
        public static void AddMonth(int startYear, YearMonth startMonth, int count, out int year, out YearMonth month)
        {
            var index = startYear * 12 + (int)startMonth - 1 + count;
            year = Math.DivRem(index, 12, out var rest);
            if (rest < 0)
            {
                year--;
                rest += 12;
            }
            month = (YearMonth)(rest + 1);
        }
    }

    /// <summary>count whole months from the first day of startMonth in startYear.</summary>
    public class Months : ITimeRange
    {
        public Months(DateTime moment, YearMonth startMonth, int count) : this(moment.Year, startMonth, count) { }

        public Months(int startYear, YearMonth startMonth, int count, TimeCalendar? calendar = null)
        {
            if (count < 1)
            {
                throw new ArgumentOutOfRangeException(nameof(count));
            }
            StartYear = startYear;
            StartMonth = startMonth;
            MonthCount = count;
            Calendar = calendar ?? new TimeCalendar();
            Start = new DateTime(startYear, (int)startMonth, 1);
            End = Start.AddMonths(count).AddTicks(-1);
        }

        public int StartYear { get; }
        public YearMonth StartMonth { get; }
        public int MonthCount { get; }
        public TimeCalendar Calendar { get; }
        public DateTime Start { get; }
        public DateTime End { get; }
    }

    /// <summary>The three months of the calendar's year that contain a moment.</summary>
    public class Quarter : ITimeRange
    {
        private readonly TimeCalendar _calendar;

        public Quarter(DateTime moment, TimeCalendar calendar)
        {
            _calendar = calendar;
            var yearStart = calendar.YearStartOf(moment);
            var monthsIntoYear = (moment.Year - yearStart.Year) * 12 + moment.Month - yearStart.Month;
            Start = yearStart.AddMonths(monthsIntoYear / 3 * 3);
            End = Start.AddMonths(3).AddTicks(-1);
        }

        public int StartYear => Start.Year;
        public YearMonth StartMonth => (YearMonth)Start.Month;
        public DateTime Start { get; }
        public DateTime End { get; }

        public Quarter GetPreviousQuarter() => new Quarter(Start.AddMonths(-3), _calendar);
    }

    /// <summary>The twelve months from the calendar's YearBaseMonth that contain a moment.</summary>
    public class Year : ITimeRange
    {
        private readonly TimeCalendar _calendar;

        public Year(DateTime moment, TimeCalendar calendar)
        {
            _calendar = calendar;
            Start = calendar.YearStartOf(moment);
            End = Start.AddYears(1).AddTicks(-1);
        }

        public YearMonth YearBaseMonth => _calendar.YearBaseMonth;
        public DateTime FirstMonthStart => Start;
        public DateTime Start { get; }
        public DateTime End { get; }

        public Year GetPreviousYear() => new Year(Start.AddYears(-1), _calendar);
    }

    /// <summary>The difference between two moments.</summary>
    public class DateDiff
    {
        public DateDiff(DateTime date1, DateTime date2)
        {
            // Whole months from date1 to date2: a month counts once date2 has reached the same
            // day and time of month as date1.
            var months = (date2.Year - date1.Year) * 12 + date2.Month - date1.Month;
            var shifted = date1.AddMonths(months);
            if (months > 0 && shifted > date2)
            {
                months--;
            }
            else if (months < 0 && shifted < date2)
            {
                months++;
            }
            Months = months;
        }

        public int Months { get; }
    }
}
