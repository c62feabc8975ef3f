using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;

namespace TosMapViewer
{
	public class ExpCardCalculator
	{
		/// <summary>
		/// Parses each reward text for entries such as "LV3 경험치 ... x2", adds the counts per card
		/// level 1 to 15, then rebuilds the panel labels, highest level first.
		/// </summary>
		public static void Calculate(Panel panel, List<QuestInfo> quests)
		{
			nCards = new int[15];

			foreach (var it in quests)
			{
				string[] keyword = { ", ", "경험치", "LV" };
				int k0 = 0;
				int k1 = 0;
				int k2 = 0;
				
				while (true)
				{
					// 세부내용 하나하나 읽기
					if (k0 == -1) { break; }
					k1 = it.rewardItem.IndexOf(keyword[1], k0);
					if (k1 == -1) { break; }
					// Steps back six characters before the keyword, but not past the start of the text,
					// so the search lands on the "LV" that precedes it.
					k1 = Math.Max(k1 - 6, 0);
					k1 = it.rewardItem.IndexOf(keyword[2], k1);
					k1 += keyword[2].Length;
					k2 = it.rewardItem.IndexOf(' ', k1);
					int cardLevel = int.Parse(it.rewardItem.Substring(k1, k2 - k1));

					k2 = it.rewardItem.IndexOf(keyword[0], k1);
					int cardCount;

					int rn = it.rewardItem.IndexOf("\r\n", k1);
					k1 = it.rewardItem.IndexOf('x', k1);

					// An entry ends at the next ", " or line break, whichever is found first; with
					// neither, it runs to the end of the text.
					if (rn != -1 && (k2 == -1 || rn < k2))
					{
						k2 = rn;
					} else if (k2 == -1)
					{
						k2 = it.rewardItem.Length;
					}

					// An 'x' past the end of this entry belongs to the next one, so the count here
					// defaults to 1.
					if (k1 == -1 || k1 > k2)
					{
						cardCount = 1;
					} else
					{
						k1 += 1;
						k2 -= 1;
						string tstr = it.rewardItem.Substring(k1, k2 - k1 + 1);
						cardCount = int.Parse(tstr);
					}

					// cardLevel must be 1 to 15, or the array index throws.
					nCards[cardLevel - 1] += cardCount;
					k0 = k2;
				}
			}
			foreach (var it in panel.Controls.Cast<Control>().ToList())
			{
				it.Dispose();
			}
			panel.Controls.Clear();
			// Docking to Top stacks each new label above the earlier ones, so adding from the
			// highest level leaves level 1 at the top.
			for (int n = nCards.Length - 1; n >= 0; n--)
			{
				if (nCards[n] != 0)
				{
					panel.Controls.Add(CreateLabel("Lv " + (n + 1) + " 경험치 카드 " + nCards[n] + "장", DockStyle.Top));
				}
			}
			
			// 부모 컨테이너 크기 재조정
			Size size = panel.Parent.Size;
			// Each label is given 25 pixels; an empty list keeps 30 so the box stays visible.
			size.Height = panel.Controls.Count * 25;
			if (panel.Controls.Count == 0)
			{
				size.Height = 30;
			}
			panel.Parent.Size = size;
		}

		static Label CreateLabel(string Text, DockStyle dockStyle)
		{
			Label label = new Label();
			Font font = new Font("맑은 고딕", 10, FontStyle.Bold);
			Padding padding = new Padding(10, 0, 0, 0);

			label.Dock = dockStyle;
			label.TextAlign = ContentAlignment.MiddleLeft;
			label.Font = font;
			label.Disposed += delegate { font.Dispose(); };
			label.AutoSize = false;

			label.Text = Text;
			label.Padding = padding;
			return label;
		}
		static int[] nCards;
	}
}
