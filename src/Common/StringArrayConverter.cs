namespace PelsaLio.Common
{
	using System;
	using System.Text;
	
	/// <summary>
	/// Joins strings with "&amp;", escaping each entry so an "&amp;" inside a value survives the
	/// round trip.
	/// </summary>
	public class StringArrayConverter
	{
		public const string SPLITTER = "&";

		public static string ToString(String[] values)
		{
			StringBuilder builder = new StringBuilder();
			// Every entry, the last included, gets a trailing "&", so {"a","b"} becomes "a&b&".
			foreach (String entry in values) {
				builder.Append( Uri.EscapeDataString(entry) ).Append(SPLITTER);
			}
			return builder.ToString();
		}

		public static String[] Parse(String value)
		{
			// Every entry ends with "&", so the empty piece after the last one is no entry:
			// Parse("a&b&") returns two entries.
			String[] entries = value.Split(new string[]{SPLITTER}, StringSplitOptions.None );
			if (entries[entries.Length - 1].Length == 0)
				Array.Resize(ref entries, entries.Length - 1);
			for (int i = 0; i < entries.Length; i++) {
				entries[i] = Uri.UnescapeDataString(entries[i]);
			}
			return entries;
		}
	}
}
