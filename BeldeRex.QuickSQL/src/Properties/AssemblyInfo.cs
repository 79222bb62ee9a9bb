using System.Reflection;
using System.Runtime.CompilerServices;

[assembly: AssemblyTitle("BeldeRex QuickSQL")]
[assembly: AssemblyProduct("BeldeRex QuickSQL")]
[assembly: AssemblyCopyright("Copyright © BeldeRex")]
[assembly: AssemblyVersion("1.0.0.0")]
[assembly: InternalsVisibleTo("BeldeRex.QuickSQL.Tests")]
