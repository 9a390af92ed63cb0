using System.Runtime.CompilerServices;

// The tests reach QBConnectionManagerV2's request processor factory constructor.
[assembly: InternalsVisibleTo("MilaVo.QuickBooks.Tests")]
