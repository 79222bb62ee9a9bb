using BeldeRex.Linq;
using BeldeRex.MLI;
using BeldeRex.QuickSQL.Engine.UI.Designer;
using BeldeRex.Windows.Tools;
using System.ComponentModel;
using System.Windows.Forms;

namespace BeldeRex.QuickSQL.Engine.UI;
/// <summary>
/// A <see cref="UserControl"/> with a title and the ability to close, compatibe with the <see cref="FadeForm"/>
/// </summary>
[Designer(typeof(ClosableContainerDesigner))]
public class ClosableContainer : UserControl, ILanguagesObject
{
    private const int IconLeftMargin = 4;
    private const char Times = '×';

    /// <summary>
    /// The user clicks on the close button, or Close() is called
    /// </summary>
    [Description("The user clicks on the close button, or Close() is called")]
    public event EventHandler? Closing;

    /// <summary>
    /// Point.Empty stands for the pointer being outside the control. It is still (0,0), which lies
    /// outside the close button unless the control is no wider than its title height.
    /// </summary>
    private System.Drawing.Point mouseLoc = System.Drawing.Point.Empty;
    private Color defaultTitleColor = SystemColors.InactiveCaption;
    private Color defaultTitleTextColor = SystemColors.InactiveCaptionText;
    private Color activeTitleColor = SystemColors.ActiveCaption;
    private Color activeTitleTextColor = SystemColors.ActiveCaptionText;

    /// <summary>
    /// Create a new instance of the <see cref="ClosableContainer"/> class
    /// </summary>
    public ClosableContainer()
    {
        InitializeComponent();
        // The title bar is repainted on every mouse move; double buffering avoids flicker and
        // ResizeRedraw keeps the close button in place while resizing.
        SetStyle(ControlStyles.ResizeRedraw |
            ControlStyles.AllPaintingInWmPaint |
            ControlStyles.OptimizedDoubleBuffer, true);
    }
    /// <inheritdoc/>
    protected override void OnLeave(EventArgs e)
    {
        base.OnLeave(e);
        // Entering and leaving the control toggles between the active and inactive title colours,
        // so the bar is repainted.
        Invalidate();
    }
    /// <inheritdoc/>
    protected override void OnEnter(EventArgs e)
    {
        base.OnEnter(e);
        Invalidate();
    }
    /// <inheritdoc/>
    protected override void OnMouseMove(MouseEventArgs e)
    {
        base.OnMouseMove(e);
        mouseLoc = e.Location;
        // Repainting on each move updates the hover colour of the close button.
        Invalidate();
    }
    /// <inheritdoc/>
    protected override void OnMouseLeave(EventArgs e)
    {
        base.OnMouseLeave(e);
        mouseLoc = System.Drawing.Point.Empty;
        Invalidate();
    }
    /// <inheritdoc/>
    protected override void OnMouseClick(MouseEventArgs e)
    {
        base.OnMouseClick(e);
        // MouseInfo.DefaultButton is used rather than a fixed button.
        if (e.Button == MouseInfo.DefaultButton)
        {
            if (CloseButtonHitTest())
            {
                PerformClose();
            }
        }
    }
    /// <inheritdoc/>
    protected override void OnResize(EventArgs e)
    {
        base.OnResize(e);
    }
    /// <summary>
    /// Resize the sizing base on DPI
    /// </summary>
    /// <param name="size"></param>
    /// <param name="dpiX"></param>
    /// <param name="dpiY"></param>
    /// <returns></returns>
    public static SizeF ResizeByDPI(System.Drawing.Size size, float dpiX, float dpiY)
    {
        // 96 DPI is the 100% scale, e.g. 20x10 at 144 DPI gives 30x15.
        int baseDpi = 96;
        return new SizeF(size.Width * (dpiX / baseDpi), size.Height * (dpiY / baseDpi));
    }
    /// <inheritdoc/>
    protected override void OnPaint(PaintEventArgs e)
    {
        base.OnPaint(e);
        // The active colours apply only when this control is the form's ActiveControl, not merely
        // when a child has focus.
        bool isFocused = ParentForm?.ActiveControl == this;
        // Padding.Top is the title-bar height (24 from the designer); a zero top padding gives a
        // zero-height bitmap and the constructor throws.
        using var image = new System.Drawing.Bitmap(ClientSize.Width, Padding.Top);
        using var g = Graphics.FromImage(image);
        var backColor = isFocused ? ActiveTitleColor : DefaultTitleColor;
        var foreColor = isFocused ? ActiveTitleTextColor : DefaultTitleTextColor;
        g.Clear(backColor);
        bool showIcon = IconImage != null;
        if (showIcon)
        {
            // The icon is centred vertically in the title bar.
            int top = (Padding.Top / 2) - (IconImage!.Height / 2);
            g.DrawImage(IconImage!, IconLeftMargin, top);
        }
        // The title text starts 4 pixels after the icon, or at the margin when there is no icon.
        int left = showIcon ? IconLeftMargin + 4 + IconImage!.Width : IconLeftMargin;
        var bounds = new Rectangle(left, 0, ClientSize.Width - left, Padding.Top);
        // Without a language object the raw key is shown with a % prefix, e.g. "%Title", which
        // marks it as untranslated; an empty key shows "---".
        var titleText = string.IsNullOrWhiteSpace(TitleValue) ? "---" : LanguagesObject is null ? $"%{TitleValue}" : LanguagesObject[TitleValue];
        TextRenderer.DrawText(g, titleText, Font, bounds, foreColor, backColor, TextFormatFlags.VerticalCenter);
        //Draw the X
        using var closeFont = new Font(Font.FontFamily, 14, GraphicsUnit.Point);
        var fontColor = Color.Gray;
        if (CloseButtonHitTest())
        {
            fontColor = Color.Black;
        }
        // The close glyph is drawn in a square at the right edge whose side equals the title
        // height, nudged 3 pixels to the right.
        var xRec = new Rectangle(CloseButtonBounds.Left + 3, CloseButtonBounds.Top, CloseButtonBounds.Width - 3, CloseButtonBounds.Height);
        TextRenderer.DrawText(g, Times.ToString(), closeFont, xRec, fontColor, backColor, TextFormatFlags.VerticalCenter | TextFormatFlags.HorizontalCenter);
        // The title is drawn off-screen and then copied in one step.
        e.Graphics.DrawImage(image, 0, 0);
    }
    /// <summary>
    /// The close button bounds
    /// </summary>
    public Rectangle CloseButtonBounds => new(ClientSize.Width - Padding.Top, 0, Padding.Top, Padding.Top);

