using System;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Windows.Forms;

namespace BeldeRex.Controls
{
	/// <summary>
	/// A <see cref="DataGridView"/> which is Double Buffered and can use a horizontal Mouse Wheel.
	/// </summary>
	public sealed class DoubleBufferedDataGridView : DataGridView
	{
		private Data.ITable _table;
		/// <summary>
		/// WM_MOUSEHWHEEL carries the wheel delta in the high word of WParam; only these two exact
		/// WParam values are matched, so a delta with modifier keys held in the low word falls
		/// through unhandled.
		/// </summary>
		private const Int32 MOUSE_SCROLLLEFT = 0x780000;
		private const Int64 MOUSE_SCROLLRIGHT = 0xFF880000;

		/// <summary>
		/// Initialize the class <see cref="DoubleBufferedDataGridView"/>
		/// </summary>
		public DoubleBufferedDataGridView()
		{
			SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint, true);
		}

		/// <summary>
		/// Raises the <see cref="WndProc(ref Message)"/> event.
		/// </summary>
		/// <param name="m">The <see cref="Message"/> that is </param>
		protected override void WndProc(ref Message m)
		{
			try
			{
				// 0x020E is WM_MOUSEHWHEEL. When the option is on, the message is consumed here
				// and never reaches the base grid.
				if (m.Msg == 0x020E && HorizontalScrollWheel)
				{
					// The right delta shrinks the offset and is clamped at zero, so one step never
					// sets a negative offset.
					if (m.WParam.ToInt64() == MOUSE_SCROLLRIGHT)
					{
						if (HorizontalScrollingOffset > HorizontalScrollWheelOffset)
							HorizontalScrollingOffset -= HorizontalScrollWheelOffset;
						else
							HorizontalScrollingOffset = 0;
					}
					else if (m.WParam.ToInt64() == MOUSE_SCROLLLEFT)
					{
						// The check is made before adding, so one step can go past FullRowWidth by
						// up to HorizontalScrollWheelOffset.
						if (HorizontalScrollingOffset < FullRowWidth)
							HorizontalScrollingOffset += HorizontalScrollWheelOffset;
						else
							HorizontalScrollingOffset = FullRowWidth;
					}
				}
				else
					base.WndProc(ref m);
			}
			catch (AccessViolationException)
			{ }
		}

