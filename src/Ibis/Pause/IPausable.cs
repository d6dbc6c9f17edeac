/*
 * Contract for objects that can be paused and later resumed.
 */
namespace Ibis.Pause
{
    public interface IPausable
    {
        void Pause();
        void Unpause();
    }
}