    private bool CloseButtonHitTest(System.Drawing.Point? point = default)
    {
        return CloseButtonBounds.Contains(point ?? mouseLoc);
    }

    /// <summary>
    /// Gets or sets the title
    /// </summary>
    [Category("Appearance")]
    [Description("The language value for the title.")]
    [DefaultValue("")]
    public string TitleValue { get; set; }
    /// <summary>
    /// An image that appears on the left of the title
    /// </summary>
    [Category("Appearance")]
    [Description("The image for the icon")]
    public Image? IconImage { get; set; }
    /// <summary>
    /// Gets or sets the default title bar color
    /// </summary>
    [DefaultValue(typeof(Color), "InactiveCaption")]
    [Category("Appearance")]
    [Description("The default color for the titlebar (inactive)")]
    public Color DefaultTitleColor { get => defaultTitleColor; set { defaultTitleColor = value; Invalidate(); } }
    /// <summary>
    /// Gets or sets the default title bar text color
    /// </summary>
    [DefaultValue(typeof(Color), "InactiveCaptionText")]
    [Category("Appearance")]
    [Description("The default text color for the titlebar (inactive)")]
    public Color DefaultTitleTextColor { get => defaultTitleTextColor; set { defaultTitleTextColor = value; Invalidate(); } }
    /// <summary>
    /// Gets or sets the title bar color
    /// </summary>
    [DefaultValue(typeof(Color), "ActiveCaption")]
    public Color ActiveTitleColor { get => activeTitleColor; set { activeTitleColor = value; Invalidate(); } }
    /// <summary>
    /// Gets or sets the title bar text color
    /// </summary>
    [DefaultValue(typeof(Color), "ActiveCaptionText")]
    public Color ActiveTitleTextColor { get => activeTitleTextColor; set { activeTitleTextColor = value; Invalidate(); } }
    /// <summary>
    /// When true, the <see cref="Control.Visible"/> property is set to falsewhen the <see cref="ClosableContainer"/> is closing
    /// </summary>
    public bool HideWhenClosed { get; set; }

    /// <inheritdoc/>
    public Languages? LanguagesObject
    {
        get { return lng; }
        set
        {
            lng = value;
            // Repaints when a new language file loads, so the title shows the new translation.
            lng?.AddNewFileMethod(Lng_NewFile, true);
        }
    }
    private Languages? lng;
    bool ILanguagesObject.IsDisposed => IsDisposed;
    /// <inheritdoc/>
    new public void Close()
    {
        PerformClose();
    }
    /// <summary>
    /// The panel that is in the center of the control
    /// </summary>
    [Category("Appearance")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    new public System.Windows.Forms.Panel PanelContainer => panelContainer;

    private void PerformClose()
    {
        // The Closing event fires either way; with HideWhenClosed the control then hides.
        Closing?.Invoke(this, EventArgs.Empty);
        if (HideWhenClosed)
        {
            Hide();
        }
    }

    private void Lng_NewFile()
    {
        Invalidate();
    }
    #region Designer Generated Code

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
        if (disposing && (components is not null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    private System.ComponentModel.IContainer? components = null;
    private ClosableContainerPanel panelContainer;

    private void InitializeComponent()
    {
        this.panelContainer = new ClosableContainerPanel();
        this.SuspendLayout();
        // 
        // panelContainer
        // 
        this.panelContainer.Location = new System.Drawing.Point(0, 24);
        this.panelContainer.Name = "panelContainer";
        this.panelContainer.Size = new System.Drawing.Size(292, 178);
        this.panelContainer.TabIndex = 0;
        // 
        // ClosableContainer
        //
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.Controls.Add(this.panelContainer);
        this.Name = "ClosableContainer";
        this.Padding = new System.Windows.Forms.Padding(0, 24, 0, 0);
        this.Size = new System.Drawing.Size(292, 202);
        this.ResumeLayout(false);
    }
    #endregion
}
