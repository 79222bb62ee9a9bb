using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Linq;
using System.Linq.Expressions;
using System.Drawing;
using System.Collections.Generic;
using BeldeRex.Windows.Imaging;

namespace BeldeRex.Controls
{
    /// <summary>
    /// The SelectionControl is for selecting an item.
    /// 
    /// There is an option to select from predefined text such as "one, two,three" or bind objects to the
    /// ItemSource of the SelectionControl.
    /// </summary>
    [ToolboxBitmap(typeof(SelectionControl), "Images.SelectionControl.png")]
    [DefaultProperty("ControlMode")]
    [DefaultEvent("SelectedIndexChanged")]
    public sealed class SelectionControl : Control
    {
        public event EventHandler SelectedIndexChanged;
        public event EventHandler LeftButtonClicked;
        public event EventHandler MiddleButtonClicked;
        public event EventHandler RightButtonClicked;

        /// <summary>
        /// The Color of the Button when it's not highlighted.
        /// </summary>
        private Color buttonColor = SystemColors.ActiveBorder;

        /// <summary>
        /// The Color of the Button when it's highlighted.
        /// </summary>
        private Color highlightColor = SystemColors.Highlight;

        /// <summary>
        /// The Color of the Arrows.
        /// </summary>
        private Color arrowColor = Color.White;

        /// <summary>
        /// Enable or disable the middle Button.
        /// </summary>
        private bool enableMiddleButton;

        /// <summary>
        /// Enable or disable the left side of the button
        /// </summary>
        private bool leftEdgeEnabled = true;

        /// <summary>
        /// Enable or disable the right side of the button
        /// </summary>
        private bool rightEdgeEnabled = true;

        /// <summary>
        /// The Mode of the SelectionControl
        /// </summary>
        private ControlMode controlMode;

        /// <summary>
        /// Items the Control can Display.
        /// </summary>
        private List<object> items;

        /// <summary>
        /// toggle states for the button colors
        /// </summary>
        private MouseLocation mouseLocation;

        /// <summary>
        /// When set to true the tooltip will be shown.
        /// </summary>
        private bool enableToolTip = true;

        private int selectedIndex;

        private ToolTip toolTip;

        private string displayProperty;

        /// <summary>
        /// Set the default values for the SelectionControl
        /// </summary>
        public SelectionControl()
        {
            this.items = new List<object>();
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.ResizeRedraw, true);
            ForeColor = Color.White;
            toolTip = new ToolTip();
        }

        /// <summary>
        /// Enable or Disable the tooltip
        /// </summary>
        [DefaultValue(true)]
        [Description("Enable or Disable the tooltip")]
        [Category("Behavior")]
        public bool EnableToolTip
        {
            get
            {
                if (this.toolTip != null)
                {
                    // The tooltip's Active state wins over the field, so the getter reflects
                    // changes made on the tooltip directly.
                    this.enableToolTip = this.toolTip.Active;
                }
                return this.enableToolTip;
            }
            set
            {
                if (this.toolTip != null)
                {
                    this.toolTip.Active = value;
                }
                this.enableToolTip = value;
            }
        }

        /// <summary>
        /// Optional. Change the property of the Item to display the text
        /// </summary>
        [DefaultValue(typeof(string), null)]
        [Description("Optional. Change the property of the Item to display the text")]
        [Category("Behavior")]
        public string DisplayProperty
        {
            get => displayProperty;
            set
            {
                displayProperty = value;
                Refresh();
            }
        }

        /// <summary>
        /// The color of the text.
        /// </summary>
        [DefaultValue(typeof(Color), "White")]
        public override Color ForeColor
        {
            get { return base.ForeColor; }
            set { base.ForeColor = value; }
        }

        /// <summary>
        /// The Color of the Button when it's not highlighted.
        /// </summary>
        [DefaultValue(typeof(Color), "ActiveBorder")]
        [Description("The Color of the Button when it's not highlighted")]
        [Category("Appearance")]
        public Color ButtonColor
        {
            set
            {
                this.buttonColor = value;
                Refresh();
            }
            get => this.buttonColor;
        }

        /// <summary>
        /// The Color of the Button when it's highlighted.
        /// </summary>
        [DefaultValue(typeof(Color), "Highlight")]
        [Description("The Color of the Button when it's highlighted")]
        [Category("Appearance")]
        public Color HighlightColor
        {
            set
            {
                this.highlightColor = value;
                Refresh();
            }
            get => this.highlightColor;
        }

