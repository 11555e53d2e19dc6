/*
 * Provides typed reads of configuration values on top of one raw lookup, GetValue, which a derived
 * reader overrides to return the text after "key=" or null when the key is absent. Each Read
 * method calls GetValue once. It returns the caller's default only when the result is null, and
 * otherwise converts the text, raising FormatException with a message naming the section, key and
 * expected type when the text does not fit.
 */
using System;

namespace PelreMex.App.Model
{
    /// <summary>
    /// InIFileBase
    /// </summary>
    abstract class ClsIniFileBase
    {
        // エラーメッセージ
        private const string ERROR_READ = "Configuration file READ ERROR\n[{0}]\n{1}=\n" +
             "value is not {2}";

        /// <summary>
        /// Returns the specified string.
        /// </summary>
        /// <param name="section">セクション名</param>
        /// <param name="key">キー名</param>
        /// <returns></returns>
        protected virtual string GetValue(string section, string key)
        {
            // The base lookup returns an empty string, not null, so with no override the defaults
            // are never used. ReadInteger, ReadFloat and ReadBool then throw FormatException, and
            // ReadString returns an empty string.
            return "";
        }

        /// <summary>
        /// 整数値を取得します。
        /// </summary>
        /// <param name="section">セクション名</param>
        /// <param name="key">キー名</param>
        /// <param name="defaultValue">既定値</param>
        /// <exception cref="FormatException">値が int に属さない場合</exception> 
        /// <returns>キーの整数値、またはdefaultValue</returns>
        public int ReadInteger(string section, string key, int defaultValue)
        {
            string value = GetValue(section, key);
            // Null means the key is absent. A key present with nothing after '=' is not null, so
            // it reaches int.Parse and throws FormatException.
            if (value == null)
            {
                return defaultValue;
            }
            else
            {
                try
                {
                    // Only FormatException is rewrapped. A number outside the int range, such as
                    // 99999999999, escapes as OverflowException without the section and key
                    // message.
                    return int.Parse(value);
                }
                catch (FormatException)
                {
                    string message =
                        string.Format(ERROR_READ, section, key, "int");
                    throw new FormatException(message);
                }
            }
        }

        /// <summary>
        /// float値を取得します。
        /// </summary>
        /// <param name="section">セクション名</param>
        /// <param name="key">キー名</param>
        /// <param name="defaultValue">既定値</param>
        /// <exception cref="FormatException">値が float に属さない場合</exception> 
        /// <returns>キーのfloat値、またはdefaultValue</returns>
        public float ReadFloat(string section, string key, float defaultValue)
        {
            string value = GetValue(section, key);
            if (value == null)
            {
                return defaultValue;
            }
            else
            {
                try
                {
                    // float.Parse with no culture argument uses the current culture, so the
                    // decimal separator accepted depends on the machine's settings.
                    return float.Parse(value);
                }
                catch (FormatException)
                {
                    string message =
                        string.Format(ERROR_READ, section, key, "float");
                    throw new FormatException(message);
                }
            }
        }

        /// <summary>
        /// bool値を取得します。
        /// </summary>
        /// <param name="section">セクション名</param>
        /// <param name="key">キー名</param>
        /// <param name="defaultValue">既定値</param>
        /// <exception cref="FormatException">値が 1 か 0 でない場合</exception> 
        /// <returns>キーのbool値、またはdefaultValue</returns>
        public bool ReadBool(string section, string key, bool defaultValue)
        {
            string value = GetValue(section, key);
            if (value == null)
            {
                return defaultValue;
            }
            else
            {
                // Only the exact strings "1" and "0" are accepted. "true", "yes" or " 1" with a
                // leading space all throw FormatException.
                if (value == "1")
                {
                    return true;
                }
                else if (value == "0")
                {
                    return false;
                }
                string message =
                    string.Format(ERROR_READ, section, key, "bool");
                throw new FormatException(message);
            }
        }

        /// <summary>
        /// 文字列値を取得します。
        /// </summary>
        /// <param name="section">セクション名</param>
        /// <param name="key">キー名</param>
        /// <param name="defaultValue">既定値</param>
        /// <returns>キーの文字列値、またはdefaultValue</returns>
        public string ReadString(string section, string key, string defaultValue)
        {
            string str = GetValue(section, key);
            if (str == null)
            {
                return defaultValue;
            }

            // The combined escape has to be replaced first. For "a\r\nb" written literally, this
            // line gives a, CRLF, b. If the single escapes were replaced first, the same text
            // would give two CRLFs.
            str = str.Replace("\\r\\n", "\r\n");
            // A lone escaped \r also becomes CRLF, so every escape form ends up as the same line
            // break.
            str = str.Replace("\\r", "\r\n");
            str = str.Replace("\\n", "\r\n");

            return str;
        }
    }
}
