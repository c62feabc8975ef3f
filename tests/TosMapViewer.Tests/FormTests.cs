/*
 * Drives Form1 end to end through App: each test opens the form against the local site, reaches
 * private fields and handlers by name through reflection, and clicks or sets controls as a user
 * would. App.Open waits until the DB has parsed the board page, and App.Select or Reload waits
 * until the quest list has controls, so asserts only run after those loads finish. Most tests open
 * in a fresh temporary folder, so they start with no save file; the closing test reuses one folder
 * so that the second start reads what the first one wrote.
 */
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using TosMapViewer;
using Xunit;

public class FormTests
{
    [Fact]
    public void StartOpensTheMainWindowWithItsPanels()
    {
        // With no folder given, Open makes an empty temporary folder the current directory, and
        // the using block disposes the form when the test ends.
        using (Form1 form = App.Open())
        {
            Assert.True(form.Visible);
            Assert.Same(form, Form1.instance);
            Assert.NotNull(Form1.ImgPanel);
            // Find searches nested controls too; [0] throws if no control has that name, which
            // fails the test as well.
            foreach (string panel in new[] { "MenuPanel1", "MenuPanel2", "LeftPanel", "CenterPanel", "RightPanel" })
                Assert.True(form.Controls.Find(panel, true)[0].Visible, panel);
        }
    }

    [Fact]
    public void BoardPageGivesTheMapListWithSubAreasAndSaveRecords()
    {
        using (Form1 form = App.Open())
        {
            Assert.Equal(60, DB.maxLevel);
            // The buckets are seven tens from 0 to DB.maxLevel, 60 here.
            Assert.Equal(new[] { "0", "10", "20", "30", "40", "50", "60" }, App.Texts(form, "MenuPanel2"));
            // The level is padded so names line up: "Lv 1" is followed by four spaces and "Lv 35"
            // by three, and both prefixes are eight characters long.
            Assert.Equal("Lv 1    클라페다", App.Texts(form, "LeftBottomPanel")[0]);
            // Ten buttons match the ten records in GetDB() checked below, so sub-areas get their
            // own list buttons even though they are not drawn on the world map.
            Assert.Equal(10, App.Texts(form, "LeftBottomPanel").Count);

            // Areas at an earlier area's world point hang under it and are not drawn alone.
            MapDB mine = App.Map(form, "수정 광산");
            Assert.Equal(new[] { "수정 광산 2층", "수정 광산 3층" }, mine.lowerMaps.Select(m => m.name));
            Assert.False(App.Map(form, "수정 광산 2층").bDrawWorldMap);
            Assert.True(mine.bDrawWorldMap);

            // The warp field is optional; empty URL fields stay empty.
            Assert.True(App.Map(form, "오르샤").hasWarp);
            Assert.False(App.Map(form, "수정 광산 3층").hasWarp);
            Assert.Equal("", App.Map(form, "오르샤").questURL);

            // With no save file, each area gets a fresh record in the save data.
            FileManager files = App.Get<FileManager>(form, "fileManager");
            Assert.Equal(10, files.saveData.Count);
            // Same, not Equal: the map and the save list share one record object, so a tick stored
            // through the map is what gets written out.
            Assert.Same(App.Map(form, "골목길").fileSaveData, files.saveData.Single(d => d.mapName == "골목길"));

            // Once initialised, another page leaves the list alone.
            DB db = App.Get<DB>(form, "_db");
            // Parsing the current page a second time must not append areas; the count stays at 10.
            db.HtmlParser(App.Get<WebBrowser>(form, "QuestBrowser").Document, files.saveData);
            Assert.Equal(10, db.GetDB().Count);
        }
    }