        /// <summary>
        /// The Color of the Arrows.
        /// </summary>
        [DefaultValue(typeof(Color), "White")]
        [Description("The Color of the Arrows.")]
        [Category("Appearance")]
        public Color ArrowColor
        {
            set
            {
                this.arrowColor = value;
                Refresh();
            }
            get => this.arrowColor;
        }

        /// <summary>
        /// Enable or disable the left side of the button.
        /// </summary>
        [DefaultValue(true)]
        [Description("Enable or disable the left side of the button.")]
        [Category("Behavior")]
        public bool ButtonLeftEnabled
        {
            set
            {
                this.leftEdgeEnabled = value;
                // Automatic mode ignores these flags when painting, so a repaint is only needed in
                // the other modes.
                if (this.ControlMode != ControlMode.Automatic)
                {
                    Refresh();
                }
            }
            get => this.leftEdgeEnabled;
        }

        /// <summary>
        /// Enable or disable the right side of the button.
        /// </summary>
        [DefaultValue(true)]
        [Description("Enable or disable the right side of the button.")]
        [Category("Behavior")]
        public bool ButtonRightEnabled
        {
            set
            {
                this.rightEdgeEnabled = value;
                if (this.ControlMode != ControlMode.Automatic)
                {
                    Refresh();
                }
            }
            get
            {
                return this.rightEdgeEnabled;
            }
        }

        /// <summary>
        /// Enable or disable the middle button.
        /// </summary>
        [DefaultValue(false)]
        [Description("Enable or disable the middle button.")]
        [Category("Behavior")]
        public bool MiddleButtonEnabled
        {
            set
            {
                this.enableMiddleButton = value;
                Refresh();
            }
            get
            {
                return this.enableMiddleButton;
            }
        }

        /// <summary>
        /// Automaticly change the behavior of the SelectionControl
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        [DefaultValue(typeof(ControlMode), "Automatic")]
        [Description("Automaticly change the behavior of the SelectionControl")]
        [Category("Behavior")]
        public ControlMode ControlMode
        {
            set
            {
                this.controlMode = value;
                if (value == ControlMode.Automatic)
                {
                    // Switching to Automatic moves to the first item, which raises
                    // SelectedIndexChanged and repaints.
                    SelectedIndex = 0;
                }
                else
                {
                    Refresh();
                }
            }
            get
            {
                return this.controlMode;
            }
        }

        /// <summary>
        /// Clear the container
        /// </summary>
        public void Clear()
        {
            // The index is reset while the old items are still present, so event handlers reading
            // Text still see the previous list.
            SelectedIndex = 0;
            this.items.Clear();
        }

        /// <summary>
        /// The items of the SelectionControl
        /// </summary>
        [Editor("System.Windows.Forms.Design.ListControlStringCollectionEditor, System.Design, " +
            "Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a",
            typeof(System.Drawing.Design.UITypeEditor))]
        [Description("The items in the SelectionControl")]
        [Category("Data")]
        public List<object> Items
        {
            set
            {
                // Null gives an empty list but does not repaint.
                if (value == null)
                {
                    this.items = new List<object>();
                }
                else
                {
                    // Copies the list, so later changes to the caller's list do not reach the
                    // control.
                    items = value.ToList();

                    if (this.ControlMode == ControlMode.Automatic)
                    {
                        Refresh();
                    }
                }
            }

            get
            {
                return this.items;
            }
        }

        /// <summary>
        /// Gets the index of the specified item, or -1 if item doesn't exist.
        /// </summary>
        /// <typeparam name="T">Type of the object of this selectioncontrol.</typeparam>
        /// <param name="item"></param>
        /// <returns></returns>
        public int GetItemIndex<T>(T item)
        {
            if (item == null) return -1;
            return this.items.IndexOf(item);
        }

        /// <summary>
        /// Gets the index of the specified item, or -1 if item doesn't exist.
        /// </summary>
        /// <typeparam name="T">Type of the object of this selectioncontrol.</typeparam>
        /// <param name="predicate">Filter to check if an item exists in this selection control</param>
        /// <returns></returns>
        public int GetItemIndex<T>(Func<T, bool> predicate)
           => this.GetItemIndex<T>(this.Cast<T>().SingleOrDefault(predicate));

