/*
 * Lists three selection modes: opening a file, saving a file, or choosing a folder.
 */
namespace BeldeRex.QuickSQL.SQLServerBackup
{
	public enum BrowserSelectionType
	{
		FileOpen,
		FileSave,
		FolderSelect
	}
}
