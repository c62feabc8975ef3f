/*
 * Builds the map list from a web page's text. The text of the first DIV whose id contains
 * "powerbbsContent" is split on '^' into records, and each record is split on '@' into fields. The
 * first record gives the maximum level, the current version and a download page. Every other
 * record becomes a MapDB that is linked to saved progress and grouped by world-map position.
 * HtmlParser returns at once after a parse has completed, and RegistShowMap asks the parent form
 * to refresh its views when parsing ends. DBSortRule orders maps by level or name.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Diagnostics;


namespace TosMapViewer
{
	public class DB
	{
		public static string version = "Beta4.3.1";

		public static int maxLevel;
		public bool bInited;
		bool showMapAfterInit;
		public Form1 _parent = null;
		List<MapDB> _db;

		public DB()
		{
			bInited = false;
			showMapAfterInit = false;
			_db = new List<MapDB>();
		}

		public DB(Form1 parent)
		{
			bInited = false;
			showMapAfterInit = false;
			_parent = parent;
			_db = new List<MapDB>();
		}

		public void Sort(DBSortRule sortRule)
		{
			_db.Sort(sortRule);
		}

		public List<MapDB> GetDB()
		{
			return _db;
		}

		public override string ToString()
		{
			string rtn = "";
			foreach (var it in _db)
			{
				rtn += it.ToString() + "\r\n\r\n";
			}
			return rtn;
		}

		public void HtmlParser(HtmlDocument htmlDocument, List<MapSaveData> fileSaveData)
		{
			if (bInited)
				return;

			if (_db == null)
			{
				_db = new List<MapDB>();
			}
			else
			{
				_db.Clear();
			}

			HtmlElementCollection divElements = htmlDocument.GetElementsByTagName("HTML")[0].GetElementsByTagName("DIV");
			var content = "";

			foreach (HtmlElement thisElement in divElements)
			{
				string thisId = thisElement.GetAttribute("id");
				if (thisId != null && thisId.IndexOf("powerbbsContent") != -1)
				{
					content = thisElement.InnerText;
					break;
				}
			}

			char[] STRTOP = { '^' };
			char[] STRMID = { '@' }; //nLevel dbMapName dbImgURL-Inven dbImgURL-tos.camp dbQuestURL dbWorldMapX dbWorldMapY... dbHasWarp( "1" or "0" )

			// If no DIV matches, content is empty, so the one record is "" and int.Parse on it
			// throws.
			string[] lines = content.Split(STRTOP);
			foreach (string thisLine in lines)
			{
				string[] parsedStr = thisLine.Split(STRMID);
				// The header record is recognised by text equality with the first record.
				if (thisLine == lines[0])
				{
					// 맨 위의 항목 : maxlevel : param[0], 버전 : param[1], 다운로드 페이지 : param[2]

					maxLevel = int.Parse(parsedStr[0]);
					if (version != parsedStr[1])
					{
						// 버전이 다르다(사이트에 현재 등록된 버전과 프로그램 버전이 다르다)
						if (MessageBox.Show("최신 버전이 등록되었습니다.\n확인 버튼을 누르면 최신 버전 다운로드 페이지로 이동합니다.\n", "버전 갱신", MessageBoxButtons.OKCancel) == DialogResult.OK)
						{
							Uri downloadUri;
							// The page opens only for an absolute http or https address; otherwise
							// nothing opens.
							if (Uri.TryCreate(parsedStr[2].Trim(), UriKind.Absolute, out downloadUri)
								&& (downloadUri.Scheme == Uri.UriSchemeHttp || downloadUri.Scheme == Uri.UriSchemeHttps))
							{
								Process.Start(downloadUri.AbsoluteUri);
							}
							bInited = true;
						}
					}
				}
				else
				{

					MapDB thisDB = new MapDB();
					// 맵 이름(name) 파서
					thisDB.level = int.Parse(parsedStr[0]);
					thisDB.name = parsedStr[1];
					// 맵 이미지 파서 : URL 읽기(dbImgURL-Inven / dbImgURL-TosCamp)

					thisDB.imgURL_Inven = parsedStr[2];
					thisDB.imgURL_TosCamp = parsedStr[3];

					thisDB.questURL = parsedStr[4];

					// The warp flag is optional; a record with seven fields leaves hasWarp at its
					// default.
					if(parsedStr.Length > 7 )
						thisDB.hasWarp = parsedStr[7] == "1";

					// 세계지도 그림 좌표 파서
					thisDB.worldMapPosition = new Point(int.Parse(parsedStr[5]), int.Parse(parsedStr[6]));
					// A map at the same point as an earlier one is hidden from the world map and
					// added to the lowerMaps of the first such map. For example, A and B both at
					// (100,50) gives B in A.lowerMaps.
					foreach (var it in _db)
					{
						if (it.worldMapPosition.X == thisDB.worldMapPosition.X) {
							if(it.worldMapPosition.Y == thisDB.worldMapPosition.Y)
							{
								// 위치가 겹치는 그림이 나타나면 세계지도 그림에 나타내지 않는다. 자세한 그림은 상위 맵의 그림에서 확인함
								thisDB.bDrawWorldMap = false;
								// 하위 맵으로 지정됨
								if (it.lowerMaps == null) { it.lowerMaps = new List<MapDB>(); }
								it.lowerMaps.Add(thisDB);
								break;
							}
						}
					}

					// 파일 데이터 동기화
					if (fileSaveData != null)
					{
						bool hasFileSave = false;
						foreach (var it in fileSaveData)
						{
							// Saved data is matched by map name. A map without a match gets a new
							// entry appended to the caller's list.
							if (thisDB.name == it.mapName)
							{
								thisDB.fileSaveData = it;
								hasFileSave = true;
								break;
							}
						}
						if (!hasFileSave)
						{
							MapSaveData data = new MapSaveData();
							data.mapClear = false;
							data.mapName = thisDB.name;
							thisDB.fileSaveData = data;
							fileSaveData.Add(data);
						}
					}
					_db.Add(thisDB);
				}
			}

			bInited = true;

			// 초기화시 맵 보여주기 요청
			if (showMapAfterInit)
			{
				showMapAfterInit = false;
				_parent.LeftMenuInit();
				_parent.Sort();
				_parent.ShowMapList();
			}
		}

		public void RegistShowMap()
		{
			showMapAfterInit = true;
		}
	}
	class DBPanel : Panel
	{
		public DBPanel()
		{
			this.DoubleBuffered = true;
			this.ResizeRedraw = true;
		}
	}

	public class DBSortRule : IComparer<MapDB>
	{
		public bool isLevel;
		public bool isUpper;
		public string detail;
		public int Compare(MapDB x, MapDB y)
		{
			int g;
			if (isLevel) { g = CompareLevel(x, y); }
			else { g = CompareName(x, y); }

			// isUpper negates the result, so the order is descending.
			if (isUpper) { g *= -1; }
			return g;
		}
		int CompareLevel(MapDB x, MapDB y)
		{
			// Only the sign matters: a lower level sorts first.
			return x.level - y.level;
		}
		int CompareName(MapDB x, MapDB y)
		{
			return x.name.CompareTo(y.name);
		}
	}
}
