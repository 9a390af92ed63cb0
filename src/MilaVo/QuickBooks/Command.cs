/*
 * Pairs a command's descriptor values with an async handler that takes a Guid. The constructor
 * copies all four descriptor values into the base.
 */
using System;
using System.Threading.Tasks;

namespace MilaVo.QuickBooks
{
    public class Command : CommandDescriptor
    {
        public Command(CommandDescriptor descriptor, Func<Guid, Task> handler) : base(descriptor.Id, descriptor.Label, descriptor.IncludeInStatusMenu, descriptor.StatusMenuSortOrder)
        {
            this.Handler = handler;
        }

        public Func<Guid, Task> Handler { get; set; }
    }
}
