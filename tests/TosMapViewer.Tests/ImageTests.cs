/*
 * Checks WebImgViewer zooming and panning in two ways. The first test goes through the form's
 * wheel and zoom-button handlers on an area's downloaded images. The second calls the viewer
 * directly on a generated 1600×800 PNG loaded from a file URI, with an 800×600 view. There the
 * expected ratios and offsets follow from fitting the width, one-fifth zoom per wheel notch of
 * 120, and clamping so the image always covers the view.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using TosMapViewer;
using Xunit;

public class ImageTests
{
    [Fact]
    public void WheelOverTheImageAndZoomButtonsZoomTheAreaImage()
    {
        using (Form1 form = App.Open())
        {
            App.Select(form, "클라페다");
            Panel center = App.Get<Panel>(form, "CenterPanel");
            Panel image = App.Get<Panel>(form, "ImagePanel");
            WebImgViewer inven = form._currentDB.imgCache_Inven;
            // The ratio after the first draw, when the image was fitted to the panel, is the base
            // for the wheel steps below.
            float fitted = App.Get<float>(inven, "zoomRatio");

            // The wheel reaches the form; over the image area it is passed on in panel coordinates.
            App.Call(form, "Form1_MouseWheel", form, new MouseEventArgs(MouseButtons.None, 0, center.Left + image.Width / 2, image.Top + image.Height / 2, 120));
            Assert.Equal(fitted + 0.2f, App.Get<float>(inven, "zoomRatio"), 3);
            // A point near the form's left edge is outside the image, so the ratio stays at fitted
            // + 0.2.
            App.Call(form, "Form1_MouseWheel", form, new MouseEventArgs(MouseButtons.None, 0, 10, image.Top + 10, 120));
            Assert.Equal(fitted + 0.2f, App.Get<float>(inven, "zoomRatio"), 3);

            // Held, the + button zooms the image in view on every timer tick.
            App.Get<RadioButton>(form, "radio_Image_TosCamp").Checked = true;
            WebImgViewer camp = form._currentDB.imgCache_TosCamp;
            // Pump with a condition that is already true still runs one DoEvents, which lets the
            // switch to the other image finish.
            App.Pump(() => true);
            float before = App.Get<float>(camp, "zoomRatio");
            var press = new MouseEventArgs(MouseButtons.Left, 1, 5, 5, 0);
            // MouseDown starts repeated zoom steps. Pumping for 300 ms lets the timer tick on the
            // message loop, and MouseUp stops it before the check.
            App.Call(form, "btnZoomIn_MouseDown", null, press);
            DateTime until = DateTime.Now.AddMilliseconds(300);
            App.Pump(() => DateTime.Now > until);
            App.Call(form, "btnZoom_MouseUp", null, press);
            Assert.True(App.Get<float>(camp, "zoomRatio") > before);
        }
    }

    [Fact]
    public void ViewerFitsTheWidthKeepsEdgesFilledAndStopsAtTheWholeImage()
    {
        string file = Path.Combine(App.NewFolder(), "map.png");
        new Bitmap(1600, 800).Save(file, ImageFormat.Png);
        var viewer = new WebImgViewer(new Uri(file).AbsoluteUri);
        var size = new Size(800, 600);
        Form1.ImgPanel = new Panel { Size = size };

        // 1600 pixels fitted to an 800-pixel width gives 0.5, so the image is 400 high. Centred in
        // 600, it starts at (600 − 400) / 2 = 100.
        viewer.Draw(Graphics.FromImage(new Bitmap(800, 600)), size);
        Assert.Equal(0.5f, App.Get<float>(viewer, "zoomRatio"));
        Assert.Equal(new Point(0, 100), App.Get<Point>(viewer, "offset"));

        // A delta of 600 is five notches: 0.5 + 5 × 0.2 = 1.5, an image of 2400×1200.
        viewer.OnMouseWheel(new MouseEventArgs(MouseButtons.None, 0, 400, 300, 600), size);
        viewer.OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, 100, 100, 0));
        // Dragging far right and down stops at (0, 0), so no empty edge shows. Dragging far left
        // and up stops at the view size minus the image size, (−1600, −600).
        viewer.OnDrag(new MouseEventArgs(MouseButtons.Left, 0, 5000, 5000, 0), size);
        Assert.Equal(new Point(0, 0), App.Get<Point>(viewer, "offset"));
        viewer.OnDrag(new MouseEventArgs(MouseButtons.Left, 0, -5000, -5000, 0), size);
        Assert.Equal(new Point(800 - 2400, 600 - 1200), App.Get<Point>(viewer, "offset"));
        viewer.OnMouseUp();

        // Ten notches out would take the ratio below the fit, so it stops at 0.5, where the whole
        // width shows.
        viewer.OnMouseWheel(new MouseEventArgs(MouseButtons.None, 0, 400, 300, -1200), size);
        Assert.Equal(0.5f, App.Get<float>(viewer, "zoomRatio"));

        // An image that cannot be downloaded shows nothing, and the view still draws and zooms.
        var missing = new WebImgViewer(new Uri(file + ".none").AbsoluteUri);
        missing.Draw(Graphics.FromImage(new Bitmap(800, 600)), size);
        Assert.True(missing.OnMouseWheel(new MouseEventArgs(MouseButtons.None, 0, 400, 300, 120), size));
    }
}
