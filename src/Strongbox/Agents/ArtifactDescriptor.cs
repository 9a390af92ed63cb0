/*
 * Describes one artifact of a collection job as a JSON value. It ties the artifact id to the
 * configuration item and offering it came from, and adds availability, tags and metadata.
 * DataCollectionState and the handler's Map both fill it in.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Newtonsoft.Json;

namespace Strongbox.Agents
{
    /// <summary>
    /// A struct, so default(ArtifactDescriptor) has an empty Guid and null strings; the handler
    /// looks artifacts up as nullable descriptors, so no match is null rather than that default.
    /// </summary>
    [DebuggerDisplay("Artifact {ConfigName}")]
    public struct ArtifactDescriptor
    {
        [JsonProperty("nameId", Required = Newtonsoft.Json.Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string NameId { get; set; }
        [JsonProperty("metadata", Required = Newtonsoft.Json.Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public Dictionary<string, string> Metadata { get; set; }
        [JsonProperty("tags", Required = Newtonsoft.Json.Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public List<string> Tags { get; set; }
        /// <summary>
        /// ArtifactId, Available, ConfigId, OfferingId and OfferingName use Required.Always, so
        /// Json.NET rejects JSON that lacks them. The optional strings and collections are left out
        /// of the output when they are null.
        /// </summary>
        [JsonProperty("artifactId", Required = Newtonsoft.Json.Required.Always)]
        public Guid ArtifactId { get; set; }
        [JsonProperty("available", Required = Newtonsoft.Json.Required.Always)]
        public bool Available { get; set; }
        [JsonProperty("configId", Required = Newtonsoft.Json.Required.Always)]
        public Guid ConfigId { get; set; }
        [JsonProperty("configName", Required = Newtonsoft.Json.Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string ConfigName { get; set; }
        [JsonProperty("offeringId", Required = Newtonsoft.Json.Required.Always)]
        public Guid OfferingId { get; set; }
        /// <summary>
        /// This is a string marked Required.Always, so Json.NET also refuses a null OfferingName
        /// when it writes or reads the descriptor.
        /// </summary>
        [JsonProperty("offeringName", Required = Newtonsoft.Json.Required.Always)]
        public string OfferingName { get; set; }
    }
}
