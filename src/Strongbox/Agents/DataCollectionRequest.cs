/*
 * Carries the identifiers, datasource, arguments and items of one collection job. The handler
 * copies these fields into every event and counts JobRequestItems for the started event.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Strongbox.Agents
{
    public class DataCollectionRequest
    {
        /// <summary>
        /// Each new instance gets its own random Id unless one is assigned.
        /// </summary>
        public Guid Id { get; set; } = Guid.NewGuid();
        [Required]
        public int DatasourceId { get; set; }
        public string DatasourceName { get; set; }
        [Required]
        public string DatasourceNameId { get; set; }
        public string DatasetId { get; set; }
        public Guid? ConnectionId { get; set; }

        public string DatasetName { get; set; }

        public Guid ConsumerId { get; set; } // the guid of the service/app/api/caller
        [Required]
        public Guid JobId { get; set; }
        [Required]
         public Guid JobConfigurationId { get; set; }
        public int JobConfigurationVersion { get; set; }
        public string JobConfigurationName { get; set; }
        public JobArguments Arguments { get; set; }
        public string EntityId { get; set; }

        /// <summary>
        /// Defaults to an empty list, so a started event reports 0 pending. Setting it to null
        /// makes OnCollectionStarted throw.
        /// </summary>
        [Required]
        public ICollection<RequestedItem> JobRequestItems { get; set; } = new List<RequestedItem>();
    }
}
