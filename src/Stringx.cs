using System.Text;

/// <summary>
/// String helpers.
/// </summary>
public static class Stringx {
	/// <summary>
	/// Turns the escapes \n, \t, \r, \\, \" and \' written in data into the characters; any other
	/// backslash stays as it is.
	/// </summary>
	public static string InterpretEscapeStrings(string s) {
		StringBuilder sb = new StringBuilder(s.Length);
		for (int i = 0; i < s.Length; ++i) {
			char c = s[i];
			if (c == '\\' && i + 1 < s.Length) {
				switch (s[i + 1]) {
				case 'n': c = '\n'; break;
				case 't': c = '\t'; break;
				case 'r': c = '\r'; break;
				case '\\': c = '\\'; break;
				case '"': c = '"'; break;
				case '\'': c = '\''; break;
				default: sb.Append(c); continue;
				}
				++i;
			}
			sb.Append(c);
		}
		return sb.ToString();
	}
}
