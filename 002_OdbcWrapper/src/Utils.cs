/*
 * String helpers: a per-character shift over the 16-bit char range, a resource reader that undoes
 * a shift equal to the mode value, and a builder for the driver unlock key.
 */
using System;

namespace OdbcWrapper
{
	public static class Utils
	{
		public static string Caesar(this string source, short shift)
		{
			int max = Convert.ToInt32(char.MaxValue);
			int min = Convert.ToInt32(char.MinValue);

			char[] buffer = source.ToCharArray();

			for (int i = 0; i < buffer.Length; i++)
			{
				int shifted = Convert.ToInt32(buffer[i]) + shift;

				// Wraps by max (65535), not max + 1; e.g. char 65534 shifted by 5 gives 65539 -
				// 65535 = 4.
				if (shifted > max)
				{
					shifted -= max;
				}
				else if (shifted < min)
				{
					shifted += max;
				}

				buffer[i] = Convert.ToChar(shifted);
			}

			return new string(buffer);
		}

		public static string GetResource(ResourceMode mode)
		{
			if (mode == ResourceMode.Mode64)
			{
				// The shift is the mode value negated, so -64 here and -86 below.
				return AuxResources.R64.Caesar(Convert.ToInt16((short)mode * -1));
			}

			return AuxResources.R86.Caesar(Convert.ToInt16((short)mode * -1));
		}

		public static string GetDriverUnlockKey()
		{
			char[] buffer = "7D;50D03%1>84 :NT$?Q6B:.6G>0N>IH>OO<".ToCharArray();
			char[] decrypted = (char[])buffer.Clone();

			for (int i = 0; i < buffer.Length; i++)
			{
				// Each char is XORed with its index, and the index restarts at zero from position
				// 20.
				int offset = i < 20 ? i : i - 20;
				decrypted[i] = (char)(buffer[i] ^ offset);
			}

			return new string(decrypted);
		}
	}
}
