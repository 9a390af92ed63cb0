/*
 * An empty program entry point that returns immediately.
 */
namespace Strongbox.HttpServer
{
    internal class Program
    {
        public static void Main(string[] args)
        {
        }
    }
}
