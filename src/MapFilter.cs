/*
 * Decides whether a map passes the search text. Filter treats an integer as a level window and
 * anything else as a name search. For a name search, CharDecom turns the search text and the map
 * name into five-row code arrays, holding initial, medial, final and two split-final parts per
 * character. NameFilter_Converted then looks for the search codes as a run inside the name. If the
 * text holds only digits and Latin letters and finds nothing, ConvertEnglishToKorean rebuilds it
 * as jamo codes from the letter tables and the match is retried. The decomposed search text and
 * its flag live in static fields rebuilt only when the text changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace TosMapViewer
{
    public class MapFilter
    {
        /// <summary>
        /// Indexed by letter minus 'A' here and minus 'a' in the lowercase tables. In the 초중 tables
        /// a negative entry v is read as medial index -1 - v, and a non-negative entry as an
        /// initial index. A negative 종성 entry sends the letter down ConvertEnglishWord종성's no-final
        /// path; otherwise the entry is used as a final index.
        /// </summary>
        private static int[] m대문자초중Tbl = {6, -18, 14, 11, 4, 5, 18, -9, -3, -5,  -1, -21, -19, -14, -4, -8, 8, 1, 2, 10, -7, 17, 13, 16, -13, 15};
        private static int[] m대문자종성Tbl = {16, -1, 23, 21, 7, 8, 27, -1, -1, -1,  -1, -1, -1, -1, -1, -1, 17, 2, 4, 20, -1, 26, 22, 25, -1, 24};
        private static int[] m소문자초중Tbl = {6, -18, 14, 11, 3, 5, 18, -9, -3, -5,  -1, -21, -19, -14, -2, -6, 7, 0, 2, 9, -7, 17, 12, 16, -13, 15};
        private static int[] m소문자종성Tbl = {16, -1, 23, 21, 7, 8, 27, -1, -1, -1,  -1, -1, -1, -1, -1, -1, 17, 1, 4, 19, -1, 26, 22, 25, -1, 24};

        /// <summary>
        /// Start of the precomposed syllable block; 자소나누기 subtracts it before splitting a syllable.
        /// </summary>
        static ushort mUniCode한글Base = 0xAC00;// 44032;
        static ushort mUniCode한글Last = 0xD7A3;// 55199;

        /// <summary>
        /// The index order of these strings matches what 자소나누기's 588/28 arithmetic yields, so
        /// indices from either source compare directly. Index 0 of the final table, a space, means
        /// no final.
        /// </summary>
        static string m초성Tbl = "ㄱㄲㄴㄷㄸㄹㅁㅂㅃㅅㅆㅇㅈㅉㅊㅋㅌㅍㅎ";
        static string m중성Tbl = "ㅏㅐㅑㅒㅓㅔㅕㅖㅗㅘㅙㅚㅛㅜㅝㅞㅟㅠㅡㅢㅣ";
        static string m종성Tbl = " ㄱㄲㄳㄴㄵㄶㄷㄹㄺㄻㄼㄽㄾㄿㅀㅁㅂㅄㅅㅆㅇㅈㅊㅋㅌㅍㅎ";

        /// <summary>
        /// Both tables are indexed by final index. The first gives a final index for the first
        /// part; the second gives an initial index for the second part, or -1. CharDecom copies
        /// them into rows 3 and 4, and IsAbleCombine searches them for a consonant pair.
        /// </summary>
        static int[] m종성분해Tbl1 = {0, 1, 2, 1, 4, 4, 4, 7, 8, 8, 8, 8, 8, 8, 8, 8, 16, 17, 17, 19, 20, 21, 22, 23, 24, 25, 26, 27};
        static int[] m종성분해Tbl2 = {-1, -1, -1, 9, -1, 12, 18, -1, -1, 0, 6, 7, 9, 16, 17, 18, -1, -1, 9, -1, -1, -1, -1, -1, -1, -1, -1, -1};

        /// <summary>
        /// Decomposition of the last search text. NameFilter rebuilds searchCode and bAllEnglish
        /// only when a different string arrives, while each map name is decomposed again on every
        /// call.
        /// </summary>
        static string searchFilterString = null;
        static int[,] searchCode;
        static int[,] searchCode_TransEng;
        static bool bAllEnglish;

        public static bool Filter(MapDB map, string filterString)
        {
            if (map == null)
                return true;

            if (filterString == "" || filterString == null)
            {
                return true;
            }

            int level;
            // Any text that parses as an int, including a negative one, is treated only as a level
            // search.
            if (int.TryParse(filterString, out level))
            {
                return LevelFilter(map, level);
            }

            int[,] nameCode;
            bool bParseResult = NameFilter(map, filterString, out nameCode);

            // bAllEnglish reflects the cached search text; the converted codes are rebuilt on
            // every retry rather than cached.
            if (bAllEnglish && bParseResult == false)
            {
                searchCode_TransEng = ConvertEnglishToKorean(filterString);
                bParseResult = NameFilter_Converted(nameCode, searchCode_TransEng);
            }

            return bParseResult;
        }

        /// <summary>
        /// Inclusive window of ten levels either side: a search for 50 keeps maps of level 40
        /// through 60 and drops 39 and 61.
        /// </summary>
        private static bool LevelFilter(MapDB map, int level)
        {
            bool bToggle = true;
            if (map.level < level - 10)
                bToggle = false;
            else if (map.level > level + 10)
                bToggle = false;

            return bToggle;
        }

        private static bool NameFilter(MapDB map, string searchString, out int[,] nameCode)
        {
            if (searchFilterString == null || searchFilterString != searchString)
            {
                searchFilterString = searchString;

                // CharDecom clears this when the search string holds anything but digits and
                // Latin letters; it is kept with the cached decomposition.
                bAllEnglish = true;
                CharDecom(searchString, out searchCode, true);

            }

            // Spaces are dropped from the name as well, so a search typed without spaces still
            // matches a spaced name.
            CharDecom(map.name, out nameCode, false);
            return NameFilter_Converted(nameCode, searchCode);
        }

        /// <summary>
        /// Tries every start column of the name. For each one it walks name column row and search
        /// column rowSearch together, breaking at the first mismatch. It returns true once the last
        /// search column has matched, so the search must appear as a contiguous run, apart from the
        /// extra name column a split final may consume.
        /// </summary>
        private static bool NameFilter_Converted(int[,] nameCode, int[,] searchCodeArray)
        {
            for (int col = 0; col < nameCode.GetLength(1); col++)
            {
                for (int row = col, rowSearch = 0; row < nameCode.GetLength(1) && rowSearch < searchCodeArray.GetLength(1); row++, rowSearch++)
                {
                    // 초성 필터
                    if (nameCode[0, row] != searchCodeArray[0, rowSearch])
                    {
                        // 영타로 검색할 경우 ㅎㅃ 같은 경우 예외처리
                        if (searchCodeArray[3, rowSearch] != -1 && nameCode[0, row] == m초성Tbl.IndexOf(m종성Tbl[searchCodeArray[3, rowSearch]]))
                        {
                            // 다음 글자 확인
                            if (row + 1 < nameCode.GetLength(1))
                            {
                                // Here the initials differ, but the name's initial equals the
                                // initial form of the search column's first split part. The match
                                // holds only if the next name column starts with the second part,
                                // and that column is then consumed too. This lets one search
                                // column built from a consonant pair span two name syllables.
                                if (nameCode[0, row + 1] == searchCodeArray[4, rowSearch])
                                {
                                    row++;
                                }
                                else
                                {
                                    break;
                                }
                            }
                            else
                            {
                                break;
                            }
                        }
                        else
                        {
                            break;
                        }
                    }
                    else
                    {
                        // 중성 필터
                        if (nameCode[1, row] != searchCodeArray[1, rowSearch] && searchCodeArray[1, rowSearch] != -1)
                        {
                            // A search medial of -1, as for a lone consonant, accepts any medial.
                            break;
                        }

                        // 종성 필터
                        if (nameCode[2, row] != searchCodeArray[2, rowSearch] && searchCodeArray[2, rowSearch] != -1 && searchCodeArray[2, rowSearch] != 0)
                        {
                            // The finals differ and the search column has one (neither -1 nor 0).
                            // If the name's final is the search final's first part, the second
                            // part must open the next name syllable, which is then consumed. So a
                            // compound final in the search matches a final split across two name
                            // syllables.
                            if (nameCode[2, row] == searchCodeArray[3, rowSearch])
                            {
                                if (row + 1 < nameCode.GetLength(1))
                                {
                                    if (nameCode[0, row + 1] == searchCodeArray[4, rowSearch])
                                    {
                                        row++;
                                    }
                                    else
                                    {
                                        break;
                                    }
                                }
                                else
                                {
                                    break;
                                }
                            }
                            else if (nameCode[3, row] == 0 || nameCode[3, row] == -1)
                            {
                                // The name syllable has no final, so the search final's row-3 part
                                // must reappear as the initial of the next name syllable, which is
                                // then consumed. For example, searching 각 matches the name 가기: 가
                                // has no final, and 기 begins with the initial form of ㄱ.
                                if (row + 1 < nameCode.GetLength(1))
                                {
                                    if (searchCodeArray[3, rowSearch] != -1)
                                    {
                                        if (nameCode[0, row + 1] == m초성Tbl.IndexOf(m종성Tbl[searchCodeArray[3, rowSearch]]))
                                        {
                                            row++;
                                        }
                                        else
                                        {
                                            break;
                                        }
                                    }
                                    else
                                    {
                                        break;
                                    }
                                }
                                else
                                {
                                    break;
                                }
                            }
                            else
                            {
                                break;
                            }
                        }
                    }

                    // A single search column with no medial and no final, such as a lone
                    // consonant, letter or digit, succeeds as soon as its initial matches.
                    if (1 == searchCodeArray.GetLength(1) && searchCodeArray[1, 0] == -1 && searchCodeArray[2, 0] == -1)
                        return true;

                    if (rowSearch + 1 == searchCodeArray.GetLength(1))
                    {
                        return true;
                    }
                }

                // That same one-column search gives up after start column 0, so it is only tested
                // against the name's first character: ㄱ matches a name starting with 가 but not one
                // with 가 later on.
                if (1 == searchCodeArray.GetLength(1) && searchCodeArray[1, 0] == -1 && searchCodeArray[2, 0] == -1)
                    return false;
            }

            // Also the result for an empty search array. Text made only of spaces gives one, so
            // such text hides every map.
            return false;

        }

        /// <summary>
        /// Writes one column per character of str, with spaces removed, and every row starts at -1.
        /// Digits and lowercase letters keep their code in row 0, and uppercase letters are folded
        /// to lowercase, so Latin matching ignores case. With isSearchCode, any character that is
        /// not a digit or Latin letter clears bAllEnglish.
        /// </summary>
        private static void CharDecom(string str, out int[,] outCode, bool isSearchCode)
        {
            str = String.Concat(str.Split(' '));
            outCode = new int[5,str.Length];

            ushort val;
            for (int i = 0; i < str.Length; i++)
            {
                char ch = str[i];
                val = Convert.ToUInt16(ch);

                outCode[0, i] = -1;
                outCode[1, i] = -1;
                outCode[2, i] = -1;
                outCode[3, i] = -1;
                outCode[4, i] = -1;

                if (val >= 0x30 && val <= 0x39)
                {   // 숫자
                    outCode[0, i] = val;
                }
                else if (val >= 0x41 && val <= 0x5A)
                {   // 알파벳 대문자
                    outCode[0, i] = val + 0x20;
                }
                else if (val >= 0x61 && val <= 0x7A)
                {   // 알파벳 소문자
                    outCode[0, i] = val;
                }
                else if (val >= 0x3100 && val <= 0x31FF)
                {   // 한글 초성
                    if (isSearchCode)
                        bAllEnglish = false;

                    // A bare consonant can hit both the initial and the final table. Its
                    // final-table hit only supplies the split parts in rows 3 and 4, and row 2
                    // returns to -1, so a lone consonant matches by initial with any medial or
                    // final.
                    outCode[0, i] = m초성Tbl.IndexOf(ch);
                    outCode[1, i] = m중성Tbl.IndexOf(ch);
                    outCode[2, i] = m종성Tbl.IndexOf(ch);

                    if (outCode[2, i] != -1)
                    {
                        outCode[3, i] = m종성분해Tbl1[outCode[2, i]];
                        outCode[4, i] = m종성분해Tbl2[outCode[2, i]];

                        outCode[2, i] = -1;                        
                    }

                }
                else if (val >= mUniCode한글Base && val <= 0xD7AF)
                {   // 한글 완성형
                    if (isSearchCode)
                        bAllEnglish = false;

                    // Row 2 comes back as 0 for a syllable without a final, so rows 3 and 4 are
                    // filled for every syllable: row 3 is 0 and row 4 is -1 in that case.
                    자소나누기(ch, out outCode[0, i], out outCode[1, i], out outCode[2, i]);

                    if (outCode[2, i] != -1)
                    {
                        outCode[3, i] = m종성분해Tbl1[outCode[2, i]];
                        outCode[4, i] = m종성분해Tbl2[outCode[2, i]];
                    }
                }
                else
                {   // 그 외
                    if (isSearchCode)
                        bAllEnglish = false;

                    // Other characters keep their raw code in row 0 and match only themselves.
                    outCode[0, i] = val;
                }
            }
        }

        /// <summary>
        /// Groups the letters of origin, with spaces removed, into syllables. The inner loop takes
        /// up to four letters into nonMixCode, calling ConvertEnglishWord초중 while currentIdx is 0
        /// or 1 and ConvertEnglishWord종성 after that. Each finished syllable is packed into
        /// convertCodeList with GetMixCode. The list is then unpacked into the same five-row layout
        /// that CharDecom produces.
        /// </summary>
        private static int[,] ConvertEnglishToKorean(string origin)
        {
            origin = String.Concat(origin.Split(' '));

            List<int> convertCodeList = new List<int>();

            int currentIdx;
            int 초중변환결과;
            int[] nonMixCode = new int[5];  // [0] ~ [4] = 초성 중성 종성 종성 분해1 종성 분해2
            for (int i = 0; i < origin.Length; i++)
            {
                nonMixCode[0] = -1;
                nonMixCode[1] = -1;
                nonMixCode[2] = -1;
                nonMixCode[3] = -1;
                nonMixCode[4] = -1;

                currentIdx = 0;

                for (; i < origin.Length && currentIdx <= 3; i++, currentIdx++)
                {
                    if (origin[i] >= '0' && origin[i] <= '9')
                    {
                        if (currentIdx != 0)
                        {
                            // A digit closes the syllable in progress, if any, and becomes a
                            // column of its own. Setting currentIdx to -1 tells the code after the
                            // inner loop that nothing is left to add.
                            convertCodeList.Add(GetMixCode(nonMixCode[0], nonMixCode[1], nonMixCode[2], nonMixCode[3], nonMixCode[4]));
                        }
                        convertCodeList.Add(GetMixCode(origin[i], -1, -1, -1, -1));
                        currentIdx = -1;
                        break;
                    }
                    else if (origin[i] >= 'A' && origin[i] <= 'Z')
                    {
                        int recycle;
                        // Positions 0 and 1 hold the initial and the medial. From position 2 on, a
                        // letter is tried as a final or as the start of the next syllable.
                        if (currentIdx <= 1)
                        {   // 초중성 검색

                            초중변환결과 = m대문자초중Tbl[origin[i] - 'A'];
                            recycle = ConvertEnglishWord초중(ref convertCodeList, ref nonMixCode, 초중변환결과, ref currentIdx);
                            if (recycle == 1)
                            {   // currentIdx = -1 가지고 복귀하기
                                break;
                            }
                            else if (recycle == 2)
                            {   // 다음 입력으로 진행
                                continue;
                            }
                            else if (recycle == 3)
                            {
                                // Return 3 means this letter paired with the held initial. ++i
                                // steps past it, offsetting the --i applied below to a syllable
                                // that has an initial.
                                ++i;
                                break;
                            }
                        }
                        else
                        {   // 종성 검색

                            recycle = ConvertEnglishWord종성(ref convertCodeList, ref nonMixCode, ref currentIdx, m대문자초중Tbl[origin[i] - 'A'], m대문자종성Tbl[origin[i] - 'A']);

                            if (recycle == 1)
                            {   // currentIdx = -1 가지고 복귀하기
                                break;
                            }
                        }

                    }
                    else if (origin[i] >= 'a' && origin[i] <= 'z')
                    {
                        int recycle;
                        if (currentIdx <= 1)
                        {   // 초중성 검색

                            초중변환결과 = m소문자초중Tbl[origin[i] - 'a'];
                            recycle = ConvertEnglishWord초중(ref convertCodeList, ref nonMixCode, 초중변환결과, ref currentIdx);
                            if (recycle == 1)
                            {   // currentIdx = -1 가지고 복귀하기
                                break;
                            }
                            else if (recycle == 2)
                            {   // 다음 입력으로 진행
                                continue;
                            }
                            else if (recycle == 3)
                            {
                                ++i;
                                break;
                            }
                        }
                        else
                        {   // 종성 검색

                            recycle = ConvertEnglishWord종성(ref convertCodeList, ref nonMixCode, ref currentIdx, m소문자초중Tbl[origin[i] - 'a'], m소문자종성Tbl[origin[i] - 'a']);

                            if (recycle == 1)
                            {   // currentIdx = -1 가지고 복귀하기
                                break;
                            }
                        }
                    }
                }

                // When the inner loop ends through its own increment, i already stands on the
                // first unused letter. The --i offsets the outer loop's i++ so that letter is not
                // skipped.
                if (currentIdx != -1)
                {
                    convertCodeList.Add(GetMixCode(nonMixCode[0], nonMixCode[1], nonMixCode[2], nonMixCode[3], nonMixCode[4]));

                    if (nonMixCode[0] != -1)
                        --i;
                }
            }

            int[,] outCode = new int[5, convertCodeList.Count];
            for (int i = 0; i < convertCodeList.Count; i++)
            {
                GetCodeByMixCode(convertCodeList[i], out outCode[0, i], out outCode[1, i], out outCode[2, i], out outCode[3, i], out outCode[4, i]);

                // A column holding only split parts, such as the consonant pair from return 3,
                // loses its initial. NameFilter_Converted then matches it through the split-part
                // check on two consecutive name initials.
                if (outCode[2, i] == -1 && outCode[3, i] != -1)
                {
                    outCode[0, i] = -1;
                }
            }

            return outCode;
        }

        /// <returns>
        /// 1 : Search Code -1 적용
        /// 2 : Retry Input
        /// 3 : Retry Input + i++
        /// </returns>
        private static int ConvertEnglishWord초중(ref List<int> convertCodeList, ref int[] tempCodeset, int tempCode, ref int currentIdx)
        {
            // A negative code is a medial stored as -1 - tempCode, so a code of -1 becomes medial
            // 0.
            if (tempCode < 0)
            {   // 중성
                // A medial with no initial yet becomes a syllable of its own; the caller breaks
                // and adds it.
                if (currentIdx == 0)
                {
                    tempCodeset[1] = -1 - tempCode;
                    currentIdx = 0;

                    return 1;
                }
                else if (tempCodeset[3] != -1)
                {
                    // A consonant pair is held: its first consonant becomes a syllable by itself,
                    // and the second starts a new syllable with this medial.
                    convertCodeList.Add(GetMixCode(tempCodeset[0], -1, -1, -1, -1));
                    tempCodeset[0] = tempCodeset[4];
                    tempCodeset[1] = -1 - tempCode;
                    tempCodeset[3] = -1;
                    tempCodeset[4] = -1;
                }
                else
                {
                    tempCodeset[1] = -1 - tempCode;
                }
            }
            else
            {   // 초성
                if (currentIdx == 0)
                {
                    currentIdx = 0;
                    tempCodeset[0] = tempCode;

                    return 2;
                }

                else if (IsAbleCombine(ref tempCodeset, tempCode, 0, tempCodeset[0], tempCode))
                    return 3;
                else
                {
                    // Two consonants that do not pair: the held one is flushed as a bare initial
                    // and the new one takes its place. currentIdx steps back so that position 1 is
                    // reached again.
                    convertCodeList.Add(GetMixCode(tempCodeset[0], tempCodeset[1], tempCodeset[2], tempCodeset[3], tempCodeset[4]));
                    currentIdx--;
                    tempCodeset[0] = tempCode;

                    return 2;
                }
            }

            return 0;
        }

        /// <returns>
        /// 1 : Search Code -1 적용
        /// 2 : Retry Input
        /// </returns>
        private static int ConvertEnglishWord종성(ref List<int> convertCodeList, ref int[] tempCodeset, ref int currentIdx, int 초중변환결과, int 종성변환결과)
        {
            // A letter without a final code: a medial, or a consonant entry that has no final
            // form.
            if (종성변환결과 < 0)
            {   // 중성/종성 이미 포함됨
                if (초중변환결과 < 0)
                {
                    // A vowel after a compound final: the syllable keeps the first part as its
                    // final, and the second part opens the next syllable with this medial.
                    if (tempCodeset[4] != -1)
                    {
                        convertCodeList.Add(GetMixCode(tempCodeset[0], tempCodeset[1], tempCodeset[3], -1, -1));
                        tempCodeset[0] = tempCodeset[4];
                        tempCodeset[1] = -1 - 초중변환결과;
                        tempCodeset[2] = -1;
                        tempCodeset[3] = -1;
                        tempCodeset[4] = -1;
                        currentIdx = 1;

                        return 2;
                    }
                    else if (tempCodeset[2] != -1)
                    {
                        // A vowel after a single final moves that final over as the initial of the
                        // next syllable.
                        convertCodeList.Add(GetMixCode(tempCodeset[0], tempCodeset[1], -1, -1, -1));
                        tempCodeset[0] = m초성Tbl.IndexOf(m종성Tbl[tempCodeset[2]]);
                        tempCodeset[1] = -1 - 초중변환결과;
                        tempCodeset[2] = -1;
                        currentIdx = 1;

                        return 2;
                    }
                    else if (tempCodeset[1] == 8 && 초중변환결과 == -1)
                    {
                        tempCodeset[1] = 9;
                        currentIdx = 1;
                    }
                    else if (tempCodeset[1] == 8 && 초중변환결과 == -2)
                    {
                        tempCodeset[1] = 10;
                        currentIdx = 1;
                    }
                    else if (tempCodeset[1] == 8 && 초중변환결과 == -21)
                    {
                        tempCodeset[1] = 11;
                        currentIdx = 1;
                    }
                    else if (tempCodeset[1] == 13 && 초중변환결과 == -5)
                    {
                        tempCodeset[1] = 14;
                        currentIdx = 1;
                    }
                    else if (tempCodeset[1] == 13 && 초중변환결과 == -6)
                    {
                        tempCodeset[1] = 15;
                        currentIdx = 1;
                    }
                    else if (tempCodeset[1] == 13 && 초중변환결과 == -21)
                    {
                        tempCodeset[1] = 16;
                        currentIdx = 1;
                    }
                    else if (tempCodeset[1] == 18 && 초중변환결과 == -21)
                    {
                        tempCodeset[1] = 19;
                        currentIdx = 1;
                    }
                    else
                    {
                        // No merge applies: the syllable is closed and the medial becomes a column
                        // of its own. Return 1 with currentIdx -1 makes the caller break without
                        // adding anything again.
                        convertCodeList.Add(GetMixCode(tempCodeset[0], tempCodeset[1], tempCodeset[2], tempCodeset[3], tempCodeset[4]));
                        convertCodeList.Add(GetMixCode(-1, -1 - 초중변환결과, -1, -1, -1));
                        currentIdx = -1;

                        return 1;
                    }
                }
                else
                {
                    convertCodeList.Add(GetMixCode(tempCodeset[0], tempCodeset[1], tempCodeset[3], tempCodeset[4], tempCodeset[5]));
                    tempCodeset[0] = 초중변환결과;
                    tempCodeset[1] = -1;
                    tempCodeset[2] = -1;
                    tempCodeset[3] = -1;
                    tempCodeset[4] = -1;
                    currentIdx = 0;

                    return 2;
                }
            }
            else
            {   // 이하 초중+종성 검색
                // A consonant with a final code becomes the final when the syllable has none yet.
                if (tempCodeset[2] == -1)
                {
                    tempCodeset[2] = 종성변환결과;
                }
                else if (tempCodeset[4] != -1)
                {
                    // A compound final is already held, so the syllable closes and this consonant
                    // starts the next one.
                    convertCodeList.Add(GetMixCode(tempCodeset[0], tempCodeset[1], tempCodeset[2], tempCodeset[3], tempCodeset[4]));
                    tempCodeset[0] = 초중변환결과;
                    tempCodeset[1] = -1;
                    tempCodeset[2] = -1;
                    tempCodeset[3] = -1;
                    tempCodeset[4] = -1;
                    currentIdx = 0;
                }
                else
                {
                    // A single final is held, so IsAbleCombine tries its initial form with this
                    // consonant as a pair. On success, slot 2 becomes the compound final, and
                    // --currentIdx keeps the position unchanged after the caller's increment.
                    int 종성_초성 = m초성Tbl.IndexOf(m종성Tbl[tempCodeset[2]]);
                    bool bSkipConvert;
                    if (종성_초성 != -1)
                    {
                        bSkipConvert = IsAbleCombine(ref tempCodeset, 초중변환결과, 2, 종성_초성, 초중변환결과);
                    }
                    else
                        bSkipConvert = false;

                    if (bSkipConvert)
                    {
                        --currentIdx;

                        return 2;
                    }
                    else
                    {
                        convertCodeList.Add(GetMixCode(tempCodeset[0], tempCodeset[1], tempCodeset[2], tempCodeset[3], tempCodeset[4]));
                        tempCodeset[0] = 초중변환결과;
                        tempCodeset[1] = -1;
                        tempCodeset[2] = -1;
                        tempCodeset[3] = -1;
                        tempCodeset[4] = -1;
                        currentIdx = 0;
                    }
                }
            }

            return 0;
        }

        /// <summary>
        /// Checks whether initial first followed by initial second forms an entry of the split
        /// tables. On a hit it writes the entry's first part into slot 3 and tempCode into slot 4,
        /// and for a final (codesetIdx 2) the compound final itself into slot 2.
        /// The early false assumes entries are ordered by their first part.
        /// </summary>
        private static bool IsAbleCombine(ref int[] tempCodeset, int tempCode, int codesetIdx, int first, int second)
        {
            for (int i = 0; i < m종성분해Tbl1.Length; i++)
            {
                if (m초성Tbl[first] == m종성Tbl[m종성분해Tbl1[i]])
                {
                    if (second == m종성분해Tbl2[i])
                    {
                        tempCodeset[3] = m종성분해Tbl1[i];
                        tempCodeset[4] = tempCode;
                        if (codesetIdx == 2)
                            tempCodeset[2] = i;
                        return true;
                    }
                }
                else if (m종성Tbl.IndexOf(m초성Tbl[first]) < m종성분해Tbl1[i] - 1)
                    return false;
            }
            return false;
        }

        /// <summary>
        /// Packs five 6-bit fields, initial highest, into one int. Each value is masked with 0x3F,
        /// so -1 is stored as 63 and read back as -1 by GetCodeByMixCode. Values 0 to 62 survive
        /// the round trip, and digit codes 48 to 57 fit. Example: (0, 0, -1, -1, -1) packs to 63
        /// &lt;&lt; 12 | 63 &lt;&lt; 6 | 63.
        /// </summary>
        private static int GetMixCode(int 초성Code, int 중성Code, int 종성Code, int 종성분해1Code, int 종성분해2Code)
        {
            return ((((0
                + (초성Code & 0x3F) << 6)
                + (중성Code & 0x3F) << 6)
                + (종성Code & 0x3F) << 6)
                + (종성분해1Code & 0x3F) << 6)
                + (종성분해2Code & 0x3F);
        }

        private static void GetCodeByMixCode(int mixCode, out int 초성Code, out int 중성Code, out int 종성Code, out int 종성분해1Code, out int 종성분해2Code)
        {
            종성분해2Code = mixCode & 0x3F;
            if (종성분해2Code == 0x3F)
            {
                종성분해2Code = -1;
            }
            mixCode >>= 6;
            종성분해1Code = mixCode & 0x3F;
            if (종성분해1Code == 0x3F)
            {
                종성분해1Code = -1;
            }
            mixCode >>= 6;
            종성Code = mixCode & 0x3F;
            if (종성Code == 0x3F)
            {
                종성Code = -1;
            }
            mixCode >>= 6;
            중성Code = mixCode & 0x3F;
            if (중성Code == 0x3F)
            {
                중성Code = -1;
            }
            mixCode >>= 6;
            초성Code = mixCode & 0x3F;
            if (초성Code == 0x3F)
            {
                초성Code = -1;
            }
        }


        /// <summary>
        /// Uses the standard precomposed layout, code - 0xAC00 = (initial × 21 + medial) × 28 +
        /// final. So 0xAC00 gives 0, 0, 0, and 0xAC00 + 588 + 28 + 1 gives 1, 1, 1. A character
        /// below 0xAC00 yields a negative difference and negative indices.
        /// </summary>
        public static void 자소나누기(char c한글자, out int i초성Idx, out int i중성Idx, out int i종성Idx)
        {
            int hangul_val = Convert.ToUInt16(c한글자) - mUniCode한글Base;

            i초성Idx = hangul_val / (21 * 28);
            hangul_val = hangul_val % (21 * 28);

            i중성Idx = hangul_val / (28);
            hangul_val = hangul_val % (28);

            i종성Idx = hangul_val;
        }


    }
}
