/*
 * Marks the environment that decides grey (partial) releases of features.
 */
namespace Tutor.Foundation.Service
{
    public interface IFeatureGreyAware
    {
    }
}
