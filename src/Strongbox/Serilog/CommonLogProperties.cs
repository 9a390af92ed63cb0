/*
 * Holds the string keys and value strings for structured log properties, so every caller writes a
 * given property under the same text. The outer constants are property names. The nested classes
 * hold value strings for a few kinds of data: dependencies, attributes, categories and trigger
 * types. The enrichers in this namespace take their property names from here, for example
 * InstallScope and WindowsUsernameHash, when they add properties to Serilog events.
 */
namespace Strongbox.Serilog
{
    /// <summary>
    /// The class is abstract and holds only constants, so it is read through its type name and is
    /// never instantiated. Because these are const fields, their values are copied into calling
    /// assemblies when those are compiled, so changing a value takes effect only after the callers
    /// are rebuilt.
    /// </summary>
    public abstract class CommonLogProperties
    {
        /* Custom Tags */

        public const string WindowsUsernameHash = "WindowsUsernameHash";
        public const string ArtifactId = "ArtifactId";
        public const string AppKey = "AppKey";
        public const string ConnectionAuthEventId = "ConnectionAuthEventId";
        public const string ConnectionAuthEventName = "ConnectionAuthEventName";
        public const string ConnectionAuthRequestId = "ConnectionAuthRequestId";
        public const string ConnectionId = "ConnectionId";
        public const string ConsumerClientId = "ConsumerClientId";
        public const string ConsumerId = "ConsumerId";
        public const string ConsumerName = "ConsumerName";
        public const string Count = "Count";
        /// <summary>
        /// The key that is logged is JobQueueRequestId, not the constant's name, so log queries and
        /// filters must use the value.
        /// </summary>
        public const string DataCollectionQueueRequestId = "JobQueueRequestId";
        public const string DatasetId = "DatasetId";
        public const string DatasourceId = "DatasourceId";
        public const string DatasourceNameId = "DatasourceNameId";
        public const string DependencyName = "DependencyName";
        public const string EntityId = "EntityId";
        public const string EnvironmentName = "EnvironmentName";
        public const string EventSource = "EventSource";
        public const string InstallScope = "InstallScope";
        public const string JobConfigurationId = "JobConfigurationId";
        public const string JobConfigurationItemId = "JobConfigurationItemId";
        public const string JobConfigurationItemName = "JobConfigurationItemName";
        public const string JobConfigurationVersion = "JobConfigurationVersion";
        public const string JobEventCompletionState = "JobEventCompletionState";
        public const string JobEventId = "JobEventId";
        public const string JobEventName = "JobEventName";
        public const string JobEventProcessingState = "JobEventProcessingState";
        public const string JobFlags = "JobFlags";
        public const string JobId = "JobId";
        /// <summary>
        /// Here too the logged text, JobRequestItemId, differs from the constant's name.
        /// </summary>
        public const string JobRequestedItemId = "JobRequestItemId";
        public const string MethodName = "MethodName";
        public const string OfferingId = "OfferingId";
        public const string OfferingName = "OfferingName";
        public const string PropertyName = "PropertyName";
        public const string ScopeId = "ScopeId";
        public const string SecretName = "SecretName";
        public const string ServiceName = "ServiceName";
        public const string Subcategory = "Subcategory";
        public const string TypeName = "TypeName";
        /// <summary>
        /// These four keys share names with the nested classes below, which hold value strings;
        /// nothing in this class ties a key to its set of values.
        /// </summary>
        public const string DependencyType = "DependencyType";
        public const string Attribute = "Attribute";
        public const string Category = "Category";
        public const string TriggerType = "TriggerType";


        /// <summary>
        /// Kinds of external dependency. Each value is the same text as its constant name.
        /// </summary>
        public static class DependencyTypes
        {
            public const string BlobStorage = "BlobStorage";
            public const string KeyVault = "KeyVault";
            public const string Redis = "Redis";
            public const string ServiceApi = "ServiceApi";
            public const string ServiceBus = "ServiceBus";
            public const string Sql = "Sql";
            public const string StorageQueue = "StorageQueue";
            public const string StorageTable = "StorageTable";
            public const string ThirdPartyApi = "ThirdPartyApi";
        }

        /// <summary>
        /// Holds a single value for now; new attribute values go here beside it.
        /// </summary>
        public static class LogAttributes
        {
            public const string Longpoll = "Longpoll";
        }

        public static class LogCategories
        {
            public const string HttpEndpoint = "HttpEndpoint";
        }

        /// <summary>
        /// As in DependencyTypes, each value matches its identifier, so the logged text is the same
        /// as the constant name.
        /// </summary>
        public static class TriggerTypes
        {
            public const string HttpTrigger = "HttpTrigger";
            public const string TimerTrigger = "TimerTrigger";
            public const string ServiceBusTrigger = "ServiceBusTrigger";
            public const string CosmosDBTrigger = "CosmosDBTrigger";
            public const string QueueTrigger = "QueueTrigger";
            public const string BlobTrigger = "BlobTrigger";
            public const string EventHubTrigger = "EventHubTrigger";
            public const string EventGridTrigger = "EventGridTrigger";
        }
    }
}
