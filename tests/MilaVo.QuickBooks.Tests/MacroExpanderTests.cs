/*
 * Checks MacroExpander.Expand against one fixed instant with a +2 hour offset. The cases cover
 * now-based dates and times, month, quarter and year ranges and their shifts, fiscal periods taken
 * from a fiscal year end or a start month, text with no macros, and an unclosed macro.
 */
using Strongbox.Services.Implementation;
using Xunit;

namespace MilaVo.QuickBooks.Tests;

public class MacroExpanderTests
{
    /// <summary>
    /// March 15 2024 at 10:20:30, +02:00, and every expected value below is derived from this
    /// instant.
    /// </summary>
    private static readonly DateTimeOffset Now = new(2024, 3, 15, 10, 20, 30, TimeSpan.FromHours(2));

    private static string Expand(string input, DateTimeOffset? now = null, int? fiscalYearEndMonth = null) =>
        new MacroExpander().Expand(input, now ?? Now, fiscalYearEndMonth);

    [Fact]
    public void Expands_dates_and_times_of_now_between_the_surrounding_text()
    {
        // NOW_TIME is written in round-trip form with seven fractional digits and the offset, and
        // the FORMAT_ variants apply the quoted .NET format string.
        Assert.Equal("from 2024-03-15 to 2024-03-16 at 2024-03-15T10:20:30.0000000+02:00; 20240316 20240315",
            Expand("from %NOW_DATE% to %TOMORROW_DATE% at %NOW_TIME%; %FORMAT_TOMORROW_DATE(\"yyyyMMdd\")% %FORMAT_NOW_DATE(\"yyyyMMdd\")%"));
    }

    [Theory]
    [InlineData("%START_DATE(CURRENT_MONTH)%..%END_DATE(CURRENT_MONTH)%", "2024-03-01..2024-03-31")]
    [InlineData("%START_DATE(LAST_FULL_MONTH)%..%END_DATE(LAST_FULL_MONTH)%", "2024-02-01..2024-02-29")]
    [InlineData("%START_DATE(NEXT_FULL_MONTH)%", "2024-04-01")]
    [InlineData("%START_DATE(LAST_FULL_CALENDAR_QUARTER)%..%END_DATE(LAST_FULL_CALENDAR_QUARTER)%", "2023-10-01..2023-12-31")]
    [InlineData("%START_DATE(CURRENT_CALENDAR_YEAR)%..%END_DATE(CURRENT_CALENDAR_YEAR)%", "2024-01-01..2024-12-31")]
    [InlineData("%START_DATE(LAST_FULL_CALENDAR_YEAR)%..%END_DATE(LAST_FULL_CALENDAR_YEAR)%", "2023-01-01..2023-12-31")]
    [InlineData("%FORMAT_START_DATE(SHIFT_BY_MONTHS(CURRENT_MONTH, -15), \"yyyyMM\")%", "202212")]
    [InlineData("%FORMAT_END_DATE(SHIFT_BY_QUARTERS(LAST_FULL_CALENDAR_QUARTER, 1), \"yyyyMMdd\")%", "20240331")]
    [InlineData("%START_DATE(SHIFT_BY_YEARS(LAST_FULL_MONTH, -1))%..%END_DATE(SHIFT_BY_YEARS(LAST_FULL_MONTH, -1))%", "2023-02-01..2023-02-28")]
    public void Month_ranges_and_their_shifts_follow_the_calendar(string input, string expected)
    {
        // A shift moves the whole period: 15 months before March 2024 is December 2022, and a year
        // before February 2024 ends on the 28th because the end is taken from the shifted month.
        Assert.Equal(expected, Expand(input));
    }

    [Theory]
    [InlineData(6, "2023-07-01..2024-06-30 2022-07-01..2023-06-30 2024-01-01..2024-03-31 2023-10-01..2023-12-31 8")]
    [InlineData(12, "2024-01-01..2024-12-31 2023-01-01..2023-12-31 2024-01-01..2024-03-31 2023-10-01..2023-12-31 2")]
    public void Fiscal_periods_start_the_month_after_the_fiscal_year_end(int fiscalYearEndMonth, string expected)
    {
        // With year end 6 the fiscal year runs July to June, so the current year is
        // 2023-07-01..2024-06-30, its current quarter is January to March, and July through
        // February gives 8 full months. With year end 12 the fiscal year is the calendar year and
        // gives 2.
        var input = "%START_DATE(CURRENT_FISCAL_YEAR)%..%END_DATE(CURRENT_FISCAL_YEAR)% "
            + "%START_DATE(LAST_FULL_FISCAL_YEAR)%..%END_DATE(LAST_FULL_FISCAL_YEAR)% "
            + "%START_DATE(CURRENT_FISCAL_QUARTER)%..%END_DATE(CURRENT_FISCAL_QUARTER)% "
            + "%START_DATE(LAST_FULL_FISCAL_QUARTER)%..%END_DATE(LAST_FULL_FISCAL_QUARTER)% "
            + "%NUMBER_OF_FULL_MONTHS_CURRENT_FISCAL_YEAR%";
        Assert.Equal(expected, Expand(input, fiscalYearEndMonth: fiscalYearEndMonth));
    }

    [Fact]
    public void Fiscal_functions_take_the_start_month_without_a_fiscal_year_end()
    {
        // With start month 4, March 2024 falls before April, so the current fiscal year began
        // 2023-04-01 and its current quarter runs January to March.
        Assert.Equal("2023-04-01 2022-04-01 2024-01-01 2023-10-01",
            Expand("%START_DATE(CURRENT_FISCAL_YEAR_STARTING(4))% %START_DATE(LAST_FULL_FISCAL_YEAR_STARTING(4))% "
                + "%START_DATE(CURRENT_FISCAL_QUARTER_FOR_YEAR_STARTING(4))% %START_DATE(LAST_FULL_FISCAL_QUARTER_FOR_YEAR_STARTING(4))%"));
    }

    [Fact]
    public void Text_without_a_macro_is_returned_as_is_and_an_unclosed_macro_throws()
    {
        Assert.Equal("no macros here", Expand("no macros here"));
        Assert.ThrowsAny<ArgumentException>(() => Expand("open %NOW_DATE"));
    }
}
