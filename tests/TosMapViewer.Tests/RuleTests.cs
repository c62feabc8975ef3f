/*
 * Tests for filtering areas by level and Korean text, and for saving cleared quests through
 * FileManager. The Area and Quest helpers build the MapDB and QuestInfo records each test uses.
 * The save test saves three areas, reads them back with a new FileManager, then clears one more
 * quest and saves again on the same FileManager.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using TosMapViewer;
using Xunit;

public class RuleTests
{
    [Fact]
    public void FilterKeepsALevelWindowOfTenEitherSide()
    {
        // With "50" as the query, levels 40 and 60 pass while 39 and 61 fail, so the window is
        // inclusive at ten either side.
        Assert.True(MapFilter.Filter(Area("서부 숲", 40), "50"));
        Assert.True(MapFilter.Filter(Area("서부 숲", 60), "50"));
        Assert.False(MapFilter.Filter(Area("서부 숲", 39), "50"));
        Assert.False(MapFilter.Filter(Area("서부 숲", 61), "50"));
    }

    [Fact]
    public void FilterMatchesHangulJamoByJamo()
    {
        // A bare initial only at the start of the name.
        Assert.True(MapFilter.Filter(Area("골목길"), "ㄱ"));
        Assert.False(MapFilter.Filter(Area("수정 광산"), "ㄱ"));
        // A compound final split over two syllables, and a final that is the next initial.
        Assert.True(MapFilter.Filter(Area("골목길"), "곪"));
        Assert.True(MapFilter.Filter(Area("클라페다"), "클랖"));
        // ㅍ under 랖 is read as the initial of 페, so 클랍 fails because ㅂ is not ㅍ.
        Assert.False(MapFilter.Filter(Area("클라페다"), "클랍"));
        // Latin letters typed with the Korean layout off.
        Assert.True(MapFilter.Filter(Area("수정 광산"), "tnwjd"));
        Assert.False(MapFilter.Filter(Area("서부 숲"), "tnwjd"));
        // Korean then a Latin letter is no Latin input, for the second area as for the first.
        Assert.False(MapFilter.Filter(Area("서부 숲"), "수a"));
        Assert.False(MapFilter.Filter(Area("골목길"), "수a"));
    }

    [Fact]
    public void SaveWritesClearedQuestsAndUpdatesItsNodesOnTheNextSave()
    {
        // The save file is loaded later by a relative name, so the test first switches the current
        // directory.
        Directory.SetCurrentDirectory(App.NewFolder());
        var db = new DB();
        MapDB half = Area("서부 숲", 6, Quest("숲의 소리", true), Quest("늑대 사냥", false));
        db.GetDB().Add(half);
        db.GetDB().Add(Area("골목길", 12, Quest("수상한 그림자", true)));
        db.GetDB().Add(Area("오르샤", 30));

        var files = new FileManager();
        files.Save(db);
        List<MapSaveData> saved = new FileManager().saveData;
        Assert.Equal(new[] { "서부 숲", "골목길", "오르샤" }, saved.Select(d => d.mapName));
        Assert.Equal(new[] { "숲의 소리" }, saved[0].clearQuest);
        // One of two quests cleared leaves the area uncleared, 골목길 with all quests cleared counts
        // as cleared, and an area without quests saves a null list.
        Assert.False(saved[0].mapClear);
        Assert.True(saved[1].mapClear);
        Assert.Null(saved[2].clearQuest);

        half.questCache[1].isClear = true;
        files.Save(db);
        var document = new XmlDocument();
        document.Load("TosMQViewer.savefile");
        // Still three nodes after the second save, so existing entries are updated rather than
        // appended.
        Assert.Equal(3, document.DocumentElement.ChildNodes.Count);
        saved = new FileManager().saveData;
        Assert.Equal(new[] { "숲의 소리", "늑대 사냥" }, saved[0].clearQuest);
        Assert.True(saved[0].mapClear);
    }

    static MapDB Area(string name, int level = 1, params QuestInfo[] quests)
    {
        // With no quests passed, questCache is null, not an empty list.
        return new MapDB { name = name, level = level, questCache = quests.Length == 0 ? null : quests.ToList() };
    }

    static QuestInfo Quest(string name, bool clear)
    {
        return new QuestInfo { questName = name, isClear = clear };
    }
}
