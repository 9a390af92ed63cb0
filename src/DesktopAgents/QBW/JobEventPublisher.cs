using Serilog;
using Strongbox.Agents;
using System;
using System.Threading.Tasks;

namespace DesktopAgents.QBW
{
    /// <summary>
    /// Posts each event of a job to the web service's job events.
    /// </summary>
    public class JobEventPublisher : CollectionEventHandlerBase
    {
        public JobEventPublisher(IJobsClient jobsClient, ILogger logger = null)
            : base(logger)
        {
            JobsClient = jobsClient ?? throw new ArgumentNullException(nameof(jobsClient));
        }

        protected IJobsClient JobsClient { get; set; }

        /// <summary>
        /// Failures from the web service, such as NexusException, are not caught here and reach
        /// whoever raised the event.
        /// </summary>
        protected internal override async Task Handle(DataCollectionEvent collectionEvent)
        {
            // MethodName is attached as a log property, alongside the event name in the message.
            Logger.ForContext("MethodName", nameof(Handle))
                .Information("Publishing job event {eventName}.", collectionEvent.EventName);
            // No cancellation token is passed, so an event post cannot be cancelled from here.
            await JobsClient.PostEventAsync(collectionEvent.JobId, collectionEvent);
        }
    }
}
