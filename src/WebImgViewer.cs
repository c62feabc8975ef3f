/*
 * Shows one web image with panning and zooming. The URL constructor downloads the bitmap at once.
 * The first Draw fits it to the width of Form1.ImgPanel through SizeInit, and later draws use the
 * current offset and zoomRatio. Mouse down, drag and up pan the image through a drag count and
 * last point kept in static fields shared by every instance. OnMouseWheel zooms around the cursor.
 * After each change the offset is clamped to the panel edges, then OffsetControl centers any axis
 * smaller than the panel.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace TosMapViewer
{
    public class WebImgViewer
    {
        public WebImgViewer()
        {
            bInit = false;
            offset = new Point(0, 0);
            zoomRatio = 1.0f;
        }
        /// <summary>
        /// bInit keeps its default false here, so the first Draw still runs SizeInit.
        /// </summary>
        public WebImgViewer(string URL)
        {
            offset = new Point(0, 0);
            zoomRatio = 1.0f;
            mapImage = BitmapFromURL(URL);
        }

        /// <summary>
        /// Downloads synchronously on the caller's thread. Returns an empty 1×1 image on any
        /// exception, so a failed download shows nothing, and null when the stream does not
        /// decode to a Bitmap.
        /// </summary>
        public Bitmap BitmapFromURL(string URL)
        {
            try
            {
                System.Net.WebClient oWebClient = new System.Net.WebClient();
                Bitmap bmp = Image.FromStream(oWebClient.OpenRead(URL)) as Bitmap;

                return bmp;
            }
            catch (Exception)
            { }

            return new Bitmap(1, 1);
        }

        /// <summary>
        /// 현재 오프셋과 배율로 이미지를 그림
        /// </summary>
        public void Draw(Graphics g, Size drawSize)
        {
            if (bInit == false)
            {
                bInit = true;
                SizeInit(Form1.ImgPanel.Size);
            }
            g.DrawImage(mapImage, offset.X, offset.Y, mapImage.Width * zoomRatio, mapImage.Height * zoomRatio);
        }

        public void SizeInit(Size sz)
        {
            // The zoom makes the image exactly as wide as the panel: a 2000-pixel image in a
            // 500-pixel panel gives 0.25. The offset is then pulled back so no gap opens at the
            // right or bottom edge, and the drag count is reset.
            zoomRatio = (float)sz.Width / mapImage.Width;
            if (offset.X > 0)
            {
                offset.X = 0;
            }
            else if (offset.X + mapImage.Width * zoomRatio < sz.Width)
            {
                offset.X = (int)(sz.Width - mapImage.Width * zoomRatio);
            }


            if (offset.Y > 0)
            {
                offset.Y = 0;
            }

            else if (offset.Y + mapImage.Height * zoomRatio < sz.Height)
            {
                offset.Y = (int)(sz.Height - mapImage.Height * zoomRatio);
            }

            iDrag = 0;

            OffsetControl(sz);
        }

        protected void OffsetControl(Size szPanel)
        {
            // Centers any axis whose scaled size is below the panel's; for example, a
            // 300-pixel-high image in a 400-pixel panel gets offset.Y 50. This runs last, so it
            // overrides the edge clamps on that axis.
            if (mapImage.Width * zoomRatio < szPanel.Width)
            {
                offset.X = (int)(szPanel.Width - mapImage.Width * zoomRatio) / 2;
            }
            if (mapImage.Height * zoomRatio < szPanel.Height)
            {
                offset.Y = (int)(szPanel.Height - mapImage.Height * zoomRatio) / 2;
            }
        }

        public virtual void OnMouseDown(MouseEventArgs e)
        {
            // Down adds one and up subtracts one. OnDrag pans only while the count is positive,
            // and resets a negative count to zero.
            iDrag += 1;
            dragMousePoint = e.Location;
        }
        public virtual bool OnDrag(MouseEventArgs e, Size drawSize)
        {
            if (iDrag < 0)
            {   // 이중으로 들어오는 경우 처리
                iDrag = 0; 
            }
            else if (iDrag > 0)
            {
                // Moves by the mouse delta since the last event, then clamps the same way SizeInit
                // does; true is returned only when the image moved.
                Point ofs = new Point(e.X - dragMousePoint.X, e.Y - dragMousePoint.Y);
                offset.X += ofs.X;
                offset.Y += ofs.Y;

                if (offset.X > 0)
                {
                    offset.X = 0;
                }
                else if (offset.X + mapImage.Width * zoomRatio < drawSize.Width)
                {
                    offset.X = (int)(drawSize.Width - mapImage.Width * zoomRatio);
                }

                if (offset.Y > 0)
                {
                    offset.Y = 0;
                }
                else if (offset.Y + mapImage.Height * zoomRatio < drawSize.Height)
                {
                    offset.Y = (int)(drawSize.Height - mapImage.Height * zoomRatio);
                }

                dragMousePoint = e.Location;

                OffsetControl(drawSize);
                return true;
            }

            return false;
        }

        public virtual void OnMouseUp()
        {
            iDrag -= 1;
        }

        public bool OnMouseWheel(MouseEventArgs e, Size drawSize, float zoomScale = 0.2f)
        {
            if (e.Delta == 0)
            {
                return false;
            }

            // The fraction of the scaled image under the cursor is kept fixed across the zoom: the
            // new offset puts the same fraction back under e.X, e.Y.
            PointF relativePos = new PointF(
                (-offset.X + e.X) / (mapImage.Width * zoomRatio),
                (-offset.Y + e.Y) / (mapImage.Height * zoomRatio));

            // One wheel notch of 120 changes zoomRatio by zoomScale, which is 0.2 by default.
            zoomRatio += zoomScale * e.Delta / 120;

            // Zooming out stops at the smaller of the width-fit and height-fit ratios; for
            // example, 0.25 and 0.5 give 0.25. Zooming in has no limit.
            float minRatio = (float)drawSize.Width / mapImage.Width;
            float heightRatio = (float)drawSize.Height / mapImage.Height;

            if (minRatio > heightRatio)
            {
                minRatio = heightRatio;
            }

            if (e.Delta < 0 && zoomRatio < minRatio)
            {
                zoomRatio = minRatio;
            }

            offset.X = -((int)(relativePos.X * mapImage.Width * zoomRatio) - e.X);
            offset.Y = -((int)(relativePos.Y * mapImage.Height * zoomRatio) - e.Y);

            if (offset.X + mapImage.Width * zoomRatio < drawSize.Width)
            {
                offset.X = drawSize.Width - (int)(mapImage.Width * zoomRatio);
            }
            else if (offset.X > 0)
            {
                offset.X = 0;
            }

            if (offset.Y + mapImage.Height * zoomRatio < drawSize.Height)
            {
                offset.Y = drawSize.Height - (int)(mapImage.Height * zoomRatio);
            }

            if (offset.Y > 0)
            {
                offset.Y = 0;
            }

            OffsetControl(drawSize);

            return true;
        }

        static protected int iDrag = 0;
        static protected Point dragMousePoint;

        protected Bitmap mapImage;
        protected Point offset;
        protected float zoomRatio;

        private bool bInit;
    }
}
