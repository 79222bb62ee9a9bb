/*
 * Draws a horizontal strip of document tabs, each a fixed DPI-scaled width, and tracks which one
 * is active. The mouse handlers share state through fields: mouseLoc, movingDocument, hasMoved,
 * startedMovingPoint, xOffset and isScrolling. A left-drag reorders the list in place, a
 * right-drag scrolls the row when it overflows, and clicks activate a tab, close it or request a
 * context menu. Setting ActiveButtonIndex deactivates the previous document, raises
 * DocumentChanged and scrolls the new tab into view through ResizeRecalculate. Painting renders
 * each tab to a bitmap through DrawButton and overlays arrow controls at the right edge.
 */
using System.ComponentModel;
using System.Drawing.Imaging;
using Microsoft.Win32;
using BeldeRex.Controls.Designer;
using BeldeRex.Events;
using BeldeRex.Controls.Interfaces;
using BeldeRex.Imaging;
using BeldeRex.Windows.Imaging;
using Image = System.Drawing.Image;

namespace BeldeRex.Controls;

/// <summary>
/// The height is forced to 24 scaled pixels and docking is limited to top or bottom, so the control
/// always acts as a single-row strip.
/// </summary>
[Designer(typeof(DocumentControlDesigner))]
[ToolboxBitmap(typeof(DocumentControl), "Images.DocumentControl.png")]
public sealed class DocumentControl : Control
{
    public DocumentControl()
    {
        // All drawing happens in OnPaintBackground and OnPaint, double buffered so repainting on
        // every mouse move does not flicker. ResizeRedraw is needed because tab positions depend
        // on ClientSize.
        SetStyle(ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
        // The list starts empty rather than null, and the Documents setter ignores null, so code
        // can index Documents without a null check.
        documents = new();
    }

    protected override void OnMouseClick(MouseEventArgs e)
    {
        base.OnMouseClick(e);

        // This is null when the click falls outside every tab or past the last document.
        var clickDocument = PointToDocument(e.Location);

        // The arrow area wins over any tab drawn beneath it. Each arrow click moves the active
        // index by one, held within 0..Count-1, and the ActiveButtonIndex setter then scrolls the
        // new tab into view.
        if (OverflowControlsHitTest(e.Location))
        {
            if (e.Button == MouseButtons.Left)
            {
                if (OverflowControlsHitTest(mouseLoc, OverflowControl.Left))
                {
                    if (ActiveButtonIndex > 0)
                        ActiveButtonIndex--;
                }
                else if (OverflowControlsHitTest(mouseLoc, OverflowControl.Right))
                {
                    if (ActiveButtonIndex < Documents.Count() - 1)
                        ActiveButtonIndex++;
                }
            }
        }
        else if (hasMoved)
        {
            // reset reorder state
            ActiveButtonIndex = Documents.IndexOf(movingDocument);
            movingDocument = null;
            hasMoved = false;
        }
        else if (e.Button == MouseButtons.Left && clickDocument != null)
        {
            // A left click on the close region of the clicked tab closes it, and a click anywhere
            // else on the tab activates it.
            if (PointToDocument(mouseLoc, true) == clickDocument)
            {
                PerformCloseDocument(clickDocument);
            }
            else
            {
                ActiveButtonIndex = Documents.IndexOf(clickDocument);
            }
        }
        else if (e.Button == MouseButtons.Middle && e.Clicks == 1)
        {
            if (clickDocument != null)
                PerformCloseDocument(clickDocument);
        }
        else if (e.Button == MouseButtons.Right && e.Clicks == 1)
        {
            if (clickDocument != null)
            {
                // isScrolling is set once a right-drag has scrolled the strip and is cleared in
                // OnMouseUp. While it is set, a right click raises no context-menu request.
                if (!isScrolling)
                {
                    PerformRequestContextMenu(clickDocument, e);
                }
            }
        }

        // Clearing this on every click keeps a finished drag from affecting the next click.
        hasMoved = false;
    }

    protected override void OnMouseMove(MouseEventArgs e)
    {
        base.OnMouseMove(e);

        // The stored position feeds the hit tests in the click and press handlers and the hover
        // state used in painting.
        mouseLoc = e.Location;

        if (e.Button == MouseButtons.Left || e.Button == MouseButtons.Right)
        {
            // movingDocument is set only by a left press in OnMouseDown. Each move over a
            // different tab moves the dragged document to that index. For example, with A,B,C,
            // dragging A over index 2 removes A at 0 and inserts it at 2, giving B,C,A.
            if (movingDocument != null)
            {
                var movingIndex = documents.IndexOf(movingDocument);
                // When the pointer is not over a tab, PointToDocument returns null, IndexOf gives
                // -1, and the list is left unchanged.
                var hoverIndex = documents.IndexOf(PointToDocument(mouseLoc));

                if (hoverIndex >= 0)
                {
                    if (movingIndex != hoverIndex)
                    {
                        documents.RemoveAt(movingIndex);
                        documents.Insert(hoverIndex, movingDocument);
                        hasMoved = true;
                        // The active index is not updated here. It is re-synced when the drag ends
                        // in OnMouseClick or OnMouseLeave.
                        PerformDocumentMoved(movingIndex, hoverIndex);
                    }
                }
            }

            // startedMovingPoint holds the press X minus the xOffset at press time, so scrolling
            // continues from the current position. For example, an offset of -100 with a press at
            // X=300 stores 400, and moving to 350 gives an offset of -50. ResizeRecalculate then
            // clamps the result to the scrollable range.
            if (startedMovingPoint != Point.Empty)
            {
                xOffset = mouseLoc.X - startedMovingPoint.X;
                isScrolling = true;
                Cursor = Cursors.NoMoveHoriz;
                ResizeRecalculate();
            }
        }

        Invalidate();
    }

    protected override void OnMouseLeave(EventArgs e)
    {
        base.OnMouseLeave(e);

        // Point.Empty means "no pointer" to GetDocumentIndex and OverflowControlsHitTest, so every
        // hover highlight disappears. A real pointer at (0,0) is treated the same way.
        mouseLoc = Point.Empty;

        if (movingDocument != null)
        {
            // Writing the field directly skips the setter, so leaving mid-drag raises no
            // DocumentChanged and calls no Deactivated.
            activeButtonIndex = documents.IndexOf(movingDocument);
            movingDocument = null;
            hasMoved = false;
        }

        Invalidate();
    }

    protected override void OnMouseDown(MouseEventArgs e)
    {
        base.OnMouseDown(e);

        if (e.Button == MouseButtons.Left)
        {
            // Reordering needs at least two documents.
            if (documents != null && documents.Count > 1)
            {
                if
                (
                    !OverflowControlsHitTest(mouseLoc) &&
                    AllowDocumentReorder
                )
                {
                    var hoverDocument = PointToDocument(mouseLoc);
                    if (hoverDocument != null)
                    {
                        movingDocument = hoverDocument;
                        // This remembers the document that was active when the drag began. The
                        // ActiveButtonIndex setter compares it with movingDocument to decide
                        // whether a reorder-ending click changes the active document.
                        currentDocument = ActiveDocument;
                    }
                }
            }
        }
        else if (e.Button == MouseButtons.Right && GetHasOverflow())
        {
            // A right press starts scrolling only when the row overflows and the press is not on
            // the arrows.
            if (!OverflowControlsHitTest(e.Location))
            {
                startedMovingPoint = new(mouseLoc.X - xOffset, mouseLoc.Y);
            }
        }
    }

    protected override void OnMouseUp(MouseEventArgs e)
    {
        base.OnMouseUp(e);

        // Releasing ends the reorder drag, while hasMoved is left for OnMouseClick to reset.
        if (movingDocument != null)
        {
            movingDocument = null;
        }

        // Ending a scroll restores the cursor and keeps the xOffset that was reached.
        if (startedMovingPoint != Point.Empty)
        {
            startedMovingPoint = Point.Empty;
            Cursor = Cursors.Default;
            isScrolling = false;
        }
    }

    protected override void OnResize(EventArgs e)
    {
        base.OnResize(e);

        // A new width can end or start overflow, so the scroll offset is clamped again.
        ResizeRecalculate();
    }

    // The screen's DPI stands for Control.DeviceDpi, which mono's Windows Forms lacks.
    private static readonly float screenDpi = Graphics.FromHwnd(IntPtr.Zero).DpiX;
    /// <summary>
    /// These overloads scale a value given at 96 DPI to the screen's DPI. For example, at 144 DPI a
    /// width of 150 becomes 225.
    /// </summary>
    private float CalculateByDpi(int x) => screenDpi / 96f * x;
    private float CalculateByDpi(float x) => screenDpi / 96f * x;
    private SizeF CalculateByDpi(Size size) => new(CalculateByDpi(size.Width), CalculateByDpi(size.Height));
    private SizeF CalculateByDpi(SizeF size) => new(CalculateByDpi(size.Width), CalculateByDpi(size.Height));
    /// <summary>
    /// Only the size is scaled; the location is kept as given.
    /// </summary>
    private RectangleF CalculateByDpi(RectangleF rect) => new(rect.Location, CalculateByDpi(rect.Size));

    protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
    {
        // The requested height is ignored and replaced by 24 scaled pixels, which is 36 at 144
        // DPI. Position and width pass through unchanged.
        base.SetBoundsCore(x, y, width, (int)CalculateByDpi(24), specified);
    }

    private void PerformDocumentChanged()
    {
        if (Documents.Any())
        {
            // Callers must keep ActiveButtonIndex within range whenever the list is non-empty.
            // Handlers receive the event before the document's Activated call.
            var document = Documents[ActiveButtonIndex];

            DocumentChanged?.Invoke(this, new DocumentEventArgs(document, ActiveButtonIndex));

            document.Activated();
        }
        else
        {
            activeButtonIndex = -1; // prevents possible exceptions (forms, closing documents)
            DocumentChanged?.Invoke(this, new DocumentEventArgs(null, -1));
        }

    }

    private void PerformDocumentsChanged()
    {
        DocumentsChanged?.Invoke(this, EventArgs.Empty);
    }

    private void PerformDocumentMoved(int index, int newIndex)
    {
        // The event arguments take the document, then the new index, then the old index.
        DocumentMoved?.Invoke(this, new DocumentMovedEventArgs(movingDocument, newIndex, index));
    }

    protected override void OnDockChanged(EventArgs e)
    {
        // allow only top or bottom docking.
        base.OnDockChanged(e);

        // Left, Right and None become Top, while Top, Bottom and Fill are kept. Setting Dock here
        // re-enters this method, but Top then passes through.
        if (Dock == DockStyle.Left || Dock == DockStyle.Right || Dock == DockStyle.None)
            Dock = DockStyle.Top;
    }

    public event EventHandler<DocumentEventArgs> DocumentChanged;
    public event EventHandler<DocumentEventArgs> DocumentOnClose;
    public event EventHandler<DocumentMovedEventArgs> DocumentMoved;
    public event EventHandler DocumentsChanged;
    public event EventHandler<DocumentEventArgs> RequestContextMenu;

    /// <summary>
    /// Closing returns silently when this is the last document and AllowClosingLastDocument is off,
    /// or when the document disallows closing. DocumentOnClose handlers can set Cancel, and
    /// otherwise RemoveDocument removes and disposes the document. A document not in the list
    /// reaches handlers with index -1 and then makes RemoveDocument throw.
    /// </summary>
    public void PerformCloseDocument(IControlDocument document)
    {
        if (document == null)
            throw new ArgumentNullException(nameof(document));

        if (Documents.Count == 1 && !AllowClosingLastDocument)
            return;

        if (!document.AllowClosing)
            return;

        var args = new DocumentEventArgs(document, Documents.IndexOf(document));

        DocumentOnClose?.Invoke(this, args);

        if (!args.Cancel)
            RemoveDocument(document);
    }

    public void PerformRequestContextMenu(IControlDocument document, MouseEventArgs mouseEventArgs)
    {
        if (document == null)
            throw new ArgumentNullException(nameof(document));
        if (mouseEventArgs == null)
            throw new ArgumentNullException(nameof(mouseEventArgs));

        // The mouse arguments travel with the event so a handler can place the menu at the click.
        RequestContextMenu?.Invoke(this, new DocumentEventArgs(document, mouseEventArgs, Documents.IndexOf(document)));
    }

    [Category("Behavior")]
    [Description("Allow reordering of the documents")]
    [DefaultValue(true)]
    public bool AllowDocumentReorder { get; set; } = true;

    [Category("Behavior")]
    [Description("Set the type of overflow for the document buttons")]
    [DefaultValue(OverflowMode.Overflow)]
    public OverflowMode OverflowMode
    {
        get => overflowMode;
        set
        {
            overflowMode = value;
            Invalidate();
        }
    }

    [Category("Appearance")]
    [Description("The width of the tab buttons")]
    [DefaultValue(150)]
    public int DocumentButtonSize
    {
        get => documentButtonSize;
        set
        {
            // The minimum applies to the unscaled 96-DPI value, and smaller values throw a plain
            // Exception.
            if (value < 100)
                throw new Exception("DocumentButtonSize needs to be at least 100 pixels.");
            documentButtonSize = value;
            Invalidate();
        }
    }

    [Category("Appearance")]
    [Description("The Color of the active tab.")]
    [DefaultValue(typeof(Color), "0xF5CC84")]
    public Color ActiveTabColor
    {
        get => activeTabColor;
        set
        {
            activeTabColor = value;
            Invalidate();
        }
    }

    [Category("Appearance")]
    [Description("The Color of the hovered tab.")]
    [DefaultValue(typeof(Color), "0xBBC6F1")]
    public Color HoverTabColor
    {
        get => hoverTabColor;
        set
        {
            hoverTabColor = value;
            Invalidate();
        }
    }

    [Category("Appearance")]
    [Description("The Color of the inactive tabs.")]
    [DefaultValue(typeof(Color), "0x3B4F81")]
    public Color InactiveTabColor
    {
        get => inactiveTabColor;
        set
        {
            inactiveTabColor = value;
            Invalidate();
        }
    }

    [Category("Appearance")]
    [Description("The Color of the active tab when the parent is not active.")]
    [DefaultValue(typeof(Color), "0xBBC6F1")]
    public Color InactiveParentColor
    {
        get => inactiveParentColor;
        set
        {
            inactiveParentColor = value;
            Invalidate();
        }
    }

    /// <summary>
    /// The new keyword hides Control.BackColor, and the painting here reads this field. Setting
    /// BackColor through a Control reference changes the base property instead.
    /// </summary>
    [DefaultValue(typeof(Color), "0x5D6B99")]
    public new Color BackColor
    {
        get => backColor;
        set
        {
            backColor = value;
            Invalidate();
        }
    }

    [Category("Appearance")]
    [Description("The height of the active button")]
    [DefaultValue(22)]
    public int ActiveButtonHeight
    {
        get => activeButtonHeight;
        set
        {
            activeButtonHeight = value;
            Invalidate();
        }
    }

    [Category("Appearance")]
    [Description("Show the Icons of the documents")]
    [DefaultValue(true)]
    public bool ShowIcons
    {
        get => showIcons;
        set
        {
            showIcons = value;
            Invalidate();
        }
    }

    [Category("Appearance")]
    [Description("Also shows close buttons on inactive tabs")]
    [DefaultValue(false)]
    public bool AlwaysShowCloseButton
    {
        get => alwaysShowCloseButton;
        set
        {
            alwaysShowCloseButton = value;
            Invalidate();
        }
    }

    /// <summary>
    /// RemoveDocument reads this flag to decide whether to raise DocumentChanged after removal.
    /// </summary>
    [Category("Behavior")]
    [Description("Invoke DocumentChanged when a document is closed")]
    [DefaultValue(false)]
    public bool ChangeOnDocumentClose { get; set; }

    /// <summary>
    /// The setter ignores negative values, so the index returns to -1 only through direct field
    /// writes such as the one in PerformDocumentChanged. It acts only when the value changes, or
    /// during a reorder-ending click where the dragged document was not the active one.
    /// </summary>
    [Browsable(false)]
    [DefaultValue(-1)]
    public int ActiveButtonIndex
    {
        get => activeButtonIndex;
        set
        {

            if (value > -1)
            {
                if (activeButtonIndex != value || (hasMoved && currentDocument != movingDocument))
                {
                    // An out-of-range stored index is reset to 0 before it is used as the previous
                    // index.
                    if (activeButtonIndex >= Documents.Count || activeButtonIndex < -1) // aka reset
                        activeButtonIndex = 0;

                    var lastIndex = activeButtonIndex;

                    activeButtonIndex = value;

                    // Deactivated is skipped after a reorder because the old index may now hold a
                    // different document.
                    if (!hasMoved && Documents.Count > 0 && Documents.Count > lastIndex && lastIndex > -1)
                        Documents[lastIndex].Deactivated();

                    // When the dragged document was itself the active one, DocumentChanged is not
                    // raised. Otherwise, after a reorder, the document active at drag start is
                    // deactivated and the dragged one becomes currentDocument.
                    if (movingDocument == null || movingDocument != currentDocument)
                    {
                        if (movingDocument != null && hasMoved)
                        {
                            currentDocument.Deactivated();
                            currentDocument = movingDocument;
                        }
                        PerformDocumentChanged();
                    }

                    if (Documents.Any())
                    {
                        if (Documents.Count > activeButtonIndex && activeButtonIndex > -1)
                        {
                            // This scrolls the newly active tab fully into view.
                            ResizeRecalculate(Documents[activeButtonIndex]);
                        }
                    }

                    Invalidate();
                }
            }
        }
    }

    [Category("Behavior")]
    [Description("Allow closing of the last open document.")]
    [DefaultValue(false)]
    public bool AllowClosingLastDocument
    {
        get => allowClosingLastDocument;
        set
        {
            allowClosingLastDocument = value;
            Invalidate();
        }
    }

    [Browsable(false)]
    [DefaultValue(null)]
    public IControlDocument ActiveDocument
    {
        // The result is null when no tab is active or the list is empty.
        get =>
            activeButtonIndex > -1 && Documents.Any()
            ? Documents[activeButtonIndex]
            : null;
        set
        {
            // A document that is not in the list gives -1, which the ActiveButtonIndex setter
            // ignores.
            if (value != null)
                ActiveButtonIndex = documents.IndexOf(value);
        }
    }

    [Browsable(false)]
    [DefaultValue(null)]
    public List<IControlDocument> Documents
    {
        get => documents;
        set
        {
            // Assigning stores the caller's list object itself, so later changes made through that
            // reference show up here. The assignment adjusts no index and raises no
            // DocumentsChanged.
            if (value == null)
                return;
            documents = value;
            Invalidate();
        }
    }

    /// <summary>
    /// In design mode this always reports overflow so the arrows can be previewed. For example, at
    /// 96 DPI five documents of 150 pixels need 750 pixels, which overflows a 700-pixel strip.
    /// </summary>
    private bool GetHasOverflow()
    {
        if (DesignMode)
            return true;
        if (Documents == null || !Documents.Any())
            return false;
        return Documents.Count * CalculateByDpi(documentButtonSize) > Width;
    }

    /// <summary>
    /// The arrow area is 41 unscaled pixels wide at the right edge. It starts at y=0 when docked
    /// Top and at y=2 otherwise. It is Rectangle.Empty unless the row overflows in OverflowArrows
    /// mode, and callers treat Empty as "no arrows".
    /// </summary>
    private Rectangle OverflowContainerRectangle
    {
        get
        {
            if (!GetHasOverflow() || OverflowMode != OverflowMode.OverflowArrows)
                return Rectangle.Empty;

            var width = 41;
            var height = ClientSize.Height - 2;
            var x = ClientSize.Width - width;
            var y = Dock == DockStyle.Top ? 0 : 2;
            return new Rectangle(x, y, width, height);
        }
    }

    /// <summary>
    /// xOffset is zero or negative and counts how far the row is shifted left; without overflow it
    /// returns to 0. With makeVisible, the offset shifts so that tab lies between 0 and the start
    /// of the arrow area. For example, with 150-pixel tabs, index 5 sits at 750; with Width 600 and
    /// 41-pixel arrows the visible edge is 559, so xOffset becomes 559-900 = -341.
    /// </summary>
    void ResizeRecalculate(IControlDocument makeVisible = null)
    {
        var hasOverflow = GetHasOverflow();
        var buttonSize = (int)CalculateByDpi(DocumentButtonSize);

        if (xOffset == 0 && !hasOverflow)
            return;
        else if (xOffset != 0 && !hasOverflow)
        {
            xOffset = 0;
            return;
        }

        if (hasOverflow)
        {

            if (makeVisible != null)
            {
                var point = (x: Documents.IndexOf(makeVisible) * buttonSize, width: buttonSize);
                // A tab hidden off the left edge is brought to x=0; for example, a tab at 300 with
                // an offset of -400 gives an offset of -300.
                if (xOffset + point.x < 0)
                    xOffset = 0 - point.x;

                if ((xOffset + point.x) + point.width > Width - OverflowContainerRectangle.Width)
                {
                    xOffset = (Width - OverflowContainerRectangle.Width) - (point.x + point.width);
                    return;
                }
            }
            else
            {
                // Without a target tab, the offset cannot go positive, and the row's end is pinned
                // to the visible edge. For example, five 150-pixel tabs on a 600-pixel strip with
                // arrows give a minimum of 559-750 = -191, so an offset of -300 becomes -191.
                if (xOffset > 0) xOffset = 0;
                if (xOffset + buttonSize * Documents.Count <= Width - OverflowContainerRectangle.Width)
                    xOffset = (Width - OverflowContainerRectangle.Width) - buttonSize * Documents.Count;
            }

        }
    }

    public void HandleFormActivation(Form form)
    {
        // Repainting switches the active tab between ActiveTabColor and InactiveParentColor as the
        // form gains or loses focus. These handlers are never removed.
        form.Activated += (_, __) => Invalidate();
        form.Deactivate += (_, __) => Invalidate();
    }

    /// <summary>
    /// The document is appended, and the returned index comes from IndexOf, which finds the first
    /// occurrence. If the same document was already added, the earlier index is returned.
    /// Activation, when requested, happens before DocumentsChanged is raised.
    /// </summary>
    public int AddDocument(IControlDocument document, bool makeActive = false)
    {
        if (document == null)
            throw new ArgumentNullException(nameof(document));

        documents.Add(document);
        ResizeRecalculate();
        Invalidate();

        var index = documents.IndexOf(document);

        if (makeActive)
            ActiveButtonIndex = index;

        PerformDocumentsChanged();
        return index;
    }

    public void ReplaceDocument(IControlDocument replace, IControlDocument with)
    {
        if (replace == null)
            throw new ArgumentNullException(nameof(replace));
        if (with == null)
            throw new ArgumentNullException(nameof(with));

        // The replacement takes the same position. This method does not dispose the replaced
        // document, call Deactivated or raise DocumentChanged, even when that document was active.
        var index = documents.IndexOf(replace);
        if (index < 0)
            throw new ArgumentException("The IControlDocument you want to replace is not found", nameof(replace), new ArgumentOutOfRangeException());

        documents.RemoveAt(index);
        documents.Insert(index, with);
        ResizeRecalculate();
        Invalidate();

        PerformDocumentsChanged();
    }

    public void RemoveDocument(IControlDocument document)
    {
        if (document == null)
            throw new ArgumentNullException(nameof(document));

        var index = documents.IndexOf(document);

        if (index < 0)
            throw new ArgumentException("The IControlDocument you want to remove is not found", nameof(document), new ArgumentOutOfRangeException());

        var oldIndex = ActiveButtonIndex;

        // The document is disposed as soon as it leaves the list.
        documents.Remove(document);
        document.Dispose();
        // The active index shifts left when a tab at or before it is removed. With tab 2 active,
        // removing tab 1 sets the index to 1, so the same document stays highlighted, while
        // removing tab 3 leaves it at 2. Removing the active tab 0 asks for -1, which the setter
        // ignores, so the next document becomes highlighted.
        if (index <= oldIndex)
            ActiveButtonIndex = oldIndex - 1;
        ResizeRecalculate();
        Invalidate();
        if (ChangeOnDocumentClose)
            PerformDocumentChanged();

        PerformDocumentsChanged();
    }

    public void RemoveDocumentAt(int index)
    {
        if (index < 0 || index >= documents.Count)
            throw new ArgumentOutOfRangeException(nameof(index));
        RemoveDocument(documents[index]);
    }

    /// <summary>
    /// returns the document that was clicked
    /// </summary>
    public IControlDocument PointToDocument(Point point, bool pointToCloseButton = false)
    {
        // The tab index comes from GetDocumentIndex, and the checks below work in row coordinates
        // after removing xOffset.
        int index = GetDocumentIndex(point);

        var size = CalculateByDpi(DocumentButtonSize);

        if (index < 0)
            return null;
        // When the only document cannot be closed it has no close region, so a click on the close
        // glyph activates the tab instead.
        if (pointToCloseButton && documents.Count == 1 && !AllowClosingLastDocument)
            return null;

        point = new Point(point.X - xOffset, point.Y);

        if (index == ActiveButtonIndex)
        {
            if (pointToCloseButton)
            {
                // The close region is the last 20 unscaled pixels of the tab. For example, with
                // size 150 and index 1, a row X of 290 lies between 280 and 300, so the close
                // region is hit.
                if (point.X < size * index + size - 20 || point.X > size * (index + 1))
                    return null;
            }
            return documents[index];
        }
        else
        {
            // An inactive tab excludes its first and last pixel columns, while the active tab
            // accepts its whole width.
            if (!(point.X >= size * index + 1 && point.X <= size * (index + 1) - 1))
                return null;

            if (pointToCloseButton)
            {
                if (point.X < size * index + size - 20 || point.X > size * (index + 1))
                    return null;
            }
        }

        return documents[index];
    }

    public int GetDocumentIndex(Point point)
    {
        if (point == Point.Empty)
            return -1;

        // The division is in floating point. For example, with xOffset -100, X 250 and size 150,
        // 350/150 = 2.33, which floors to index 2. Points left of the row or past the last tab
        // give -1.
        var index = (int)Math.Floor((point.X - xOffset) / CalculateByDpi(DocumentButtonSize));
        if (index > Documents.Count - 1 || index < 0)
            return -1;
        return index;
    }

    public bool OverflowControlsHitTest(Point point, OverflowControl overflowControl = OverflowControl.All)
    {
        if (point == Point.Empty || OverflowContainerRectangle == Rectangle.Empty)
            return false;

        if (!OverflowContainerRectangle.Contains(point))
            return false;

        var rect = OverflowContainerRectangle;
        // The Left half is the first Width/2 columns, and Right is the next Width/2 columns. With
        // a width of 41 the last column belongs to neither half, but All still counts it as a hit.
        switch (overflowControl)
        {
            case OverflowControl.Left:
                rect = new(rect.X, rect.Y, rect.Width / 2, rect.Height);
                return rect.Contains(point);
            case OverflowControl.Right:
                int halfWidth = rect.Width / 2;
                rect = new(rect.X + halfWidth, rect.Y, halfWidth, rect.Height);
                return rect.Contains(point);
        }
        return true;
    }

    /// <summary>
    /// The method returns a new bitmap that the caller disposes. An active tab fills the whole
    /// bitmap, while an inactive tab leaves a 1-pixel unpainted border, so the strip's background
    /// shows between tabs.
    /// </summary>
    private Bitmap DrawButton(string text, bool active, bool hover, bool showClose, bool hoverClose, Image image = null)
    {
        GC.Collect();
        var size = Size.Ceiling(CalculateByDpi(new Size(
            DocumentButtonSize,
            ActiveButtonHeight)));

        Bitmap bitmap = new(size.Width, size.Height);
        using var g = Graphics.FromImage(bitmap);
        Color buttonColor = active ? ActiveTabColor : (hover ? HoverTabColor : InactiveTabColor);
        RectangleF textRect;

        if (active)
        {
            textRect = new(0, 0, size.Width, size.Height);

            // The active color also depends on whether the parent form holds focus, so the strip
            // dims when the form is in the background.
            buttonColor = DesignMode || ParentForm?.ContainsFocus == true ? ActiveTabColor : InactiveParentColor;

            g.Clear(buttonColor);
        }
        else
        {
            textRect = new Rectangle(1, 1, size.Width - 2, size.Height - 2);

            using SolidBrush colorBrush = new(buttonColor);
            g.FillRectangle(colorBrush, textRect);
        }



        // The text and glyph colors are black or white, chosen by ColorTools from the brightness
        // of the tab color.
        var textColor = ColorTools.GetBrightnessColor(buttonColor, Color.Black, Color.White);

        if (showClose)
        {
            // The close glyph sits in a square box whose side is the control's height less 4,
            // starting 20 scaled pixels before the tab's right edge. It is drawn opaque when
            // hovered and at alpha 150 otherwise.
            var closeButtonRect = new RectangleF(CalculateByDpi(DocumentButtonSize - 20), 0, Height - 4, Height - 4);
            using var closeFont = new Font(Font.FontFamily, 12, FontStyle.Regular);
            var closeColor = Color.FromArgb(255, textColor);
            var secondColor = Color.FromArgb(150, textColor);

            using var closeBrush = new SolidBrush(hoverClose ? closeColor : secondColor);
            g.DrawString(Times.ToString(), closeFont, closeBrush, closeButtonRect);

            textRect.Width -= closeButtonRect.Width - 4;
        }

        if (image != null && ShowIcons)
        {
            // The icon is vertically centred at the left edge, with inactive tabs shifted down one
            // pixel to match their inset background.
            PointF imgPoint = new(
                textRect.X + CalculateByDpi(2),
                textRect.Y + (textRect.Height / 2) - (image.Height / 2) + (active ? 0 : 1));

            RectangleF imgRect = CalculateByDpi(new RectangleF(imgPoint, image.Size));
            g.DrawImage(image, imgRect);
            textRect.Width -= image.Width - 4;
            textRect.X += image.Width;
        }

        // Long titles end with an ellipsis within whatever width is left after the close glyph and
        // the icon.
        TextRenderer.DrawText(g, text, Font, Rectangle.Ceiling(textRect), textColor, buttonColor, TextFormatFlags.EndEllipsis | TextFormatFlags.VerticalCenter | TextFormatFlags.Left | TextFormatFlags.LeftAndRightPadding);

        return bitmap;
    }

    private void RenderOverflowControls(Graphics g)
    {
        // Clipping to the arrow area and clearing it hides any tab drawn beneath, which is why
        // OnPaint calls this last.
        g.Clip = new(OverflowContainerRectangle);

        g.Clear(BackColor);

        // When docked Top with a height of 24, y = 11-8 = 3, so the right arrow sits at Width-19
        // and the left arrow at Width-38.
        int y = Dock == DockStyle.Top ? ((Height - 1) / 2) - 8 : 4;
        int x = Width - y - 16;

        Color arrowColor = ColorTools.GetBrightnessColor(BackColor, Color.Black, Color.White);
        Color disabledArrowColor = Color.FromArgb(100, arrowColor);

        // An arrow is drawn bright only while hovered and only when the active index can still
        // move that way.
        bool isLeftHovered = ActiveButtonIndex != 0 && OverflowControlsHitTest(mouseLoc, OverflowControl.Left);
        bool isRightHovered = ActiveButtonIndex != Documents.Count - 1 && OverflowControlsHitTest(mouseLoc, OverflowControl.Right);
        g.DrawImage(ImageTools.DropDownImage(isRightHovered ? arrowColor : disabledArrowColor, ImageTools.DropDownImageOrientation.Right, 16, 16), x, y);

        x = Width - 32 - y * 2;
        g.DrawImage(ImageTools.DropDownImage(isLeftHovered ? arrowColor : disabledArrowColor, ImageTools.DropDownImageOrientation.Left, 16, 16), x, y);
    }

    [Browsable(false)]
    [DefaultValue(null)]
    public Form ParentForm
    {
        get
        {
            var parent = Parent;
            // The loop walks up the parent chain to the nearest Form and gives null when there is
            // none.
            while (!(parent is Form))
            {
                if (parent == null)
                    return null;
                parent = parent.Parent;
            }
            return parent as Form;
        }
    }

    protected override void OnPaintBackground(PaintEventArgs pevent)
    {
        base.OnPaintBackground(pevent);
        var g = pevent.Graphics;

        g.Clear(BackColor);

        // The edge line uses the same focus-dependent color as the active tab and is 3 scaled
        // pixels thick, rounded up.
        using var pen = new Pen(ParentForm?.ContainsFocus == true || DesignMode ? ActiveTabColor : InactiveParentColor, MathF.Ceiling(CalculateByDpi(3)));

        // The line runs along the bottom edge when docked Top and along the top edge when docked
        // Bottom. Fill draws no line.
        if (Dock == DockStyle.Top)
        {
            g.DrawLine(pen, 0, Height - 1, Width, Height - 1);
            return;
        }
        else if (Dock == DockStyle.Bottom)
            g.DrawLine(pen, 0, 1, Width, 1);
    }

    protected override void OnPaint(PaintEventArgs e)
    {
        base.OnPaint(e);
        var g = e.Graphics;

        // The designer shows three sample tabs, active, inactive and hovered, instead of real
        // documents.
        if (DesignMode)
        {
            float buttonTopDrawingPoint;
            buttonTopDrawingPoint = Dock == DockStyle.Top ? ClientSize.Height - CalculateByDpi(ActiveButtonHeight - 2) : CalculateByDpi(2);

            using (var button = DrawButton("Design active", true, false, true, false))
                g.DrawImage(button, 0, buttonTopDrawingPoint);
            using (var button = DrawButton("Design inactive", false, false, alwaysShowCloseButton, false))
                g.DrawImage(button, CalculateByDpi(DocumentButtonSize), buttonTopDrawingPoint);
            using (var button = DrawButton("Design hover", false, true, true, false))
                g.DrawImage(button, CalculateByDpi(DocumentButtonSize * 2), buttonTopDrawingPoint);

            if (this.OverflowMode == OverflowMode.OverflowArrows)
                RenderOverflowControls(g);
        }
        else
        {
            var size = CalculateByDpi(DocumentButtonSize);
            foreach (var doc in Documents)
            {
                var index = Documents.IndexOf(doc);
                // Each tab starts at xOffset plus index times the scaled width. When docked Top,
                // tabs are bottom-aligned to the strip, so at 96 DPI with height 24, y = 24-24 =
                // 0.
                PointF buttonPosition = new(xOffset + (size * index), Dock == DockStyle.Top ? ClientSize.Height - CalculateByDpi(ActiveButtonHeight + 2) : CalculateByDpi(2));
                // Tabs scrolled wholly off the left edge are skipped.
                if (buttonPosition.X + size < 0)
                    continue;
                if (buttonPosition.Y > ClientSize.Width)
                    continue;

                // During a reorder drag the dragged document is drawn as active and the stored
                // active tab is not, because && binds tighter than ||.
                bool isActive = activeButtonIndex == index && movingDocument == null || movingDocument == doc;
                bool isHovered = GetDocumentIndex(mouseLoc) == index && !OverflowControlsHitTest(mouseLoc, OverflowControl.All);
                bool isCloseHovered = PointToDocument(mouseLoc, true) == doc && !hasMoved;
                // The close glyph shows only when closing is possible under the last-document rule
                // and the document's AllowClosing. The tab must also be active or hovered, or
                // AlwaysShowCloseButton must be on.
                bool showClose = (Documents.Count > 1 || AllowClosingLastDocument) && ((isActive || isHovered) || alwaysShowCloseButton) && doc.AllowClosing;
                using var button = DrawButton(doc.Title, isActive, isHovered, showClose, isCloseHovered, doc.IconImage);
                g.DrawImage(button, buttonPosition);
            }

            if (this.OverflowMode == OverflowMode.OverflowArrows && GetHasOverflow())
                RenderOverflowControls(g);
        }
    }

    // private variables

    const char Times = '×';
    List<IControlDocument> documents;
    /// <summary>
    /// -1 means no tab is active.
    /// </summary>
    int activeButtonIndex = -1, activeButtonHeight = 22;
    bool showIcons = true, alwaysShowCloseButton;
    Color inactiveTabColor = Color.FromArgb(0x3b, 0x4f, 0x81),
        backColor = Color.FromArgb(0x5d, 0x6b, 0x99),
        hoverTabColor = Color.FromArgb(0xbb, 0xc6, 0xf1),
        activeTabColor = Color.FromArgb(0xf5, 0xcc, 0x84),
        inactiveParentColor = Color.FromArgb(0xbb, 0xc6, 0xf1); // Default: Like HoverTabColor
    /// <summary>
    /// Point.Empty serves as "none" for both the pointer position and the scroll anchor.
    /// </summary>
    Point mouseLoc = Point.Empty, startedMovingPoint = Point.Empty;
    OverflowMode overflowMode;
    /// <summary>
    /// movingDocument is non-null only during a left-drag, and currentDocument is the document that
    /// was active when that drag began.
    /// </summary>
    IControlDocument movingDocument, currentDocument;
    bool hasMoved;
    /// <summary>
    /// xOffset is the left shift of the row in pixels, which ResizeRecalculate keeps at zero or
    /// below. documentButtonSize is stored unscaled.
    /// </summary>
    int xOffset, documentButtonSize = 150;
    bool allowClosingLastDocument, isScrolling;
}
