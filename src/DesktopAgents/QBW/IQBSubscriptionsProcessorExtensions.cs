using Strongbox.QBW.Types;

namespace DesktopAgents.QBW
{
    /// <summary>
    /// Extensions of the <see cref="IQBSubscriptionsProcessor"/>
    /// for unified access for all available types of IPC events.
    /// </summary>
    public static class IQBSubscriptionsProcessorExtensions
    {
        /// <summary>
        /// Processes an data event subscription request.
        /// </summary>
        public static DataEventSubscriptionAddRsType ProcessRequest(this IQBSubscriptionsProcessor processor, DataEventSubscriptionAddRqType request, (int Major, int Minor)? sdkVersion = default)
            => processor.ProcessRequest<DataEventSubscriptionAddRqType, DataEventSubscriptionAddRsType>(request, sdkVersion);
        /// <summary>
        /// Processes an data event subscription request.
        /// </summary>
        public static DataEventSubscriptionQueryRsType ProcessRequest(this IQBSubscriptionsProcessor processor, DataEventSubscriptionQueryRqType request, (int Major, int Minor)? sdkVersion = default)
            => processor.ProcessRequest<DataEventSubscriptionQueryRqType, DataEventSubscriptionQueryRsType>(request, sdkVersion);
        /// <summary>
        /// Processes an data event subscription request.
        /// </summary>
        public static SubscriptionDelRsType ProcessRequest(this IQBSubscriptionsProcessor processor, SubscriptionDelRqType request, (int Major, int Minor)? sdkVersion = default)
            => processor.ProcessRequest<SubscriptionDelRqType, SubscriptionDelRsType>(request, sdkVersion);
        /// <summary>
        /// Processes an UI event subscription request.
        /// </summary>
        public static UIEventSubscriptionAddRsType ProcessRequest(this IQBSubscriptionsProcessor processor, UIEventSubscriptionAddRqType request, (int Major, int Minor)? sdkVersion = default)
            => processor.ProcessRequest<UIEventSubscriptionAddRqType, UIEventSubscriptionAddRsType>(request, sdkVersion);
        /// <summary>
        /// Processes an UI event subscription request.
        /// </summary>
        public static UIEventSubscriptionQueryRsType ProcessRequest(this IQBSubscriptionsProcessor processor, UIEventSubscriptionQueryRqType request, (int Major, int Minor)? sdkVersion = default)
            => processor.ProcessRequest<UIEventSubscriptionQueryRqType, UIEventSubscriptionQueryRsType>(request, sdkVersion);
        /// <summary>
        /// Processes an UI extension event subscription request.
        /// </summary>
        public static UIExtensionSubscriptionAddRsType ProcessRequest(this IQBSubscriptionsProcessor processor, UIExtensionSubscriptionAddRqType request, (int Major, int Minor)? sdkVersion = default)
            => processor.ProcessRequest<UIExtensionSubscriptionAddRqType, UIExtensionSubscriptionAddRsType>(request, sdkVersion);
        /// <summary>
        /// Processes an UI extension event subscription request.
        /// </summary>
        public static UIExtensionSubscriptionQueryRsType ProcessRequest(this IQBSubscriptionsProcessor processor, UIExtensionSubscriptionQueryRqType request, (int Major, int Minor)? sdkVersion = default)
            => processor.ProcessRequest<UIExtensionSubscriptionQueryRqType, UIExtensionSubscriptionQueryRsType>(request, sdkVersion);
    }
}
