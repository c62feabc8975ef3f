/*
 * Describes one quest and builds the quest list from a map's loaded HTML page. HtmlParser finds
 * the first DIV whose class contains tosDbQuestList. It reads each table row as level, name, start
 * map, start NPC and reward cell, and appends a QuestInfo for each row it keeps. Reward text is
 * accumulated through AddRewardString and AddReward into one string, which ToString prints under
 * the quest's heading. isClear starts false here and can be set by MapDB.LoadQuestData_ByFile.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace TosMapViewer
{
    public class QuestInfo
    {
        public int questLevel { get; set; }
        public string questName { get; set; }
        public string startMap { get; set; }
        public string startNPC { get; set; }
        public bool isClear {get;set;}

        /// <summary>
        /// Read-only from outside; only the two Add methods extend it, starting from the empty
        /// string set by the constructor.
        /// </summary>
        public string rewardItem 
        {     
            get
            {
                return _rewardItem;
            }
        }

        public QuestInfo()
        {
            _rewardItem = "";
        }

        public void AddRewardString(string str)
        {
            _rewardItem += str;
        }
        public void AddReward(string itemName, string count)
        {
            // Name and count are joined with no separator between them.
            _rewardItem += itemName + count;
        }
        private string _rewardItem;

        /// <summary>
        /// HTML 문서에서 퀘스트 목록을 파싱한다.
        /// 이미 파싱된 퀘스트 목록이 있거나 문서가 완성되지 않았으면 false를 반환한다.
        /// </summary>
        /// <param name="htmlDocument">파싱할 HTML 문서</param>
        /// <param name="fileSaveData">저장된 맵 데이터</param>
        /// <param name="questInfoList">파싱된 결과를 담을 퀘스트 정보 리스트</param>
        /// <returns>파싱을 마쳤으면 true 아니면 false</returns>
        public static bool HtmlParser(HtmlDocument htmlDocument, List<MapSaveData> fileSaveData, ref List<QuestInfo> questInfoList)
        {
            if (questInfoList == null)
                questInfoList = new List<QuestInfo>();
            else if (questInfoList.Count != 0)
                return false;

            if (htmlDocument != null)
            {
                HtmlElement element = htmlDocument.GetElementsByTagName("HTML")[0];

                // The first HTML element's outer HTML must contain the literal uppercase closing
                // tag before the page is treated as complete.
                if (element.OuterHtml.IndexOf("</HTML>") == -1)
                {
                    return false;
                }
                else
                {
                    HtmlElementCollection elements = element.GetElementsByTagName("DIV");

                    // 퀘스트 파싱하기
                    HtmlElement questTableRoot = null;
                    HtmlElement questTable = null;
                    foreach (HtmlElement node in elements)
                    {
                        string classname = node.GetAttribute("classname");
                        // This is a substring match on the attribute, so any class list containing
                        // the name qualifies; only the first such DIV and its first TABLE are
                        // used.
                        if (classname != null && classname.IndexOf("tosDbQuestList") != -1)
                        {
                            questTableRoot = node.GetElementsByTagName("TABLE")[0];
                            break;
                        }
                    }

                    // 퀘스트가 없을 경우
                    if (questTableRoot == null)
                    {
                        // A page without the quest DIV counts as finished with no quests: the list
                        // is emptied and true is returned.
                        questInfoList.Clear();
                        return true;
                    }

                    questTable = questTableRoot.GetElementsByTagName("TBODY")[0];

                    // This and the following checks clear any partial result and return false.
                    if (questTable == null)
                    {
                        questInfoList.Clear();
                        return false;
                    }

                    HtmlElementCollection questElements = questTable.GetElementsByTagName("TR");
                    if (questElements == null)
                    {
                        questInfoList.Clear();
                        return false;
                    }

                    foreach (HtmlElement subNode in questElements)
                    {
                        HtmlElementCollection tdElements = subNode.GetElementsByTagName("TD");
                        if (tdElements == null)
                        {
                            questInfoList.Clear();
                            return false;
                        }
                        QuestInfo quest = new QuestInfo();
                        // Cells are read by position, so each row needs at least five; int.Parse
                        // throws if the first cell is not a whole number.
                        quest.questLevel = int.Parse(tdElements[0].InnerText);
                        quest.questName = tdElements[1].InnerText;
                        quest.startMap = tdElements[2].InnerText;
                        quest.startNPC = tdElements[3].InnerText;

                        // Rows whose names contain either marker are dropped, and no QuestInfo is
                        // added for them.
                        if (quest.questName.IndexOf("전직]") == -1 && quest.questName.IndexOf("특성 익히기") == -1)
                        {
                            // A trailing bracketed tag is cut together with the character before
                            // '[': for "AB [C]", idx is 3 and "AB" is kept.
                            if (quest.questName[quest.questName.Length - 1] == ']')
                            {
                                int idx = quest.questName.LastIndexOf('[');
                                quest.questName = quest.questName.Substring(0, idx - 1);
                            }

                            // A reward cell without a list gives no reward lines.
                            HtmlElementCollection listElements = tdElements[4].GetElementsByTagName("UL");
                            HtmlElementCollection itemElements = listElements.Count == 0 ? listElements : listElements[0].GetElementsByTagName("LI");
                            foreach (HtmlElement itemNode in itemElements)
                            {
                                string origin = itemNode.OuterText;

                                int idx = origin.IndexOf(":");

                                // The label is the text before the colon minus one character, so
                                // "AB : x" yields "AB" followed by "보상 : ".
                                string outRewardString = origin.Substring(0, idx - 1);
                                outRewardString += "보상 : ";
                                quest.AddRewardString(outRewardString);

                                HtmlElementCollection spanElements = itemNode.GetElementsByTagName("SPAN");
                                foreach (HtmlElement spanNode in spanElements)
                                {
                                    string imgName = spanNode.GetElementsByTagName("IMG")[0].GetAttribute("title");
                                    string count = spanNode.InnerText;
                                    // Every SPAN after the first is preceded by ", ", and each
                                    // SPAN contributes its first IMG's title plus its own text as
                                    // the count.
                                    if (spanNode != spanElements[0])
                                    {
                                        quest.AddRewardString(", ");
                                    }
                                    
                                    quest.AddReward(imgName, count);
                                }
                                // Each reward list item ends with CRLF, giving one line per item
                                // in ToString.
                                quest.AddRewardString("\r\n");
                            }

                            quest.isClear = false;
                            
                            questInfoList.Add(quest);
                        }
                    }
                }
            }

            return true;
        }


        public override string ToString()
        {
            // Produces a heading such as "[12] Name (NPC : Npc)" followed by the reward lines.
            return "[" + questLevel + "] " + questName + " (NPC : " + startNPC + ")\r\n"
                + _rewardItem;
        }
    }
}
