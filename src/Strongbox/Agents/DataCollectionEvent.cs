/*
 * Defines the event record sent at each step of a data collection job, plus two enums for its
 * lifecycle. CollectionEventHandlerBase builds these events, and Json.NET converts them to and
 * from JSON. Properties marked Required.Always make Json.NET throw when the value is missing or
 * null, and NullValueHandling.Ignore drops null optional fields from the output. The
 * data-annotation [Required] attributes matter only to a validator; Json.NET ignores them.
 */
using System;
using System.Runtime.Serialization;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace Strongbox.Agents
{

    /// <summary>
    /// StringEnumConverter writes the EnumMember values, "inProgress" and "complete". InProgress is
    /// 0, so a new event starts in that state.
    /// </summary>
    public enum DataCollectionProcessingState
    {
        [EnumMember(Value = "inProgress")]
        InProgress,
        [EnumMember(Value = "complete")]
        Complete
    }

    /// <summary>
    /// Pending is 0 and is the default. The other four values end a job, and each one is set by the
    /// matching completion callback of the handler.
    /// </summary>
    public enum DataCollectionCompletionState {
        [EnumMember(Value = "pending")]
        Pending,
        [EnumMember(Value = "aborted")]
        Aborted,
        [EnumMember(Value = "timedOut")]
        TimedOut,
        [EnumMember(Value = "failed")]
        Failed,
        [EnumMember(Value = "done")]
        Done,
    }

    public class DataCollectionEvent
    {
        [Required]
        [JsonProperty("id", Required = Newtonsoft.Json.Required.Always)]
        public Guid Id { get; set; }

        // associations
        [JsonProperty("connectionId", Required = Newtonsoft.Json.Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public Guid? ConnectionId { get; set; }

        [JsonProperty("datasetId", Required = Newtonsoft.Json.Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string DatasetId { get; set; }

        [JsonProperty("datasetName", Required = Newtonsoft.Json.Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string DatasetName { get; set; }

        [JsonProperty("datasourceId", Required = Newtonsoft.Json.Required.Always)]
        public int DatasourceId { get; set; }

        /// <summary>
        /// This string is Required.Always, so serializing an event whose request had a null
        /// DatasourceNameId throws. EntityId has the same rule.
        /// </summary>
        [Required]
        [JsonProperty("datasourceNameId", Required = Newtonsoft.Json.Required.Always)]
        public string DatasourceNameId { get; set; }

        [Required]
        [JsonProperty("entityId", Required = Newtonsoft.Json.Required.Always)]
        public string EntityId { get; set; }

        [Required]
        [JsonProperty("jobId", Required = Newtonsoft.Json.Required.Always)]
        public Guid JobId { get; set; }

        [Required]
        [JsonProperty("jobConfigurationId", Required = Newtonsoft.Json.Required.Always)]
        public Guid JobConfigurationId { get; set; }

        /// <summary>
        /// Has no JsonProperty, so with default settings it is serialized under its C# name, not in
        /// camelCase.
        /// </summary>
        public int JobConfigurationVersion { get; set; }

        [Required]
        [JsonProperty("jobRequestId", Required = Newtonsoft.Json.Required.Always)]
        public Guid JobRequestId { get; set; }

        // metadata
        [JsonProperty("availableArtifacts", Required = Newtonsoft.Json.Required.Always)]
        public int AvailableArtifacts { get; set; }

        /// <summary>
        /// This is JSON text nested inside the event as a string, so a consumer must parse it a
        /// second time to read the descriptor or the reason.
        /// </summary>
        [JsonProperty("body", Required = Newtonsoft.Json.Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public string Body { get; set; }

        [Required]
        [JsonProperty("completionState", Required = Newtonsoft.Json.Required.Always)]
        [JsonConverter(typeof(StringEnumConverter))]
        public DataCollectionCompletionState CompletionState { get; set; }

        [JsonProperty("description", Required = Newtonsoft.Json.Required.Always)]
        [Required]
        public string Description { get; set; }

        /// <summary>
        /// Set between 0 and 100 by the handler. It stays null, and is omitted, when no state was
        /// used.
        /// </summary>
        [JsonProperty("estimatedProgress", Required = Newtonsoft.Json.Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public double? EstimatedProgress { get; set; }

        [Required]
        [JsonProperty("eventName", Required = Newtonsoft.Json.Required.Always)]
        public string EventName { get; set; }

        /// <summary>
        /// Nullable and omitted when null, unlike the available and pending counts, which are
        /// always written.
        /// </summary>
        [JsonProperty("failedArtifacts", Required = Newtonsoft.Json.Required.Default, NullValueHandling = NullValueHandling.Ignore)]
        public int? FailedArtifacts { get; set; }

        [JsonProperty("pendingArtifacts", Required = Newtonsoft.Json.Required.Always)]
        public int PendingArtifacts { get; set; }

        [Required]
        [JsonProperty("processingState", Required = Newtonsoft.Json.Required.Always)]
        [JsonConverter(typeof(StringEnumConverter))]
        public DataCollectionProcessingState ProcessingState { get; set; }

        [Required]
        [JsonProperty("timestamp", Required = Newtonsoft.Json.Required.Always)]
        public DateTimeOffset Timestamp { get; set; }

        // Methods
        public static DataCollectionEvent FromJson(string data)
        {
            // Throws JsonSerializationException when a Required.Always field is absent or null in
            // the data.
            return JsonConvert.DeserializeObject<DataCollectionEvent>(data);
        }

        public string ToJson()
        {
            // Uses the default serializer settings, so a null in any required string makes this
            // throw.
            return JsonConvert.SerializeObject(this);
        }
    }
}