    [Fact]
    public void SortRebuildsBucketsAndReordersTheList()
    {
        using (Form1 form = App.Open())
        {
            // No Pump follows, so the buckets and list must already be rebuilt by the time the
            // Checked setter returns.
            App.Get<RadioButton>(form, "radio_Menu1_Name").Checked = true;
            Assert.Equal("ㄱㄴㄷㄹㅁㅂㅅㅇㅈㅊㅋㅌㅍㅎ", string.Concat(App.Texts(form, "MenuPanel2")));
            Assert.Equal("Lv 35   게이트 루트", App.Texts(form, "LeftBottomPanel").First());
            Assert.Equal("Lv 52   한밤의 성채", App.Texts(form, "LeftBottomPanel").Last());

            // The descending choice stays in effect when the sort key changes, as the level
            // buckets below come out from 60 down to 0.
            App.Get<RadioButton>(form, "radio_Menu1_Lower").Checked = true;
            Assert.Equal("ㅎㅍㅌㅋㅊㅈㅇㅅㅂㅁㄹㄷㄴㄱ", string.Concat(App.Texts(form, "MenuPanel2")));
            Assert.Equal("Lv 52   한밤의 성채", App.Texts(form, "LeftBottomPanel").First());

            App.Get<RadioButton>(form, "radio_Menu_Level").Checked = true;
            Assert.Equal(new[] { "60", "50", "40", "30", "20", "10", "0" }, App.Texts(form, "MenuPanel2"));
            Assert.Equal("Lv 52   한밤의 성채", App.Texts(form, "LeftBottomPanel").First());
            Assert.Equal("Lv 1    클라페다", App.Texts(form, "LeftBottomPanel").Last());
        }
    }

    [Fact]
    public void BucketButtonFiltersByDecadeOrInitial()
    {
        using (Form1 form = App.Open())
        {
            Bucket(form, "30").PerformClick();
            Assert.Equal(new[] { 20, 24, 28, 30, 35 }, Levels(form));

            App.Get<RadioButton>(form, "radio_Menu1_Name").Checked = true;
            Bucket(form, "ㅅ").PerformClick();
            Assert.Equal(new[] { 6, 20, 24, 28 }, Levels(form));
        }
    }

    [Fact]
    public void SearchBoxFiltersByLevelHangulAndLatinKeystrokes()
    {
        using (Form1 form = App.Open())
        {
            Assert.Equal(new[] { 20, 24, 28, 30, 35 }, Search(form, "25"));
            // 저 is 정 without its final consonant, so a syllable still being typed matches the 수정
            // 광산 areas at 20, 24 and 28.
            Assert.Equal(new[] { 20, 24, 28 }, Search(form, "수저"));
            // The keys z, m and f typed on the Korean two-set layout give ㅋ, ㅡ and ㄹ, which form
            // 클, matching 클라페다 at level 1.
            Assert.Equal(new[] { 1 }, Search(form, "zmf"));

            // Cleared, the box falls back to the pressed bucket.
            Bucket(form, "50").PerformClick();
            // An empty search shows the levels of the pressed "50" bucket, 41 and 52, rather than
            // every area.
            Assert.Equal(new[] { 41, 52 }, Search(form, ""));
        }
    }

    [Fact]
    public void TickingEveryQuestTurnsTheAreaTeal()
    {
        using (Form1 form = App.Open())
        {
            App.Select(form, "클라페다");
            Control button = App.Map(form, "클라페다").controlCache;
            var quests = App.Quests(form);
            Assert.Equal(2, quests.Count);

            quests[0].Checked = true;
            // While any quest is unticked the button stays black; only the second tick turns it
            // teal.
            Assert.Equal(Color.Black, button.ForeColor);
            quests[1].Checked = true;
            Assert.Equal(Color.Teal, button.ForeColor);
            // Each checkbox carries its QuestInfo in Tag, and ticking updates that object
            // directly.
            Assert.True(((QuestInfo)quests[1].Tag).isClear);
            quests[0].Checked = false;
            Assert.Equal(Color.Black, button.ForeColor);
        }
    }

