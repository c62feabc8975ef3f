/*
 * Holds one map's metadata together with caches that are built lazily. LoadData creates an image
 * viewer for each image URL that is not the empty string, and creates an empty quest list once. It
 * returns true only on the call that created that list, so the caller knows to fill it.
 * LoadQuestData_ByFile then marks as cleared every cached quest whose name appears in
 * fileSaveData.clearQuest. MapSaveData carries the saved per-map state those flags come from.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace TosMapViewer
{
    public class MapDB
    {
        public bool bDrawWorldMap;
        public bool bSelected;

        public string name { get; set; }
        public int level { get; set; }
        public string imgURL_Inven { get; set; }
        public string imgURL_TosCamp { get; set; }
        public string questURL { get; set; }
        public bool hasWarp { get; set; }
        public Point worldMapPosition { get; set; }
        public bool isCleared;
        
        public MapSaveData fileSaveData { get; set; }

        public WebImgViewer imgCache_Inven {get; set;}
        public WebImgViewer imgCache_TosCamp {get; set;}

        public List<QuestInfo> questCache {get; set;}
        
        public Control controlCache {get; set;}

        public List<MapDB> lowerMaps {get;set;}

        public MapDB()
        {
            bDrawWorldMap = true;
            bSelected = false;
        }

        public override string ToString()
        {
            return "레벨 : " + level + "\r\n"
                + "맵 이름 : " + name + "\r\n"
                + "인벤 이미지 : " + imgURL_Inven + "\r\n"
                + "토스캠프 이미지 : " + imgURL_TosCamp + "\r\n"
                + "퀘스트 : " + questURL;
        }

        public bool LoadData(ref List<QuestInfo> questList)
        {
            bool bLoaded = false;
            // A null URL also passes the != "" test, so a viewer is built for it too.
            if (imgCache_Inven == null && imgURL_Inven != "")
            {
                imgCache_Inven = new WebImgViewer(imgURL_Inven);
            }
            if (imgCache_TosCamp == null && imgURL_TosCamp != "")
            {
                imgCache_TosCamp = new WebImgViewer(imgURL_TosCamp);
            }

            // Only the first call with a usable questURL returns true; later calls return false
            // because questCache is already set.
            if (questCache == null && questURL != "")
            {
                bLoaded = true;
                questCache = new List<QuestInfo>();
            }

            // The caller receives the cached list instance itself, or null when nothing was
            // cached.
            questList = questCache;

            return bLoaded;
        }

        public void LoadQuestData_ByFile()
        {
            // Does nothing until LoadData has created questCache, or when no save data is
            // attached.
            if (fileSaveData != null && questCache != null)
            {
                foreach (var quest in questCache)
                {
                    if (fileSaveData.clearQuest != null)
                    {
                        foreach (string questName in fileSaveData.clearQuest)
                        {
                            if (quest.questName == questName)
                            {
                                quest.isClear = true;
                                break;
                            }
                        }
                    }
                }
            }
        }
    }

    public class MapSaveData
    {
        public string mapName { get; set; }
        public List<string> clearQuest { get; set; }
        public bool mapClear { get; set; }
    }
}
