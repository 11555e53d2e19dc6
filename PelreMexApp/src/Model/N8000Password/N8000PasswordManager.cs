/*
 * Turns a password of up to 16 characters into a 40-digit string and back, using the system name
 * given to the constructor as the key. EncryptPassword pads the password and the key to 16
 * characters with NUL. It XORs each password character with one key character and with both of
 * their indices while shuffling positions. It then packs the 16 low bytes into four 32-bit
 * integers and prints each as 10 digits. DecryptPassword parses the four numbers, unpacks the
 * bytes, applies the same XORs through the reverse position mapping and stops at the first NUL.
 */
using System;

namespace PelreMex.App.Model.N8000Password
{
    /// <summary>
    /// N8000の暗号化ロジックを実装するクラス。
    /// </summary>
    public class N8000PasswordManager : IManagePassword
    {
        #region 定数	
        /// <summary>
        /// N8000の最大パスワード長。
        /// </summary>
        private const int maxPasswordLength = 40;

        /// <summary>
        /// N8000の最大キー長。
        /// </summary>
        private const int maxKeyLength = 16;
        #endregion

        #region メンバ変数
        /// <summary>
        /// 暗号に用いるキー。
        /// </summary>
        private string key;
        #endregion

        # region コンストラクタ
        /// <summary>
        /// The key is kept as given. Both methods read key.Length, so systemName must be non-null.
        /// A name longer than 16 characters makes EncryptPassword return null and DecryptPassword
        /// return an empty string.
        /// </summary>
        public N8000PasswordManager(string systemName)
        {
            key = systemName;
        }
        #endregion

        #region メソッド
        /// <summary>
        /// パスワードを暗号化するメソッド。3.1.19A準拠。
        /// </summary>
        /// <param name="plainTextPassword">暗号化するパスワード。</param>
        /// <returns>暗号化されたパスワード。</returns>
        /// <remarks>暗号化に失敗したらnullを返す。</remarks>
        public string EncryptPassword(string plainTextPassword)
        {
            //暗号化で使う定数
            int length = N8000PasswordManager.maxKeyLength;

            //パスワードまたはキーが長すぎれば処理中断
            if (plainTextPassword.Length > length
                || key.Length > length)
            {
                // Null signals a password or key longer than 16 characters; a 17-character
                // password, for example, never reaches the encoding.
                return null;
            }

            //暗号化前データ
            char[] plainDatas = new char[N8000PasswordManager.maxKeyLength];
            //暗号化キー
            char[] keys = new char[N8000PasswordManager.maxKeyLength];

            //入力データの加工
            for (int loopCnt = 0; loopCnt < length; loopCnt++)
            {
                // Each position below 16 takes the password character or a NUL, and likewise for
                // the key, so both arrays always hold exactly 16 entries. For example, password
                // "abc" fills indices 0 to 2 and leaves 3 to 15 as NUL.
                if (loopCnt < plainTextPassword.Length)
                {
                    plainDatas[loopCnt] = plainTextPassword[loopCnt];
                }
                else
                {
                    plainDatas[loopCnt] = '\0';
                }

                if (loopCnt < key.Length)
                {
                    keys[loopCnt] = key[loopCnt];
                }
                else
                {
                    keys[loopCnt] = '\0';
                }
            }

            //暗号化
            char[] encryptedDatas = new char[N8000PasswordManager.maxKeyLength];
            // Each output slot XORs one password character with one key character and with both of
            // their source indices. 11 ^ 2 is 9, so with 'A' (65) at password index 11 and 'B'
            // (66) at key index 2, this slot becomes 65 ^ 66 ^ 9 = 10. Every password index and
            // every key index is used exactly once across the 16 rows, which is what lets
            // DecryptPassword invert the mapping.
            encryptedDatas[0] = (char)(plainDatas[11] ^ keys[2] ^ 11 ^ 2);
            encryptedDatas[1] = (char)(plainDatas[6] ^ keys[5] ^ 6 ^ 5);
            encryptedDatas[2] = (char)(plainDatas[1] ^ keys[8] ^ 1 ^ 8);
            encryptedDatas[3] = (char)(plainDatas[12] ^ keys[15] ^ 12 ^ 15);
            // Here 7 ^ 7 cancels to 0, as 13 ^ 13 does two rows below. The rows using key index 0
            // or password index 0 simply leave out an XOR with 0, so every row follows the same
            // rule.
            encryptedDatas[4] = (char)(plainDatas[7] ^ keys[7] ^ 7 ^ 7);
            encryptedDatas[5] = (char)(plainDatas[2] ^ keys[10] ^ 2 ^ 10);
            encryptedDatas[6] = (char)(plainDatas[13] ^ keys[13] ^ 13 ^ 13);
            encryptedDatas[7] = (char)(plainDatas[8] ^ keys[0] ^ 8);
            encryptedDatas[8] = (char)(plainDatas[3] ^ keys[1] ^ 3 ^ 1);
            encryptedDatas[9] = (char)(plainDatas[14] ^ keys[4] ^ 14 ^ 4);
            encryptedDatas[10] = (char)(plainDatas[9] ^ keys[11] ^ 9 ^ 11);
            encryptedDatas[11] = (char)(plainDatas[4] ^ keys[14] ^ 4 ^ 14);
            encryptedDatas[12] = (char)(plainDatas[15] ^ keys[3] ^ 15 ^ 3);
            encryptedDatas[13] = (char)(plainDatas[10] ^ keys[6] ^ 10 ^ 6);
            encryptedDatas[14] = (char)(plainDatas[5] ^ keys[9] ^ 5 ^ 9);
            encryptedDatas[15] = (char)(plainDatas[0] ^ keys[12] ^ 12);

            //暗号化したデータを文字列にする
            int[] parts = new int[4];
            // Only the low 8 bits of each encrypted character are kept, packed big-endian four to
            // an int. A password or key character above U+00FF therefore loses its high bits and
            // does not come back unchanged.
            parts[0] = ((encryptedDatas[0] & 0x000000ff) << 24) | ((encryptedDatas[1] & 0x000000ff) << 16) | ((encryptedDatas[2] & 0x000000ff) << 8) | ((encryptedDatas[3] & 0x000000ff));
            parts[1] = ((encryptedDatas[4] & 0x000000ff) << 24) | ((encryptedDatas[5] & 0x000000ff) << 16) | ((encryptedDatas[6] & 0x000000ff) << 8) | ((encryptedDatas[7] & 0x000000ff));
            parts[2] = ((encryptedDatas[8] & 0x000000ff) << 24) | ((encryptedDatas[9] & 0x000000ff) << 16) | ((encryptedDatas[10] & 0x000000ff) << 8) | ((encryptedDatas[11] & 0x000000ff));
            parts[3] = ((encryptedDatas[12] & 0x000000ff) << 24) | ((encryptedDatas[13] & 0x000000ff) << 16) | ((encryptedDatas[14] & 0x000000ff) << 8) | ((encryptedDatas[15] & 0x000000ff));
            // D10 pads each part with leading zeros to 10 digits; for example, a part of 1 prints
            // as 0000000001. A non-negative int never has more than 10 digits, so four such parts
            // give the 40 characters that DecryptPassword requires.
            string encryptedPassword = string.Format("{0, 10:D10}", parts[0])
                + string.Format("{0, 10:D10}", parts[1])
                + string.Format("{0, 10:D10}", parts[2])
                + string.Format("{0, 10:D10}", parts[3]);

            return encryptedPassword;
        }

