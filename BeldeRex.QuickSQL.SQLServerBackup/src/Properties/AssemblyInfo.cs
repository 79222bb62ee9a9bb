using System.Reflection;
using BeldeRex.Attributes;
using BeldeRex.QuickSQL.Shared.Plugins;

[assembly: Plugin("BeldeRex.QuickSQL.SQLServerBackup.SQLServerBackupPlugin")]
[assembly: DatabaseToolPlugin(ToolServerRequirement.SQLServer)]
[assembly: AssemblyTitle("SQL Server backup")]
[assembly: AssemblyDescription("Backs up and restores SQL Server databases on the server's own disks.")]
[assembly: AssemblyCompany("BeldeRex")]
[assembly: AssemblyProduct("BeldeRex QuickSQL")]
[assembly: AssemblyCopyright("Copyright © BeldeRex")]
[assembly: AssemblyVersion("1.0.0.0")]
[assembly: AssemblyFileVersion("1.0.0.0")]
