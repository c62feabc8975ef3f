/*
 * Runs the main window of a map and quest viewer. It lists maps from DB, filtered and ordered by
 * DBSortRule, and shows either the selected map's image or a world map in ImagePanel. It also
 * lists that map's quests as toggle buttons. Quest data comes through a zero-sized WebBrowser: the
 * page loaded in the constructor is parsed by DB.HtmlParser, and later quest pages are parsed by
 * QuestInfo.HtmlParser into _questInfo, after which the browser is sent to an empty address.
 * _currentDB is the selected map that most handlers share, and ImagePanel's mouse, paint and size
 * events go to the Inven image cache, the world map or the TosCamp image cache, depending on which
 * image button is checked. Clear state lives in QuestInfo.isClear and MapDB.isCleared, is shown as
 * teal map labels, and is saved by FileManager when the form closes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;

namespace TosMapViewer
{
    public class Form1 : Form
    {
        /// <summary>
        /// Static handle to the form, assigned in the constructor; if more than one Form1 were
        /// built, the last one wins.
        /// </summary>
        public static Form1 instance;
        /// <summary>
        /// Quest list that QuestInfo.HtmlParser and MapDB.LoadData fill by reference;
        /// btnQuestReload_Click points it at the current map's questCache before refetching.
        /// </summary>
        private List<QuestInfo> _questInfo;
        private DB _db;
        private DBSortRule _sortRule;
        /// <summary>
        /// Currently selected map; it stays null until the first SelectMap_Init, which is why the
        /// image handlers check it before use.
        /// </summary>
        public MapDB _currentDB;
        private WorldMap worldMap;
        private FileManager fileManager;
        /// <summary>
        /// Static alias of ImagePanel, set in Form1_Load rather than the constructor, so it is
        /// still null while the constructor runs.
        /// </summary>
        public static Panel ImgPanel;
        /// <summary>
        /// Checkboxes reused by QuestListRefresh across refreshes; the pool only grows, and boxes
        /// are moved in and out of QuestListPanel instead of being recreated.
        /// </summary>
        private List<CheckBox> questControlPool;
        /// <summary>
        /// Tick count of the previous zoom step; 0 means no zoom is running, and Timer_ZoomTick
        /// then starts timing from the current moment.
        /// </summary>
        private long lastTime;
        /// <summary>
        /// Seconds between the last two zoom ticks, derived from the 100-nanosecond DateTime ticks.
        /// </summary>
        private float deltaTime;
        /// <summary>
        /// Zoom direction while a zoom button is held: 1 zooms in, -1 zooms out, and 0 means idle.
        /// </summary>
        private int zoomDist;

        private System.ComponentModel.IContainer components;
        private WebBrowser QuestBrowser;
        private DBPanel MenuPanel1;
        private DBPanel MenuPanel2;
        private DBPanel LeftPanel;
        private DBPanel RightPanel;
        private DBPanel LeftBottomPanel;
        private DBPanel LeftTopPanel;
        private RadioButton radio_Menu1_Name;
        private RadioButton radio_Menu_Level;
        private Label SearchLabel;
        private TextBox tbMapSearch;
        private DBPanel CenterPanel;
        private RadioButton radio_Menu1_Lower;
        private RadioButton radio_Menu1_Upper;
        private DBPanel UpperLowerMenuPanel;
        private DBPanel ImageTypePanel;
        private DBPanel ImagePanel;
        private RadioButton radio_Image_TosCamp;
        private RadioButton radio_Image_Inven;
        private DBPanel ExpCardParentPanel;
        private Label LabelExpCard;
        private DBPanel QuestListPanel;
        private DBPanel ExpCardPanel;
        private RadioButton radio_WorldMap;
        private Timer WorldMapTimer;
        private Timer ZoomTimer;
        private Button btnPanelToggle_Right;
        private Button btnPanelToggle_Left;
        private DBPanel QuestReloadPanel;
        private Button btnQuestReload;
        private Button btnZoomIn;
        private Button btnZoomOut;

        private string _DBurl = "http://www.inven.co.kr/board/opinionbbs.php?come_idx=4132&iskin=&l=108342&openview=1";
        /// <summary>
        /// Fourteen initial consonants of the Korean alphabet; in name mode each becomes an index
        /// button whose text is used as the filter detail.
        /// </summary>
        private string[] sortCount_Name = new string[] { "ㄱ", "ㄴ", "ㄷ", "ㄹ", "ㅁ", "ㅂ", "ㅅ", "ㅇ", "ㅈ", "ㅊ", "ㅋ", "ㅌ", "ㅍ", "ㅎ" };

        /// <summary>
        /// The order matters here: InitializeComponent must run first, because _sortRule reads the
        /// designer's default radio states, which are level mode and ascending order. The browser
        /// navigation started at the end finishes later in QuestBrowser_DocumentCompleted, where
        /// the map DB is parsed.
        /// </summary>
        public Form1()
        {
            InitializeComponent();
            instance = this;
            fileManager = new FileManager();
            _db = new DB(this);
            _sortRule = new DBSortRule();
            _sortRule.isLevel = radio_Menu_Level.Checked;
            _sortRule.isUpper = radio_Menu1_Upper.Checked;
            _db.RegistShowMap();
            worldMap = new WorldMap();
            QuestBrowser.Navigate(_DBurl);
        }

        /// <summary>
        /// Wheel handlers are attached both to ImagePanel and to the form, so a wheel event over
        /// the image reaches ImagePanel_MouseWheel through either path.
        /// </summary>
        private void Form1_Load(object sender, EventArgs e)
        {
            ImgPanel = ImagePanel;
            ImagePanel.MouseWheel += new MouseEventHandler(ImagePanel_MouseWheel);
            this.MouseWheel += new MouseEventHandler(Form1_MouseWheel);
        }

        /// <summary>
        /// On Windows 10 this returns immediately and leaves the wheel to ImagePanel's own handler.
        /// On other systems it forwards only the wheel events that land inside the image area,
        /// converted to ImagePanel coordinates.
        /// </summary>
        private void Form1_MouseWheel(object sender, MouseEventArgs e)
        {
            if (IsWindows10())
            {
                return;
            }
            // The area uses CenterPanel's X together with ImagePanel's Y, because ImagePanel is
            // docked at X 0 inside CenterPanel below ImageTypePanel, and CenterPanel sits at form
            // Y 0. For example, with CenterPanel at 266 and ImagePanel at Y 35, a form point (300,
            // 100) becomes (34, 65).
            Rectangle area = new Rectangle(CenterPanel.Location.X, ImagePanel.Location.Y, ImagePanel.Size.Width, ImagePanel.Size.Height);
            if (e.X >= area.X && e.X <= area.X + ImagePanel.Width && e.Y >= area.Y && e.Y <= area.Y + ImagePanel.Height)
            {
                MouseEventArgs local = new MouseEventArgs(e.Button, e.Clicks, e.X - area.X, e.Y - area.Y, e.Delta);
                ImagePanel_MouseWheel(ImagePanel, local);
            }
        }

        /// <summary>
        /// Reads ProductName under the current-version registry key and tests only its prefix.
        /// </summary>
        private static bool IsWindows10()
        {
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey("SOFTWARE\\Microsoft\\Windows NT\\CurrentVersion"))
            {
                return ((string)key.GetValue("ProductName")).StartsWith("Windows 10");
            }
        }

        /// <summary>
        /// Every time the window is activated, keyboard focus returns to the map search box.
        /// </summary>
        private void Form1_Activated(object sender, EventArgs e)
        {
            SearchBox_ToFocus(null, null);
        }

        /// <summary>
        /// Handles three kinds of completed page: the map DB page, the empty page used to park the
        /// browser, and a map's quest page.
        /// </summary>
        private void QuestBrowser_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            // The DB page is recognised by a fragment of its address. After it is parsed, the
            // browser is sent to an empty address, and that page's own completion event is ignored
            // by the blank check below.
            if (QuestBrowser.Url.OriginalString.IndexOf("opinionbbs") != -1)
            {
                _db.HtmlParser(QuestBrowser.Document, fileManager.saveData);
                QuestBrowser.Navigate("");
                return;
            }
            if (QuestBrowser.Url.OriginalString == "" || QuestBrowser.Url.OriginalString == "about:blank")
            {
                return;
            }
            // Other pages come only from SelectMap_Init and btnQuestReload_Click, so _currentDB is
            // already set here. The list is rebuilt, and the browser parked, only when parsing
            // succeeds; otherwise the page is left as it is.
            if (QuestInfo.HtmlParser(QuestBrowser.Document, fileManager.saveData, ref _questInfo))
            {
                _currentDB.LoadQuestData_ByFile();
                QuestListRefresh();
                QuestBrowser.Navigate("");
            }
        }

        /// <summary>
        /// Makes a centred, non-autosized label whose font is a copy of the name-sort button's
        /// font.
        /// </summary>
        private Label CreateLabel(string Text, DockStyle dockStyle)
        {
            return new Label()
            {
                Dock = dockStyle,
                TextAlign = ContentAlignment.MiddleCenter,
                Font = radio_Menu1_Name.Font.Clone() as Font,
                AutoSize = false,
                Text = Text
            };
        }

        /// <summary>
        /// Makes a button-styled quest toggle. Its first CheckedChanged handler updates the clear
        /// state, and the second returns focus to the search box.
        /// </summary>
        private CheckBox CreateCheckBox(string Text, object Tag, DockStyle dockStyle = DockStyle.Top)
        {
            CheckBox checkBox = new CheckBox()
            {
                Dock = dockStyle,
                AutoSize = true,
                Appearance = Appearance.Button,
                FlatStyle = FlatStyle.Flat,
                Text = Text,
                Font = new Font("맑은 고딕", 9f, FontStyle.Bold),
                AutoEllipsis = true
            };
            checkBox.CheckedChanged += new EventHandler(checkbox_CheckedChanged);
            checkBox.CheckedChanged += new EventHandler(SearchBox_ToFocus);
            checkBox.BackColor = Color.FromArgb(192, 255, 255);
            checkBox.FlatAppearance.BorderColor = Color.FromArgb(0, 149, 149);
            checkBox.FlatAppearance.MouseDownBackColor = Color.FromArgb(255, 255, 255);
            checkBox.Tag = Tag;
            return checkBox;
        }

        /// <summary>
        /// Makes a button-styled radio for the menu or the map list. Its Click runs the given
        /// handler first and then refocuses the search box.
        /// </summary>
        private RadioButton CreateRadioButton(string Text, EventHandler eventHandler)
        {
            RadioButton radio = new RadioButton()
            {
                Appearance = Appearance.Button,
                Dock = DockStyle.Top,
                TextAlign = ContentAlignment.MiddleCenter,
                BackColor = Color.FromArgb(192, 255, 255),
                FlatStyle = FlatStyle.Flat,
                Font = radio_Menu1_Name.Font.Clone() as Font,
                Text = Text,
                AutoSize = true
            };
            radio.Click += eventHandler;
            radio.Click += new EventHandler(SearchBox_ToFocus);
            return radio;
        }

        /// <summary>
        /// Rebuilds the index column (MenuPanel2) for the current sort mode and order, with
        /// consonant buttons in name mode and level-decade buttons in level mode.
        /// </summary>
        public void LeftMenuInit()
        {
            // The controls are copied to a list before the loop, because disposing a WinForms
            // control removes it from its parent's collection, and that would change the
            // collection while it is being enumerated.
            foreach (Control control in MenuPanel2.Controls.Cast<Control>().ToList())
            {
                control.Dispose();
            }
            MenuPanel2.Controls.Clear();
            List<Control> controls = new List<Control>();
            if (radio_Menu1_Name.Checked)
            {
                Size size = MenuPanel2.Size;
                size.Width = 65;
                MenuPanel2.Size = size;
                // Ascending order starts at the first consonant and walks forward. Descending
                // order starts at the last consonant and walks back, so each consonant gets one
                // button.
                int index = radio_Menu1_Lower.Checked ? 0 : sortCount_Name.Length - 1;
                while (true)
                {
                    controls.Add(CreateRadioButton(sortCount_Name[index], new EventHandler(SortRadioBtn_Click)));
                    if (radio_Menu1_Lower.Checked)
                    {
                        if (++index > sortCount_Name.Length - 1) break;
                    }
                    else if (--index < 0) break;
                }
            }
            else
            {
                Size size = MenuPanel2.Size;
                size.Width = 65;
                MenuPanel2.Size = size;
                // Level buttons go in steps of 10 up to DB.maxLevel rounded down to a multiple of
                // 10. For example, with a maxLevel of 287, ascending order gives 0, 10, …, 280:
                // after 280 the next value, 290, exceeds 287 and the loop stops. Descending order
                // gives 280 down to 0.
                int level = radio_Menu1_Lower.Checked ? 0 : DB.maxLevel / 10 * 10;
                while (true)
                {
                    controls.Add(CreateRadioButton(level.ToString(), new EventHandler(SortRadioBtn_Click)));
                    if (radio_Menu1_Lower.Checked)
                    {
                        level += 10;
                        if (level > DB.maxLevel) break;
                    }
                    else
                    {
                        level -= 10;
                        if (level < 0) break;
                    }
                }
            }
            MenuPanel2.Controls.AddRange(controls.ToArray());
        }

        /// <summary>
        /// Shows the current map's quests as pooled checkboxes in the chosen order, recomputes the
        /// map's all-cleared flag and its label colour, and passes the same quest list to
        /// ExpCardCalculator.
        /// </summary>
        private void QuestListRefresh()
        {
            if (questControlPool == null)
            {
                questControlPool = new List<CheckBox>();
            }
            // Clear only detaches the controls without disposing them, so the pooled checkboxes
            // can be attached again below.
            QuestListPanel.Controls.Clear();
            // An area without a quest page has no cache and shows as an area without quests.
            List<QuestInfo> quests = _currentDB.questCache ?? new List<QuestInfo>();
            List<CheckBox> checkBoxes = new List<CheckBox>();
            int index = radio_Menu1_Lower.Checked ? 0 : quests.Count - 1;
            if (quests.Count != 0)
            {
                // The pool is grown until it is larger than the quest count. For example, 5 quests
                // and an empty pool add 6 boxes, so every quest index has a slot.
                while (quests.Count >= questControlPool.Count)
                {
                    questControlPool.Add(CreateCheckBox("", null, DockStyle.Top));
                }
                // Walks the quests exactly once, from index 0 upward when the order is ascending
                // or from the last index downward when it is descending, filling pool slots 0, 1,
                // 2 and so on.
                for (int poolIndex = 0; ; poolIndex++)
                {
                    string text = quests[index].ToString();
                    // Tag is set before Checked, so that the CheckedChanged this may raise writes
                    // isClear back to the new quest and not to the quest the pooled box held
                    // before.
                    questControlPool[poolIndex].Tag = quests[index];
                    questControlPool[poolIndex].Checked = quests[index].isClear;
                    questControlPool[poolIndex].Text = text;
                    checkBoxes.Add(questControlPool[poolIndex]);
                    if (radio_Menu1_Lower.Checked)
                    {
                        if (++index >= quests.Count) break;
                    }
                    else if (--index < 0) break;
                }
                QuestListPanel.Controls.AddRange(checkBoxes.ToArray());
            }
            else
            {
                // With no quests, one filled label is shown in place of the list, prompting the
                // user to use the quest reload button.
                QuestListPanel.Controls.Add(CreateLabel("해당 지역에 등록된\r\n퀘스트가 존재하지 않습니다.\r\n\r\n웹 연결 오류일 수 있으니\r\n퀘스트 정보 다시 불러오기 버튼을 사용해보세요.", DockStyle.Fill));
            }
            // An empty quest list passes this check, so a map with no quests is marked cleared and
            // drawn teal. Any isCleared value the CheckedChanged handler set during the fill is
            // overwritten here.
            bool allClear = true;
            foreach (QuestInfo quest in quests)
            {
                if (!quest.isClear)
                {
                    allClear = false;
                    break;
                }
            }
            _currentDB.isCleared = allClear;
            if (_currentDB.isCleared)
                _currentDB.controlCache.ForeColor = Color.Teal;
            else
                _currentDB.controlCache.ForeColor = Color.Black;
            ExpCardCalculator.Calculate(ExpCardPanel, quests);
        }

        /// <summary>
        /// If DB is not ready yet, this only registers for a later call and returns. Otherwise it
        /// refills the map list with the maps that pass MapFilter for the current detail text.
        /// </summary>
        public void ShowMapList()
        {
            if (!_db.bInited)
            {
                _db.RegistShowMap();
                return;
            }
            LeftBottomPanel.Controls.Clear();
            List<MapDB> maps = _db.GetDB();
            List<Control> controls = new List<Control>();
            Padding padding = new Padding(5, 0, 0, 0);
            // The index counts every map, including those the filter rejects, so each radio's Tag
            // is the map's position in _db.GetDB(), which is what MapSelect uses. For example, if
            // only maps 1 and 3 pass, their tags are 1 and 3.
            int index = 0;
            foreach (MapDB map in maps)
            {
                if (MapFilter.Filter(map, _sortRule.detail))
                {
                    // Each map gets its radio once and keeps it in controlCache; later calls reuse
                    // it and refresh only its colour, tag and checked state.
                    if (map.controlCache == null)
                    {
                        // Pads after the level so the names line up: level 5 gives "Lv 5" followed
                        // by four spaces, level 50 gives three spaces, and level 150 gives two.
                        string text = "Lv " + map.level + "  ";
                        if (map.level < 10) text += "  ";
                        else if (map.level < 100) text += " ";
                        text += map.name;
                        RadioButton radio = CreateRadioButton(text, new EventHandler(MapSelect));
                        radio.TextAlign = ContentAlignment.MiddleLeft;
                        radio.Padding = padding;
                        radio.Tag = index;
                        // The first clear state shown comes from the saved file data; a map with
                        // no saved data counts as not cleared.
                        if (map.fileSaveData == null)
                        {
                            radio.ForeColor = Color.Black;
                            map.isCleared = false;
                        }
                        else if (!map.fileSaveData.mapClear)
                        {
                            radio.ForeColor = Color.Black;
                            map.isCleared = false;
                        }
                        else
                        {
                            radio.ForeColor = Color.Teal;
                            map.isCleared = true;
                        }
                        controls.Add(radio);
                        map.controlCache = radio;
                    }
                    else
                    {
                        if (map.isCleared)
                            map.controlCache.ForeColor = Color.Teal;
                        else
                            map.controlCache.ForeColor = Color.Black;
                        // The tag is refreshed on every call, because a new sort can change the
                        // map's position in the DB list.
                        map.controlCache.Tag = index;
                        if (_currentDB != null && map.controlCache is RadioButton)
                        {
                            RadioButton radio = map.controlCache as RadioButton;
                            // After a rebuild, only the radio of the currently selected map is
                            // shown as checked.
                            radio.Checked = _currentDB == map;
                        }
                        controls.Add(map.controlCache);
                    }
                }
                index++;
            }
            LeftBottomPanel.Controls.AddRange(controls.ToArray());
        }

        /// <summary>
        /// Only the name button carries this handler, and it fires both when that button is checked
        /// and when it is unchecked, so each switch between name and level mode runs it once. It
        /// resets the search text and the filter, then rebuilds the index column and the list.
        /// </summary>
        private void radio_Menu1_Name_CheckedChanged(object sender, EventArgs e)
        {
            _sortRule.isLevel = radio_Menu_Level.Checked;
            LeftMenuInit();
            tbMapSearch.Text = "";
            _sortRule.detail = "";
            _db.Sort(_sortRule);
            ShowMapList();
        }

        /// <summary>
        /// The clicked index button's text, either a consonant or a level decade, becomes the
        /// filter detail, and the search text is cleared.
        /// </summary>
        private void SortRadioBtn_Click(object sender, EventArgs e)
        {
            RadioButton radio = sender as RadioButton;
            tbMapSearch.Text = "";
            _sortRule.detail = radio.Text;
            _db.Sort(_sortRule);
            ShowMapList();
        }

        /// <summary>
        /// Switching order re-sorts the maps and also reverses the quest list, because
        /// QuestListRefresh reads the same order buttons.
        /// </summary>
        private void radio_Menu1_Lower_CheckedChanged(object sender, EventArgs e)
        {
            _sortRule.isUpper = radio_Menu1_Upper.Checked;
            LeftMenuInit();
            tbMapSearch.Text = "";
            _sortRule.detail = "";
            _db.Sort(_sortRule);
            ShowMapList();
            if (_currentDB != null)
            {
                QuestListRefresh();
            }
        }

        /// <summary>
        /// Resolves the clicked radio through the Tag index that ShowMapList assigned against the
        /// current DB order.
        /// </summary>
        private void MapSelect(object sender, EventArgs e)
        {
            List<MapDB> maps = _db.GetDB();
            RadioButton radio = sender as RadioButton;
            SelectMap_Init(maps[(int)radio.Tag]);
        }

        /// <summary>
        /// Makes the given map the selection, starts or finishes loading its quests, and makes sure
        /// the checked image button is one whose URL exists.
        /// </summary>
        public void SelectMap_Init(MapDB map)
        {
            if (_currentDB != null)
            {
                _currentDB.bSelected = false;
            }
            _currentDB = map;
            _currentDB.bSelected = true;
            // When LoadData returns true, the quest list is filled later by the browser's
            // quest-page branch, which calls QuestListRefresh; when it returns false, the list is
            // refreshed right away.
            if (_currentDB.LoadData(ref _questInfo))
            {
                if (_currentDB.questURL != "")
                {
                    QuestBrowser.Navigate(_currentDB.questURL);
                }
            }
            else
            {
                QuestListRefresh();
            }

            // A map without an image URL gets that image button disabled, and the other image is
            // selected unless the world map is showing. If both URLs are empty, TosCamp is checked
            // and then Inven, so both buttons end up disabled with Inven checked.
            if (_currentDB.imgURL_Inven == "")
            {
                if (!radio_WorldMap.Checked)
                {
                    radio_Image_TosCamp.Checked = true;
                }
                radio_Image_Inven.Enabled = false;
            }
            else
            {
                radio_Image_Inven.Enabled = true;
            }

            if (_currentDB.imgURL_TosCamp == "")
            {
                if (!radio_WorldMap.Checked)
                {
                    radio_Image_Inven.Checked = true;
                }
                radio_Image_TosCamp.Enabled = false;
            }
            else
            {
                radio_Image_TosCamp.Enabled = true;
            }
            worldMap.MapView(_currentDB, ImagePanel.Size);
            ImagePanel.Invalidate();
        }

        /// <summary>
        /// Mirrors a quest toggle into its QuestInfo and recomputes the selected map's clear state
        /// from the checkboxes currently in the quest panel.
        /// </summary>
        private void checkbox_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox checkBox = sender as CheckBox;
            if (checkBox == null) return;

            // Cleared quests are greyed out, and uncleared quests are shown in black.
            checkBox.ForeColor = checkBox.Checked ? Color.LightGray : Color.Black;
            if (checkBox.Tag is QuestInfo)
            {
                (checkBox.Tag as QuestInfo).isClear = checkBox.Checked;
            }
            // The map counts as cleared unless some checkbox in the panel is unchecked. A panel
            // that holds only the no-quest label therefore counts as cleared.
            _currentDB.isCleared = true;
            foreach (Control control in QuestListPanel.Controls)
            {
                if (control is CheckBox && !(control as CheckBox).Checked)
                {
                    _currentDB.isCleared = false;
                    break;
                }
            }
            if (_currentDB.isCleared)
            {
                _currentDB.controlCache.ForeColor = Color.Teal;
                return;
            }
            _currentDB.controlCache.ForeColor = Color.Black;
        }

        private void SearchBox_ToFocus(object sender, EventArgs e)
        {
            tbMapSearch.Focus();
        }

        /// <summary>
        /// All three image buttons share this handler: any change of view triggers a repaint and
        /// returns focus to the search box.
        /// </summary>
        private void radio_Image_Inven_CheckedChanged(object sender, EventArgs e)
        {
            ImagePanel.Invalidate();
            SearchBox_ToFocus(null, null);
        }

        /// <summary>
        /// Precedence is the Inven image first, then the world map, then the TosCamp image by
        /// default. Because the three buttons share one container, normally only one of them is
        /// checked.
        /// </summary>
        private void ImagePanel_Paint(object sender, PaintEventArgs e)
        {
            if (!radio_WorldMap.Checked && _currentDB == null) return;
            if (radio_Image_Inven.Checked)
            {
                _currentDB.imgCache_Inven.Draw(e.Graphics, ImagePanel.Size);
                return;
            }
            if (radio_WorldMap.Checked)
            {
                worldMap.Draw(e.Graphics, ImagePanel.Size, _db);
                return;
            }
            _currentDB.imgCache_TosCamp.Draw(e.Graphics, ImagePanel.Size);
        }

        /// <summary>
        /// Drag dispatch uses the same precedence as painting; a repaint happens only when the
        /// active view reports that it moved.
        /// </summary>
        private void ImagePanel_MouseMove(object sender, MouseEventArgs e)
        {
            if (!radio_WorldMap.Checked && _currentDB == null) return;
            if (radio_Image_Inven.Checked)
            {
                if (_currentDB.imgCache_Inven.OnDrag(e, ImagePanel.Size))
                    ImagePanel.Invalidate();
            }
            else if (radio_WorldMap.Checked)
            {
                if (worldMap.OnMouseMove(e, ImagePanel.Size, _db))
                    ImagePanel.Invalidate();
            }
            else if (_currentDB.imgCache_TosCamp.OnDrag(e, ImagePanel.Size))
            {
                ImagePanel.Invalidate();
            }
        }

        /// <summary>
        /// A mouse-wheel notch zooms with a step of 0.2, while holding a zoom button uses 0.4 in
        /// Timer_ZoomTick.
        /// </summary>
        private void ImagePanel_MouseWheel(object sender, MouseEventArgs e)
        {
            if (!radio_WorldMap.Checked && _currentDB == null) return;
            if (radio_Image_Inven.Checked)
            {
                if (_currentDB.imgCache_Inven.OnMouseWheel(e, ImagePanel.Size, 0.2f))
                    ImagePanel.Invalidate();
            }
            else if (radio_WorldMap.Checked)
            {
                if (worldMap.OnMouseWheel(e, ImagePanel.Size, 0.2f))
                    ImagePanel.Invalidate();
            }
            else if (_currentDB.imgCache_TosCamp.OnMouseWheel(e, ImagePanel.Size, 0.2f))
            {
                ImagePanel.Invalidate();
            }
        }

        private void ImagePanel_MouseDown(object sender, MouseEventArgs e)
        {
            if (!radio_WorldMap.Checked && _currentDB == null) return;
            if (radio_Image_Inven.Checked)
            {
                _currentDB.imgCache_Inven.OnMouseDown(e);
                return;
            }
            if (radio_WorldMap.Checked)
            {
                worldMap.OnMouseDown(e);
                return;
            }
            _currentDB.imgCache_TosCamp.OnMouseDown(e);
        }

        private void ImagePanel_MouseUp(object sender, MouseEventArgs e)
        {
            if (!radio_WorldMap.Checked && _currentDB == null) return;
            if (radio_Image_Inven.Checked)
            {
                _currentDB.imgCache_Inven.OnMouseUp();
                return;
            }
            if (radio_WorldMap.Checked)
            {
                worldMap.OnMouseUp();
                return;
            }
            _currentDB.imgCache_TosCamp.OnMouseUp();
        }

        /// <summary>
        /// Only the active view is told the new panel size.
        /// </summary>
        private void ImagePanel_SizeChanged(object sender, EventArgs e)
        {
            if (!radio_WorldMap.Checked && _currentDB == null) return;
            if (radio_Image_Inven.Checked)
            {
                _currentDB.imgCache_Inven.SizeInit(ImagePanel.Size);
                return;
            }
            if (radio_WorldMap.Checked)
            {
                worldMap.SizeInit(ImagePanel.Size);
                return;
            }
            _currentDB.imgCache_TosCamp.SizeInit(ImagePanel.Size);
        }

        /// <summary>
        /// Splits the panel width evenly across the three buttons. For example, a width of 160
        /// gives 53 each; Inven docks left, TosCamp docks right, and the filled world-map button
        /// takes the remaining 54.
        /// </summary>
        private void ImageTypePanel_Resize(object sender, EventArgs e)
        {
            Control[] buttons = new Control[] { radio_Image_Inven, radio_WorldMap, radio_Image_TosCamp };
            Size size = new Size(ImageTypePanel.Size.Width / buttons.Length, ImageTypePanel.Size.Height);
            foreach (Control button in buttons)
            {
                button.Size = size;
            }
        }

        /// <summary>
        /// The world-map timer is enabled from start-up with the default Timer interval, so the
        /// world map is repainted continuously while it is shown.
        /// </summary>
        private void WorldMapTimer_Tick(object sender, EventArgs e)
        {
            if (radio_WorldMap.Checked)
            {
                ImagePanel.Invalidate();
            }
        }

        /// <summary>
        /// Keys.ProcessKey arrives while the IME is still composing a Hangul syllable, so the text
        /// is not final and the previous filter is kept.
        /// </summary>
        private void tbMapSearch_KeyUp(object sender, KeyEventArgs e)
        {
            TextBox textBox = sender as TextBox;
            if (e.KeyCode != Keys.ProcessKey)
            {
                _sortRule.detail = textBox.Text;
            }
            // An empty search falls back to the checked index button's text, so clearing the box
            // restores the menu filter. The list is only filtered again here, not re-sorted.
            foreach (Control control in MenuPanel2.Controls)
            {
                RadioButton radio = control as RadioButton;
                if (_sortRule.detail == "" && radio != null && radio.Checked)
                {
                    _sortRule.detail = radio.Text;
                }
            }
            ShowMapList();
        }

        /// <summary>
        /// Public entry point that re-sorts the DB with the current rule.
        /// </summary>
        public void Sort()
        {
            _db.Sort(_sortRule);
        }

        /// <summary>
        /// Records the start time and direction, then runs one tick at once; that first tick has a
        /// delta time of 0 and so produces a wheel delta of 0. The 30 ms ZoomTimer then continues
        /// the zoom.
        /// </summary>
        private void btnZoomIn_MouseDown(object sender, MouseEventArgs e)
        {
            lastTime = DateTime.Now.Ticks;
            zoomDist = 1;
            Timer_ZoomTick(null, null);
            ZoomTimer.Start();
        }

        private void btnZoomOut_MouseDown(object sender, MouseEventArgs e)
        {
            lastTime = DateTime.Now.Ticks;
            zoomDist = -1;
            Timer_ZoomTick(null, null);
            ZoomTimer.Start();
        }

        /// <summary>
        /// Releasing either zoom button stops the timer and resets the timing state to idle.
        /// </summary>
        private void btnZoom_MouseUp(object sender, MouseEventArgs e)
        {
            lastTime = 0;
            zoomDist = 0;
            ZoomTimer.Stop();
            SearchBox_ToFocus(null, null);
        }

        private void Timer_ZoomTick(object sender, EventArgs e)
        {
            long now = DateTime.Now.Ticks;
            if (lastTime == 0)
            {
                lastTime = now;
            }
            // DateTime ticks are 100 nanoseconds long, so dividing by 10,000,000 gives seconds.
            deltaTime = (now - lastTime) / 10000000f;
            if (!radio_WorldMap.Checked && _currentDB == null) return;

            // Builds a synthetic wheel event at the panel centre, scaled by elapsed time. 120 is
            // one wheel notch, so a 30 ms tick gives (int)(120 × 0.03) = 3, which is about one
            // notch per second while the button is held.
            MouseEventArgs args = new MouseEventArgs(MouseButtons.None, 0, ImagePanel.Width / 2, ImagePanel.Height / 2, (int)(120f * deltaTime * zoomDist));
            if (radio_Image_Inven.Checked)
            {
                if (_currentDB.imgCache_Inven.OnMouseWheel(args, ImagePanel.Size, 0.4f))
                    ImagePanel.Invalidate();
            }
            else if (radio_WorldMap.Checked)
            {
                if (worldMap.OnMouseWheel(args, ImagePanel.Size, 0.4f))
                    ImagePanel.Invalidate();
            }
            else if (_currentDB.imgCache_TosCamp.OnMouseWheel(args, ImagePanel.Size, 0.4f))
            {
                ImagePanel.Invalidate();
            }
            lastTime = now;
        }

        /// <summary>
        /// The arrow text stores each side's state. The left button starts at ◀, so its first click
        /// hides the left panels and shows ▶. The right button starts at ▶, so its first click
        /// hides the right panels and shows ◀.
        /// </summary>
        private void btnPanelToggle_Click(object sender, EventArgs e)
        {
            Button button = sender as Button;
            Panel[] panels;
            bool visible;
            if (button == btnPanelToggle_Left)
            {
                panels = new Panel[] { MenuPanel1, MenuPanel2, LeftPanel, LeftBottomPanel, LeftTopPanel, UpperLowerMenuPanel };
                if (button.Text == "◀")
                {
                    visible = false;
                    button.Text = "▶";
                }
                else
                {
                    visible = true;
                    button.Text = "◀";
                }
            }
            else
            {
                panels = new Panel[] { RightPanel, ExpCardPanel, ExpCardParentPanel, QuestListPanel };
                if (button.Text == "◀")
                {
                    visible = true;
                    button.Text = "▶";
                }
                else
                {
                    visible = false;
                    button.Text = "◀";
                }
            }
            foreach (DBPanel panel in panels)
            {
                panel.Visible = visible;
            }
            SearchBox_ToFocus(null, null);
        }

        /// <summary>
        /// The DB, including clear state, is written through FileManager when the window closes.
        /// </summary>
        private void Form1_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (_db != null)
            {
                fileManager.Save(_db);
            }
        }

        /// <summary>
        /// Before the cache is dropped, the saved list of cleared quest names is brought in line
        /// with the current toggles; then the quest page is fetched again.
        /// </summary>
        private void btnQuestReload_Click(object sender, EventArgs e)
        {
            if (_currentDB != null && _currentDB.questURL != "")
            {
                // Cleared quests that are missing from the list are added, and listed quests that
                // are no longer cleared are removed. For example, a list {A, C} with A and B
                // cleared and C not cleared becomes {A, B}.
                if (_currentDB.questCache != null && _currentDB.questCache.Count != 0)
                {
                    if (_currentDB.fileSaveData.clearQuest == null)
                    {
                        _currentDB.fileSaveData.clearQuest = new List<string>();
                    }
                    foreach (QuestInfo quest in _currentDB.questCache)
                    {
                        bool add = quest.isClear;
                        if (_currentDB.fileSaveData.clearQuest.Count != 0)
                        {
                            foreach (string cleared in _currentDB.fileSaveData.clearQuest)
                            {
                                if (quest.questName == cleared)
                                {
                                    if (quest.isClear)
                                    {
                                        add = false;
                                        break;
                                    }
                                    // The name is removed and the loop breaks at once, so the
                                    // foreach never continues over the list it has just changed.
                                    _currentDB.fileSaveData.clearQuest.Remove(cleared);
                                    break;
                                }
                            }
                        }
                        if (add)
                        {
                            _currentDB.fileSaveData.clearQuest.Add(quest.questName);
                        }
                    }
                }
                if (_currentDB.questCache != null)
                {
                    // The cache is cleared in place and _questInfo is aliased to it, so the next
                    // QuestInfo.HtmlParser call receives the map's own list.
                    _currentDB.questCache.Clear();
                }
                _questInfo = _currentDB.questCache;
                QuestListPanel.Controls.Clear();
                QuestBrowser.Navigate(_currentDB.questURL);
            }
            SearchBox_ToFocus(null, null);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout: a zero-sized browser with script errors suppressed, a 30 ms
        /// ZoomTimer, and Inven, ascending order and level mode checked by default. The image
        /// buttons, the order buttons and the name button share change handlers defined above.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Form1));
            this.QuestBrowser = new System.Windows.Forms.WebBrowser();
            this.WorldMapTimer = new System.Windows.Forms.Timer(this.components);
            this.ZoomTimer = new System.Windows.Forms.Timer(this.components);
            this.CenterPanel = new TosMapViewer.DBPanel();
            this.ImagePanel = new TosMapViewer.DBPanel();
            this.btnZoomIn = new System.Windows.Forms.Button();
            this.btnZoomOut = new System.Windows.Forms.Button();
            this.btnPanelToggle_Right = new System.Windows.Forms.Button();
            this.btnPanelToggle_Left = new System.Windows.Forms.Button();
            this.ImageTypePanel = new TosMapViewer.DBPanel();
            this.radio_WorldMap = new System.Windows.Forms.RadioButton();
            this.radio_Image_TosCamp = new System.Windows.Forms.RadioButton();
            this.radio_Image_Inven = new System.Windows.Forms.RadioButton();
            this.RightPanel = new TosMapViewer.DBPanel();
            this.QuestListPanel = new TosMapViewer.DBPanel();
            this.ExpCardParentPanel = new TosMapViewer.DBPanel();
            this.ExpCardPanel = new TosMapViewer.DBPanel();
            this.LabelExpCard = new System.Windows.Forms.Label();
            this.QuestReloadPanel = new TosMapViewer.DBPanel();
            this.btnQuestReload = new System.Windows.Forms.Button();
            this.LeftPanel = new TosMapViewer.DBPanel();
            this.LeftBottomPanel = new TosMapViewer.DBPanel();
            this.LeftTopPanel = new TosMapViewer.DBPanel();
            this.tbMapSearch = new System.Windows.Forms.TextBox();
            this.SearchLabel = new System.Windows.Forms.Label();
            this.MenuPanel2 = new TosMapViewer.DBPanel();
            this.MenuPanel1 = new TosMapViewer.DBPanel();
            this.UpperLowerMenuPanel = new TosMapViewer.DBPanel();
            this.radio_Menu1_Lower = new System.Windows.Forms.RadioButton();
            this.radio_Menu1_Upper = new System.Windows.Forms.RadioButton();
            this.radio_Menu_Level = new System.Windows.Forms.RadioButton();
            this.radio_Menu1_Name = new System.Windows.Forms.RadioButton();
            this.CenterPanel.SuspendLayout();
            this.ImagePanel.SuspendLayout();
            this.ImageTypePanel.SuspendLayout();
            this.RightPanel.SuspendLayout();
            this.ExpCardParentPanel.SuspendLayout();
            this.QuestReloadPanel.SuspendLayout();
            this.LeftPanel.SuspendLayout();
            this.LeftTopPanel.SuspendLayout();
            this.MenuPanel1.SuspendLayout();
            this.UpperLowerMenuPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // QuestBrowser
            // 
            this.QuestBrowser.Location = new System.Drawing.Point(0, 0);
            this.QuestBrowser.Margin = new System.Windows.Forms.Padding(0);
            this.QuestBrowser.Name = "QuestBrowser";
            this.QuestBrowser.ScriptErrorsSuppressed = true;
            this.QuestBrowser.Size = new System.Drawing.Size(0, 0);
            this.QuestBrowser.TabIndex = 0;
            this.QuestBrowser.DocumentCompleted += new System.Windows.Forms.WebBrowserDocumentCompletedEventHandler(this.QuestBrowser_DocumentCompleted);
            // 
            // WorldMapTimer
            // 
            this.WorldMapTimer.Enabled = true;
            this.WorldMapTimer.Tick += new System.EventHandler(this.WorldMapTimer_Tick);
            // 
            // ZoomTimer
            // 
            this.ZoomTimer.Interval = 30;
            this.ZoomTimer.Tick += new System.EventHandler(this.Timer_ZoomTick);
            // 
            // CenterPanel
            // 
            this.CenterPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.CenterPanel.Controls.Add(this.ImagePanel);
            this.CenterPanel.Controls.Add(this.ImageTypePanel);
            this.CenterPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.CenterPanel.Location = new System.Drawing.Point(266, 0);
            this.CenterPanel.Name = "CenterPanel";
            this.CenterPanel.Size = new System.Drawing.Size(162, 326);
            this.CenterPanel.TabIndex = 5;
            // 
            // ImagePanel
            // 
            this.ImagePanel.Controls.Add(this.btnZoomIn);
            this.ImagePanel.Controls.Add(this.btnZoomOut);
            this.ImagePanel.Controls.Add(this.btnPanelToggle_Right);
            this.ImagePanel.Controls.Add(this.btnPanelToggle_Left);
            this.ImagePanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ImagePanel.Location = new System.Drawing.Point(0, 35);
            this.ImagePanel.Name = "ImagePanel";
            this.ImagePanel.Size = new System.Drawing.Size(160, 289);
            this.ImagePanel.TabIndex = 1;
            this.ImagePanel.SizeChanged += new System.EventHandler(this.ImagePanel_SizeChanged);
            this.ImagePanel.Paint += new System.Windows.Forms.PaintEventHandler(this.ImagePanel_Paint);
            this.ImagePanel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ImagePanel_MouseDown);
            this.ImagePanel.MouseMove += new System.Windows.Forms.MouseEventHandler(this.ImagePanel_MouseMove);
            this.ImagePanel.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ImagePanel_MouseUp);
            // 
            // btnZoomIn
            // 
            this.btnZoomIn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnZoomIn.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnZoomIn.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnZoomIn.Font = new System.Drawing.Font("굴림", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.btnZoomIn.ForeColor = System.Drawing.Color.Teal;
            this.btnZoomIn.Location = new System.Drawing.Point(115, 0);
            this.btnZoomIn.Name = "btnZoomIn";
            this.btnZoomIn.Size = new System.Drawing.Size(23, 23);
            this.btnZoomIn.TabIndex = 5;
            this.btnZoomIn.Tag = "";
            this.btnZoomIn.Text = "+";
            this.btnZoomIn.UseVisualStyleBackColor = true;
            this.btnZoomIn.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btnZoomIn_MouseDown);
            this.btnZoomIn.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btnZoom_MouseUp);
            // 
            // btnZoomOut
            // 
            this.btnZoomOut.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnZoomOut.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnZoomOut.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnZoomOut.Font = new System.Drawing.Font("굴림", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.btnZoomOut.ForeColor = System.Drawing.Color.Teal;
            this.btnZoomOut.Location = new System.Drawing.Point(137, 0);
            this.btnZoomOut.Name = "btnZoomOut";
            this.btnZoomOut.Size = new System.Drawing.Size(23, 23);
            this.btnZoomOut.TabIndex = 4;
            this.btnZoomOut.Tag = "";
            this.btnZoomOut.Text = "-";
            this.btnZoomOut.UseVisualStyleBackColor = true;
            this.btnZoomOut.MouseDown += new System.Windows.Forms.MouseEventHandler(this.btnZoomOut_MouseDown);
            this.btnZoomOut.MouseUp += new System.Windows.Forms.MouseEventHandler(this.btnZoom_MouseUp);
            // 
            // btnPanelToggle_Right
            // 
            this.btnPanelToggle_Right.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.btnPanelToggle_Right.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnPanelToggle_Right.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnPanelToggle_Right.Font = new System.Drawing.Font("Meiryo", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.btnPanelToggle_Right.ForeColor = System.Drawing.Color.Teal;
            this.btnPanelToggle_Right.Location = new System.Drawing.Point(142, 123);
            this.btnPanelToggle_Right.Name = "btnPanelToggle_Right";
            this.btnPanelToggle_Right.Size = new System.Drawing.Size(19, 53);
            this.btnPanelToggle_Right.TabIndex = 3;
            this.btnPanelToggle_Right.Tag = "";
            this.btnPanelToggle_Right.Text = "▶";
            this.btnPanelToggle_Right.UseVisualStyleBackColor = true;
            this.btnPanelToggle_Right.Click += new System.EventHandler(this.btnPanelToggle_Click);
            // 
            // btnPanelToggle_Left
            // 
            this.btnPanelToggle_Left.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.btnPanelToggle_Left.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnPanelToggle_Left.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnPanelToggle_Left.Font = new System.Drawing.Font("Meiryo", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.btnPanelToggle_Left.ForeColor = System.Drawing.Color.Teal;
            this.btnPanelToggle_Left.Location = new System.Drawing.Point(-1, 123);
            this.btnPanelToggle_Left.Name = "btnPanelToggle_Left";
            this.btnPanelToggle_Left.Size = new System.Drawing.Size(19, 53);
            this.btnPanelToggle_Left.TabIndex = 2;
            this.btnPanelToggle_Left.Tag = "";
            this.btnPanelToggle_Left.Text = "◀";
            this.btnPanelToggle_Left.UseVisualStyleBackColor = true;
            this.btnPanelToggle_Left.Click += new System.EventHandler(this.btnPanelToggle_Click);
            // 
            // ImageTypePanel
            // 
            this.ImageTypePanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.ImageTypePanel.Controls.Add(this.radio_WorldMap);
            this.ImageTypePanel.Controls.Add(this.radio_Image_TosCamp);
            this.ImageTypePanel.Controls.Add(this.radio_Image_Inven);
            this.ImageTypePanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.ImageTypePanel.Location = new System.Drawing.Point(0, 0);
            this.ImageTypePanel.Name = "ImageTypePanel";
            this.ImageTypePanel.Size = new System.Drawing.Size(160, 35);
            this.ImageTypePanel.TabIndex = 0;
            this.ImageTypePanel.Resize += new System.EventHandler(this.ImageTypePanel_Resize);
            // 
            // radio_WorldMap
            // 
            this.radio_WorldMap.Appearance = System.Windows.Forms.Appearance.Button;
            this.radio_WorldMap.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.radio_WorldMap.CheckAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.radio_WorldMap.Dock = System.Windows.Forms.DockStyle.Fill;
            this.radio_WorldMap.FlatAppearance.CheckedBackColor = System.Drawing.Color.Turquoise;
            this.radio_WorldMap.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.radio_WorldMap.Font = new System.Drawing.Font("맑은 고딕", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.radio_WorldMap.Location = new System.Drawing.Point(128, 0);
            this.radio_WorldMap.Margin = new System.Windows.Forms.Padding(5);
            this.radio_WorldMap.Name = "radio_WorldMap";
            this.radio_WorldMap.Size = new System.Drawing.Size(0, 33);
            this.radio_WorldMap.TabIndex = 10;
            this.radio_WorldMap.Text = "월드맵 보기";
            this.radio_WorldMap.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.radio_WorldMap.UseVisualStyleBackColor = false;
            this.radio_WorldMap.CheckedChanged += new System.EventHandler(this.radio_Image_Inven_CheckedChanged);
            // 
            // radio_Image_TosCamp
            // 
            this.radio_Image_TosCamp.Appearance = System.Windows.Forms.Appearance.Button;
            this.radio_Image_TosCamp.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.radio_Image_TosCamp.CheckAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.radio_Image_TosCamp.Dock = System.Windows.Forms.DockStyle.Right;
            this.radio_Image_TosCamp.FlatAppearance.CheckedBackColor = System.Drawing.Color.Turquoise;
            this.radio_Image_TosCamp.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.radio_Image_TosCamp.Font = new System.Drawing.Font("맑은 고딕", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.radio_Image_TosCamp.Location = new System.Drawing.Point(30, 0);
            this.radio_Image_TosCamp.Margin = new System.Windows.Forms.Padding(5);
            this.radio_Image_TosCamp.Name = "radio_Image_TosCamp";
            this.radio_Image_TosCamp.Size = new System.Drawing.Size(128, 33);
            this.radio_Image_TosCamp.TabIndex = 9;
            this.radio_Image_TosCamp.Text = "TosCamp 이미지";
            this.radio_Image_TosCamp.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.radio_Image_TosCamp.UseVisualStyleBackColor = false;
            this.radio_Image_TosCamp.CheckedChanged += new System.EventHandler(this.radio_Image_Inven_CheckedChanged);
            // 
            // radio_Image_Inven
            // 
            this.radio_Image_Inven.Appearance = System.Windows.Forms.Appearance.Button;
            this.radio_Image_Inven.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.radio_Image_Inven.CheckAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.radio_Image_Inven.Checked = true;
            this.radio_Image_Inven.Dock = System.Windows.Forms.DockStyle.Left;
            this.radio_Image_Inven.FlatAppearance.CheckedBackColor = System.Drawing.Color.Turquoise;
            this.radio_Image_Inven.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.radio_Image_Inven.Font = new System.Drawing.Font("맑은 고딕", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.radio_Image_Inven.Location = new System.Drawing.Point(0, 0);
            this.radio_Image_Inven.Margin = new System.Windows.Forms.Padding(5);
            this.radio_Image_Inven.Name = "radio_Image_Inven";
            this.radio_Image_Inven.Size = new System.Drawing.Size(128, 33);
            this.radio_Image_Inven.TabIndex = 8;
            this.radio_Image_Inven.TabStop = true;
            this.radio_Image_Inven.Text = "인벤 이미지";
            this.radio_Image_Inven.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.radio_Image_Inven.UseVisualStyleBackColor = false;
            this.radio_Image_Inven.CheckedChanged += new System.EventHandler(this.radio_Image_Inven_CheckedChanged);
            // 
            // RightPanel
            // 
            this.RightPanel.AutoScroll = true;
            this.RightPanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(223)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.RightPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.RightPanel.Controls.Add(this.QuestListPanel);
            this.RightPanel.Controls.Add(this.ExpCardParentPanel);
            this.RightPanel.Controls.Add(this.QuestReloadPanel);
            this.RightPanel.Dock = System.Windows.Forms.DockStyle.Right;
            this.RightPanel.Location = new System.Drawing.Point(428, 0);
            this.RightPanel.Name = "RightPanel";
            this.RightPanel.Size = new System.Drawing.Size(340, 326);
            this.RightPanel.TabIndex = 4;
            // 
            // QuestListPanel
            // 
            this.QuestListPanel.AutoScroll = true;
            this.QuestListPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.QuestListPanel.Location = new System.Drawing.Point(0, 28);
            this.QuestListPanel.Name = "QuestListPanel";
            this.QuestListPanel.Size = new System.Drawing.Size(338, 220);
            this.QuestListPanel.TabIndex = 1;
            // 
            // ExpCardParentPanel
            // 
            this.ExpCardParentPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.ExpCardParentPanel.Controls.Add(this.ExpCardPanel);
            this.ExpCardParentPanel.Controls.Add(this.LabelExpCard);
            this.ExpCardParentPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.ExpCardParentPanel.Location = new System.Drawing.Point(0, 248);
            this.ExpCardParentPanel.Name = "ExpCardParentPanel";
            this.ExpCardParentPanel.Size = new System.Drawing.Size(338, 76);
            this.ExpCardParentPanel.TabIndex = 0;
            // 
            // ExpCardPanel
            // 
            this.ExpCardPanel.Dock = System.Windows.Forms.DockStyle.Right;
            this.ExpCardPanel.Location = new System.Drawing.Point(161, 0);
            this.ExpCardPanel.Name = "ExpCardPanel";
            this.ExpCardPanel.Size = new System.Drawing.Size(175, 74);
            this.ExpCardPanel.TabIndex = 1;
            // 
            // LabelExpCard
            // 
            this.LabelExpCard.AutoSize = true;
            this.LabelExpCard.Dock = System.Windows.Forms.DockStyle.Left;
            this.LabelExpCard.Font = new System.Drawing.Font("맑은 고딕", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.LabelExpCard.Location = new System.Drawing.Point(0, 0);
            this.LabelExpCard.Name = "LabelExpCard";
            this.LabelExpCard.Size = new System.Drawing.Size(164, 19);
            this.LabelExpCard.TabIndex = 0;
            this.LabelExpCard.Text = "획득 가능한 경험치 카드";
            // 
            // QuestReloadPanel
            // 
            this.QuestReloadPanel.Controls.Add(this.btnQuestReload);
            this.QuestReloadPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.QuestReloadPanel.Location = new System.Drawing.Point(0, 0);
            this.QuestReloadPanel.Name = "QuestReloadPanel";
            this.QuestReloadPanel.Size = new System.Drawing.Size(338, 28);
            this.QuestReloadPanel.TabIndex = 0;
            // 
            // btnQuestReload
            // 
            this.btnQuestReload.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnQuestReload.Dock = System.Windows.Forms.DockStyle.Right;
            this.btnQuestReload.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnQuestReload.Font = new System.Drawing.Font("Meiryo", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.btnQuestReload.ForeColor = System.Drawing.Color.Teal;
            this.btnQuestReload.Location = new System.Drawing.Point(100, 0);
            this.btnQuestReload.Name = "btnQuestReload";
            this.btnQuestReload.Size = new System.Drawing.Size(238, 28);
            this.btnQuestReload.TabIndex = 4;
            this.btnQuestReload.Tag = "";
            this.btnQuestReload.Text = "퀘스트 정보 다시 불러오기";
            this.btnQuestReload.UseVisualStyleBackColor = true;
            this.btnQuestReload.Click += new System.EventHandler(this.btnQuestReload_Click);
            // 
            // LeftPanel
            // 
            this.LeftPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.LeftPanel.Controls.Add(this.LeftBottomPanel);
            this.LeftPanel.Controls.Add(this.LeftTopPanel);
            this.LeftPanel.Dock = System.Windows.Forms.DockStyle.Left;
            this.LeftPanel.Location = new System.Drawing.Point(66, 0);
            this.LeftPanel.Name = "LeftPanel";
            this.LeftPanel.Size = new System.Drawing.Size(200, 326);
            this.LeftPanel.TabIndex = 3;
            // 
            // LeftBottomPanel
            // 
            this.LeftBottomPanel.AutoScroll = true;
            this.LeftBottomPanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(223)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.LeftBottomPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.LeftBottomPanel.Location = new System.Drawing.Point(0, 35);
            this.LeftBottomPanel.Name = "LeftBottomPanel";
            this.LeftBottomPanel.Size = new System.Drawing.Size(198, 289);
            this.LeftBottomPanel.TabIndex = 1;
            // 
            // LeftTopPanel
            // 
            this.LeftTopPanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(223)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.LeftTopPanel.Controls.Add(this.tbMapSearch);
            this.LeftTopPanel.Controls.Add(this.SearchLabel);
            this.LeftTopPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.LeftTopPanel.Location = new System.Drawing.Point(0, 0);
            this.LeftTopPanel.Name = "LeftTopPanel";
            this.LeftTopPanel.Size = new System.Drawing.Size(198, 35);
            this.LeftTopPanel.TabIndex = 0;
            // 
            // tbMapSearch
            // 
            this.tbMapSearch.Font = new System.Drawing.Font("맑은 고딕", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.tbMapSearch.ImeMode = System.Windows.Forms.ImeMode.Hangul;
            this.tbMapSearch.Location = new System.Drawing.Point(49, 8);
            this.tbMapSearch.Name = "tbMapSearch";
            this.tbMapSearch.Size = new System.Drawing.Size(139, 25);
            this.tbMapSearch.TabIndex = 1;
            this.tbMapSearch.KeyUp += new System.Windows.Forms.KeyEventHandler(this.tbMapSearch_KeyUp);
            // 
            // SearchLabel
            // 
            this.SearchLabel.AutoSize = true;
            this.SearchLabel.Font = new System.Drawing.Font("맑은 고딕", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.SearchLabel.Location = new System.Drawing.Point(6, 9);
            this.SearchLabel.Name = "SearchLabel";
            this.SearchLabel.Size = new System.Drawing.Size(37, 19);
            this.SearchLabel.TabIndex = 0;
            this.SearchLabel.Text = "검색";
            // 
            // MenuPanel2
            // 
            this.MenuPanel2.AutoScroll = true;
            this.MenuPanel2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(223)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.MenuPanel2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.MenuPanel2.Dock = System.Windows.Forms.DockStyle.Left;
            this.MenuPanel2.Location = new System.Drawing.Point(32, 0);
            this.MenuPanel2.Name = "MenuPanel2";
            this.MenuPanel2.Size = new System.Drawing.Size(34, 326);
            this.MenuPanel2.TabIndex = 2;
            // 
            // MenuPanel1
            // 
            this.MenuPanel1.AutoScroll = true;
            this.MenuPanel1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(223)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.MenuPanel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.MenuPanel1.Controls.Add(this.UpperLowerMenuPanel);
            this.MenuPanel1.Controls.Add(this.radio_Menu_Level);
            this.MenuPanel1.Controls.Add(this.radio_Menu1_Name);
            this.MenuPanel1.Dock = System.Windows.Forms.DockStyle.Left;
            this.MenuPanel1.Location = new System.Drawing.Point(0, 0);
            this.MenuPanel1.Name = "MenuPanel1";
            this.MenuPanel1.Size = new System.Drawing.Size(32, 326);
            this.MenuPanel1.TabIndex = 1;
            // 
            // UpperLowerMenuPanel
            // 
            this.UpperLowerMenuPanel.Controls.Add(this.radio_Menu1_Lower);
            this.UpperLowerMenuPanel.Controls.Add(this.radio_Menu1_Upper);
            this.UpperLowerMenuPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.UpperLowerMenuPanel.Location = new System.Drawing.Point(0, 142);
            this.UpperLowerMenuPanel.Name = "UpperLowerMenuPanel";
            this.UpperLowerMenuPanel.Size = new System.Drawing.Size(30, 182);
            this.UpperLowerMenuPanel.TabIndex = 7;
            // 
            // radio_Menu1_Lower
            // 
            this.radio_Menu1_Lower.Appearance = System.Windows.Forms.Appearance.Button;
            this.radio_Menu1_Lower.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.radio_Menu1_Lower.CheckAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.radio_Menu1_Lower.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.radio_Menu1_Lower.FlatAppearance.CheckedBackColor = System.Drawing.Color.Turquoise;
            this.radio_Menu1_Lower.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.radio_Menu1_Lower.Font = new System.Drawing.Font("맑은 고딕", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.radio_Menu1_Lower.Location = new System.Drawing.Point(0, 0);
            this.radio_Menu1_Lower.Name = "radio_Menu1_Lower";
            this.radio_Menu1_Lower.Size = new System.Drawing.Size(30, 91);
            this.radio_Menu1_Lower.TabIndex = 8;
            this.radio_Menu1_Lower.Text = "내림차순";
            this.radio_Menu1_Lower.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.radio_Menu1_Lower.UseVisualStyleBackColor = false;
            this.radio_Menu1_Lower.CheckedChanged += new System.EventHandler(this.radio_Menu1_Lower_CheckedChanged);
            this.radio_Menu1_Lower.Click += new System.EventHandler(this.SearchBox_ToFocus);
            // 
            // radio_Menu1_Upper
            // 
            this.radio_Menu1_Upper.Appearance = System.Windows.Forms.Appearance.Button;
            this.radio_Menu1_Upper.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.radio_Menu1_Upper.CheckAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.radio_Menu1_Upper.Checked = true;
            this.radio_Menu1_Upper.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.radio_Menu1_Upper.FlatAppearance.CheckedBackColor = System.Drawing.Color.Turquoise;
            this.radio_Menu1_Upper.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.radio_Menu1_Upper.Font = new System.Drawing.Font("맑은 고딕", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.radio_Menu1_Upper.Location = new System.Drawing.Point(0, 91);
            this.radio_Menu1_Upper.Name = "radio_Menu1_Upper";
            this.radio_Menu1_Upper.Size = new System.Drawing.Size(30, 91);
            this.radio_Menu1_Upper.TabIndex = 7;
            this.radio_Menu1_Upper.TabStop = true;
            this.radio_Menu1_Upper.Text = "오름차순";
            this.radio_Menu1_Upper.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.radio_Menu1_Upper.UseVisualStyleBackColor = false;
            this.radio_Menu1_Upper.Click += new System.EventHandler(this.SearchBox_ToFocus);
            // 
            // radio_Menu_Level
            // 
            this.radio_Menu_Level.Appearance = System.Windows.Forms.Appearance.Button;
            this.radio_Menu_Level.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.radio_Menu_Level.CheckAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.radio_Menu_Level.Checked = true;
            this.radio_Menu_Level.Dock = System.Windows.Forms.DockStyle.Top;
            this.radio_Menu_Level.FlatAppearance.CheckedBackColor = System.Drawing.Color.Turquoise;
            this.radio_Menu_Level.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.radio_Menu_Level.Font = new System.Drawing.Font("맑은 고딕", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.radio_Menu_Level.Location = new System.Drawing.Point(0, 71);
            this.radio_Menu_Level.Name = "radio_Menu_Level";
            this.radio_Menu_Level.Size = new System.Drawing.Size(30, 71);
            this.radio_Menu_Level.TabIndex = 6;
            this.radio_Menu_Level.TabStop = true;
            this.radio_Menu_Level.Text = "레벨순";
            this.radio_Menu_Level.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.radio_Menu_Level.UseVisualStyleBackColor = false;
            this.radio_Menu_Level.Click += new System.EventHandler(this.SearchBox_ToFocus);
            // 
            // radio_Menu1_Name
            // 
            this.radio_Menu1_Name.Appearance = System.Windows.Forms.Appearance.Button;
            this.radio_Menu1_Name.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.radio_Menu1_Name.CheckAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.radio_Menu1_Name.Dock = System.Windows.Forms.DockStyle.Top;
            this.radio_Menu1_Name.FlatAppearance.CheckedBackColor = System.Drawing.Color.Turquoise;
            this.radio_Menu1_Name.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.radio_Menu1_Name.Font = new System.Drawing.Font("맑은 고딕", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(129)));
            this.radio_Menu1_Name.ForeColor = System.Drawing.SystemColors.ControlText;
            this.radio_Menu1_Name.Location = new System.Drawing.Point(0, 0);
            this.radio_Menu1_Name.Name = "radio_Menu1_Name";
            this.radio_Menu1_Name.Size = new System.Drawing.Size(30, 71);
            this.radio_Menu1_Name.TabIndex = 5;
            this.radio_Menu1_Name.Text = "이름순";
            this.radio_Menu1_Name.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.radio_Menu1_Name.UseVisualStyleBackColor = false;
            this.radio_Menu1_Name.CheckedChanged += new System.EventHandler(this.radio_Menu1_Name_CheckedChanged);
            this.radio_Menu1_Name.Click += new System.EventHandler(this.SearchBox_ToFocus);
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(223)))), ((int)(((byte)(255)))), ((int)(((byte)(255)))));
            this.ClientSize = new System.Drawing.Size(768, 326);
            this.Controls.Add(this.CenterPanel);
            this.Controls.Add(this.RightPanel);
            this.Controls.Add(this.LeftPanel);
            this.Controls.Add(this.MenuPanel2);
            this.Controls.Add(this.MenuPanel1);
            this.Controls.Add(this.QuestBrowser);
            this.DoubleBuffered = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(600, 365);
            this.Name = "Form1";
            this.Text = "트리오브세이비어 맵 퀘스트 뷰어";
            this.Activated += new System.EventHandler(this.Form1_Activated);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form1_FormClosing);
            this.Load += new System.EventHandler(this.Form1_Load);
            this.CenterPanel.ResumeLayout(false);
            this.ImagePanel.ResumeLayout(false);
            this.ImageTypePanel.ResumeLayout(false);
            this.RightPanel.ResumeLayout(false);
            this.ExpCardParentPanel.ResumeLayout(false);
            this.ExpCardParentPanel.PerformLayout();
            this.QuestReloadPanel.ResumeLayout(false);
            this.LeftPanel.ResumeLayout(false);
            this.LeftTopPanel.ResumeLayout(false);
            this.LeftTopPanel.PerformLayout();
            this.MenuPanel1.ResumeLayout(false);
            this.UpperLowerMenuPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
