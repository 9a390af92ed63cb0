/*
 * Contract for a component that reports the name of its feature.
 */
using Autofac;
using Strongbox.Services.Implementation;

namespace MilaVo.QuickBooks.Services
{
    public interface IHaveFeature
    {
        string FeatureName { get; }
    }

}
