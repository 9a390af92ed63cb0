/*
 * Expands macros in request text using the company's fiscal calendar and multi-currency setting.
 * The constructor reads both once from the company and preferences records. Expand sets
 * interpreter variables for macro version, multi-currency flag and SDK version, then delegates to
 * the base expansion with the stored fiscal year end month. The lock keeps one call's interpreter
 * configuration from being replaced by another thread before its expansion runs.
 */
using DynamicExpresso;
using Serilog;
using Strongbox.QBW.Types;
using Strongbox.Services.Implementation;
using System;

namespace DesktopAgents.QBW
{
    public class QBDMacroExpander : MacroExpander
    {
        public const int Version = 3;

        //If the same QBDMacroExpander instance is used accross multiple threads (race conditions may occur).
        private object _lock = new object();

        public QBDMacroExpander(CompanyRet companyInfo, PreferencesRet preferences, ILogger logger = null)
            : base(null, logger)
        {
            if (companyInfo.FirstMonthFiscalYearSpecified)
            {
                // January yields 12; any other month uses the enum's integer value directly as the
                // end month.
                FiscalYearEndMonth = companyInfo.FirstMonthFiscalYear == FirstMonthFiscalYear.January ? 12 : (int)companyInfo.FirstMonthFiscalYear;
                Logger.Information("The first month of the fiscal year is set in the company file to {fiscalYearStartMonth} implying that the last month of the year is index={lastMonthOfYear} (with months indexed starting from 1).", companyInfo.FirstMonthFiscalYear, FiscalYearEndMonth);
            }
            else
            {
                Logger.Warning("No fiscal year start/end has been set for the company file. Using the default fiscal year ending Dec.");
                FiscalYearEndMonth = 12;
            }

            // Multi-currency is on only when the preference string is present and parses as true;
            // a non-empty string that is not a boolean makes bool.Parse throw.
            MultiCurrencyEnabled = !string.IsNullOrEmpty(preferences.MultiCurrencyPreferences?.IsMultiCurrencyOn) && bool.Parse(preferences.MultiCurrencyPreferences.IsMultiCurrencyOn);
        }

        protected int FiscalYearEndMonth { get; set; }

        protected bool MultiCurrencyEnabled { get; set; }

        public string Expand(string input, DateTimeOffset now, (int major, int minor) sdkVersion)
        {
            lock (_lock)
            {
                ConfigureInterpreter = x => x
                    .SetVariable("MACROS_VERSION", Version)
                    .SetVariable("MULTICURRENCY_ENABLED", MultiCurrencyEnabled)
                    .SetVariable("SDK_VERSION_MAJOR", sdkVersion.major)
                    .SetVariable("SDK_VERSION_MINOR", sdkVersion.minor);
                return Expand(input, now, FiscalYearEndMonth);
            }
        }
    }
}
