using BeldeRex.Windows.Tools;
using BeldeRex.QuickSQL.Shared.Result;
using System.ComponentModel;
using System.Linq;

namespace BeldeRex.QuickSQL.Engine.UI;

/// <summary>
/// A scrollable control that lists files with a left positioned button to save the file.
/// </summary>
public partial class FileListControl : ScrollableControl
{
    /// <summary>
    /// Occurs when the Save icon is clicked on a file
    /// </summary>
    [Description("Occurs when the Save icon is clicked on a file")]
    [Category("Action")]
    public event EventHandler<QueryEventArgs> SaveFileClicked;
    private Image saveImage;
    /// <summary>
    /// Gets or sets the results list.
    /// </summary>
    [Browsable(false)]
    [DefaultValue(null)]
    public IEnumerable<ISqlQueryResult> ResultFiles { get; set; }
    private Color borderColor;
    private int mouseIndex;
    private Color highlightColor;
    /// <summary>
    /// Each file row is 32 pixels high; row positions, hover index and sizes all use this value.
    /// </summary>
    private const int FileLineHeight = 32;
    private const string AppearanceCategory = "Appearance";
    /// <summary>
    /// Instance
    /// </summary>
    public FileListControl()
    {
        SetStyle(ControlStyles.AllPaintingInWmPaint |
            ControlStyles.OptimizedDoubleBuffer |
            ControlStyles.ResizeRedraw, true);
        this.Dock = DockStyle.Top;
        borderColor = System.Drawing.SystemColors.ActiveBorder;
        highlightColor = System.Drawing.SystemColors.Highlight;
        // -1 means no row is hovered, so no row is highlighted.
        mouseIndex = -1;
    }
    /// <summary>
    /// occurs when the control is resized.
    /// </summary>
    protected override void OnResize(EventArgs e)
    {
        base.OnResize(e);
        UpdateSize();
        UpdateScrollSize();
    }
    /// <summary>
    /// Occurs when the parent control is changed.
    /// </summary>
    protected override void OnParentChanged(EventArgs e)
    {
        base.OnParentChanged(e);
        // Resizing again on a new parent makes the height and scroll size follow the current list.
        OnResize(e);
    }
    /// <summary>
    /// Sets the minimum size of the control as dependent on how many item are in
    /// the results list.
    /// </summary>
    public void UpdateScrollSize()
    {
        // With no list outside the designer, the scroll size is left as it was.
        if (ResultFiles == null && !DesignMode)
            return;
        // The designer shows five sample rows; three files give a minimum scroll height of 3 × 32
        // = 96.
        AutoScrollMinSize = new Size(0, FileLineHeight * (!DesignMode ? ResultFiles?.Count() ?? 0 : 5));
    }
    /// <summary>
    /// Sets the control height as dependent on how many item are in the results list.
    /// </summary>
    public void UpdateSize()
    {
        // Three files give 96 pixels; a null list gives 0, and the designer always uses 96,
        // matching five sample rows.
        Height = DesignMode ? 96 : ResultFiles?.Count() * FileLineHeight ?? 0;
    }
    /// <summary>
    /// Gets or sets the line color between each item.
    /// </summary>
    [Category(AppearanceCategory)]
    [Description("Change the color between the file lines")]
    [DefaultValue(typeof(Color), "ActiveBorder")]
    public Color BorderColor
    {
        get => borderColor;
        set
        {
            borderColor = value;
            Refresh();
        }
    }
    /// <summary>
    /// Gets or sets the color of the highlighted item when so hovered over.
    /// </summary>
    [Category(AppearanceCategory)]
    [Description("Change the color of the highlighted file")]
    [DefaultValue(typeof(Color), "Highlight")]
    public Color HighlightColor
    {
        get => highlightColor;
        set
        {
            highlightColor = value;
            Refresh();
        }
    }
    /// <summary>
    /// Gets or sets the image to display as the save option for an item.
    /// </summary>
    [Category(AppearanceCategory)]
    [Description("Change the Image to display as the save file icon, must be 16x16")]
    public Image SaveImage
    {
        get => saveImage;
        set
        {
            // Throws if the value is null, because its Size is read first.
            if (value.Size.Height > 16 || value.Size.Width > 16)
                throw new NotSupportedException("Images bigger than 16x16 are not supported");
            saveImage = value;
            Refresh();
        }
    }
    /// <summary>
    /// Mouse move event occurrence to set the postion of the mouse index in the control.
    /// </summary>
    protected override void OnMouseMove(MouseEventArgs e)
    {
        base.OnMouseMove(e);
        // The index does not take the scroll offset into account; y = 70 gives row 70 / 32 = 2.
        mouseIndex = e.Y / FileLineHeight;
        Refresh();
    }
    /// <summary>
    /// Mouse exit event occurrence to reset highlighted mouse index to -1.
    /// </summary>
    protected override void OnMouseLeave(EventArgs e)
    {
        base.OnMouseLeave(e);
        mouseIndex = -1;
        Refresh();
    }
    /// <summary>
    /// Mouse button release event to determine whether the save hot button
    /// has been pressed.
    /// </summary>
    protected override void OnMouseUp(MouseEventArgs e)
    {
        base.OnMouseUp(e);
        // Nothing is hovered when the pointer is past the last row, off the control or there is no
        // list.
        if (HoveredFile?.Unsaved == true)
        {
            var saveButtonRect = GetSaveButtonRectangle();
            // Only the primary mouse button on the icon of an unsaved file raises the save event.
            if (!saveButtonRect.IsEmpty && saveButtonRect.Contains(e.Location) && e.Button == MouseInfo.DefaultButton)
                InvokeEvent(SaveFileClicked);
        }
    }
    /// <summary>
    /// Invokes the event to be called, given if the control is not in design mode,
    /// invokes the event with the value of <see cref="HoveredFile">The hovered item.</see>, 
    /// otherwise Invokes the event with the value of <see cref="Result.SqlQueryResult">null</see> 
    /// instance.
    /// </summary>
    private void InvokeEvent(EventHandler<QueryEventArgs> eventHandler)
    {
        if (!DesignMode)
            eventHandler?.Invoke(this, new QueryEventArgs(HoveredFile));
        else
            eventHandler?.Invoke(this, new QueryEventArgs(null));
    }
    /// <summary>
    /// Returns the hovered item based on where the mouse moved too last in the control, or null
    /// when no item is there.
    /// </summary>
    public ISqlQueryResult HoveredFile => ResultFiles?.OrderByDescending(x => x.Unsaved).ElementAtOrDefault(mouseIndex);
    /// <summary>
    /// Returns a rectangle of the save button constructed from the image width and
    /// the current index. <see href="SaveImage"/>
    /// </summary>
    private Rectangle GetSaveButtonRectangle(int index = -1)
    {
        if (SaveImage is null)
            return Rectangle.Empty;
        index = index == -1 ? mouseIndex : index;
        var rectY = index * FileLineHeight;
        // The icon sits 5 pixels from the right edge and is centred on row middle 16; a 16-pixel
        // icon in row 1 has Y = 16 - 8 + 32 = 40.
        return new Rectangle(new Point(ClientSize.Width - 5 - SaveImage.Width,
            16 - (SaveImage.Height / 2) + rectY),
            SaveImage.Size);
    }
    /// <summary>
    /// Paints the control.
    /// </summary>
    protected override void OnPaint(PaintEventArgs e)
    {
        base.OnPaint(e);
        // Drawing is shifted by the scroll offset, which is zero or negative, so rows move up as
        // the view scrolls.
        e.Graphics.TranslateTransform(AutoScrollPosition.X, AutoScrollPosition.Y);
        if (DesignMode)
        {
            DrawFileLines(e, 5);
            return;
        }
        // Unsaved files come first; this order must match HoveredFile.
        var sortedArray = ResultFiles?.OrderByDescending(x => x.Unsaved).ToArray() ?? [];
        DrawFileLines(e, sortedArray.Length, sortedArray);
    }

