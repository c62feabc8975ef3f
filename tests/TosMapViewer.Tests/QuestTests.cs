using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using TosMapViewer;
using Xunit;

public class QuestTests
{
    [Fact]
    public void SelectingAnAreaDownloadsItsImagesAndListsItsQuests()
    {
        using (Form1 form = App.Open())
        {
            App.Select(form, "클라페다");
            MapDB map = App.Map(form, "클라페다");
            Assert.Same(map, form._currentDB);
            Assert.NotNull(map.imgCache_Inven);
            Assert.NotNull(map.imgCache_TosCamp);

            // Class-change and trait quests are dropped, and a trailing tag is cut off.
            Assert.Equal(new[] { "마을의 부탁", "잃어버린 물건" }, map.questCache.Select(q => q.questName));
            Assert.Equal("기본보상 : LV1 경험치 카드x 1\r\n선택보상 : 장갑x 1\r\n", map.questCache[1].rewardItem);
            Assert.Equal("[1] 마을의 부탁 (NPC : 경비대장)\r\n기본보상 : LV1 경험치 카드x 2, 포션x 5\r\n", App.Quests(form)[0].Text);
            Assert.Equal(new[] { "Lv 1 경험치 카드 3장" }, App.Texts(form, "ExpCardPanel"));
        }
    }

    [Fact]
    public void AreaWithoutQuestListOrQuestPageShowsNoQuests()
    {
        using (Form1 form = App.Open())
        {
            App.Select(form, "마른 평원");
            Assert.Empty(App.Map(form, "마른 평원").questCache);
            Assert.Empty(App.Quests(form));

            // No quest page at all reads the same.
            App.Select(form, "오르샤");
            Assert.Null(App.Map(form, "오르샤").questCache);
            Assert.Empty(App.Quests(form));
            Assert.Empty(App.Texts(form, "ExpCardPanel"));

            // The other image kind takes over when one is missing.
            ((RadioButton)App.Map(form, "게이트 루트").controlCache).PerformClick();
            Assert.Null(App.Map(form, "게이트 루트").imgCache_Inven);
            Assert.True(App.Get<RadioButton>(form, "radio_Image_TosCamp").Checked);
            Assert.False(App.Get<RadioButton>(form, "radio_Image_Inven").Enabled);
        }
    }

    [Fact]
    public void CardTotalsAddUpPerLevelWhateverEndsTheEntry()
    {
        // A card on a line that another line follows, one alone on its line, one before ", ".
        var twoLines = Quest("기본", "LV3 경험치 카드", "x 2");
        Line(twoLines, "선택", "포션", "x 5");
        var single = Quest("기본", "LV3 경험치 카드", "x 1");
        var comma = new QuestInfo();
        comma.AddRewardString("기본보상 : ");
        comma.AddReward("LV1 경험치 카드", "x 4");
        comma.AddRewardString(", ");
        comma.AddReward("포션", "x 3");
        comma.AddRewardString("\r\n");
        // A text that starts with the level, a count right after the sign, and an entry that runs
        // to the end of the text.
        var open = new QuestInfo();
        open.AddReward("LV2 경험치 카드", "x12");
        open.AddRewardString(", ");
        open.AddReward("LV2 경험치 카드", "x 3");

        var parent = new Panel();
        var panel = new Panel();
        parent.Controls.Add(panel);
        ExpCardCalculator.Calculate(panel, new List<QuestInfo> { twoLines, single, comma, open });
        Assert.Equal(new[] { "Lv 1 경험치 카드 4장", "Lv 2 경험치 카드 15장", "Lv 3 경험치 카드 3장" }, panel.Controls.Cast<Control>().OrderBy(c => c.Top).Select(c => c.Text));
        Assert.Equal(75, parent.Height);

        ExpCardCalculator.Calculate(panel, new List<QuestInfo>());
        Assert.Empty(panel.Controls);
        Assert.Equal(30, parent.Height);
    }

    /// <summary>A reward line as QuestInfo.HtmlParser builds it.</summary>
    static void Line(QuestInfo quest, string label, string item, string count)
    {
        quest.AddRewardString(label + "보상 : ");
        quest.AddReward(item, count);
        quest.AddRewardString("\r\n");
    }

    static QuestInfo Quest(string label, string item, string count)
    {
        var quest = new QuestInfo();
        Line(quest, label, item, count);
        return quest;
    }
}
