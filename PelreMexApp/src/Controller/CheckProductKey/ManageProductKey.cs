/*
 * Creates, checks and stores 25-character product keys. CreateProductKey draws 21 random
 * characters from a 33-character alphabet, appends a CRC-16 of them as hex, and groups the result
 * into five hyphenated blocks; CheckProductKey strips spaces and hyphens and recomputes that CRC.
 * For storage, the key is split into its first 15 and last 10 characters, and each part is
 * encrypted through the IManagePassword built from encryptedKey. The two encrypted parts are then
 * reordered by string reversal or by swapping halves, and the decrypt and read methods repeat the
 * same reorderings, which undo themselves, before decrypting. EncryptProductKey/DecryptProductKey
 * and CreateKeyFile/ReadKeyFile use different arrangements, so each pair only works with its own
 * output.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;
using System.Security.Cryptography;
using PelreMex.App.Model.N8000Password;


namespace PelreMex.App.Controller.CheckProductKey
{
	public class ManageProductKey : IManageProductKey, IManageKeyFile
	{
		/// <summary>
		/// A key is 21 random characters plus a 4-digit CRC, shown as 5 blocks of 5 characters.
		/// </summary>
		private const int digitsOfProductKey = 25;
		private const int digitsOfRandomKey = 21;
		private const int digitsOfCRC = 4;

		private const int numberOfChank = 5;
		private const int digitsOfChank = 5;

		private const string passwordChars = "123456789ABCDEFGHJKLMNPQRSTUVWXYZ";

		private IManagePassword managePassword;
		private string encryptedKey = "YOUR_ENCRYPTION_KEY";

		public ManageProductKey()
		{
			this.managePassword = new N8000PasswordManager( encryptedKey );
		}

		/// <summary>
		/// プロダクトキー生成
		/// </summary>
		/// <returns></returns>
		public string CreateProductKey()
		{
			string productKey = "";

			//ランダムキー作成＋CRC作成
			using (RandomNumberGenerator random = RandomNumberGenerator.Create())
			{
				byte[] buffer = new byte[4];
				for (int charNum = 0; charNum < digitsOfRandomKey; charNum++)
				{
					random.GetBytes(buffer);
					// Each character takes 4 random bytes reduced modulo the alphabet length. For
					// example, a value of 100 gives index 1, which is the character '2'.
					int code = (int)(BitConverter.ToUInt32(buffer, 0) % (uint)passwordChars.Length);
					productKey += passwordChars[code];
				}
			}
			productKey += CreateCRC16(productKey);

			// The CRC text is lowercase hex without zero padding, so it can contain a '0' or have
			// fewer than four digits. In either case an empty string comes back, either here or
			// from InsertHyphen when the length is not 25, and the caller gets no key.
			if (productKey.Contains("0") || productKey.Contains("I") || productKey.Contains("O"))
			{
				return "";
			}

			productKey = InsertHyphen(productKey);
			// Turns the CRC's hex letters a to f into capitals, the form CheckProductKey compares
			// against.
			return productKey.ToUpper();
		}

		public bool CheckProductKey(string productKey)
		{
			// A null or empty key becomes empty here and then fails the length check.
			string plainProductKey = DeleteSpeceAndHyphen(productKey);

			if (plainProductKey.Length != digitsOfProductKey)
			{
				return false;
			}

			string randomKey = plainProductKey.Substring(0, digitsOfRandomKey);
			string productKeyCRC = plainProductKey.Substring(digitsOfRandomKey, digitsOfCRC);

			string generatedCRC = CreateCRC16(randomKey);
			generatedCRC = generatedCRC.ToUpper();

			// The comparison is case-sensitive, so only uppercase CRC digits match.
			if (generatedCRC.Equals(productKeyCRC))
			{
				return true;
			}
			return false;
		}

		public string EncryptProductKey(string plainProductKey)
		{
			if (plainProductKey.Length != digitsOfProductKey)
			{
				return "";
			}
			// Needs exactly 25 characters without hyphens; the 15- and 10-character parts are
			// encrypted separately.
			string firstProductKeyWord = plainProductKey.Substring(0, 15);
			string secondProductKeyWord = plainProductKey.Substring(15, 10);

			string encryptedKeyFirstWord = managePassword.EncryptPassword(firstProductKeyWord);
			string encryptedKeySecondWord = managePassword.EncryptPassword(secondProductKeyWord);

			string firstWord = ReverseCharOrder(encryptedKeyFirstWord);
			// Substring(20, 20) needs the encrypted second part to be at least 40 characters.
			// DecryptProductKey splits its 80-character input at 40, so it undoes these steps only
			// when both encrypted parts are exactly 40 long.
			string secondWord = SwapAndCombine(encryptedKeySecondWord.Substring(0, 20), encryptedKeySecondWord.Substring(20, 20));

			string encryptedProductKey = firstWord + secondWord;

			return encryptedProductKey;
		}

		public string DecryptProductKey(string encryptedProductKey)
		{
			if (encryptedProductKey.Length != 80)
			{
				return "";
			}

			string encryptedKeyFirstWord = encryptedProductKey.Substring(0, 40);
			string encryptedKeySecondWord = encryptedProductKey.Substring(40, 40);

			// Reversing and half-swapping each undo themselves. For example, SwapAndCombine("ab",
			// "cd") gives "cdab", and swapping that again gives "abcd".
			string firstWord = ReverseCharOrder(encryptedKeyFirstWord);
			string secondWord = SwapAndCombine(encryptedKeySecondWord.Substring(0, 20), encryptedKeySecondWord.Substring(20, 20));

			string firstDecryptedWord = managePassword.DecryptPassword(firstWord);
			string secondDecryptedWord = managePassword.DecryptPassword(secondWord);

			string decryptedKey = firstDecryptedWord + secondDecryptedWord;

			return decryptedKey;

		}

		/// <summary>
		/// Only the first 25 characters are used, split 15 and 10 as in EncryptProductKey. A
		/// shorter key or any file error ends in the catch and returns false.
		/// </summary>
		public bool CreateKeyFile( string productKey, string keyFilePath )
		{
			try
			{
				StreamWriter sw = new StreamWriter( keyFilePath, false, System.Text.Encoding.GetEncoding( "Shift_JIS" ) );

				string firstProductKeyWord = productKey.Substring( 0, 15 );
				string secondProductKeyWord = productKey.Substring( 15, 10 );

				string encryptedKeyFirstWord = managePassword.EncryptPassword( firstProductKeyWord );
				string encryptedKeySecondWord = managePassword.EncryptPassword( secondProductKeyWord );

				// Unlike EncryptProductKey, the first part is half-swapped and the second part is
				// reversed; ReadKeyFile expects this layout.
				string firstWord = SwapAndCombine( encryptedKeyFirstWord.Substring( 0, 20 ), encryptedKeyFirstWord.Substring( 20, 20 ) );
				string secondWord = ReverseCharOrder( encryptedKeySecondWord );

				sw.Write( firstWord + secondWord );
				sw.Close();

				return true;
			}
			catch
			{
				return false;
			}
		}

		public bool ReadKeyFile( out string productKey, string keyFilePath )
		{
			try
			{
				StreamReader sr = new StreamReader( keyFilePath, System.Text.Encoding.UTF8 );
				string encryptedProductKey = sr.ReadLine();	//keyファイルは１行なので固定
				sr.Close();

				// An empty file or a line shorter than 80 characters throws here and ends in the
				// catch; any characters past 80 are ignored.
				string encryptedKeyFirstWord = encryptedProductKey.Substring(0, 40);
				string encryptedKeySecondWord = encryptedProductKey.Substring(40, 40);

				string firstWord = SwapAndCombine( encryptedKeyFirstWord.Substring(0, 20), encryptedKeyFirstWord.Substring(20, 20) );
				string secondWord = ReverseCharOrder( encryptedKeySecondWord );

				string firstDecryptedWord = managePassword.DecryptPassword( firstWord );
				string secondDecryptedWord = managePassword.DecryptPassword( secondWord );

				string decryptedKey = firstDecryptedWord + secondDecryptedWord;

				productKey = decryptedKey;
				return true;
			}
			catch
			{
				productKey = String.Empty;
				return false;
			}
		}

		/// <summary>
		/// ハイフン、スペース消去処理
		/// </summary>
		/// <param name="hyphenProductKey">プロダクトキー</param>
		/// <returns>ハイフンを消去したプロダクトキー</returns>
		private string DeleteSpeceAndHyphen(string hyphenProductKey)
		{
			if (string.IsNullOrEmpty(hyphenProductKey))
			{
				return string.Empty;
			}
			string productKey = hyphenProductKey.Replace(" ", "");
			productKey = productKey.Replace("-", "");
			return productKey;
		}

		/// <summary>
		/// CRC-16を生成
		/// </summary>
		/// <param name="productKey"></param>
		/// <returns></returns>
		private string CreateCRC16(string productKey)
		{

			// A bitwise CRC-16 over the UTF-16 code of each character, most significant bit first.
			// Each code is moved to bits 8 to 15 so that its top bit lines up with bit 15 of crc.
			uint crc = 0;
			string generatedCRC = "";

			for ( int i = 0; i < productKey.Length; i++ )
			{
				int data = productKey[i];
				data <<= 8;

				for (int k = 0; k < 8; k++)
				{
					// Only bit 15 decides the XOR. Bits that crc shifts above bit 15 never move
					// back down, so masking once at the end gives the same result as masking at
					// every step.
					if ((((int)crc ^ data) & 0x8000) != 0)
					{
						crc = ((crc << 1) ^ 0x18515);
					}
					else
					{
						crc <<= 1;
					}
					data <<= 1;
				}
			}
			crc &= 0xffff;

			// Lowercase hex with no leading zeros, so 0x0abc gives "abc".
			generatedCRC = Convert.ToString((long)crc, 16);

			return generatedCRC;
		}

		/// <summary>
		/// プロダクトキーをハイフン挿入
		/// </summary>
		/// <param name="productKey">プロダクトキー</param>
		/// <returns>ハイフン挿入したプロダクトキー</returns>
		private string InsertHyphen(string productKey)
		{

			if (productKey.Length != digitsOfProductKey)
			{
				return "";
			}

			string hyphenedProductKey = "";
			// A 25-character key becomes 29 characters; AAAAABBBBBCCCCCDDDDDEEEEE gives
			// AAAAA-BBBBB-CCCCC-DDDDD-EEEEE.
			for (int chankNum = 0; chankNum < numberOfChank; chankNum++)
			{
				hyphenedProductKey += productKey.Substring(chankNum * digitsOfChank, digitsOfChank);
				if (chankNum < numberOfChank - 1)
				{
					hyphenedProductKey += "-";
				}
			}

			return hyphenedProductKey;
		}

		/// <summary>
		/// 文字列を逆順に並び変える
		/// </summary>
		/// <param name="word"></param>
		/// <returns></returns>
		private string ReverseCharOrder( string word )
		{
			string reversedWord = "";

			for ( int cnt = 0; cnt < word.Length; cnt++ )
			{
				// Builds the result from the last character back, so "abc" gives "cba".
				reversedWord += word[ word.Length - cnt - 1 ];
			}

			return reversedWord;
		}

		/// <summary>
		/// ２つの文字列を入れ替えて結合
		/// </summary>
		/// <param name="word1"></param>
		/// <param name="word2"></param>
		/// <returns></returns>
		private string SwapAndCombine( string word1, string word2 )
		{
			string combinedWord = "";

			combinedWord = word2 + word1;
			return combinedWord;

		}

	}
}
