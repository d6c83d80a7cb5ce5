/*
 * Draws a small black triangle near the right edge of the adorned element, pointing up for an
 * ascending Direction and down for a descending one.
 */
using System.Windows.Documents;
using System.Windows;
using System.Windows.Media;
using System.ComponentModel;


namespace WPFQBSendForms
{
    public class SendFormSortAdorner : Adorner
    {
        public ListSortDirection Direction
        {
            get;
            private set;
        }

        readonly Geometry ascGeometry =
            Geometry.Parse("M 0,5 L 6,5 L 3,0 L 0,5 Z");

        readonly Geometry descGeometry =
            Geometry.Parse("M 0,0 L 6,0 L 3,5 L 0,0 Z");

        public SendFormSortAdorner(UIElement element, ListSortDirection dir)
            : base(element)
        {
            this.Direction = dir;
        }

        protected override void OnRender(System.Windows.Media.DrawingContext drawingContext)
        {
            base.OnRender(drawingContext);
            // Elements narrower than 20 units get no arrow.
            if (this.AdornedElement.RenderSize.Width < 20)
                return;
            // Places the 6-by-5 triangle 15 units in from the right edge, centred vertically. The
            // Pop below removes this transform again.
            drawingContext.PushTransform(
              new TranslateTransform(this.AdornedElement.RenderSize.Width - 15,
                                  (this.AdornedElement.RenderSize.Height - 5) / 2));
            drawingContext.DrawGeometry(Brushes.Black, null,
              this.Direction == ListSortDirection.Ascending ? ascGeometry : descGeometry);
            drawingContext.Pop();
        }
    }
}
