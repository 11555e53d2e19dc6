/*
 * Reads values from an INI-style text file by reopening it and scanning from the top on every
 * lookup. The scan first finds a line that is exactly "[section]", then returns the text after the
 * first '=' on a line whose key matches exactly, stopping at the next section header or at end of
 * file. No state is kept between calls apart from the file name, so each read reflects the file's
 * current contents, and errors from opening the file propagate to the caller.
 */
using System;
using System.IO;

namespace PelreMex.App.Model
{
    /// <summary>
    /// 読み込み専用のIni形式のファイルを扱うクラス
    /// </summary>
    class ClsIniFileReader : ClsIniFileBase
    {
        /// <summary>
        /// The path is only stored; whether the file exists is first checked when GetValue opens
        /// it.
        /// </summary>
        string _fileName;

        /// <summary>
        /// クラスのコンストラクタ
        /// </summary>
        /// <param name="fileName">ファイル名</param>
        public ClsIniFileReader(string fileName)
        {
            _fileName = fileName;
        }

        /// <summary>
        /// Returns the specified string.
        /// </summary>
        /// <param name="section">セクション名</param>
        /// <param name="key">キー名</param>
        /// <returns></returns>
        protected override string GetValue(string section, string key)
        {
            bool isSection = false;

            // Opens the file anew for each key, so reading many keys costs one full scan per key.
            using (StreamReader sr = new StreamReader(_fileName))
            {
                string line;
                int length;

                //ファイルの最後まで読み込む
                while (null != (line = sr.ReadLine()))
                {
                    //""ブランク、";" コメント文章
                    if (line == ""
                    || line[0] == ';')
                    {
                        continue;
                    }

                    length = line.Length;//文字列の長さを取得
                    if (isSection == false)//セクション名を検索中
                    {
                        // The header must match exactly, so "[Audio]" matches section "Audio" but
                        // "[ Audio ]" does not. The length test rejects "[]".
                        if (length > 2
                        && line[0] == '['
                        && line[length - 1] == ']'
                        && section == line.Substring(1, length - 2))
                        {
                            isSection = true;
                            continue;
                        }
                    }
                    else//セクション名が見つかったら、
                    {
                        // The key is the whole text before the first '='. For "Port=5004" the
                        // value is "5004"; for "Port = 5004" the key is "Port " and does not match
                        // "Port". The value may itself contain '='.
                        int indexOfEqualMark = line.IndexOf('=');
                        if (indexOfEqualMark > 0
                        && key == line.Substring(0, indexOfEqualMark))
                        {
                            // The first matching key in the section wins, and later duplicates are
                            // never read.
                            return line.Substring(indexOfEqualMark + 1,
                                 length - indexOfEqualMark - 1);
                        }
                        else if (length > 2
                        && line[0] == '['
                        && line[length - 1] == ']')
                        {
                            // Reaching the next header means the key is absent from this section,
                            // and returning null makes the caller use its default.
                            return null;//セクションが変わったとき
                        }
                    }
                }
            }
            return null;//ファイルのEOFに達したとき
        }
    }
}
