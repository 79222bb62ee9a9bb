using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("BeldeRex.QuickSQL")]
[assembly: InternalsVisibleTo("BeldeRex.QuickSQL.Tests")]
