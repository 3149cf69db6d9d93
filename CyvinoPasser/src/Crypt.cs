/*
 * Encrypts a string into characters that avoid a short list of forbidden ones, and decrypts it
 * back. Encrypt builds a random 32-bit seed from four printable characters and writes them as a
 * header. It derives a 16-bit key from the seed and emits one character per 4-bit nibble of input,
 * XORed with the key and given a random high nibble. The key rotates after every nibble. Decrypt
 * rebuilds the same key from the header, so both methods must keep derivation and rotation
 * identical.
 */
using System;

namespace Cyvino.Passer
{
	/// <summary>
	/// 暗号化モジュール
	/// </summary>
	static class Crypt
	{
		/// <summary>
		/// 暗号化を行います
		/// </summary>
		/// <param name="str">元の文字列</param>
		/// <returns>暗号化した文字列</returns>
		public static string Encrypt(string str)
		{
			uint seed = 0;
			ushort keyCode = 0;
			string ret = "";

			//32bitのXORキーを、生成する
			for (int i = 0; i < 4; i++)
			{
				// Each drawn character fills the next byte, so the first character ends up in the
				// top byte.
				seed <<= 8;
				seed += NextValidChar();
			}

			//XORキーを元に、16bitのXORキー2を生成する
			byte s32, s16;
			// Bit i is XORed with its mirror bit 31-i and shifted in, so the first pair becomes
			// keyCode's most significant bit.
			for (int i = 0; i < 16; i++)
			{
				//MSB
				s32 = (byte)((seed >> (31 - i)) & 1);
				//LSB
				s16 = (byte)((seed >> i) & 1);

				keyCode <<= 1;
				keyCode += (byte)((s32 ^ s16) & 1);
			}

			//XORキーを、ガワに格納する
			for (int i = 0; i < 4; i++)
			{
				// Prepending the lowest byte first leaves the header in top-to-bottom byte order,
				// the order Decrypt reads it back.
				ret = ((char)((seed >> (i * 8)) & 0xFF)) + ret;
			}

			char c;
			char[] cArr = new char[5];
			//目的の文字列
			for (int i = 0; i < str.Length; i++)
			{
				c = str[i];
				// Nibbles are taken most significant first, so the output is 4 + 4 × input length
				// characters.
				cArr[0] = (char)((c >> 12)& 0xF);
				cArr[1] = (char)((c >> 8)& 0xF);
				cArr[2] = (char)((c >> 4)& 0xF);
				cArr[3] = (char)((c >> 0)& 0xF);

				//ガワ、文字ごと
				for (int j = 0; j < 4; j++)
				{
					do
					{
						cArr[4] = (char)(cArr[j] ^ (keyCode & 0xF));
						// A random high nibble of 3 to 7 keeps each output character within
						// 0x30–0x7F, and Decrypt masks it away; a forbidden result such as 0x7F is
						// redrawn.
						cArr[4] = (char)(cArr[4] | (rand.Next(3, 8) << 4));
					}
					//無効な文字を生成した場合はやり直す
					while (!Check(cArr[4]));

					// Rotate right by one bit (0x0001 becomes 0x8000), so the key repeats every 16
					// nibbles.
					keyCode = (ushort)(((keyCode >> 1) & 0x7FFF) | ((keyCode & 1) << 15));
					ret = ret + cArr[4];
				}
			}

			return ret;
		}

		/// <summary>
		/// 複合化を行います
		/// </summary>
		/// <param name="str">暗号化された文字列</param>
		/// <returns>複合した文字列、無効な文字を含む場合はnull</returns>
		public static string Decrypt(string str)
		{
			char c;
			uint seed = 0;
			ushort keyCode = 0;
			string ret = "";

			//check
			for (int i = 0; i < str.Length; i++)
			{
				c = str[i];

				// One forbidden character anywhere rejects the whole input.
				if (!Check(c))
				{
					return null;
				}
			}

			//Oh yeah !! XORキーを、取り出す！！
			for (int i = 0; i < 4; i++)
			{
				seed <<= 8;
				seed += str[i];
			}
			//ガワお取り外し！
			str = str.Substring(4);
			if (str.Length == 0)
			{
				return "";
			}

			byte s32, s16;

			for (int i = 0; i < 16; i++)
			{
				//MSB
				s32 = (byte)((seed >> (31 - i)) & 1);
				//LSB
				s16 = (byte)((seed >> i) & 1);

				keyCode <<= 1;
				keyCode += (byte)((s32 ^ s16) & 1);
			}

			// Only whole groups of four are decoded; 1 to 3 trailing characters are ignored.
			int length = str.Length >> 2;
			char[] cArr = new char[5];

			for (int i = 0; i < length; i++)
			{
				cArr[0] = (char)(str[i * 4] & 0xF);
				cArr[1] = (char)(str[i * 4 + 1] & 0xF);
				cArr[2] = (char)(str[i * 4 + 2] & 0xF);
				cArr[3] = (char)(str[i * 4 + 3] & 0xF);
				// Subtracting the value from itself zeroes the accumulator for each group.
				cArr[4] -= cArr[4];

				for (int j = 0; j < 4; j++)
				{
					cArr[4] <<= 4;
					cArr[4] |= (char)(cArr[j] ^ (keyCode & 0xF));

					keyCode = (ushort)(((keyCode >> 1) & 0x7FFF) | ((keyCode & 1) << 15));
				}

				ret += cArr[4];
			}

			return ret;
		}

		/// <summary>
		/// デバッグ用
		/// </summary>
		/// <param name="n"></param>
		/// <returns></returns>
		static string ToBin(int n)
		{
			string ret = "";
			// Builds 32 binary digits by prepending the lowest bit first, inserting a space every
			// four bits.
			for (int i = 0; i < 32; i++)
			{
				if (i > 0 && (i & 3) == 0)
				{
					ret = ' ' + ret;
				}
				ret = ((n & 1)).ToString() + ret;
				n >>= 1;
			}
			return ret;
		}

		/// <summary>
		/// 構築用乱数
		/// </summary>
		static Random rand = new Random();

		/// <summary>
		/// 使えない文字
		/// </summary>
		static char[] invalidChars = new char[] {
			'<', '>', '&', '[', (char)0x7f
		};

		/// <summary>
		/// 使える文字かどうか確認します
		/// </summary>
		/// <param name="c">調べる文字</param>
		/// <returns>使える文字か</returns>
		static bool Check(char c)
		{
			foreach (char c1 in invalidChars)
			{
				if (c1 == c)
				{
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// 使える文字を取得します
		/// </summary>
		/// <returns>使える文字</returns>
		static char NextValidChar()
		{
			char ret = '\0';
			do
			{
				// Draws from 33 to 126, the printable non-space ASCII range, until Check accepts
				// it.
				ret = (char)rand.Next(33, 127);
			} while (!(Check(ret)));
			return ret;
		}
	}
}
