/*
 * Keeps per-map quest progress in the XML file "TosMQViewer.savefile" in the working directory.
 * The constructor turns each child of the root element into a MapSaveData: its id attribute gives
 * the map name, each Quest child adds a cleared quest id, and a MapClear child marks the map
 * cleared. Save reuses the loaded document, or creates one with a TosMQViewerSave root. It finds
 * or appends one Map element per database map and rewrites its children from that map's quest
 * cache.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

namespace TosMapViewer
{
	public class FileManager
	{
		public List<MapSaveData> saveData { get; set; }
		private XmlDocument _document;

		public FileManager()
		{
			saveData = new List<MapSaveData>();
			FileInfo fileInfo = new FileInfo("TosMQViewer.savefile");
			if (fileInfo.Exists)
			{
				_document = new XmlDocument();
				// With no resolver, Load does not fetch external DTDs or entities.
				_document.XmlResolver = null;
				_document.Load("TosMQViewer.savefile");

				foreach (XmlNode it in _document.DocumentElement.ChildNodes)
				{
					MapSaveData data = new MapSaveData();
					data.mapName = it.Attributes["id"].Value;
					data.mapClear = false;

					// 파일 파서
					foreach (XmlNode it2 in it.ChildNodes)
					{
						switch (it2.Name)
						{
							case "Quest":
								{
									// clearQuest stays null for a map that has no Quest children.
									if (data.clearQuest == null)
									{
										data.clearQuest = new List<string>();
									}
									data.clearQuest.Add(it2.Attributes["id"].Value);
								}
								break;
							case "MapClear":
								{
									data.mapClear = true;
								}
								break;
						}
					}

					saveData.Add(data);
				}


			}
		}
		public void Save(DB database)
		{
			List<MapDB> mapData = database.GetDB();
			// _document is null only when no save file existed when this object was built.
			if (_document == null)
			{
				_document = new XmlDocument();
				_document.AppendChild(_document.CreateElement("TosMQViewerSave"));
			}
			XmlNode root = _document.GetElementsByTagName("TosMQViewerSave")[0];

			foreach (var it in mapData)
			{
				XmlNode thisNode = _document.CreateElement("Map");
				bool hasNode = false;
				// 이름 부여
				if (root.HasChildNodes)
				{
					for (int n = 0; n < root.ChildNodes.Count; ++n)
					{
						// The first Map element whose id equals the map name is reused.
						if (root.ChildNodes[n].Attributes["id"].Value == it.name)
						{
							thisNode = root.ChildNodes[n];
							hasNode = true;
							break;
						}
					}
				}
				if (!hasNode)
				{
					XmlAttribute thisName = _document.CreateAttribute("id");
					thisName.Value = it.name;
					thisNode.Attributes.SetNamedItem(thisName);
					root.AppendChild(thisNode);
				}
				// 퀘스트 목록 저장
				if (it.questCache != null)
				{
					// Clearing first keeps stale Quest and MapClear entries from piling up. Maps
					// without a quest cache are left as they were.
					while (thisNode.HasChildNodes)
					{
						thisNode.RemoveChild(thisNode.FirstChild);
					}
					// An empty quest cache also counts as cleared. For example, with 3 quests of
					// which 2 are clear, two Quest elements are written and no MapClear.
					bool isMapClear = true;
					foreach (var it2 in it.questCache)
					{
						if (it2.isClear)
						{
							XmlElement quest = _document.CreateElement("Quest");
							quest.SetAttribute("id", it2.questName);
							thisNode.AppendChild(quest);
						}
						else
						{
							isMapClear = false;
						}
					}
					if (isMapClear)
					{
						thisNode.AppendChild(_document.CreateElement("MapClear"));
					}
				}
			}
			_document.Save("TosMQViewer.savefile");
		}
	}
}
