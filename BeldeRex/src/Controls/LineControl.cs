/*
 * Paints a one-pixel separator that is either horizontal, with an optional text label at its left
 * end, or vertical, sized from Width, Height, the WhiteSpace margin and the measured text.
 * Appearance setters call RedrawControl, which invalidates and paints at once. When
 * OverrideLineColor is set the pen is LineColor; otherwise VisualStyleMode chooses between a
 * single ActiveBorder line and an etched dark-over-light pair. Text can come from a Languages
 * object: LanguageValue holds the key, and SetLanguage looks it up when the key or the Languages
 * object is set, and again on its NewFile event.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using BeldeRex.MLI;

namespace BeldeRex.Controls
{
    /// <summary>
    /// Use the LineControl to add a line inside of your .NET Windows Form 
    /// </summary>
    [ToolboxBitmap(typeof(LineControl), "Images.LineControl.png")]
    [Description("BeldeRex LineControl draws a line on your Form.")]
    [DefaultProperty("Text")]
    [ToolboxItem(true)]
    public sealed class LineControl : Control, ILanguagesObject
    {

        #region Private variables
        /// <summary>
        /// Defaults to Orientation.Horizontal, the enum's zero value.
        /// </summary>
        Orientation _orientation;
        Languages _lang;
        bool _overrideColor;
        private VisualStyleMode visualStyle = VisualStyleMode.Automatic;
        private Color _lineColor = Color.Black;

        /// <summary>
        /// Margin in pixels before the label and after the far end of a horizontal line; a vertical
        /// line keeps it at the top and twice it at the bottom.
        /// </summary>
        private int _whitespace = 5;
        #endregion

        /// <summary>
        /// Constructor for the LineControl
        /// </summary>
        public LineControl()
        {
            // ResizeRedraw is needed because every endpoint is computed from Width and Height
            // during paint; Selectable false keeps the control from taking focus.
            this.SetStyle(ControlStyles.ResizeRedraw, true);
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            this.SetStyle(ControlStyles.Selectable, false);
        }

        /// <summary>
        /// Redraw the control
        /// </summary>
        private void RedrawControl()
        {
            // Invalidate(true) also marks child controls, and Update then paints synchronously, so
            // a property change shows before its setter returns.
            Invalidate(true);
            Update();
        }

        /// <summary>
        /// Change line color override state, only works if LineDrawStyle is set to Property or ExtendedProperty
        /// </summary>
        [DefaultValue(false)]
        [Category("Appearance")]
        public bool OverrideLineColor
        {
            get
            {
                return this._overrideColor;
            }
            set
            {
                // When true, both DrawLine overloads draw one line with a LineColor pen and ignore
                // VisualStyleMode.
                this._overrideColor = value;
                RedrawControl();
            }
        }

        /// <summary>
        /// Change the color of the line, only works if OverrideLineColor is true
        /// </summary>
        [Category("Appearance")]
        [Description("Change the color of the line, only works if OverrideLineColor is true")]
        [DefaultValue(typeof(Color), "Black")]
        public Color LineColor
        {
            get
            {
                return this._lineColor;
            }
            set
            {
                this._lineColor = value;
                // Only update the control its a manual
                if (OverrideLineColor) this.RedrawControl();
            }
        }

        /// <summary>
        /// Change the line orientation.
        /// </summary>
        [Category("Appearance")]
        [DefaultValue(typeof(Orientation), "Horizontal")]
        public Orientation LineOrientation
        {
            get
            {
                return _orientation;
            }
            set
            {
                _orientation = value;
                RedrawControl();
            }
        }

        /// <summary>
        /// What is the whitespace of the line
        /// </summary>
        [Category("Appearance")]
        [Description("The whitespace of the line")]
        [DefaultValue(5)]
        public int WhiteSpace
        {
            get
            {
                return _whitespace;
            }
            set
            {
                _whitespace = value;
                RedrawControl();
            }
        }

        [Category("Appearance")]
        [Description("Use the VisualStyle on the line")]
        [DefaultValue(typeof(VisualStyleMode), "Automatic")]
        public VisualStyleMode VisualStyleMode
        {
            get
            {
                return visualStyle;
            }
            set
            {
                visualStyle = value;
                RedrawControl();
            }
        }

        // Language value
        string languageValue = "";

        /// <summary>
        /// The value to be used in combination with a BeldeRex.MLI.Languages object.
        /// </summary>
        [Category("Data")]
        [Description("The value to be used in combination with a BeldeRex.MLI.Languages object.")]
        [DefaultValue("")]
        public string LanguageValue
        {
            get
            {
                return languageValue;
            }
            set
            {
                languageValue = value;

                // A null or blank key is stored but leaves Text unchanged. In the designer Text
                // shows "%" plus the key instead of a translation. At run time the lookup waits
                // until LanguagesObject is assigned, and that setter runs SetLanguage itself, so
                // either assignment order works.
                if (!string.IsNullOrWhiteSpace(languageValue))
                {
                    if (DesignMode)
                    {
                        this.Text = "%" + languageValue;
                    }
                    else
                    {
                        if (LanguagesObject != null)
                        {
                            SetLanguage();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Subscribed by the LanguagesObject setter; re-translates Text whenever the Languages
        /// object raises NewFile.
        /// </summary>
        private void _lang_NewFile(object sender, Events.NewLanguageEventArgs e)
        {
            SetLanguage();
        }

        private void SetLanguage()
        {
            // Needs _lang to be set: LanguageValue checks LanguagesObject first, and the NewFile
            // handler is only attached to a Languages object that is not null.
            if (!string.IsNullOrWhiteSpace(languageValue))
                this.Text = _lang[languageValue, false];
        }

        /// <summary>
        /// Raised when the Text has changed
        /// </summary>
        /// <param name="e"></param>
        protected override void OnTextChanged(System.EventArgs e)
        {
            base.OnTextChanged(e);
            // Raises SizeChanged after a text change even though the bounds are the same, then
            // repaints with the new label.
            this.OnSizeChanged(e);
            RedrawControl();
        }

        /// <summary>
        /// Get the Size of the current Text inside of The LineControl 
        /// </summary>
        /// <param name="g">Graphics</param>
        /// <returns>Size</returns>
        private SizeF GetTextSize(Graphics g)
        {
            return g.MeasureString(this.Text, Font);
        }

        /// <summary>
        /// Horizontal overload: startpoint is the left edge at mid-height and length is the full
        /// width; the line is shortened by the measured label and the margins.
        /// </summary>
        private void DrawLine(Graphics g, PointF startpoint, float length)
        {
            using Pen linePen = new Pen(LineColor, 1.0f);
            using Pen drawPenDown = new Pen(System.Drawing.SystemColors.ControlDark, 1.0f);
            using Pen drawPenUp = new Pen(System.Drawing.SystemColors.ControlLightLight, 1.0f);
            using Pen drawPen = new Pen(System.Drawing.SystemColors.ActiveBorder, 1.0f);

            var sizeF = GetTextSize(g);

            startpoint.X += (WhiteSpace + sizeF.Width);
            // With Width 200, WhiteSpace 5 and a 40-pixel label, the label is drawn from X 5 to 45
            // and the line runs from 45 to 200 + 45 - 10 - 40 = 195.
            var pointTwo = new PointF(startpoint.X + length - WhiteSpace * 2 - sizeF.Width, startpoint.Y);

            // These points lie one pixel lower and carry the ControlLightLight half of the etched
            // look, under the ControlDark line.
            var startpoint1 = new PointF(startpoint.X, startpoint.Y + 1);
            var pointTwo1 = new PointF(pointTwo.X, pointTwo.Y + 1);

            if (!OverrideLineColor)
            {
                switch (visualStyle)
                {
                    case VisualStyleMode.Classic:
                        g.DrawLine(drawPenDown, startpoint, pointTwo);                        
                        g.DrawLine(drawPenUp, startpoint1, pointTwo1);
                        break;
                    case VisualStyleMode.Custom:
                        g.DrawLine(drawPen, startpoint, pointTwo);
                        break;
                    case VisualStyleMode.Automatic:
                    default:
                        // A VisualStyleMode value outside the named cases lands here and is
                        // written back to the field as Automatic.
                        if (visualStyle != VisualStyleMode.Automatic) this.visualStyle = VisualStyleMode.Automatic;
                        // With visual styles on, this draws the single ActiveBorder line as Custom
                        // does; otherwise it draws the same etched pair as Classic.
                        if (System.Windows.Forms.Application.RenderWithVisualStyles)
                            g.DrawLine(drawPen, startpoint, pointTwo);
                        else
                        {
                            g.DrawLine(drawPenDown, startpoint, pointTwo);
                            g.DrawLine(drawPenUp, startpoint1, pointTwo1);
                        }
                        break;
                }
            }
            else
            {
                g.DrawLine(linePen, startpoint, pointTwo);
            }
        }

        /// <summary>
        /// Vertical overload, which never reads VisualStyleMode. The line runs from WhiteSpace
        /// below the top to twice WhiteSpace above the bottom, so Height 100 and WhiteSpace 5 give
        /// Y 5 to 90. The light copy is shifted one pixel right instead of down.
        /// </summary>
        private void DrawLine(Graphics g, PointF beginPunt, PointF eindPunt)
        {
            using Pen linePen = new Pen(LineColor, 1.0f);
            using Pen drawPenDown = new Pen(System.Drawing.SystemColors.ControlDark, 1.0f);
            using Pen drawPenUp = new Pen(System.Drawing.SystemColors.ControlLightLight, 1.0f);

            beginPunt.Y += WhiteSpace;

            eindPunt.Y -= (WhiteSpace * 2);

            var startpoint1 = new PointF(beginPunt.X + 1, beginPunt.Y);
            var pointTwo1 = new PointF(eindPunt.X + 1, eindPunt.Y);

            if (!OverrideLineColor)
            {
                g.DrawLine(drawPenDown, beginPunt, eindPunt);
                g.DrawLine(drawPenUp, startpoint1, pointTwo1);
            }
            else
            {
                g.DrawLine(linePen, beginPunt, eindPunt);
            }
        }

        /// <summary>
        /// Raises the Paint event
        /// </summary>
        /// <param name="pe"></param>
        protected override void OnPaint(PaintEventArgs pe)
        {
            base.OnPaint(pe);

            Graphics g = pe.Graphics;

            if (LineOrientation == Orientation.Horizontal)
            {
                if (!string.IsNullOrWhiteSpace(Text))
                {
                    var sizeF = GetTextSize(g);
                    using SolidBrush textBrush = new SolidBrush(this.ForeColor);
                    // base.Height / 2 is integer division, so Height 21 with text 13 pixels high
                    // puts the label at Y 10 - 6.5 = 3.5.
                    g.DrawString(Text, Font, textBrush, WhiteSpace, base.Height / 2 - sizeF.Height / 2);
                }
                // Height / 2 is truncated before conversion, so Height 21 puts the line at Y 11.
                DrawLine(g, new PointF(0f, Convert.ToSingle(Height / 2) + 1), Width);
            }
            else DrawLine(g, new PointF(Convert.ToSingle(Width / 2), 0f), new PointF(Convert.ToSingle(Width / 2), Height));
        }

        /// <summary>
        /// Raises the ForeColorChanged event.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnForeColorChanged(EventArgs e)
        {
            base.OnForeColorChanged(e);
            this.RedrawControl();
        }

        [Browsable(false)]
        [DefaultValue(null)]
        public Languages LanguagesObject
        {
            get { return _lang; }
            set
            {
                // Reassigning the same object removes and then re-adds the handler, so it is never
                // attached twice. Any exception here is swallowed; with a null value the subscribe
                // throws, _lang stays null and SetLanguage is skipped.
                try
                {
                    // The old object's handler goes, so it neither keeps this control nor fires twice.
                    if (_lang != null)
                        _lang.NewFile -= new EventHandler<Events.NewLanguageEventArgs>(_lang_NewFile);
                    _lang = value;
                    _lang.NewFile += new EventHandler<Events.NewLanguageEventArgs>(_lang_NewFile);
                    SetLanguage();
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Explicit interface member that returns Control.IsDisposed.
        /// </summary>
        bool ILanguagesObject.IsDisposed => this.IsDisposed;
    }
}