        /// <summary>
        /// Prepare this control for a specific type.
        /// </summary>
        /// <typeparam name="T">Type of the object to be added to this selection control</typeparam>
        /// <param name="displayProperty">Optional. View model property to display to users</param>
        /// <param name="preloadItems">Optional. Default values</param>
        public void Prepare<T>(Expression<Func<T, string>> displayProperty, params T[] preloadItems)
            where T : class
        {
            // A valid display property must be specified
            if (displayProperty == null)
            {
                throw new ArgumentNullException(nameof(displayProperty), "Cannot be null");
            }

            var newType = typeof(T);

            // Ensure it's not type KeyValuePair<string, object>, because a KeyValuePair can contain objects that doesn't fit to the same model
            if (ItemType == typeof(KeyValuePair<string, object>))
            {
                throw new InvalidOperationException($"Cannot change the {nameof(ItemType)} to " +
                    $"{newType.FullName} because it's already a {nameof(KeyValuePair<object, string>)}");
            }

            // Cast the expression to a MemberExpression
            var memberExpression = displayProperty.Body as MemberExpression;

            // Ensure it's a proper property expression e.g. Product.Name
            if (memberExpression == null)
            {
                throw new ArgumentException($"Expression \"{displayProperty}\" refers a method, not a property.", nameof(displayProperty));
            }

            // Get the PropertyInfo from the expression
            var property = memberExpression.Member as System.Reflection.PropertyInfo;

            // Ensure the expression doesn't refer to a method or field but a property
            if (property == null)
            {
                throw new ArgumentException($"Expression \"{displayProperty}\" refers a field, not a property", nameof(displayProperty));
            }

            // Remove existing incompatible items
            if (items.Any())
            {
                // Only items of type T are kept. The rest are dropped before the preload items are
                // added.
                items = items.OfType<T>().ToList<object>();
            }

            // Preload items
            if (preloadItems != null && preloadItems.Any())
            {
                items.AddRange(preloadItems);
            }

            // Change the type for this control
            ItemType = newType;

            // Set the property which should be displayed
            DisplayProperty = property.Name;
        }

        /// <summary>
        /// The Type for a specified object, usually used in a .Prepare procedure.
        /// </summary>
        [Browsable(false)]
        public Type ItemType { get; private set; }

        /// <summary>
        /// Add an item which contains a custom text for users
        /// </summary>
        /// <param name="item">Object to be added</param>
        /// <param name="text">Text to be displayed to user</param>
        public void AddItem(object item, string text)
        {
            // Keyed items can be added only while the control is unbound or already bound to
            // KeyValuePair<string, object>. The first call binds it to that type.
            if (ItemType != null && ItemType != typeof(KeyValuePair<string, object>))
            {
                throw new NotSupportedException($"This {nameof(SelectionControl)} is bound to {ItemType} which is not a {nameof(KeyValuePair<object, object>)}.");
            }

            this.ItemType = typeof(KeyValuePair<string, object>);
            this.items.Add(new KeyValuePair<string, object>(text, item));
        }

        /// <summary>
        /// Add items which contains a custom text for users
        /// </summary>
        /// <param name="keyValuePair"></param>
        public void AddItems(IEnumerable<KeyValuePair<string, object>> keyValuePair)
        {
            if (ItemType != null && ItemType != typeof(KeyValuePair<string, object>))
            {
                throw new NotSupportedException($"This { nameof(SelectionControl) } is bound to { ItemType } which is not a { nameof(KeyValuePair<object, object>) }.");
            }
            this.ItemType = typeof(KeyValuePair<string, object>);

            foreach (var pair in keyValuePair)
            {
                this.items.Add(pair);
            }
        }

        /// <summary>
        /// Add items which contains a custom text for users
        /// </summary>
        /// <param name="dictionary"></param>
        public void AddItems(IDictionary<string, object> dictionary)
        {
            if (ItemType != null && ItemType != typeof(KeyValuePair<string, object>))
            {
                throw new NotSupportedException($"This {nameof(SelectionControl)} is bound to {ItemType} which is not a {nameof(KeyValuePair<object, object>)}.");
            }

            this.ItemType = typeof(KeyValuePair<string, object>);

            foreach (var pair in dictionary)
            {
                this.items.Add(pair);
            }
        }

