/* A handout section that opens an app box; AppUrl is empty for sections without one. */
namespace Tutor.Foundation.Proto.Interface
{
    public interface IAppBoxSection
    {
        string AppUrl { get; }
    }
}
