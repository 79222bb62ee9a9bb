/*
 * Holds one row of xp_fixeddrives, a drive letter and its free megabytes, and serves as the root
 * parent for directory entries.
 */
namespace BeldeRex.QuickSQL.SQLServerBackup.Data
{
	public class XpFixedDrives : IXpDirtreeParent
	{
		public const string XP_FIXEDDRIVES = "EXEC MASTER..xp_fixeddrives";

		public XpFixedDrives()
		{
			Children = new List<XpDirtree>();
		}
		public string Name { get; set; }
		public long MbFree { get; set; }
		public List<XpDirtree> Children { get; private set; }
		/// <summary>
		/// Name holds only the letter, so "C" becomes "C:\".
		/// </summary>
		public string Path => Name + @":\";

		public void AddChild(XpDirtree child)
		{
			Children.Add(child);
		}
	}
}
