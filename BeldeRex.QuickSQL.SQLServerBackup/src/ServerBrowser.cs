/*
 * Browses the file system of the SQL Server machine through extended procedures on the given
 * connection. LoadDrivesAsync replaces Drives with the fixed drives. LoadDirTreeAsync lists one
 * level under a drive or folder and attaches each entry to that parent as it is read.
 */
using BeldeRex.QuickSQL.Shared.Connection;
using BeldeRex.QuickSQL.SQLServerBackup.Data;

namespace BeldeRex.QuickSQL.SQLServerBackup
{
	public class ServerBrowser
	{
		private readonly DatabaseConnectBase connection;
		private readonly object lockObject = new();

		public List<XpFixedDrives> Drives { get; private set; }
		/// <summary>
		/// Only the first character is matched, so "C:\Backups" finds drive C. The result is null
		/// when no match is loaded, and an empty string throws.
		/// </summary>
		public XpFixedDrives this[string drive] => Drives.FirstOrDefault(d => d.Name == drive[0..1]);

		public ServerBrowser(DatabaseConnectBase connection)
		{
			this.connection = connection;
			Drives = new List<XpFixedDrives>();
		}

		public async Task<IEnumerable<XpFixedDrives>> LoadDrivesAsync()
		{
			// ExecuteReader is synchronous, so it runs on the thread pool to keep the caller free.
			using var reader = await Task.Run(() => connection.ExecuteReader(XpFixedDrives.XP_FIXEDDRIVES));
			
			var list = new List<XpFixedDrives>();

			while (await reader.ReadAsync())
			{
				var drive = new XpFixedDrives
				{
					Name = reader["drive"].ToString(),
					MbFree = Convert.ToInt64(reader["MB free"])
				};
				list.Add(drive);
			}

			reader.Close();

			return Drives = list;
		}
		public async Task<IEnumerable<XpDirtree>> LoadDirTreeAsync(IXpDirtreeParent parent)
		{
			// Single quotes are doubled so that a path like O'Brien stays inside the SQL string
			// literal.
			using var reader = await Task.Run(() => connection.ExecuteReader(string.Format(XpDirtree.XP_DIRTREE, parent.Path.Replace("'", "''"))));
			
			var list = new List<XpDirtree>();

			while (await reader.ReadAsync())
			{
				var entry = new XpDirtree(parent)
				{
					Name = reader["subdirectory"].ToString(),
					Depth = (int)reader["depth"],
					File = (int)reader["file"] == 1
				};
				list.Add(entry);
			}

			reader.Close();
			
			return list;
		}
	}
}
