/*
 * Contract for replacing %-delimited expressions in text with computed values.
 */
using System;

namespace Strongbox.Services;

public interface IMacroExpander
{
    string Expand(string input, DateTimeOffset now, int? fiscalYearEndMonth = default);
}