        /// <summary>
        /// パスワードを平文にするメソッド。3.1.19A準拠。
        /// </summary>
        /// <param name="encryptedPassword">暗号化されたパスワード。</param>
        /// <returns>暗号化されていないパスワード。</returns>
        /// <remarks>複合に失敗した場合はnullを返す。</remarks>
        public string DecryptPassword(string encryptedPassword)
        {
            // Null or empty input yields an empty string instead of an exception.
            if (String.IsNullOrEmpty(encryptedPassword))
            {
                return String.Empty;
            }

            //暗号化されたパスワードの長さやキーの長さ等に矛盾があれば失敗
            if (encryptedPassword.Length != N8000PasswordManager.maxPasswordLength
                || key.Length > N8000PasswordManager.maxKeyLength)
            {
                // A length other than 40, or a key longer than 16 characters, also yields an empty
                // string. A part that fails to parse below yields null instead, so there are two
                // different failure values.
                return String.Empty;
            }

            //変数用意
            string[] parts = new string[4];
            char[] inputKeys = new char[N8000PasswordManager.maxKeyLength];
            char[] decryptDatas = new char[N8000PasswordManager.maxKeyLength];
            char[] plainDatas = new char[N8000PasswordManager.maxKeyLength];
            int[] encryptedNumericDatas = new int[4];

            //10桁の数字を4つ取り出し、数値に変換
            for (int loopCnt = 0; loopCnt < 4; loopCnt++)
            {
                // Takes 10-character slices at offsets 0, 10, 20 and 30 and parses each one as an
                // int.
                parts[loopCnt] = encryptedPassword.Substring(10 * loopCnt, 10);
                if (int.TryParse(parts[loopCnt], out encryptedNumericDatas[loopCnt]) == false)
                {
                    //10桁の数字が変換できなかったら失敗
                    return null;
                }
            }

            //入力キーを作る
            for (int loopCnt = 0; loopCnt < N8000PasswordManager.maxKeyLength; loopCnt++)
            {
                // The key is padded with NUL exactly as in EncryptPassword, because any difference
                // would change every XOR and garble the result.
                if (loopCnt < key.Length)
                {
                    inputKeys[loopCnt] = key[loopCnt];
                }
                else
                {
                    inputKeys[loopCnt] = '\0';
                }
            }

            //複合化前データを作る
            decryptDatas[0] = (char)((encryptedNumericDatas[0] >> 24) & 0xff);
            // Unpacks each int big-endian into four bytes, undoing the packing in EncryptPassword:
            // the top byte of the first int becomes slot 0 and its low byte becomes slot 3.
            decryptDatas[1] = (char)((encryptedNumericDatas[0] >> 16) & 0xff);
            decryptDatas[2] = (char)((encryptedNumericDatas[0] >> 8) & 0xff);
            decryptDatas[3] = (char)(encryptedNumericDatas[0] & 0xff);
            decryptDatas[4] = (char)((encryptedNumericDatas[1] >> 24) & 0xff);
            decryptDatas[5] = (char)((encryptedNumericDatas[1] >> 16) & 0xff);
            decryptDatas[6] = (char)((encryptedNumericDatas[1] >> 8) & 0xff);
            decryptDatas[7] = (char)(encryptedNumericDatas[1] & 0xff);
            decryptDatas[8] = (char)((encryptedNumericDatas[2] >> 24) & 0xff);
            decryptDatas[9] = (char)((encryptedNumericDatas[2] >> 16) & 0xff);
            decryptDatas[10] = (char)((encryptedNumericDatas[2] >> 8) & 0xff);
            decryptDatas[11] = (char)(encryptedNumericDatas[2] & 0xff);
            decryptDatas[12] = (char)((encryptedNumericDatas[3] >> 24) & 0xff);
            decryptDatas[13] = (char)((encryptedNumericDatas[3] >> 16) & 0xff);
            decryptDatas[14] = (char)((encryptedNumericDatas[3] >> 8) & 0xff);
            decryptDatas[15] = (char)(encryptedNumericDatas[3] & 0xff);

            //複合化
            plainDatas[0] = (char)(decryptDatas[15] ^ inputKeys[12] ^ 12);
            // Each password index is recovered from the slot EncryptPassword wrote it to, using
            // the same key index and index constants, and XOR undoes itself. Continuing the
            // earlier example, slot 0 holding 10 gives 10 ^ 66 ^ 11 ^ 2 = 65, so 'A' comes back at
            // index 11 in the plainDatas[11] row.
            plainDatas[1] = (char)(decryptDatas[2] ^ inputKeys[8] ^ 1 ^ 8);
            plainDatas[2] = (char)(decryptDatas[5] ^ inputKeys[10] ^ 2 ^ 10);
            plainDatas[3] = (char)(decryptDatas[8] ^ inputKeys[1] ^ 3 ^ 1);
            plainDatas[4] = (char)(decryptDatas[11] ^ inputKeys[14] ^ 4 ^ 14);
            plainDatas[5] = (char)(decryptDatas[14] ^ inputKeys[9] ^ 5 ^ 9);
            plainDatas[6] = (char)(decryptDatas[1] ^ inputKeys[5] ^ 6 ^ 5);
            plainDatas[7] = (char)(decryptDatas[4] ^ inputKeys[7] ^ 7 ^ 7);
            plainDatas[8] = (char)(decryptDatas[7] ^ inputKeys[0] ^ 8);
            plainDatas[9] = (char)(decryptDatas[10] ^ inputKeys[11] ^ 9 ^ 11);
            plainDatas[10] = (char)(decryptDatas[13] ^ inputKeys[6] ^ 10 ^ 6);
            plainDatas[11] = (char)(decryptDatas[0] ^ inputKeys[2] ^ 11 ^ 2);
            plainDatas[12] = (char)(decryptDatas[3] ^ inputKeys[15] ^ 12 ^ 15);
            plainDatas[13] = (char)(decryptDatas[6] ^ inputKeys[13] ^ 13 ^ 13);
            plainDatas[14] = (char)(decryptDatas[9] ^ inputKeys[4] ^ 14 ^ 4);
            plainDatas[15] = (char)(decryptDatas[12] ^ inputKeys[3] ^ 15 ^ 3);

            //パスワードを作る
            string password = "";
            // The loop stops at the first NUL, which drops the padding. For example, a decoded
            // "abc" followed by thirteen NULs returns "abc", while a full 16-character password
            // returns all 16 characters.
            for (int i = 0; i < N8000PasswordManager.maxKeyLength; i++)
            {
                if (plainDatas[i] == '\0')
                {
                    break;
                }

                password += plainDatas[i];
            }

            return password;
        }
        #endregion
    }
}
