/*
 * Computes, for one fixed moment, the dates, times and month spans that macros can reference, and
 * exposes further operations as delegates taking a period or date. The constructor derives now,
 * tomorrow and calendar periods from the given DateTimeOffset, and fiscal periods only when a
 * fiscal year end month is supplied; otherwise those stay unset. The delegate properties build on
 * each other, with the last-full and shift variants all going through ShiftByMonths, and results
 * are formatted by the two private string helpers.
 */
using System;
using Itenso.TimePeriod;

namespace Strongbox.Services.Implementation;

public class MacroFunctions
{
    private DateTimeOffset _nowWithOffset;

    public MacroFunctions(DateTimeOffset nowOffset,
        int? fiscalYearEndMonth)
    {
        _nowWithOffset = nowOffset;
        // Now keeps the wall-clock time without its offset; UtcOffset is stored separately so
        // GetTimeString can reattach it.
        Now = nowOffset.DateTime;
        UtcOffset = nowOffset.Offset;
        NowDate = GetDateString(Now);

        Tomorrow = Now.AddDays(1);
        TomorrowDate = GetDateString(Tomorrow);

        NowTime = GetTimeString(Now);

        var calendar = new TimeCalendar(new TimeCalendarConfig {YearType = YearType.FiscalYear,
            YearWeekType = YearWeekType.Calendar });

        if (fiscalYearEndMonth.HasValue)
        {
            // The fiscal year starts the month after it ends: an end month of 6 gives 7, and 12
            // wraps to 1.
            var startMonth = fiscalYearEndMonth.Value == 12
                ? 1
                : fiscalYearEndMonth.Value + 1;
            
            CurrentFiscalYear = CurrentFiscalYearStarting(startMonth);
            LastFullFiscalYear = LastFullFiscalYearStarting(startMonth);
            CurrentFiscalQuarter = CurrentFiscalQuarterForYearStarting(startMonth);
            LastFullFiscalQuarter = LastFullFiscalQuarterForYearStarting(startMonth);
            
            // Months elapsed, as DateDiff counts them, from the current fiscal year start to now;
            // it stays null when no end month is given.
            NumberOfFullMonthsCurrentFiscalYear = new DateDiff(CurrentFiscalYear.Start, _nowWithOffset.DateTime).Months;
        }

        CurrentMonth = new Months(Now.Year, (YearMonth) Now.Month, 1, calendar);
        // ShiftByMonths carries across year boundaries, so in January LastFullMonth is December of
        // the prior year.
        LastFullMonth = ShiftByMonths(new Months(Now.Year, (YearMonth) Now.Month, 1, calendar), -1);
        NextFullMonth = ShiftByMonths(new Months(Now.Year, (YearMonth) Now.Month, 1, calendar), 1);
        
        // The quarter before the one containing now, widened to a three-month span from its first
        // month.
        var lastQuarter = new Quarter(Now, calendar).GetPreviousQuarter();
        LastFullCalendarQuarter = new Months(lastQuarter.StartYear, lastQuarter.StartMonth, 3, calendar);

        var currentCalendarYear = new Year(Now, calendar);
        CurrentCalendarYear = new Months(currentCalendarYear.FirstMonthStart,
            currentCalendarYear.YearBaseMonth, 12);

        var lastCalendarYear = currentCalendarYear.GetPreviousYear();
        LastFullCalendarYear = new Months(lastCalendarYear.FirstMonthStart,
            lastCalendarYear.YearBaseMonth, 12);
    }

    public Months CurrentCalendarYear { get; protected set; }
    public Months CurrentFiscalQuarter { get; protected set; }

    /// <summary>
    /// Quarters are laid out from the given start month, so with 7 and now in August the result is
    /// the July to September span.
    /// </summary>
    public Func<int, Months> CurrentFiscalQuarterForYearStarting =>
        (startMonth) =>
        {
            var calendar = new TimeCalendar(new TimeCalendarConfig
            {
                    YearBaseMonth = (YearMonth) startMonth
                });
            
            var currentFiscalQuarter = new Quarter(_nowWithOffset.DateTime, calendar);
            
            return new Months(currentFiscalQuarter.Start.Year, (YearMonth) currentFiscalQuarter.Start.Month, 3);
        };

    public Months CurrentFiscalYear { get; protected set; }

    /// <summary>
    /// With start month 7 and now in March, the fiscal year containing now began in July of the
    /// previous calendar year, and the twelve months start there.
    /// </summary>
    public Func<int, Months> CurrentFiscalYearStarting =>
        (startMonth) =>
        {
            var calendar = new TimeCalendar(new TimeCalendarConfig {YearBaseMonth = (YearMonth) startMonth});
            var fiscalYear = new Year(_nowWithOffset.DateTime, calendar);
            return new Months(fiscalYear.Start.Year, (YearMonth) startMonth, 12);
        };

