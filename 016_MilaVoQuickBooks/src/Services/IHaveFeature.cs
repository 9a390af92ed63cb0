using Autofac;
using Strongbox.QBW.Serialization.Exceptions;
using Strongbox.QBW.Serialization.Exceptions.Resources.QBXML;
using Strongbox.Services.Implementation;
using Strongbox.Services.Macros;
using StrongboxConnect;

namespace MilaVo.QuickBooks.Services
{
    public interface IHaveFeature
    {
        /// <summary>
        /// Name checked against IHaveFeatureConfig.IsFeatureEnabled.
        /// </summary>
        string FeatureName { get; }
    }

}
