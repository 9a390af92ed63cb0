/*
 * Describes one item a collection job should fetch: its configuration item, offering and tags. Map
 * copies these into an artifact descriptor. The handler base never reads OfferingMeta or
 * ConfigurationItemParameters.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Diagnostics;

namespace Strongbox.Agents
{
    [DebuggerDisplay("RequestedItem {ConfigurationItemName}")]
    public class RequestedItem
    {
        /// <summary>
        /// Each new instance gets its own random Id, separate from the artifact id given to the
        /// handler.
        /// </summary>
        public Guid Id { get; set; } = Guid.NewGuid();
        public string NameId { get; set; }
        public Guid ConfigurationItemId { get; set; }
        public string ConfigurationItemName { get; set; }
        public string ConfigurationItemParameters { get; set; }
        [Required]
        public Guid OfferingId { get; set; }
        public string OfferingMeta { get; set; }
        public string OfferingName { get; set; }
        public List<string> Tags { get; set; } = new List<string>();
    }
}
