using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Falcon.Windows.Forms
{
    public class FalconTreeView : TreeView
    {
        public const int NOIMAGE = -1;

        public FalconTreeView()
        {
            // Property initialization 
            LineColor = SystemColors.GrayText;
            // OwnerDrawAll hands every node to OnDrawNode, which lets the connecting lines be
            // drawn for nodes without an image.
            DrawMode = TreeViewDrawMode.OwnerDrawAll;
        }

        protected override void OnDrawNode(DrawTreeNodeEventArgs e)
        {
            // Allow the base behaviour to draw the node whilst remaining in charge of drawing the nodes 
            e.DrawDefault = true;
            base.OnDrawNode(e);

            // Only do the work required to draw our own lines if the TreeView is: 
            // - Showing lines 
            // - Has an ImageList -and- 
            // - The node has -NO- image
            if(ShowLines && ImageList != null && e.Node.ImageIndex == NOIMAGE)
            {
                // Compute the height of a node & the start of the lines drawn to the 
                // left of the node text. These will match the dimensions of the image 
                // list that was assigned to the TreeView 

                int ImageWidth = this.ImageList.ImageSize.Width;
                int ImageHeight = this.ImageList.ImageSize.Height;

                // The line x position sits at the middle of the image column, half the image width
                // to the left of the node bounds, with 2 extra pixels of gap.
                int left = e.Node.Bounds.Left - 2 - ImageWidth / 2;
                int vCenter = (e.Node.Bounds.Top + e.Node.Bounds.Bottom) / 2;

                // Create a rectangle centered vertically in the space where an icon would be 

                Rectangle r = new Rectangle(left, vCenter, 0, 0);

                // Inflating a zero-size rectangle at the centre point gives a box the size of one
                // image, for example 16x16 centred on (left, vCenter).
                r.Inflate(ImageWidth / 2, ImageHeight / 2);

                // Create a dotted pen (1px solid foreground, 1px blank background) 

                using(Pen linePen = new Pen(this.LineColor, 1))
                {
                    linePen.DashStyle = DashStyle.Dot;

                    // Set the pen to match the flick of node expansion glyph 

                    linePen.DashOffset = (this.Indent % 2);

                    // Adjust the 'rectangle center' to bias the odd pixel in favour of white space (if required). 

                    int y = vCenter + (this.ItemHeight - r.Height) / 2 % 2;

                    // Draw horizontal line 
                    // Special case: If the ShowRootLines is false & draws nodes at Level 0
                    //               do not draw the 'dash' to the left of the node - there 
                    //               is not a dash there. 

                    e.Graphics.DrawLine(linePen, ((this.ShowRootLines || e.Node.Level > 0) ? r.Left : left - (int)linePen.DashOffset), y, r.Right, y);
                    {
                        // Draw vertical line 
                        // Special case: Do not draw beyond the last item's visual rectangle 
                        if(!this.CheckBoxes && e.Node.IsExpanded)
                        {
                            // The vertical line starts from the same dash phase as the horizontal
                            // one and stops at the node's bottom, so it does not run past the
                            // expanded node.
                            int dy = y + (int)linePen.DashOffset;
                            e.Graphics.DrawLine(linePen, left, dy, left, e.Node.Bounds.Bottom);
                        }
                    }
                }
            }
        }

        protected override void OnAfterCollapse(TreeViewEventArgs e)
        {
            // Allow the base behaviour to occur 
            base.OnAfterCollapse(e);

            // When the lines of a node are drawn by this control instead of the TreeView, 
            // the node has to be invalidated after collapse. 

            // If the TreeView has been asked to display checkboxes, the default behaviour is taken. 

            // The case handled here is when an ImageList was assigned, the CheckBoxes are not in use 
            // and the collapsed node has no image. In this case the newly collapsed node is 
            // invalidated manually. 

            if(!this.CheckBoxes && this.ImageList != null && e.Node.ImageIndex == NOIMAGE)
            {
                // Only the collapsed node's rectangle is redrawn, clearing the vertical line drawn
                // while it was expanded.
                this.Invalidate(e.Node.Bounds);
            }
        }
    }
}