        /// <summary>
        /// Add items to the SelectionControl
        /// </summary>
        /// <param name="item">First object before the other addItems, this item possitively has other properties</param>
        /// <param name="addItems">Additional items</param>
        public void AddItems(object item, params object[] addItems)
        {
            if (item == null) throw new ArgumentNullException(nameof(item));
            // Types must match exactly; a subclass of ItemType is rejected.
            if (ItemType != null && !item.GetType().Equals(ItemType))
            {
                throw new ArgumentException("Specified item is incompatible with the current ItemType", nameof(item));
            }
            if (ItemType != null && addItems.Any(i => !i.GetType().Equals(ItemType)))
            {
                throw new ArgumentException("Any of the added items are incompatible with the current ItemType", nameof(addItems));
            }

            this.items.Add(item);
            if (addItems != null && addItems.Any())
            {
                this.items.AddRange(addItems);
            }
        }

        /// <summary>
        /// Add items to the SelectionControl
        /// </summary>
        /// <param name="addItems">Additional items</param>
        public void AddItems(IEnumerable<object> addItems)
        {
            // With no ItemType set, anything is accepted and ItemType stays null.
            if (ItemType != null && addItems.Any(i => !i.GetType().Equals(ItemType)))
            {
                throw new ArgumentException("Any of the added items are incompatible with the current ItemType", nameof(addItems));
            }

            this.items.AddRange(addItems);
        }

        /// <summary>
        /// Cast the objects to IEnumerable&lt;T&gt;
        /// </summary>
        /// <typeparam name="T">Type of the objects to be casted.</typeparam>
        /// <returns></returns>
        public IEnumerable<T> Cast<T>()
        {
            // The order of checks matters: an exact type match casts directly, no binding filters
            // with OfType, and a keyed binding yields the values that are T. Any other binding
            // throws.
            if (ItemType == typeof(T))
            {
                return this.Items.Cast<T>();
            }
            if (ItemType == null)
            {
                return this.Items.OfType<T>();
            }
            if (ItemType == typeof(KeyValuePair<string, object>))
            {
                return this.Items.OfType<KeyValuePair<string, object>>()
                    .Where(item => item.Value is T)
                    .Select(item => item.Value)
                    .Cast<T>();
            }
            throw new InvalidCastException();
        }

        /// <summary>
        /// Current index of the SelectionControl
        /// </summary>
        [Browsable(false)]
        public int SelectedIndex
        {
            set
            {
                // An empty list forces the index back to 0 without raising SelectedIndexChanged.
                // Negative values are ignored. There is no upper bound here: SelectedItem wraps an
                // index at or past Count back to 0.
                if (items?.Count == 0)
                {
                    selectedIndex = 0;
                    return;
                }
                else if (value < 0) return;
                else selectedIndex = value;

                // Raising the event also updates the tooltip and repaints.
                OnSelectedIndexChanged(EventArgs.Empty);
            }
            get => selectedIndex;
        }

        public override string Text
        {
            get
            {
                // In Automatic mode with items, Text comes from the selected item. The order is:
                // the key of a KeyValuePair, then DisplayProperty, then ToString().
                if (this.ControlMode == ControlMode.Automatic && Items.Any())
                {
                    var selectedItem = this.SelectedItem;
                    if (selectedItem is KeyValuePair<string, object>)
                    {
                        var keyPair = (KeyValuePair<string, object>)selectedItem;
                        return keyPair.Key;
                    }
                    else if (!string.IsNullOrWhiteSpace(this.DisplayProperty))
                    {
                        // Try to get a custom property
                        return this.SelectedItem.GetType().GetProperty(this.DisplayProperty)?.GetValue(this.SelectedItem)?.ToString()
                            ?? SelectedItem.ToString();
                    }
                    else
                    {
                        return this.SelectedItem.ToString();
                    }
                }
                return base.Text;
            }
            set
            {
                // Writes are ignored while the text is derived from the items.
                if (this.ControlMode == ControlMode.Automatic && Items.Any()) return;
                base.Text = value;
                Refresh();
            }
        }

        /// <summary>
        /// The selected item in the list of Items.
        /// </summary>
        [Browsable(false)]
        public object SelectedItem
        {
            get
            {
                // Resets an out-of-range index to 0 without raising the event. The list must not
                // be empty; Text checks Items.Any() before calling this.
                if (Items.Count <= selectedIndex)
                {
                    selectedIndex = 0;
                }

                return items[selectedIndex];
            }
        }

