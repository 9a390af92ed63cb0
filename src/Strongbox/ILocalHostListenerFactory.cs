/*
 * Contract for creating a listener from a request handler, with or without an explicit port.
 */
namespace Strongbox
{
    public interface ILocalHostListenerFactory
    {
        ILocalHostListener CreateListener(HttpRequestReceived requestHandler);
        ILocalHostListener CreateListener(int port, HttpRequestReceived requestHandler);

    }
}
