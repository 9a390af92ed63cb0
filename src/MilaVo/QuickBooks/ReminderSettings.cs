/*
 * Holds the chosen reminder option, written to JSON by its enum name. Default builds a fresh
 * instance set to RemindEveryTimeAFileIsUsed on each access.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace MilaVo.QuickBooks
{
    public class ReminderSettings
    {
        public ReminderSettings(ReminderSettingOption option)
        {
            this.SelectedOption = option;
        }

        [JsonConverter(typeof(StringEnumConverter))]
        public ReminderSettingOption SelectedOption { get; set; }
        public static ReminderSettings Default => new ReminderSettings(ReminderSettingOption.RemindEveryTimeAFileIsUsed);
    }
}
