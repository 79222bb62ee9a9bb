using System.Reflection;
using BeldeRex.Attributes;
using BeldeRex.QuickSQL.MySQL;
using BeldeRex.QuickSQL.Shared.ServerProfiles;

[assembly: AssemblyTitle("BeldeRex QuickSQL MySQL")]
[assembly: AssemblyProduct("BeldeRex QuickSQL MySQL")]
[assembly: AssemblyDescription("MySQL and MariaDB connections for BeldeRex QuickSQL")]
[assembly: AssemblyCompany("BeldeRex")]
[assembly: AssemblyCopyright("Copyright © BeldeRex")]
[assembly: AssemblyVersion("1.0.0.0")]
[assembly: AssemblyFileVersion("1.0.0.0")]
[assembly: Plugin("BeldeRex.QuickSQL.MySQL.MySqlPlugin")]
[assembly: ServerPlugin(typeof(DCMySQL))]