        /// <summary>
        /// SelectedIndexChanged event
        /// </summary>
        /// <param name="e">EventArgs</param>
        private void OnSelectedIndexChanged(EventArgs e)
        {
            SelectedIndexChanged?.Invoke(this, e);

            this.toolTip.SetToolTip(this, this.Text);

            Refresh();
        }

        /// <summary>
        /// The three areas overlap. With Width 100: left is 0–19, bar is 9–89, right is 79–98. Only
        /// x below 9 counts as left and x of 90 or more counts as right, which is why clicks also
        /// check that ButtonBar does not contain the point.
        /// </summary>
        private Rectangle ButtonLeft => new Rectangle(0, 0, 20, this.Height);

        private Rectangle ButtonBar => new Rectangle(9, 0, this.Width - 19, this.Height);

        private Rectangle ButtonRight => new Rectangle(this.Width - 21, 0, 20, this.Height);

        /// <summary>
        /// Mouse moves over the control
        /// </summary>
        /// <param name="e">Mouse event object</param>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            // The bar is tested first, so hovering in an overlap counts as the middle.
            if (this.ButtonBar.Contains(e.Location))
            {
                this.mouseLocation = MouseLocation.middle;
            }
            else if (ButtonLeft.Contains(e.Location))
            {
                this.mouseLocation = MouseLocation.leftEdge;
            }
            else if (ButtonRight.Contains(e.Location))
            {
                this.mouseLocation = MouseLocation.rightEdge;
            }
            Refresh();
        }

        /// <summary>
        /// Mouse click event lisnter
        /// </summary>
        /// <param name="e">MouseButtons</param>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            // This is the primary button: the system reports it as the left one, also when the
            // mouse buttons are swapped.
            if (e.Button != MouseButtons.Left)
            {
                return;
            }

            if (this.ButtonBar.Contains(e.Location))
            {
                // The middle click is raised in both modes, before the left and right arrows are
                // handled.
                if (this.MiddleButtonEnabled)
                {
                    this.MiddleButtonClicked?.Invoke(this, EventArgs.Empty);
                }
            }

            // In Automatic mode the arrows change the selection. In the other modes they only
            // raise the click events, and only while that side is enabled.
            if (this.ControlMode == ControlMode.Automatic)
            {
                if (this.ButtonLeft.Contains(e.Location))
                {
                    if (!this.ButtonBar.Contains(e.Location))
                    {
                        this.SelectPrevious();
                    }
                }
                if (this.ButtonRight.Contains(e.Location))
                {
                    if (!this.ButtonBar.Contains(e.Location))
                    {
                        this.SelectNext();
                    }
                }
            }
            else
            {
                if (this.ButtonLeftEnabled)
                {
                    if (this.ButtonLeft.Contains(e.Location))
                    {
                        if (!this.ButtonBar.Contains(e.Location))
                        {
                            this.LeftButtonClicked?.Invoke(this, EventArgs.Empty);
                        }
                    }
                }
                if (this.ButtonRightEnabled)
                {
                    if (this.ButtonRight.Contains(e.Location))
                    {
                        if (!this.ButtonBar.Contains(e.Location))
                        {
                            this.RightButtonClicked?.Invoke(this, EventArgs.Empty);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Select the previous item in the list
        /// </summary>
        /// <param name="loop">set to true if it should return the item back to the last</param>
        public void SelectPrevious(bool loop = false)
        {
            // Manual mode never moves the selection here; the arrows only raise click events.
            if (this.ControlMode == ControlMode.Manual) return;
            if (this.AllowLeftButton())
            {
                // Loop applies only when a step is not possible. For example, at index 0 with loop
                // set, the selection jumps to Count - 1.
                SelectedIndex--;
            }
            else if (loop)
            {
                SelectedIndex = Items.Count - 1;
            }
        }

        /// <summary>
        /// Select the next item in the list
        /// </summary>
        /// <param name="loop">Loop true to return to index 0.</param>
        public void SelectNext(bool loop = false)
        {
            if (this.ControlMode == ControlMode.Manual) return;
            if (this.AllowRightButton())
            {
                SelectedIndex++;
            }
            else if (loop)
            {
                SelectedIndex = 0;
            }
        }

        /// <summary>
        /// Raised when the cursor leaves the control.
        /// </summary>
        /// <param name="e">EventArgs</param>
        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            this.mouseLocation = MouseLocation.none;
            Refresh();
        }

        /// <summary>
        /// Check if the item is able to allow the Selection of the Left sided item.
        /// </summary>
        /// <returns>True when the item is allowed to go to the next item otherwise returns false.</returns>
        private bool AllowLeftButton()
        {
            bool allow = false;
            // In Manual mode the side follows its enabled flag. Otherwise it depends on whether a
            // previous item exists, and this also controls whether the arrow is painted.
            if (this.ControlMode == ControlMode.Manual)
            {
                allow = this.ButtonLeftEnabled;
            }
            else
            {
                if (this.Items.Any() && SelectedIndex > 0)
                {
                    allow = true;
                }
            }
            return allow;
        }

        /// <summary>
        /// Check if the item is able to allow the Selection of the right sided item.
        /// </summary>
        /// <returns>True when the item is allowed to go to the next item otherwise returns false.</returns>
        private bool AllowRightButton()
        {
            bool allow = false;
            if (this.ControlMode == ControlMode.Manual)
            {
                allow = this.ButtonRightEnabled;
            }
            else
            {
                // Allowed only below the last index. With 3 items, index 2 gives false.
                if (this.Items.Any() && SelectedIndex < (Items.Count - 1))
                {
                    allow = true;
                }
            }

            return allow;
        }

        /// <summary>
        /// Paint the SelectionControl
        /// </summary>
        /// <param name="e">PaintEventArgs</param>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            using SolidBrush buttonColorBrush = new SolidBrush(this.buttonColor);
            using SolidBrush highLightColorBrush = new SolidBrush(this.highlightColor);

            // Less declaration
            Graphics graphics = e.Graphics;
            bool leftSide = this.AllowLeftButton();
            bool rightSide = this.AllowRightButton();
            bool middleButton = this.MiddleButtonEnabled;

            // quality
            graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            // A side is highlighted only on hover while it is allowed. The pies are half circles,
            // 90–270° on the left and 270–90° on the right.
            graphics.FillPie(this.mouseLocation == MouseLocation.leftEdge && leftSide ? highLightColorBrush : buttonColorBrush, this.ButtonLeft, 90, 180);
            graphics.FillRectangle(this.mouseLocation == MouseLocation.middle && middleButton ? highLightColorBrush : buttonColorBrush, this.ButtonBar);
            graphics.FillPie(this.mouseLocation == MouseLocation.rightEdge && rightSide ? highLightColorBrush : buttonColorBrush, this.ButtonRight, 270, 180);
            System.Drawing.Image image;
            // The arrow is hidden on a side that cannot be used.
            if (leftSide)
            {
                image = ImageTools.DropDownImage(this.ArrowColor, ImageTools.DropDownImageOrientation.Left);
                graphics.DrawImage(image, 0, (this.Height / 2) - (image.Height / 2));
            }

            if (rightSide)
            {
                image = ImageTools.DropDownImage(this.ArrowColor, ImageTools.DropDownImageOrientation.Right);
                graphics.DrawImage(image, this.Width - image.Width, (this.Height / 2) - (image.Height / 2));
            }

            var textSize = graphics.MeasureString(this.Text, this.Font);
            var drawingPoint = new Point((this.Width / 2) - ((int)textSize.Width / 2), (this.Height / 2) - ((int)textSize.Height / 2));

            // Do not allow the start point of the textbox to be below 7
            var textWidth = this.Width;
            // Text that is too wide would centre at a negative X. With Width 100 and text 120 px
            // wide, X = 50 - 60 = -10, which becomes 7, and the width is 100 - 7 - 7 = 86.
            if (drawingPoint.X < 7)
            {
                drawingPoint.X = 7;
                textWidth -= 7;
            }
            if (textSize.Width > this.Width)
            {
                textWidth -= 7;
            }

            // Result
            var textBounds = new Rectangle(drawingPoint.X, drawingPoint.Y, textWidth, this.ClientSize.Height);

            // Repair the size of the textbox to prevent it crossing to outside the box.
            TextRenderer.DrawText(graphics, this.Text, this.Font, textBounds, this.ForeColor, Color.Transparent, TextFormatFlags.EndEllipsis);
        }

        /// <summary>
        /// The position of the Mouse when the control is being hovered.
        /// </summary>
        private enum MouseLocation
        {
            /// <summary>
            /// none is set when the cursor leaves the control, so nothing stays highlighted.
            /// </summary>
            none,
            leftEdge,
            middle,
            rightEdge
        }
    }
}