		/// <summary>
		/// Get or sets the <see cref="Data.ITable"/> of the <see cref="DataGridView"/>
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Always)]
		public Data.ITable Table
		{
			get => _table;
			set
			{
				// DataSource is set before the field, so code run during the rebinding still sees
				// the previous Table.
				DataSource = value?.Table;
				_table = value;
			}
		}

		/// <summary>
		/// Reapplies the <see cref="Table"/> to the <see cref="DataGridView.DataSource"/>
		/// </summary>
		public void ReApply()
		{
			if (_table != null)
			{
				// Clearing first makes the grid rebind and regenerate its columns even when the
				// same source object is assigned again.
				DataSource = null;

				// This will refill the datasource and fix the width of the columns.
				DataSource = _table.Table;
			}
		}

		/// <summary>
		/// Gets the full row width <see cref="DataGridView"/>, if not filled.
		/// </summary>
		[Browsable(false)]
		public int FullRowWidth
		{
			get
			{
				// Hidden columns are summed as well. Columns of 100, 80 and 120 give 300.
				return (Columns.OfType<DataGridViewColumn>()).Sum(c => c.Width);
			}
		}

		/// <summary>
		/// Gets or sets a value whether to use the <see cref="IsScrollLocked"/> to control this <see cref="DataGridView"/> object
		/// </summary>
		[Category("Behavior"), Description("Control the DataGrid with scroll lock.")]
		public bool ScrollLockControlsView { get; set; }

		/// <summary>
		/// Gets or sets a value whether to use the mouse horizontal wheel to control this <see cref="DataGridView"/> object
		/// </summary>
		[Category("Behavior"), Description("Control the control with a horizontal mouse wheel.")]
		public bool HorizontalScrollWheel { get; set; }

		/// <summary>
		/// Gets a value whether the <see cref="Keys.Scroll"/> is Locked.
		/// </summary>
		[Browsable(false)]
		public static bool IsScrollLocked => IsKeyLocked(Keys.Scroll);

		/// <summary>
		/// Gets or sets the offset of the Horizontal scroll wheel. So how much the next wheel step will jump.
		/// </summary>
		[DefaultValue(50), Category("Behaviour"), Description("Set the offset for the horizontal scroll.")]
		public int HorizontalScrollWheelOffset { get; set; } = 50;

		/// <summary>
		/// Raises the <see cref="OnKeyDown"/> event.
		/// </summary>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			// Only active while Scroll Lock is on and the option is enabled; otherwise keys
			// navigate the current cell as usual.
			if (IsScrollLocked && ScrollLockControlsView)
			{
				int offset = 0;
				int maxValue = 0;
				Expression<Func<DoubleBufferedDataGridView, int>> directionFunc = null;

				if (e.KeyCode == Keys.PageUp || e.KeyCode == Keys.PageDown || e.KeyCode == Keys.Up || e.KeyCode == Keys.Down)
				{
					maxValue = RowCount;
					directionFunc = g => g.FirstDisplayedScrollingRowIndex;
					offset = e.KeyCode == Keys.PageUp || e.KeyCode == Keys.Up ? -1 : 1;
					// Page keys move by the number of fully displayed rows, so 20 visible rows
					// make PageDown move by +20.
					if (e.KeyCode == Keys.PageUp || e.KeyCode == Keys.PageDown)
						offset *= DisplayedRowCount(false);
				}
				else if (e.KeyCode == Keys.Left || e.KeyCode == Keys.Right)
				{
					offset = e.KeyCode == Keys.Left ? -1 : 1;
					// Hidden and frozen columns cannot be the first displayed one, so they are
					// stepped over; without another column the view stays.
					int index = FirstDisplayedScrollingColumnIndex + offset;
					while (index >= 0 && index < ColumnCount && (!Columns[index].Visible || Columns[index].Frozen))
						index += offset;
					offset = index >= 0 && index < ColumnCount ? index - FirstDisplayedScrollingColumnIndex : 0;
					maxValue = ColumnCount;
					directionFunc = g => g.FirstDisplayedScrollingColumnIndex;
				}

				// Keys other than arrows and page keys leave Handled false, so the base grid still
				// processes them.
				e.Handled = directionFunc != null && EditScrollIndex(offset, maxValue, directionFunc);
			}

			base.OnKeyDown(e);
		}

		/// <summary>
		/// Edit the scroll index with an offset and expression to the good property.
		/// </summary>
		/// <param name="offset">The offset in a <see cref="Int32"/>.</param>
		/// <param name="directionFunc">The expression to the property of this object.</param>
		public bool EditScrollIndex(int offset, int maxValue, Expression<Func<DoubleBufferedDataGridView, int>> directionFunc)
		{
			// Returns false for an empty grid, even when the call scrolls columns.
			if (RowCount == 0) return false;

			// The expression body must be a direct property access such as
			// g.FirstDisplayedScrollingRowIndex; any other shape throws an invalid cast.
			PropertyInfo property = (PropertyInfo)((MemberExpression)directionFunc.Body).Member;
			int value = (int)property.GetValue(this) + offset;
			// The result is clamped to 0..maxValue-1. Index 3 with offset -20 gives 0; with 10
			// rows, index 8 with +5 gives 9.
			if (value <= -1)
				value = 0;
			if (value >= maxValue)
				value = maxValue - 1;

			property.SetValue(this, value);
			return true;
		}

		/// <summary>
		/// Adds a bound column.
		/// </summary>
		/// <param name="name">The name and the column property name of the column.</param>
		public void AddBoundColumn(string name)
		{
			Columns.Add(new DataGridViewTextBoxColumn
			{
				Name = name,
				DataPropertyName = name
			});
		}

		/// <summary>
		/// Adds bound columns
		/// </summary>
		/// <param name="names">The names of the column and the column properties.</param>
		public void AddBoundColumns(params string[] names)
		{
			foreach (string name in names)
			{
				AddBoundColumn(name);
			}
		}

		/// <summary>
		/// Adds a hidden bound column.
		/// </summary>
		/// <param name="name">The name and the column property name of the column.</param>
		public void AddHiddenBoundColumns(params string[] names)
		{
			// Same as AddBoundColumn, but each column starts invisible so it can still be bound
			// and read in code.
			foreach (string name in names)
			{
				Columns.Add(new DataGridViewTextBoxColumn
				{
					Name = name,
					DataPropertyName = name,
					Visible = false
				});
			}
		}
	}
}
