// Stand-in for DCSoft.RTF (outside code no registry serves): only the members this project calls.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace DCSoft.RTF
{
    /// <summary>
    /// Reads RTF and keeps its pictures, in document order, as RTFDomImage elements. Groups marked \nonshppict
    /// (alternate copies of a picture for old readers) are skipped.
    /// </summary>
    public class RTFDomDocument : RTFDomElement
    {
        private class Group
        {
            public bool Skip;
            public StringBuilder PictureHex;
        }

        /// <summary>
        /// Only pictures become elements here, and all of them sit directly under the document; the
        /// DCSoft DOM also builds paragraph and text elements from the RTF.
        /// </summary>
        public void Load(Stream stream)
        {
            string text;
            using (var reader = new StreamReader(stream, Encoding.UTF8, true, 1024, true))
            {
                text = reader.ReadToEnd();
            }

            var groups = new Stack<Group>();
            var current = new Group();
            for (var i = 0; i < text.Length; i++)
            {
                var c = text[i];
                if (c == '{')
                {
                    groups.Push(current);
                    current = new Group { Skip = current.Skip };
                }
                else if (c == '}')
                {
                    if (current.PictureHex != null && !current.Skip)
                        Elements.Add(new RTFDomImage { Data = HexToBytes(current.PictureHex) });
                    if (groups.Count > 0)
                        current = groups.Pop();
                }
                else if (c == '\\' && i + 1 < text.Length)
                {
                    var start = ++i;
                    if (!char.IsLetter(text[i]))
                    {
                        // Control symbol; \'hh carries two hex digits.
                        if (text[i] == '\'')
                            i += 2;
                        continue;
                    }

                    while (i < text.Length && char.IsLetter(text[i]))
                        i++;
                    var word = text.Substring(start, i - start);
                    if (i < text.Length && text[i] == '-')
                        i++;
                    while (i < text.Length && char.IsDigit(text[i]))
                        i++;
                    if (i >= text.Length || text[i] != ' ')
                        i--;

                    if (word == "pict")
                        current.PictureHex = new StringBuilder();
                    else if (word == "nonshppict")
                        current.Skip = true;
                }
                else if (current.PictureHex != null && Uri.IsHexDigit(c))
                {
                    current.PictureHex.Append(c);
                }
            }
        }

        private static byte[] HexToBytes(StringBuilder hex)
        {
            var bytes = new byte[hex.Length / 2];
            for (var i = 0; i < bytes.Length; i++)
                bytes[i] = (byte)(Uri.FromHex(hex[2 * i]) * 16 + Uri.FromHex(hex[2 * i + 1]));
            return bytes;
        }
    }
}
