/*
 * Adds a natural-order string comparison: digit runs on both sides compare by numeric value, other
 * characters one at a time by char code, so "file2" sorts before "file10".
 */
using System;
using System.Globalization;

public static class English {
	public static int NaturalCompareTo(this string a, string b) {
		int aPos = 0;
		int bPos = 0;
		while (aPos < a.Length && bPos < b.Length) {
			if (Char.IsDigit(a[aPos]) && Char.IsDigit(b[bPos])) {
				int aNumLength = 0;
				int bNumLength = 0;
				while (aPos + aNumLength < a.Length && Char.IsDigit(a[aPos + aNumLength]))
					aNumLength += 1;
				while (bPos + bNumLength < b.Length && Char.IsDigit(b[bPos + bNumLength]))
					bNumLength += 1;
				var aNum = a.Substring(aPos, aNumLength);
				var bNum = b.Substring(bPos, bNumLength);
				aPos += aNumLength;
				bPos += bNumLength;
				// Leading zeros are ignored: "a007" against "a7" gives 7 against 7, so the scan
				// goes on. Int32.Parse throws an OverflowException for runs beyond int range.
				var result = Int32.Parse(aNum, CultureInfo.InvariantCulture).CompareTo(Int32.Parse(bNum, CultureInfo.InvariantCulture));
				if (result == 0)
					continue;
				return result;
			} else if (a[aPos] == b[bPos]) {
				aPos += 1;
				bPos += 1;
			} else {
				// Ordinal and case-sensitive, so 'B' sorts before 'a'.
				return a[aPos].CompareTo(b[bPos]);
			}
		}
		// If one string runs out first, it sorts first; lengths left count, as digit runs may differ in length.
		return (a.Length - aPos).CompareTo(b.Length - bPos);
	}
}
