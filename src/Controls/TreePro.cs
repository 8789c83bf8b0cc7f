/*
 * Draws a two-level tree by hand. Top-level nodes carry a ProductManager in Tag and child nodes
 * carry a ChapterManager, and each row gets an icon, its text and a status label coloured by the
 * product's free and paid state. Double-clicking a child makes it the playing node, which is kept
 * in playNode and highlighted, together with a frame around its parent, when the control next
 * paints. A single click selects and toggles a node. Expanding a node first collapses every
 * top-level node, so at most one product stays open.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace mideVio.Controls
{
    public class TreePro : TreeView
    {
        #region Public Fields
        /// <summary>
        /// Null until a child node is double-clicked; the drawing code treats null as nothing
        /// playing.
        /// </summary>
        private TreeNode playNode;
        #endregion

        #region Public Properties
        public TreeNode PlayNode
        {
            get { return playNode; }
            // Setting this does not repaint, so the new highlight appears only on the next paint.
            set { playNode = value; }
        }
        #endregion

        #region Private Fields
        private Pen focusPen = new Pen(Color.SlateGray);
        #endregion

        #region Constructors
        public TreePro()
        {
            //属性设置
            HideSelection = false;
            HotTracking = true;
            ShowLines = false;
            ShowPlusMinus = false;
            ShowRootLines = false;
            ItemHeight = 22;
            Indent = 20;
            // With OwnerDrawAll every row is painted in OnDrawNode. The 16-pixel icons drawn 4
            // pixels down fit inside the 22-pixel ItemHeight.
            DrawMode = TreeViewDrawMode.OwnerDrawAll;
            playNode = null;
        }
        #endregion

        #region Protected Methods

        protected override void OnNodeMouseDoubleClick(TreeNodeMouseClickEventArgs e)
        {
            // Top-level nodes never become the playing node, and double-clicking the current one
            // again skips the full Refresh.
            if (e.Node.Parent != null && e.Node != playNode)
            {
                this.playNode = e.Node;
                this.Refresh();
            }
            base.OnNodeMouseDoubleClick(e);
        }

        protected override void OnNodeMouseClick(TreeNodeMouseClickEventArgs e)
        {
            SelectedNode = e.Node;
            e.Node.Toggle();
            base.OnNodeMouseClick(e);
        }

        protected override void OnBeforeExpand(TreeViewCancelEventArgs e)
        {
            // Only the top-level collection is walked, which gives accordion behaviour for
            // products. The node about to expand is not yet expanded, so its own expansion still
            // goes ahead.
            foreach (TreeNode node in Nodes)
            {
                node.Collapse();
            }
            base.OnBeforeExpand(e);
        }

        protected override void OnDrawNode(DrawTreeNodeEventArgs e)
        {
            using (Brush brush = new SolidBrush(BackColor))
            {
                e.Graphics.FillRectangle(brush, e.Bounds);
            }

            if (e.Node.Parent == null)
            {
                this.drawParent(e);
            }
            else
            {
                this.drawNode(e);
            }
            // Expanded, non-hot rows have their text drawn again in OrangeRed at X+28, Y+4. That
            // is the same spot drawParent uses: Bounds.X+6 for the icon, plus 22.
            if (e.Node.IsExpanded && (e.State & TreeNodeStates.Hot) == 0)
            {
                e.Graphics.DrawString(e.Node.Text, this.Font, Brushes.OrangeRed, e.Bounds.X + 28, e.Bounds.Y + 4);
            }
            base.OnDrawNode(e);
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Paints a product row: a 16x16 icon at Bounds.X+6, the name 22 pixels further right, and
        /// a status label after the text. The label starts as blue VIP text, turns green for a free
        /// product, and turns red for a remitted product that has not timed out. The red check runs
        /// last, so it wins when both hold.
        /// </summary>
        private void drawParent(DrawTreeNodeEventArgs e)
        {
            Graphics graphics = e.Graphics;
            int x = e.Bounds.X + 6, y = e.Bounds.Y + 4;
            Rectangle iconBounds = new Rectangle(x, y, 16, 16);
            x += 22;
            ProductManager product = ((ProductManager)e.Node.Tag);
            Color itemColor = Color.Blue;
            Color fontColor = Color.Black;
            Font font = new Font(this.Font, this.Font.Style);
            string text = "(含VIP课程)";
            if (product.IsFree)
            {
                itemColor = Color.Green;
                text = "(免费)";
            }
            if (product.IsRemittance && !product.IsTimeOut)
            {
                itemColor = Color.Red;
                text = "(已开通)";
            }
            // Hover swaps in an underlined copy of the control font. The old Font is disposed
            // first because each Font created here belongs to this method.
            if ((e.State & TreeNodeStates.Hot) != 0)
            {
                fontColor = SystemColors.HotTrack;
                font.Dispose();
                font = new Font(this.Font, this.Font.Style | FontStyle.Underline);
            }



       
            // When a chapter is playing, its product row gets a SlateGray frame that is 26 pixels
            // wider and 2 shorter than the node bounds. The row also gets orange text unless it is
            // hovered.
            if (this.playNode != null && this.playNode.Parent != null && e.Node == this.playNode.Parent)
            {
                Rectangle selectBounds = e.Node.Bounds;
                selectBounds.Size = new Size(selectBounds.Width + 26, selectBounds.Height - 2);
                graphics.DrawRectangle(focusPen, selectBounds);

                if ((e.State & TreeNodeStates.Hot) == 0)
                {
                    fontColor = Color.OrangeRed;
                }
            }



            graphics.DrawImage( Resource1.product, iconBounds);
            using (Brush fontBrush = new SolidBrush(fontColor))
            {
                graphics.DrawString(e.Node.Text, font, fontBrush, x, y);
            }
            font.Dispose();
            using (Brush brush = new SolidBrush(itemColor))
            {
                // The label starts at the text x plus the node's text width plus 2. For a row at
                // X=0 with 80-pixel text, that is 28+80+2 = 110.
                graphics.DrawString(text, this.Font, brush, x + e.Node.Bounds.Width + 2, y);
            }
        }

        /// <summary>
        /// Paints a chapter row with its icon at Bounds.X+24 and its text at X+44. A free product
        /// or free chapter gives green text, and an active remitted product gives red. Either case
        /// hides the VIP suffix, which keeps its blue colour.
        /// </summary>
        private void drawNode(DrawTreeNodeEventArgs e)
        {
            Graphics graphics = e.Graphics;
            int x = e.Bounds.X + 24, y = e.Bounds.Y + 4;
            Rectangle iconBounds = new Rectangle(x, y, 16, 16);
            x += 20;
            ProductManager product = ((ProductManager)e.Node.Parent.Tag);
            ChapterManager chapter = ((ChapterManager)e.Node.Tag);
            Color itemColor = Color.Blue;
            Color fontColor = Color.Black;
            Font font = new Font(this.Font, this.Font.Style);

            Boolean showVip = true;

            if (product.IsFree || chapter.IsFree)
            {
                fontColor = Color.Green;
                showVip = false;
            }
            if (product.IsRemittance && !product.IsTimeOut)
            {
                fontColor = Color.Red;
                showVip = false;
            }
            if ((e.State & TreeNodeStates.Hot) != 0)
            {
                fontColor = SystemColors.HotTrack;
                font.Dispose();
                font = new Font(this.Font, this.Font.Style | FontStyle.Underline);
            }





            graphics.DrawImage(Resource1.chapter, iconBounds);

            // The playing chapter gets a marker icon 20 pixels left of the chapter icon, at X+4,
            // plus underlined OrangeRed text. This block runs after the hover check, so it
            // overrides hover styling.
            if (e.Node == this.playNode)
            {
                iconBounds.X -= 20;
                graphics.DrawIcon(Resource1.current, iconBounds);

                font.Dispose();
                font = new Font(this.Font, this.Font.Style | FontStyle.Underline);
                fontColor = Color.OrangeRed;
            }




            using (Brush fontBrush = new SolidBrush(fontColor))
            {
                graphics.DrawString(e.Node.Text, font, fontBrush, x, y);
            }
            font.Dispose();
            if (showVip)
            {
                using (Brush brush = new SolidBrush(itemColor))
                {
                    graphics.DrawString("(VIP课程)", this.Font, brush, x + e.Node.Bounds.Width + 2, y);
                }
            }
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.ResumeLayout(false);
        }
        #endregion
    }



}
