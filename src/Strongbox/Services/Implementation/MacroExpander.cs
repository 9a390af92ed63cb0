/*
 * Replaces each %...% span in a string with the result of evaluating its inner text as a
 * DynamicExpresso expression. Each call builds a fresh MacroFunctions for the given moment and
 * fiscal year end. It registers that object's values and delegates under upper-case names on a new
 * Interpreter, and lets an optional hook adjust the interpreter. The text is then consumed left to
 * right, copying literal pieces and appending each evaluated macro to a StringBuilder.
 */
using System;
using System.Text;
using DynamicExpresso;
using Itenso.TimePeriod;
using Serilog;

namespace Strongbox.Services.Implementation;

public class MacroExpander : ServiceBase, IMacroExpander
{
    /// <summary>
    /// The same sign opens and closes a macro, so macros cannot nest and any % in the text is read
    /// as a macro boundary.
    /// </summary>
    public const string MacroIdentifier = @"%";

    public MacroExpander(Func<Interpreter, Interpreter>? configureInterpreter = default,
        ILogger? logger = default) : base(logger)
    {
        ConfigureInterpreter = configureInterpreter;
    }

    /// <summary>
    /// Optional hook applied after the built-in names are registered; its return value becomes the
    /// interpreter used, so it may add names or return another instance.
    /// </summary>
    protected virtual Func<Interpreter, Interpreter>? ConfigureInterpreter { get; set; }

    public string Expand(string input, DateTimeOffset now, int? fiscalYearEndMonth = default)
    {
        var methodLogger = Logger.ForContext("MethodName", "Expand");

        // Null or empty input is returned as is, before any interpreter is built.
        if (string.IsNullOrEmpty(input))
        {
            return input;
        }

        var result = new StringBuilder(input.Length);
        var macroIndex = input.IndexOf(MacroIdentifier);

        if (macroIndex == -1)
        {
            methodLogger.Verbose("No MACRO in {input}", input);
            return input;
        }

        methodLogger.Verbose("Expanding MACROS in {input}", input);

        // Every macro name below reads from this one MacroFunctions, so all macros in a call see
        // the same now and fiscal settings.
        var functions = new MacroFunctions(now, fiscalYearEndMonth);
        var interpreter = new Interpreter()
            .SetVariable("NOW_TIME", functions.NowTime)
            .SetVariable("NOW_DATE", functions.NowDate)
            .SetFunction("FORMAT_NOW_DATE", functions.FormatNowDate)
            .SetVariable("TOMORROW_DATE", functions.TomorrowDate)
            .SetFunction("FORMAT_TOMORROW_DATE", functions.FormatTomorrowDate)
            .SetVariable("CURRENT_MONTH", functions.CurrentMonth)
            .SetVariable("NEXT_FULL_MONTH", functions.NextFullMonth)
            .SetVariable("LAST_FULL_MONTH", functions.LastFullMonth)
            .SetVariable("LAST_FULL_CALENDAR_QUARTER", functions.LastFullCalendarQuarter)
            .SetVariable("CURRENT_CALENDAR_YEAR", functions.CurrentCalendarYear)
            .SetVariable("LAST_FULL_CALENDAR_YEAR", functions.LastFullCalendarYear)
            .SetVariable("CURRENT_FISCAL_YEAR", functions.CurrentFiscalYear)
            .SetVariable("NUMBER_OF_FULL_MONTHS_CURRENT_FISCAL_YEAR", functions.NumberOfFullMonthsCurrentFiscalYear)
            .SetVariable("CURRENT_FISCAL_QUARTER", functions.CurrentFiscalQuarter)
            .SetVariable("LAST_FULL_FISCAL_YEAR", functions.LastFullFiscalYear)
            .SetVariable("LAST_FULL_FISCAL_QUARTER", functions.LastFullFiscalQuarter)
            .SetFunction("CURRENT_FISCAL_YEAR_STARTING", functions.CurrentFiscalYearStarting)
            .SetFunction("LAST_FULL_FISCAL_YEAR_STARTING", functions.LastFullFiscalYearStarting)
            .SetFunction("CURRENT_FISCAL_QUARTER_FOR_YEAR_STARTING", functions.CurrentFiscalQuarterForYearStarting)
            .SetFunction("LAST_FULL_FISCAL_QUARTER_FOR_YEAR_STARTING", functions.LastFullFiscalQuarterForYearStarting)
            .SetFunction("SHIFT_BY_MONTHS", functions.ShiftByMonths)
            .SetFunction("SHIFT_BY_QUARTERS", functions.ShiftByQuarters)
            .SetFunction("SHIFT_BY_YEARS", functions.ShiftByYears)
            .SetFunction("START_TIME", functions.StartTime)
            .SetFunction("END_TIME", functions.EndTime)
            .SetFunction("START_DATE", functions.StartDate)
            .SetFunction("FORMAT_START_DATE", functions.FormatStartDate)
            .SetFunction("END_DATE", functions.EndDate)
            .SetFunction("FORMAT_END_DATE", functions.FormatEndDate)
            .SetFunction("DATETIME_GET_START_OF_MONTH", functions.DateTimeGetStartOfMonth)
            .SetFunction("DATETIME_GET_END_OF_MONTH", functions.DateTimeGetEndOfMonth)
            .SetFunction("MAX_DATE", functions.MaxDate)
            .SetFunction("MIN_DATE", functions.MinDate);

        if (ConfigureInterpreter != null)
        {
            interpreter = ConfigureInterpreter(interpreter);
        }

        int nextMacroIndex;

        string macro;
        int nextStartIndex;
        // Each pass consumes one macro: for "x%NOW_DATE%y", macroIndex is 1 and "x" is appended,
        // the closing % is found at 10, "NOW_DATE" is evaluated and appended, and input shrinks to
        // "y".
        do
        {
            if (macroIndex > 0)
            {
                result.Append(input.Substring(0, macroIndex));
            }

            // An opening % with no partner leaves this at -1, and the next Substring then throws
            // ArgumentOutOfRangeException.
            nextMacroIndex = input.IndexOf(MacroIdentifier, macroIndex + 1);

            macro = input.Substring(macroIndex + 1, nextMacroIndex - macroIndex - 1);

            methodLogger.Verbose("Expanding Macro");
            // No exception is caught here, so evaluation errors reach the caller.
            var value = interpreter.Eval(macro);
            result.Append(value);

            // Later indexes are relative to this remainder, and a macroIndex of 0 means it starts
            // with a macro, so there is no literal text to copy.
            input = input.Substring(nextMacroIndex + 1);
            methodLogger.Verbose("Done expanding");

            nextStartIndex = input.IndexOf(MacroIdentifier);

            macroIndex = nextStartIndex;
        }
        while (nextStartIndex > -1);

        // Whatever follows the last macro is literal text.
        result.Append(input);
        methodLogger.Verbose("Done processing");

        return result.ToString();
    }
}
