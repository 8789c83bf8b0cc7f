// Stand-in for the DevComponents DotNetBar control library: only the members that mideVio uses,
// each built on the matching Windows Forms control.
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    public enum eColorSchemePart { PanelBorder, PanelBackground, ItemText, BarBackground, ItemPressedBackground2, ItemCheckedBackground }

    public enum eSplitterStyle { Office2007 }

    public enum eAlertAnimation { TopToBottom }

    public class ButtonX : Button
    {
    }

    public class ElementStyle
    {
        public string Class { get; set; }
    }

    /// <summary>
    /// These colour and style settings are only stored; this stub paints as a plain Splitter,
    /// whereas DotNetBar's ExpandableSplitter draws itself with them.
    /// </summary>
    public class ExpandableSplitter : Splitter
    {
        public Color BackColor2 { get; set; }
        public eColorSchemePart BackColor2SchemePart { get; set; }
        public eColorSchemePart BackColorSchemePart { get; set; }
        public Color ExpandFillColor { get; set; }
        public eColorSchemePart ExpandFillColorSchemePart { get; set; }
        public Color ExpandLineColor { get; set; }
        public eColorSchemePart ExpandLineColorSchemePart { get; set; }
        public Color GripDarkColor { get; set; }
        public eColorSchemePart GripDarkColorSchemePart { get; set; }
        public Color GripLightColor { get; set; }
        public eColorSchemePart GripLightColorSchemePart { get; set; }
        public Color HotBackColor { get; set; }
        public Color HotBackColor2 { get; set; }
        public eColorSchemePart HotBackColor2SchemePart { get; set; }
        public eColorSchemePart HotBackColorSchemePart { get; set; }
        public Color HotExpandFillColor { get; set; }
        public eColorSchemePart HotExpandFillColorSchemePart { get; set; }
        public Color HotExpandLineColor { get; set; }
        public eColorSchemePart HotExpandLineColorSchemePart { get; set; }
        public Color HotGripDarkColor { get; set; }
        public eColorSchemePart HotGripDarkColorSchemePart { get; set; }
        public Color HotGripLightColor { get; set; }
        public eColorSchemePart HotGripLightColorSchemePart { get; set; }
        public eSplitterStyle Style { get; set; }
    }

    public class LabelItem : ToolStripStatusLabel
    {
    }

    /// <summary>
    /// A status-bar item that shows its Text over a bar filled to Value percent.
    /// </summary>
    public class ProgressBarItem : ToolStripStatusLabel
    {
        private int value;

        public ProgressBarItem()
        {
            AutoSize = false;
            Width = 120;
        }

        public int Minimum { get; set; }

        public int Value
        {
            get { return value; }
            set { this.value = value; Invalidate(); }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.FillRectangle(Brushes.LightGreen, 0, 2, Width * (value - Minimum) / 100, Height - 4);
            base.OnPaint(e);
        }
    }

    public class SuperTooltip : Component
    {
        /// <summary>
        /// The delay is only stored, and this component shows no tooltips, unlike DotNetBar's
        /// SuperTooltip.
        /// </summary>
        public int DelayTooltipHideDuration { get; set; }
    }

    /// <summary>
    /// Shows a control's caption and text in a box just below it, until CloseBalloon.
    /// </summary>
    public class BalloonTip : Component
    {
        private readonly Dictionary<Control, string> captions = new Dictionary<Control, string>();
        private readonly Dictionary<Control, string> texts = new Dictionary<Control, string>();
        private Label balloon;

        public eAlertAnimation AlertAnimation { get; set; }

        public void SetBalloonCaption(Control control, string caption)
        {
            captions[control] = caption;
        }

        public void SetBalloonText(Control control, string text)
        {
            texts[control] = text;
        }

        public void ShowBalloon(Control control)
        {
            CloseBalloon();
            balloon = new Label();
            balloon.AutoSize = true;
            balloon.UseCompatibleTextRendering = true;
            balloon.BorderStyle = BorderStyle.FixedSingle;
            balloon.BackColor = SystemColors.Info;
            balloon.Location = new Point(control.Left, control.Bottom + 2);
            control.Parent.Controls.Add(balloon);
            balloon.Text = captions[control] + "\n" + texts[control];
            balloon.BringToFront();
        }

        public void CloseBalloon()
        {
            if (balloon != null)
            {
                balloon.Parent.Controls.Remove(balloon);
                balloon.Dispose();
                balloon = null;
            }
        }
    }
}

namespace DevComponents.DotNetBar.Controls
{
    public class TextBoxX : System.Windows.Forms.TextBox
    {
        /// <summary>
        /// The border style is only stored; the box draws as a plain TextBox, unlike DotNetBar's
        /// TextBoxX, which draws its border from it.
        /// </summary>
        private readonly ElementStyle border = new ElementStyle();

        public ElementStyle Border
        {
            get { return border; }
        }
    }
}
