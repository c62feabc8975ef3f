/*
 * Draws a world-map image with a boxed two-line label for each area flagged for the world map, and
 * lets the pointer hover and click those labels to select an area or one of its sub-areas. Draw
 * paints the labels every frame and blinks the highlight on selected areas using a countdown
 * timer. OnMouseMove records which label, and which sub-row, is under the pointer, and OnMouseDown
 * turns that into a selection on the main form. Drawing and hit-testing share the same label
 * geometry: the area position plus (30, 40), scaled by zoomRatio, then shifted by offset. The two
 * must stay in step.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace TosMapViewer
{
    public class WorldMap : WebImgViewer
    {
        /// <summary>
        /// Tick count of the previous Draw call; 0 means no frame has been drawn yet, so the first
        /// frame gets a delta of zero.
        /// </summary>
        private long lastTime = 0;
        private float deltaTime = 0.0f;
        /// <summary>
        /// Counts down in seconds. While it is above 0, selected labels are highlighted; from 0
        /// down to -0.8 they look normal; then Draw resets it to 0.8, giving a 1.6-second blink
        /// cycle.
        /// </summary>
        private float highlightTime = 0.8f;

        /// <summary>
        /// Icon drawn over the top-left corner of labels for areas that have a warp.
        /// </summary>
        protected Bitmap warpImage = null;

        public WorldMap() : base("http://upload2.inven.co.kr/upload/2016/01/29/bbs/m11580755250.jpg")
        {
			warpImage = BitmapFromURL("http://upload2.inven.co.kr/upload/2016/02/02/bbs/i11099962480.png");
        }

        private string GetMapString(MapDB map)
        {
            // The leading spaces on warp areas leave room for the icon. The label is the name on
            // one line and "Lv." plus the level on the next; for example, name "A" at level 5
            // gives "A\r\nLv.5".
            return (map.hasWarp ? "　 " : "") + map.name + "\r\nLv." + map.level;
        }

		public void MapView(MapDB map, Size drawSize)
		{
            // A selection made by clicking a label sets this flag, so the next call consumes it
            // and leaves the view where it is.
            if(isMapViewByWorldMapClick)
            {
                isMapViewByWorldMapClick = false;
                return;
            }

            string str = GetMapString(map);
			Font f = new Font("맑은 고딕", 10 * zoomRatio, FontStyle.Bold);
			Graphics g = Form1.ImgPanel.CreateGraphics();
			SizeF textSize = g.MeasureString(str, f);
			g.Dispose();
			f.Dispose();

			// Places the area's position half a text width left of the panel centre and a full
			// text height above it. For example, position X 1000, zoom 1, panel width 800 and text
			// width 100 give offset.X = -1000 + 400 - 50 = -650.
			offset.X = (int)(-map.worldMapPosition.X * zoomRatio + drawSize.Width / 2 - textSize.Width / 2);
			offset.Y = (int)(-map.worldMapPosition.Y * zoomRatio + drawSize.Height / 2 - textSize.Height);

			// Clamps offset into [panel size - scaled image size, 0] so that no gap shows beyond
			// the image edges. The same is done for Y below.
			if (offset.X > 0) {
				offset.X = 0;
			} else if (offset.X + mapImage.Width * zoomRatio < drawSize.Width) {
				offset.X = (int)(drawSize.Width - mapImage.Width * zoomRatio);
			}

			if (offset.Y > 0) {
				offset.Y = 0;
			} else if (offset.Y + mapImage.Height * zoomRatio < drawSize.Height) {
				offset.Y = (int)(drawSize.Height - mapImage.Height * zoomRatio);
			}

			OffsetControl(drawSize);
		}
        
       
        /// <summary>
        /// Set by OnMouseDown when a click selects an area, and cleared by MapView.
        /// </summary>
        bool isMapViewByWorldMapClick = false;

        /// <summary>
        /// Area whose label is under the pointer, or null. The sub-index is 0 for the area's own
        /// label, and n for the nth sub-area row shown beneath it.
        /// </summary>
        MapDB cMap_MouseOver = null;
        int cMap_SubIndex = 0;

        public override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);

            if (cMap_MouseOver != null)
            {
                isMapViewByWorldMapClick = true;

                // Sub-index 0 means the pointer is on the area's own label, so the area itself is
                // selected; otherwise the sub-area in that row, counting from 1, is selected.
                if (cMap_SubIndex == 0 || cMap_MouseOver.lowerMaps == null || cMap_MouseOver.lowerMaps.Count == 0)
                {
                    Form1.instance.SelectMap_Init(cMap_MouseOver);
                }
                else
                {
                    Form1.instance.SelectMap_Init(cMap_MouseOver.lowerMaps[cMap_SubIndex - 1]);
                }
			}
        }

        /// <summary>
        /// Hit-testing runs only when iDrag is not positive. The drag handling in the base class
        /// always runs, and its result is returned.
        /// </summary>
        public bool OnMouseMove(MouseEventArgs e, Size drawSize, DB database)
        {
            if (iDrag <= 0)
            {
                PointF ptMap = new PointF();
                Font f = new Font("맑은 고딕", 10 * zoomRatio, FontStyle.Bold);
                Graphics g = Form1.ImgPanel.CreateGraphics();

                // With nothing hovered, drawn areas are scanned in list order, and the first one
                // wins whose label is on screen within half its size and strictly contains the
                // pointer.
                if (cMap_MouseOver == null)
                {
                    foreach (MapDB cMap in database.GetDB())
                    {
                        if (cMap.bDrawWorldMap)
                        {
                            ptMap.X = (cMap.worldMapPosition.X + 30) * zoomRatio + offset.X;
                            ptMap.Y = (cMap.worldMapPosition.Y + 40) * zoomRatio + offset.Y;

                            string strMap = GetMapString(cMap);
                            SizeF textSize = g.MeasureString(strMap, f);

                            if (ptMap.X >= -textSize.Width / 2 && ptMap.X <= drawSize.Width + textSize.Width / 2 &&
                                ptMap.Y >= -textSize.Height / 2 && ptMap.Y <= drawSize.Height + textSize.Height / 2 &&
                                e.X > ptMap.X - textSize.Width / 2 && e.X < ptMap.X + textSize.Width / 2 &&
                                e.Y > ptMap.Y - textSize.Height / 2 && e.Y < ptMap.Y + textSize.Height / 2)
                            {
                                cMap_MouseOver = cMap;
                                Form1.instance.Cursor = Cursors.Hand;

                                cMap_SubIndex = 0;
                                break;
                            }
                        }
                    }
                }
                else
                {
                    ptMap.X = (cMap_MouseOver.worldMapPosition.X + 30) * zoomRatio + offset.X;
                    ptMap.Y = (cMap_MouseOver.worldMapPosition.Y + 40) * zoomRatio + offset.Y;

                    string strMap = GetMapString(cMap_MouseOver);
                    SizeF textSize = g.MeasureString(strMap, f);


                    // Once an area is hovered, its hit region grows downward to cover the sub-area
                    // rows that Draw lists beneath it. The first growth is half a text height plus
                    // a 3 * zoom gap, matching the top of the first row.
                    SizeF maxSize = new SizeF(textSize);
                    if (cMap_MouseOver.lowerMaps != null)
                    {
                        maxSize.Height += textSize.Height / 2 + 3 * zoomRatio;

                        cMap_SubIndex = 0;

                        foreach (MapDB m in cMap_MouseOver.lowerMaps)
                        {
                            SizeF textSizeSub = g.MeasureString(GetMapString(m), f);

                            // Counts the rows whose top edge lies above the pointer. With zoom 1
                            // and a text height of 40, the first row starts 23 below the label
                            // centre and the second starts 64 below it. A pointer 30 below the
                            // centre therefore gives sub-index 1.
                            if (e.Y > ptMap.Y + maxSize.Height - textSize.Height)
                            {
                                cMap_SubIndex++;
                            }
                            maxSize.Height += textSizeSub.Height + (1*zoomRatio);
                        }
                    }

                    
                    // The hover is cleared when the pointer leaves the area's own label width,
                    // goes above its label, or goes below the last sub-row. The horizontal test
                    // uses only the area's own label width.
                    if ((e.X < ptMap.X - textSize.Width / 2 || e.X > ptMap.X + textSize.Width / 2 ||
                            e.Y < ptMap.Y - textSize.Height / 2 || e.Y > ptMap.Y + maxSize.Height - textSize.Height))
                    {
                        cMap_MouseOver = null;
                        Form1.instance.Cursor = Cursors.Arrow;
                        cMap_SubIndex = 0;
                    }
                }
                g.Dispose();
                f.Dispose();
            }

            return base.OnDrag(e, drawSize);
        }

        public override void OnMouseUp()
        {
            base.OnMouseUp();
        }
        
        public void Draw(Graphics g, Size drawSize, DB database)
        {
            base.Draw(g, drawSize);

            // Ticks are 100-nanosecond units, so dividing by 10,000,000 gives seconds; a 16 ms
            // frame is 160,000 ticks, or 0.016 s.
            long now = DateTime.Now.Ticks;
            if (lastTime == 0)
                lastTime = now;

            deltaTime = (float)((now - lastTime) / 10000000.0);
            highlightTime -= deltaTime;

            List<MapDB> listMap = database.GetDB();
            Font f = new Font("맑은 고딕", 10 * zoomRatio, FontStyle.Bold);
            Brush brushDefault = new SolidBrush(Color.FromArgb(127, 0, 0, 0));
            Brush brushHighlight = new SolidBrush(Color.FromArgb(127, 0, 160, 230));
            StringFormat sf = new StringFormat();
            sf.Alignment = StringAlignment.Center;
            sf.LineAlignment = StringAlignment.Center;
            PointF mapPosition = new PointF();

            foreach(MapDB map in listMap)
            {
                if(map.bDrawWorldMap)
                {
                    mapPosition.X = (map.worldMapPosition.X+30) * zoomRatio + offset.X;
                    mapPosition.Y = (map.worldMapPosition.Y+40) * zoomRatio + offset.Y;

                    SizeF textSize = DrawMap(g, map, mapPosition, f, Brushes.White, brushDefault, Brushes.Yellow, brushHighlight, sf);

                    // Sub-areas are listed only for the hovered area: the first row sits 3 * zoom
                    // below the label, and later rows are spaced 1 * zoom apart. OnMouseMove
                    // repeats this arithmetic.
                    if(map == cMap_MouseOver)
                    {
                        if(map.lowerMaps != null && map.lowerMaps.Count > 0)
                        {
                            mapPosition.Y += textSize.Height + (3 * zoomRatio);
                            
                            foreach(MapDB lowerMap in map.lowerMaps)
                            {
                                SizeF boxSize = DrawMap(g, lowerMap, mapPosition, f, Brushes.White, brushDefault, Brushes.Yellow, brushHighlight, sf);

                                // A sub-label is measured even when it is off-screen and not
                                // drawn, so the next row moves down by its height either way.
                                mapPosition.Y += boxSize.Height + (1 * zoomRatio);
                            }
                        }
                    }
                }
            }

            f.Dispose();
            brushDefault.Dispose();
            brushHighlight.Dispose();
            sf.Dispose();
            lastTime = now;

            // The timer is reset only after the whole frame is drawn, so every label in the frame
            // uses the same highlight state.
            if(highlightTime < -0.8f)
            {
                highlightTime = 0.8f;
            }
        }

        /// <summary>
        /// Draws one label centred on position, unless it lies more than half its size outside the
        /// panel, and returns its measured size either way.
        /// </summary>
        private SizeF DrawMap(Graphics g, MapDB map, PointF position, Font font, Brush color, Brush brush, Brush highlightColor, Brush highlightBrush, StringFormat format)
        {
            string str = GetMapString(map);
            SizeF textSize = g.MeasureString(str, font);
            
            if(position.X < -textSize.Width / 2 || position.X > Form1.ImgPanel.Size.Width + textSize.Width / 2)
            {
                return textSize;
            }

            if(position.Y < -textSize.Height / 2 || position.Y > Form1.ImgPanel.Size.Height + textSize.Height / 2)
            {
                return textSize;
            }

            // An area is also highlighted when any one of its sub-areas is selected.
            bool bSelected = map.bSelected;

            if (map.lowerMaps != null)
            {
                foreach(MapDB lowerMap in map.lowerMaps)
                {
                    if(lowerMap.bSelected)
                    {
                        bSelected = true;
                    }
                }
            }

            // The background box is truncated to whole pixels around the centred text.
            Rectangle box = new Rectangle();
            box.X = (int)(position.X - textSize.Width / 2);
            box.Y = (int)(position.Y - textSize.Height / 2);
            box.Width = (int)textSize.Width;
            box.Height = (int)textSize.Height;

            // During the negative half of the timer cycle, selected labels are drawn like the
            // rest, which produces the blink.
            if (bSelected && highlightTime > 0)
            {
                g.FillRectangle(highlightBrush, box);
                g.DrawString(str, font, highlightColor, position, format);
            }
            else
            {
                g.FillRectangle(brush, box);
                g.DrawString(str, font, color, position, format);
            }

            if (map.hasWarp)
            {
                // The icon is inset 3 * zoom and 2 * zoom from the box corner and drawn at half
                // its pixel size, multiplied by zoom.
                g.DrawImage(warpImage, box.X + (zoomRatio * 3), box.Y + (zoomRatio * 2), (warpImage.Width * zoomRatio) / 2, (warpImage.Height * zoomRatio) / 2);
            }

            return textSize;
        }
    }
}
