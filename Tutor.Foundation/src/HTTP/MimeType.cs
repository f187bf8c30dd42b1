/*
 * Maps a file name's extension to a content type, matching png, jpeg, jpe and jpg in any letter
 * case, and returns application/octet-stream for anything else.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Tutor.Foundation.HTTP
{
	public class MimeType
	{
		private static readonly Dictionary<string, string> MIMETypesDictionary =
			new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
			{
				{"png", "image/png"},
				{"jpeg", "image/jpeg"},
				{"jpe", "image/jpeg"},
				{"jpg", "image/jpeg"}
			};


		public static string GetMIMEType(string fileName)
		{
			// Length above one skips names with no extension or only a trailing dot; the dot is
			// stripped before lookup.
			if (Path.GetExtension(fileName).Length > 1 && MIMETypesDictionary.ContainsKey(Path.GetExtension(fileName).Remove(0, 1)))
			{
				return MIMETypesDictionary[Path.GetExtension(fileName).Remove(0, 1)];
			}

			return "application/octet-stream";
		}
	}
}
