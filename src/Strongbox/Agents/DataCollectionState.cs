/*
 * Tracks the progress of a running collection and can be shared across threads.
 * AddAvailableArtifact and AddFailedArtifact increment a counter atomically and put a descriptor
 * into a concurrent bag. The handler reads both to fill the event counters and to find descriptors
 * by artifact id.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;

namespace Strongbox.Agents
{
    public class DataCollectionState
    {
        public ConcurrentBag<ArtifactDescriptor> CompletedArtifacts { get; set; } = new ConcurrentBag<ArtifactDescriptor>();

        /// <summary>
        /// These are fields, not properties, because Interlocked.Increment needs them by ref.
        /// </summary>
        public int AvailableArtifacts = 0;
        public int FailedArtifacts = 0;
        /// <summary>
        /// Nothing in this class increments the total; the caller sets it before recording
        /// artifacts.
        /// </summary>
        public int TotalArtifacts = 0;
        /// <summary>
        /// Example: Total 10, Failed 2 and Available 5 give 3. The result goes negative if more
        /// artifacts are recorded than the total. The three fields are read separately, so
        /// concurrent writes can mix values from different moments.
        /// </summary>
        public int PendingArtifacts
        {
            get { return (TotalArtifacts - FailedArtifacts - AvailableArtifacts); }
        }

        public void AddAvailableArtifact(
            Guid artifactId, 
            Guid configurationItemId, 
            string configurationItemName,
            Guid offeringId,
            string offeringName, 
            string nameId, List<string> tags,
            Dictionary<string, string> metadata = null)
        {
            AddArtifact(artifactId, configurationItemId, configurationItemName, offeringId, offeringName, nameId, tags, metadata, available: true);
        }

        public void AddFailedArtifact(Guid artifactId, Guid configurationItemId, string configurationItemName,
            Guid offeringId, string offeringName, string nameId, List<string> tags,
            Dictionary<string, string> metadata = null)
        {
            AddArtifact(artifactId, configurationItemId, configurationItemName, offeringId, offeringName, nameId, tags, metadata, available: false);
        }

        /// <summary>
        /// The counter is incremented before the descriptor is added, so a reader can briefly see a
        /// count without its descriptor. Recording the same artifact id twice counts it twice, and
        /// the handler's single-match lookup then throws.
        /// </summary>
        private void AddArtifact(Guid artifactId, Guid configurationItemId, string configurationItemName, 
            Guid offeringId, string offeringName, string nameId, List<string> tags, Dictionary<string, string> metadata, bool available)
        {
            if (available) {
                Interlocked.Increment(ref AvailableArtifacts);
            } else {
                Interlocked.Increment(ref FailedArtifacts);
            }

            CompletedArtifacts.Add(new ArtifactDescriptor{
                NameId = nameId,
                Metadata = metadata,
                ArtifactId = artifactId,
                ConfigId = configurationItemId,
                ConfigName = configurationItemName,
                Available = available,
                OfferingId = offeringId,
                OfferingName=offeringName,
                Tags = tags
            });
        }
    }
}