    private void DrawFileLines(PaintEventArgs e, int upperBound, ISqlQueryResult[] filesArray = null)
    {
        // In the designer, filesArray is null, so each row gets a null result.
        for (var i = 0; i < upperBound; i++)
            DrawFileLine(e.Graphics, filesArray?.ElementAt(i), i);
    }
    /// <summary>
    /// Draws a single file line of the control.
    /// </summary>
    private void DrawFileLine(Graphics g, ISqlQueryResult result, int index)
    {
        // A new pen and new brushes are made for every row and never disposed.
        var borderPen = new Pen(BorderColor, 1);
        // A fixed sample string gives the text height used to centre each row, whatever the real
        // name is.
        var fileStrSize = g.MeasureString("fileName.sql", Font);
        var posY = index * FileLineHeight;
        var isHovered = index == mouseIndex;
        if (isHovered)
        {
            g.FillRectangle(new System.Drawing.SolidBrush(HighlightColor),
                new Rectangle(0, posY, ClientSize.Width, FileLineHeight));
        }
        // Saved files get a green background, painted over the hover highlight.
        if (!DesignMode && !result.Unsaved)
            g.FillRectangle(new System.Drawing.SolidBrush(System.Drawing.Color.LightGreen),
                            new Rectangle(0, posY, ClientSize.Width, FileLineHeight));

        g.DrawLine(borderPen, 0, posY, Width, posY);

        if (result != null)
        {
            var dirPath = Path.GetDirectoryName(result.FileName);
            var fileName = Path.GetFileName(result.FileName);
            if (!string.IsNullOrWhiteSpace(dirPath))
            {
                // A backslash is added back so the directory text ends where the file name starts;
                // the name is drawn 3 pixels earlier to close the measured gap.
                dirPath += "\\";
                var dirPathSize = g.MeasureString(dirPath, Font);
                var fileNameX = dirPathSize.Width - 3f;
                g.DrawString(dirPath, Font, isHovered && result.Unsaved ? System.Drawing.Brushes.White : System.Drawing.Brushes.Gray, new System.Drawing.PointF(5f, 16 - fileStrSize.Height / 2 + posY));
                g.DrawString(fileName, Font, isHovered && result.Unsaved ? System.Drawing.Brushes.White : System.Drawing.Brushes.Black, new System.Drawing.PointF(fileNameX, 16 - fileStrSize.Height / 2 + posY));
            }
            else
            {
                g.DrawString(fileName, Font, isHovered && result.Unsaved ? System.Drawing.Brushes.White : System.Drawing.Brushes.Black, new System.Drawing.PointF(5f, 16 - fileStrSize.Height / 2 + posY));
            }

        }
        else
            g.DrawString("N/A", Font, isHovered && result.Unsaved ? System.Drawing.Brushes.White : System.Drawing.Brushes.Black, new System.Drawing.PointF(5f, 16 - fileStrSize.Height / 2 + posY));
        // save button for indexes that have not saved
        g.DrawLine(borderPen, 0, posY + FileLineHeight, Width, posY + FileLineHeight);
        // The save icon is drawn only for unsaved files, or on every row in the designer.
        if ((DesignMode || result.Unsaved) && SaveImage is not null)
            g.DrawImageUnscaled(SaveImage, new Point(ClientSize.Width - 5 - SaveImage.Width, 16 - (SaveImage.Height / 2) + posY));

    }
}
