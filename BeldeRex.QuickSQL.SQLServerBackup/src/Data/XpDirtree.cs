/*
 * Models one row returned by SQL Server's xp_dirtree procedure as a node in a tree rooted at a
 * drive or another entry. The public constructor links the new node into its parent's Children at
 * once. Path is built lazily from the parent's path plus Name, then cached.
 */
using BeldeRex.QuickSQL.Shared.Connection;
using System.IO;

namespace BeldeRex.QuickSQL.SQLServerBackup.Data
{
	public class XpDirtree : IXpDirtreeParent
	{
		/// <summary>
		/// The {0} slot takes a path whose single quotes are already doubled; the 1, 1 arguments
		/// ask for one level with files included.
		/// </summary>
		public const string XP_DIRTREE = "EXEC master..xp_dirtree '{0}', 1, 1";
		private IXpDirtreeParent parent;
		private string path;

		public XpDirtree(IXpDirtreeParent parent)
			: this()
		{
			this.parent = parent;
			parent.AddChild(this);
		}
		private XpDirtree()
		{
			Children = new List<XpDirtree>();
		}

		public TParent? GetParent<TParent>()
			where TParent : IXpDirtreeParent
		{
			if (parent is not TParent)
				throw new ArgumentException("Specified TParent is not the correct type", nameof(TParent));
			return (TParent?)parent;
		}

		public int Depth { get; set; }
		public bool File { get; set; }
		public string Extension => System.IO.Path.GetExtension(Name).ToLower();
		public List<XpDirtree> Children { get; private set; }
		public string Path
		{
			get
			{
				if(string.IsNullOrWhiteSpace(path))
				{
					var p = parent.Path;
					if (p.EndsWith(@"\"))
						p = p[..^1];
					// The trailing backslash is trimmed so "C:\" plus "Windows" gives
					// "C:\Windows", not "C:\\Windows".
					return path = p + @"\" + Name;
				}
				return path;
			}
		}
		public string Name { get; set; }

		public void AddChild(XpDirtree child)
		{
			Children.Add(child);
		}

	}
}