    public Months CurrentMonth { get; protected set; }
    public Func<ITimeRange, string> EndDate => (timeRange) => GetDateString(timeRange.End);

    public Func<ITimeRange, string> EndTime => (timeRange) => GetTimeString(timeRange.End);

    public Func<ITimeRange, string, string> FormatEndDate => (timeRange, format) => GetDateString(timeRange.End, format);

    public Func<string, string> FormatNowDate => (format) => GetDateString(Now, format);

    public Func<Months, string, string> FormatStartDate => (timeRange, format) => GetDateString(timeRange.Start, format);

    public Func<string, string> FormatTomorrowDate => (format) => GetDateString(Tomorrow, format);

    public Months LastFullCalendarQuarter { get; protected set; }

    public Months LastFullCalendarYear { get; protected set; }

    public Months LastFullFiscalQuarter { get; protected set; }

    /// <summary>
    /// Recomputes the current fiscal quarter on each call and steps back one quarter.
    /// </summary>
    public Func<int, Months> LastFullFiscalQuarterForYearStarting =>
        (startMonth) => ShiftByQuarters(CurrentFiscalQuarterForYearStarting(startMonth), -1);

    public Months LastFullFiscalYear { get; protected set; }

    public Func<int, Months> LastFullFiscalYearStarting =>
        (startMonth) => ShiftByYears(CurrentFiscalYearStarting(startMonth), -1);

    public Months LastFullMonth { get; protected set; }
    public Months NextFullMonth { get; protected set; }
    public string NowDate { get; protected set; }
    public string NowTime { get; protected set; }
    public int? NumberOfFullMonthsCurrentFiscalYear { get; set; }

    /// <summary>
    /// TimeTool.AddMonth moves the start by count months and carries into the year; the month count
    /// and calendar are kept, so a three-month span stays three months.
    /// </summary>
    public Func<Months, int, Months> ShiftByMonths
    {
        get
        {
            return (months, count) =>
            {
                TimeTool.AddMonth(months.StartYear, months.StartMonth, count, out var shiftedStartYear,
                    out var shiftMonth);
                return new Months(shiftedStartYear, shiftMonth, months.MonthCount, months.Calendar);
            };
        }
    }

    /// <summary>
    /// DaysInMonth picks the real last day, such as 29 for February in a leap year, and the time is
    /// set to the last millisecond of that day.
    /// </summary>
    public Func<DateTime, DateTime> DateTimeGetEndOfMonth => (date) => new DateTime(
        date.Year, date.Month, DateTime.DaysInMonth(date.Year, date.Month), 23, 59, 59, 999);

    public Func<DateTime, DateTime> DateTimeGetStartOfMonth => (date) => new DateTime(
        date.Year, date.Month, day: 1);

    /// <summary>
    /// Only the date parts are compared and a tie returns date1; the result is a formatted string,
    /// not a DateTime.
    /// </summary>
    public Func<DateTime, DateTime, string> MaxDate => (date1, date2) => GetDateString(
        date1.Date >= date2.Date
            ? date1
            : date2);

    public Func<DateTime, DateTime, string> MinDate => (date1, date2) => GetDateString(
        date1.Date <= date2.Date
            ? date1
            : date2);

    /// <summary>
    /// A quarter is 3 months and a year 12, so a count of -1 with ShiftByYears moves back twelve
    /// months.
    /// </summary>
    public Func<Months, int, Months> ShiftByQuarters => (months, count) => ShiftByMonths(months, 3 * count);

    public Func<Months, int, Months> ShiftByYears => (months, count) => ShiftByMonths(months, 12 * count);

    public Func<ITimeRange, string> StartDate => (timeRange) => GetDateString(timeRange.Start);

    public Func<ITimeRange, string> StartTime => (timeRange) => GetTimeString(timeRange.Start);

    public string TomorrowDate { get; protected set; }

    protected DateTime Now { get; set; }

    protected DateTime Tomorrow { get; set; }

    protected TimeSpan UtcOffset { get; set; }

    /// <summary>
    /// Formats with the current culture; the default pattern yields year, month and day joined by
    /// dashes.
    /// </summary>
    private string GetDateString(DateTime date, string format = "yyyy-MM-dd")
    {
        return date.ToString(format);
    }

    private string GetTimeString(DateTime date)
    {
        // Rebuilding from ticks with the stored offset restores the original zone, so the
        // round-trip "o" format prints the time with its UTC offset.
        var offset = new DateTimeOffset(date.Ticks, UtcOffset);

        return offset.ToString("o");
    }
}
