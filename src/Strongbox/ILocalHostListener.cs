/*
 * A listener contract that exposes the port it uses and a way to stop it.
 */
namespace Strongbox
{
    public interface ILocalHostListener
    {
        int Port { get; }

        void Stop();
    }
}
