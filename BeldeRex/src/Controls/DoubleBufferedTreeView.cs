using BeldeRex.Windows.Tools;
using System.Windows.Forms;

namespace BeldeRex.Controls
{
	/// <summary>
	/// Represents a <see cref="TreeView"/> which is double buffered and uses the Windows Explorer theme.
	/// </summary>
	public class DoubleBufferedTreeView : TreeView
	{
		/// <summary>
		/// Initializes the <see cref="DoubleBufferedTreeView"/> class.
		/// </summary>
		public DoubleBufferedTreeView()
		{
			// ResizeRedraw repaints the whole tree on every resize instead of only the newly
			// exposed area.
			SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.ResizeRedraw, true);
		}

		/// <summary>
		/// Creates the handle of the control and applies the Explorer theme.
		/// </summary>
		protected override void CreateHandle()
		{
			base.CreateHandle();
			// The theme is applied to each new handle, because recreating the handle would
			// otherwise lose it.
			Win32API.SetExplorerTheme(this.Handle);
		}
	}
}
