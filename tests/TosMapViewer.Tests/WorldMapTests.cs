using System.Drawing;
using System.Windows.Forms;
using TosMapViewer;
using Xunit;

public class WorldMapTests
{
    [Fact]
    public void ClickOnALabelOrSubRowSelectsThatArea()
    {
        using (Form1 form = App.Open())
        {
            App.Get<RadioButton>(form, "radio_WorldMap").Checked = true;
            WorldMap map = App.Get<WorldMap>(form, "worldMap");
            Panel panel = App.Get<Panel>(form, "ImagePanel");
            form.Size = new Size(1200, 800);
            App.Pump(() => true);
            App.Call(form, "ImagePanel_MouseWheel", panel, new MouseEventArgs(MouseButtons.None, 0, 0, 0, 600));
            // Selected from the list, the area is brought to the middle of the view.
            App.Select(form, "수정 광산");
            float zoom = App.Get<float>(map, "zoomRatio");
            Point offset = App.Get<Point>(map, "offset");

            // The label of 수정 광산 (800, 500), and its sub-areas listed below it as Draw lays them out.
            var font = new Font("맑은 고딕", 10 * zoom, FontStyle.Bold);
            Graphics g = panel.CreateGraphics();
            float x = (800 + 30) * zoom + offset.X, label = (500 + 40) * zoom + offset.Y;
            float row1 = label + g.MeasureString("수정 광산\r\nLv.20", font).Height + 3 * zoom;
            float row2 = row1 + g.MeasureString("수정 광산 2층\r\nLv.24", font).Height + 1 * zoom;

            Assert.Equal("수정 광산", Click(form, panel, x, label));
            Assert.Equal("수정 광산 2층", Click(form, panel, x, row1));
            Assert.Equal("수정 광산 3층", Click(form, panel, x, row2));
            Assert.Equal("수정 광산", Click(form, panel, x, label));

            // Past the list the hover is dropped and a click selects nothing.
            Assert.Equal("수정 광산", Click(form, panel, x, row2 + 200 * zoom));
            Assert.Null(App.Get<MapDB>(map, "cMap_MouseOver"));
        }
    }

    static string Click(Form1 form, Panel panel, float x, float y)
    {
        var e = new MouseEventArgs(MouseButtons.Left, 1, (int)x, (int)y, 0);
        App.Call(form, "ImagePanel_MouseMove", panel, e);
        App.Call(form, "ImagePanel_MouseMove", panel, e);
        App.Call(form, "ImagePanel_MouseDown", panel, e);
        App.Call(form, "ImagePanel_MouseUp", panel, e);
        return form._currentDB == null ? null : form._currentDB.name;
    }
}
