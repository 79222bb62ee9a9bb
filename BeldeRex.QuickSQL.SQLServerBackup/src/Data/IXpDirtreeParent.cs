/*
 * Contract for any node that can own directory entries and give them a base path.
 */
namespace BeldeRex.QuickSQL.SQLServerBackup.Data
{
	public interface IXpDirtreeParent
	{
		List<XpDirtree> Children { get; }
		string Path { get; }
		string Name { get; set; }

		void AddChild(XpDirtree child);
	}
}
