/*
 * An owner-drawn ComboBox that paints ImageComboBoxItem entries in their own font and colour,
 * optionally preceded by an image from ImageList. Any other item is painted as its ToString text
 * in the default foreground colour. ImageComboBoxItem only carries the text, font, colour and
 * image index used for that drawing.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace MelreLix
{
    class ImageComboBox : ComboBox
    {
        public ImageList ImageList { get; set; }

        public ImageComboBox()
        {
            DrawMode = DrawMode.OwnerDrawFixed;
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            base.OnDrawItem(e);
            e.DrawBackground();
            e.DrawFocusRectangle();

            // Index 0, and the -1 passed when no item is being drawn, get only the background and
            // focus rectangle, so the first item shows no text.
            if (e.Index <= 0) return;
            if (this.Items[e.Index] is ImageComboBoxItem == false)
            {
                using (var brush = new SolidBrush(e.ForeColor))
                    e.Graphics.DrawString(this.Items[e.Index].ToString(), e.Font, brush, e.Bounds.Left, e.Bounds.Top);
                return;
            }
            // With an ImageList, text is shifted right by the image width even when ImageIndex is
            // -1, so labels with and without an image line up.
            if (ImageList != null)
            {
                var item = (ImageComboBoxItem)this.Items[e.Index];
                if (item.ImageIndex != -1)
                {
                    ImageList.Draw(e.Graphics, e.Bounds.Left, e.Bounds.Top, item.ImageIndex);
                    using (var brush = new SolidBrush(item.ForeColor))
                        e.Graphics.DrawString(item.Text, item.Font, brush, e.Bounds.Left + ImageList.ImageSize.Width, e.Bounds.Top);
                    return;
                }
                using (var brush = new SolidBrush(item.ForeColor))
                    e.Graphics.DrawString(item.Text, item.Font, brush, e.Bounds.Left + ImageList.ImageSize.Width, e.Bounds.Top);
                return;
            }
            // Without an image list the item's text is drawn at the left edge.
            var textItem = (ImageComboBoxItem)this.Items[e.Index];
            using (var brush = new SolidBrush(textItem.ForeColor))
                e.Graphics.DrawString(textItem.Text, textItem.Font, brush, e.Bounds.Left, e.Bounds.Top);
        }
    }

    /// <summary>
    /// An ImageIndex of -1 means the item has no image.
    /// </summary>
    public class ImageComboBoxItem
    {
        public string Text { get; set; } = "";
        public Font Font { get; set; }
        public Color ForeColor { get; set; } = Color.Black;
        public int ImageIndex { get; set; } = -1;
        public ImageComboBoxItem(string text, Font font, Color foreColor, int imageIndex)
        {
            Text = text;
            Font = font;
            ForeColor = foreColor;
            ImageIndex = imageIndex;
        }
    }
}
