/*
 * Holds a command's id, label, status-menu inclusion flag and sort order, and all of them stay
 * settable after construction.
 */
using System;

namespace MilaVo.QuickBooks
{
    public class CommandDescriptor
    {
        /// <summary>
        /// Leaving out statusMenuSortOrder gives int.MaxValue, the same value the property
        /// initializer sets.
        /// </summary>
        public CommandDescriptor(Guid id, string label, bool includeInStatusMenu, int statusMenuSortOrder = int.MaxValue)
        {
            this.Id = id;
            this.Label = label;
            this.IncludeInStatusMenu = includeInStatusMenu;
            this.StatusMenuSortOrder = statusMenuSortOrder;
        }

        public Guid Id { get; set; }
        public bool IncludeInStatusMenu { get; set; }
        public string Label { get; set; }
        public int StatusMenuSortOrder { get; set; } = int.MaxValue;
    }
}