    [Fact]
    public void ReloadMergesTicksIntoTheSaveDataAndLoadsAgain()
    {
        using (Form1 form = App.Open())
        {
            App.Select(form, "클라페다");
            MapSaveData save = App.Map(form, "클라페다").fileSaveData;
            App.Quests(form)[0].Checked = true;
            Reload(form);
            // A second reload must not add the same quest again; clearQuest still holds it once.
            Reload(form);
            Assert.Equal(new[] { "마을의 부탁" }, save.clearQuest);

            // The reloaded list is ticked from the save data; unticked, it leaves it again.
            var quests = App.Quests(form);
            Assert.Equal(2, quests.Count);
            Assert.True(quests[0].Checked);
            quests[0].Checked = false;
            Reload(form);
            // Unticking and reloading removes the name, so the merge writes both ways.
            Assert.Empty(save.clearQuest);
        }
    }

    [Fact]
    public void PanelArrowsCollapseAndExpandTheSidePanels()
    {
        using (Form1 form = App.Open())
        {
            var left = App.Get<Button>(form, "btnPanelToggle_Left");
            var right = App.Get<Button>(form, "btnPanelToggle_Right");
            left.PerformClick();
            right.PerformClick();
            Assert.False(App.Get<Panel>(form, "LeftPanel").Visible);
            Assert.False(App.Get<Panel>(form, "RightPanel").Visible);
            // Each arrow flips when its panel collapses; a second click restores both panels.
            Assert.Equal("▶", left.Text);
            Assert.Equal("◀", right.Text);

            left.PerformClick();
            right.PerformClick();
            Assert.True(App.Get<Panel>(form, "LeftPanel").Visible);
            Assert.True(App.Get<Panel>(form, "RightPanel").Visible);
        }
    }

    [Fact]
    public void ClosingSavesProgressAndTheNextStartRestoresIt()
    {
        string folder = App.NewFolder();
        // Not in a using block, because Close is the step under test: it must write the save file
        // into the folder, which Open made the current directory.
        Form1 form = App.Open(folder);
        App.Select(form, "클라페다");
        foreach (CheckBox quest in App.Quests(form))
            quest.Checked = true;
        form.Close();
        Assert.True(File.Exists(Path.Combine(folder, "TosMQViewer.savefile")));

        using (form = App.Open(folder))
        {
            Assert.Equal(Color.Teal, App.Map(form, "클라페다").controlCache.ForeColor);
            // Only the ticked area turns teal after the restart; an untouched area stays black.
            Assert.Equal(Color.Black, App.Map(form, "서부 숲").controlCache.ForeColor);
            App.Select(form, "클라페다");
            Assert.All(App.Quests(form), quest => Assert.True(quest.Checked));
        }
    }

    static RadioButton Bucket(Form1 form, string text)
    {
        // Single throws when no bucket, or more than one, has that text.
        return form.Controls.Find("MenuPanel2", true)[0].Controls.OfType<RadioButton>().Single(b => b.Text == text);
    }

    static int[] Levels(Form1 form)
    {
        // Each list button's Tag is an index into GetDB(). Levels are sorted ascending so that the
        // asserts do not depend on the list order.
        return form.Controls.Find("LeftBottomPanel", true)[0].Controls.Cast<Control>()
            .Select(c => App.Get<DB>(form, "_db").GetDB()[(int)c.Tag].level).OrderBy(l => l).ToArray();
    }

    static int[] Search(Form1 form, string text)
    {
        TextBox box = App.Get<TextBox>(form, "tbMapSearch");
        box.Text = text;
        // Setting Text raises no key event, so the KeyUp handler is invoked directly with Enter,
        // as a user finishing the search would send.
        App.Call(form, "tbMapSearch_KeyUp", box, new KeyEventArgs(Keys.Enter));
        return Levels(form);
    }

    static void Reload(Form1 form)
    {
        Control list = form.Controls.Find("QuestListPanel", true)[0];
        App.Get<Button>(form, "btnQuestReload").PerformClick();
        App.Pump(() => list.Controls.Count > 0);
    }
}
