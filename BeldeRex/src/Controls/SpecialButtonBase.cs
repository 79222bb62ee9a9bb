/*
 * Abstract owner-drawn button that keeps its own mouse state machine and has subclasses paint
 * through OnButtonPaint with a ButtonState derived from it. A subclass may mark part of the client
 * area as SpecialArea. A left release inside that area calls OnSpecialClick instead of raising
 * Click, and a right release raises OtherClick when OtherMouseButton is set. Every state change
 * ends in RedrawControl, which repaints at once. Text can be bound to a key in a Languages object;
 * it is looked up again whenever the key, the object or the object's loaded file changes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BeldeRex.MLI;
using BeldeRex.Events;

namespace BeldeRex.Controls {
    public abstract class SpecialButtonBase : Control, IButtonControl, ILanguagesObject {
        /// <summary>
        /// Raised from the LanguagesObject setter with the new object as sender and its
        /// CurrentFile, after Text has been refreshed.
        /// </summary>
        protected event EventHandler<NewLanguageEventArgs> newLanguage;

        public SpecialButtonBase() : base() {
            // Control's own click on mouse-up is off, so Click comes only from this class's
            // mouse-up, Space and mnemonic handling.
            SetStyle(ControlStyles.StandardClick, false);
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            // Double buffering together with AllPaintingInWmPaint and UserPaint makes OnPaint draw
            // the whole control in one buffered pass.
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.UserPaint, true);
        }

        /// <summary>
        /// Changed only by NotifyDefault, which a form calls as the button becomes or stops being
        /// its default button.
        /// </summary>
        protected bool IsDefault { get; private set; }
        [Category("Behavior"), Description("Indicates if the control can be selected."), DefaultValue(true)]
        public bool Selectable {
            get { return GetStyle(ControlStyles.Selectable); }
            set { SetStyle(ControlStyles.Selectable, value); }
        }

        [Category(nameof(Category.Behavior)),
Description("Indicates wheter if the control should respond to non default mouse buttons"), DefaultValue(false)]
        public bool OtherMouseButton { get; set; }

        /// <summary>
        /// Called instead of OnClick for a left release inside SpecialArea, or by PerformClick when
        /// SpecialArea equals the whole client rectangle; it does nothing by default.
        /// </summary>
        protected virtual void OnSpecialClick(EventArgs e) {}
        /// <summary>
        /// Client-coordinate rectangle set by subclasses; Rectangle.Empty means no special area, so
        /// no release counts as special.
        /// </summary>
        protected Rectangle SpecialArea { get; set; }

        #region Drawing and internal state
        protected virtual void FocusChanged(bool focused) {
            RedrawControl();
        }

        /// <summary>
        /// Written by the mouse handlers and read only by OnPaint to choose the ButtonState.
        /// </summary>
        private MouseState _mouse = MouseState.MouseUp;
        /// <summary>
        /// Set by key-up while focused and cleared on WM_KILLFOCUS.
        /// </summary>
        private bool _keyActivated;

        /// <summary>
        /// Sealed so every subclass paints through OnButtonPaint with a state already mapped from
        /// the mouse state; a disabled control always paints Disabled.
        /// </summary>
        protected sealed override void OnPaint(PaintEventArgs e) {
            ButtonState buttonState = ButtonState.Normal;
            if (!Enabled) {
                buttonState = ButtonState.Disabled;
            } else {
                switch (_mouse) {
                case MouseState.MouseUp:
                    buttonState = ButtonState.Normal;
                    break;
                case MouseState.MouseOver:
                    buttonState = ButtonState.MouseHover;
                    break;
                case MouseState.LeftMouseDown:
                    buttonState = ButtonState.MouseDefaultDown;
                    break;
                case MouseState.OtherMouseDown:
                    // MouseOtherDown stands for a pressed right button when OtherMouseButton is set.
                    buttonState = ButtonState.MouseOtherDown;
                    break;
                }

            }
            // The subclass paints first, then base.OnPaint raises the Paint event, so handlers
            // draw on top.
            OnButtonPaint(buttonState, e);
            base.OnPaint(e);
        }

        protected abstract void OnButtonPaint(ButtonState state, PaintEventArgs e);

        #endregion

        #region IButtonControl

        /// <summary>
        /// PerformClick copies this to the owning modal form, and a value other than None closes
        /// that form.
        /// </summary>
        [Category(nameof(Category.Behavior)),
        Description("The Dialog-result created by pressing the FlatButton on a modal form."), DefaultValue(typeof(DialogResult), "none")]
        public DialogResult DialogResult { get; set; }

        public void NotifyDefault(bool value) {
            IsDefault = value;
            RedrawControl();
        }

        #endregion

        #region Interal events and methods

        #region key and focuss
        protected bool IsKeyActivated {
            // The flag counts only while the control has focus, so a value left over from an
            // earlier focus period never shows.
            get {
                if (!Focused) {
                    return false;
                }
                return _keyActivated;
            }
        }
        #endregion
        protected virtual void RedrawControl() {
            // Invalidates the control and its children, then Update paints right away instead of
            // waiting for a queued WM_PAINT.
            Invalidate(true);
            Update();
        }

        protected override void WndProc(ref Message m) {
            base.WndProc(ref m);
            if (m.Msg == 0x0008) //WM_KILLFOCUS
            {
                // This runs after the base handler: losing focus clears keyboard activation and
                // repaints.
                _keyActivated = false;
                RedrawControl();
            }
        }

        /// <summary>
        /// Hides Control.PerformClick and does nothing while disabled. For example, a StyleButton
        /// with FullClickCommandButton has SpecialArea equal to ClientRectangle, so Space or a
        /// mnemonic opens its menu instead of raising Click.
        /// </summary>
        public new void PerformClick() {
            if (Enabled) {
                if (SpecialArea == ClientRectangle) {
                    OnSpecialClick(EventArgs.Empty);
                } else {
                    OnClick(EventArgs.Empty);
                }
                // DialogResult is read after the click handlers have run, so a handler can still
                // change it before it reaches the form.
                if (TopLevelControl is Form form && form.Modal) {
                    form.DialogResult = DialogResult;
                }
            }
        }

        protected override void OnGotFocus(EventArgs e) {
            FocusChanged(true);
            base.OnGotFocus(e);
        }
        protected override void OnLostFocus(EventArgs e) {
            base.OnLostFocus(e);
            FocusChanged(false);
        }
        protected override void OnKeyUp(KeyEventArgs e) {
            base.OnKeyUp(e);
            // Any key released while focused marks keyboard activation; only Space clicks.
            _keyActivated = Focused;
            if (e.KeyCode == Keys.Space) {
                PerformClick();
            }
            RedrawControl();
        }

        protected override void OnMouseDown(MouseEventArgs e) {
            base.OnMouseDown(e);
            // A left press takes focus if the control can be selected. A right press shows as
            // pressed only with OtherMouseButton set and stays hover otherwise. Other buttons
            // leave the state as it was but still redraw.
            if (e.Button == MouseButtons.Left) {
                _mouse = MouseState.LeftMouseDown;
                if (CanSelect) {
                    Focus();
                }
            } else if (e.Button == MouseButtons.Right) {
                _mouse = OtherMouseButton ? MouseState.OtherMouseDown : MouseState.MouseOver;
            }
            RedrawControl();
        }

        protected override void OnMouseUp(MouseEventArgs e) {
            base.OnMouseUp(e);
            Point p = e.Location;
            // A release outside the bounds cancels the press without a click. X equal to Width or
            // Y equal to Height still counts as inside.
            if (p.X < 0 | p.X > Width | p.Y < 0 | p.Y > Height) {
                _mouse = MouseState.MouseUp;
                RedrawControl();
                return;
            }
            bool onSpecialArea = false;
            if (!SpecialArea.IsEmpty) {
                if (SpecialArea.Contains(p)) {
                    onSpecialArea = true;
                }

            }
            // Outside the special area, a left press clicks and a recorded right press raises
            // OtherClick. Inside it, only a left press counts, and it goes to OnSpecialClick. In
            // both cases the state is set back to MouseOver before the handler runs.
            if (!onSpecialArea) {
                if (_mouse == MouseState.LeftMouseDown) {
                    _mouse = MouseState.MouseOver;
                    PerformClick();
                } else if (_mouse == MouseState.OtherMouseDown) {
                    _mouse = MouseState.MouseOver;
                    OnOtherClick();
                }
            } else if (_mouse == MouseState.LeftMouseDown) {
                _mouse = MouseState.MouseOver;
                OnSpecialClick(EventArgs.Empty);
            }

            RedrawControl();
        }

        protected override void OnClick(EventArgs e) {
            // Raises this class's own Click event declared below, always passing EventArgs.Empty
            // rather than e.
            Click?.Invoke(this, EventArgs.Empty);
        }

        public event EventHandler OtherClick;

        protected virtual void OnOtherClick() {
            OtherClick?.Invoke(this, EventArgs.Empty);
        }

        protected override void OnMouseMove(MouseEventArgs e) {
            base.OnMouseMove(e);
            // Repaints only when the pointer crosses the SpecialArea edge, not on every move.
            bool wasOnSpecialArea = IsMouseOnSpecialArea;
            if (SpecialArea.IsEmpty) {
                IsMouseOnSpecialArea = false;
            } else {
                Point p = e.Location;
                IsMouseOnSpecialArea = SpecialArea.Contains(p);
            }
            if (wasOnSpecialArea != IsMouseOnSpecialArea) {
                RedrawControl();
            }
        }

        protected bool IsMouseOnSpecialArea { get; private set; }

        protected override void OnMouseEnter(EventArgs e) {
            base.OnMouseEnter(e);
            _mouse = MouseState.MouseOver;
            RedrawControl();
        }

        protected override void OnMouseLeave(EventArgs e) {
            base.OnMouseLeave(e);
            // Leaving clears both the special-area flag and the mouse state, so a press dragged
            // off the control does not stay drawn as pressed.
            IsMouseOnSpecialArea = false;
            _mouse = MouseState.MouseUp;
            RedrawControl();
        }

        protected override void OnTextChanged(EventArgs e) {
            base.OnTextChanged(e);
            RedrawControl();
        }

        #endregion

        protected SizeF GetTextSize() {
            // Measured with TextRenderer defaults; the integer Size is widened to SizeF.
            return TextRenderer.MeasureText(Text, Font);
        }

        #region Language

        /// <summary>
        /// Starts empty. A null or whitespace value is stored but leaves Text unchanged.
        /// </summary>
        private string languageValue = "";
        public event EventHandler Click;

        [DefaultValue(""), Category(nameof(Category.Data)),
Description("The value to be used in combination with a BeldeRex.MLI.Languages object.")]
        public string LanguageValue {
            get { return languageValue; }
            set {
                languageValue = value;
                if (!string.IsNullOrWhiteSpace(languageValue)) {
                    // In design mode Text becomes "%" followed by the key, and no lookup is made;
                    // at run time the translation is applied at once.
                    if (DesignMode) {
                        Text = "%" + languageValue;
                        return;
                    } else {
                        OnLanguageChanged();
                    }
                }
            }
        }

        private Languages? _lng = null;

        /// <summary>
        /// Re-reads Text whenever the languages object raises NewFile.
        /// </summary>
        private void _lng_NewFile(object sender, NewLanguageEventArgs e) {
            OnLanguageChanged();
        }

        protected virtual void OnLanguageChanged() {
            if (!string.IsNullOrWhiteSpace(languageValue)) {
                if (!(_lng is null)) {
                    // Uses the object's indexer with the key and false. Without a key or an
                    // object, Text keeps its value.
                    Text = _lng[languageValue, false];
                }
            }
        }
        protected override bool ProcessMnemonic(char charCode) {
            // Clicks on a matching mnemonic and reports it handled; other characters go to the base
            // handler.
            if (CanSelect && IsMnemonic(charCode, Text)) {
                PerformClick();
                return true;
            }
            return base.ProcessMnemonic(charCode);
        }
        #endregion

        [DefaultValue(null), Browsable(false)]
        public Languages? LanguagesObject {
            get => _lng; set {
                // The old object's handler goes, so it neither keeps this button nor fires twice; a
                // null value only clears the field.
                if (_lng != null) {
                    _lng.NewFile -= _lng_NewFile;
                }
                _lng = value;
                if (_lng != null) {
                    _lng.NewFile += _lng_NewFile;
                    // Text is refreshed before newLanguage fires, so subscribers already see the
                    // translated text.
                    OnLanguageChanged();
                    if (newLanguage != null) {
                        newLanguage(_lng, new NewLanguageEventArgs(_lng.CurrentFile));
                    }
                }
            }
        }

        protected override void Dispose(bool disposing) {
            // The languages object may outlive the button, so its handler is removed.
            if (disposing) {
                LanguagesObject = null;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Explicit interface member that forwards to Control.IsDisposed.
        /// </summary>
        bool ILanguagesObject.IsDisposed => IsDisposed;
    }
}
