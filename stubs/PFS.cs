// Stand-in for the outside PFS library (LANNOLOR.PFS), which no registry serves. It holds only
// the members that PfsHelper calls and writes and reads the plain text form of a PFS parameter
// file: "[Name]" opens a section, "EndSect" closes it, "Keyword = value, value, ..." holds the
// parameters; strings in single quotes, numbers in the invariant culture, "//" starts a comment.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace LANNOLOR.PFS
{
    /// <summary>
    /// The part of the builder that writes sections and keywords.
    /// </summary>
    public interface IPFSBuilder
    {
        void AddSection(string name);
        void AddKeywordValues(string name, params object[] values);
        void EndSection();
    }

    /// <summary>
    /// Builds the text of a PFS file; a target is a section at the top level.
    /// </summary>
    public class PFSBuilder : IPFSBuilder
    {
        private readonly StringBuilder _text = new StringBuilder();
        private readonly Stack<string> _open = new Stack<string>();

        public void AddTarget(string name)
        {
            AddSection(name);
        }

        public void AddSection(string name)
        {
            _text.Append(' ', 3 * _open.Count).Append('[').Append(name).AppendLine("]");
            _open.Push(name);
        }

        public void AddKeywordValues(string name, params object[] values)
        {
            _text.Append(' ', 3 * _open.Count).Append(name).Append(" = ").AppendLine(string.Join(", ", values.Select(Format)));
        }

        public void EndSection()
        {
            var name = _open.Pop();
            _text.Append(' ', 3 * _open.Count).Append("EndSect  // ").AppendLine(name);
        }

        public void Write(string fileName)
        {
            File.WriteAllText(fileName, _text.ToString());
        }

        private static string Format(object value)
        {
            if (value == null || value is string) return "'" + value + "'";
            if (value is bool) return (bool)value ? "true" : "false";
            if (value is double) return ((double)value).ToString("R", CultureInfo.InvariantCulture);
            if (value is float) return ((float)value).ToString("R", CultureInfo.InvariantCulture);
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }
    }

    /// <summary>
    /// A PFS file read from disk.
    /// </summary>
    public class PFSFile
    {
        private readonly PFSSection _root = new PFSSection(string.Empty);

        public PFSFile(string fileName)
        {
            var open = new Stack<PFSSection>();
            open.Push(_root);
            foreach (var line in File.ReadAllLines(fileName))
            {
                var parts = Split(line);
                var head = parts[0];
                if (parts.Count == 1 && head.Length == 0) continue;
                if (parts.Count == 1 && head.StartsWith("[") && head.EndsWith("]"))
                {
                    var section = new PFSSection(head.Substring(1, head.Length - 2));
                    open.Peek().Sections.Add(section);
                    open.Push(section);
                }
                else if (parts.Count == 1 && head == "EndSect")
                {
                    open.Pop();
                }
                else
                {
                    var at = head.IndexOf('=');
                    parts[0] = head.Substring(at + 1).Trim();
                    open.Peek().Keywords.Add(new PFSKeyword(head.Substring(0, at).Trim(), parts.Select(p => new PFSParameter(p)).ToList()));
                }
            }
        }

        /// <summary>
        /// The top-level section of that name, or null.
        /// </summary>
        public PFSSection GetTarget(string name)
        {
            return _root.GetSection(name);
        }

        /// <summary>
        /// Splits a line at the commas outside quotes and drops a "//" comment outside quotes.
        /// </summary>
        private static List<string> Split(string line)
        {
            var parts = new List<string>();
            var current = new StringBuilder();
            var quoted = false;
            for (var i = 0; i < line.Length; i++)
            {
                var c = line[i];
                if (c == '\'') quoted = !quoted;
                else if (!quoted && c == '/' && i + 1 < line.Length && line[i + 1] == '/') break;
                else if (!quoted && c == ',')
                {
                    parts.Add(current.ToString().Trim());
                    current.Clear();
                    continue;
                }
                current.Append(c);
            }
            parts.Add(current.ToString().Trim());
            return parts;
        }
    }

    public class PFSSection
    {
        internal readonly List<PFSSection> Sections = new List<PFSSection>();
        internal readonly List<PFSKeyword> Keywords = new List<PFSKeyword>();
        private readonly string _name;

        internal PFSSection(string name)
        {
            _name = name;
        }

        /// <summary>
        /// The first subsection of that name, or null.
        /// </summary>
        public PFSSection GetSection(string name)
        {
            return Sections.Find(s => s._name == name);
        }

        /// <summary>
        /// The first keyword of that name, or null.
        /// </summary>
        public PFSKeyword GetKeyword(string name)
        {
            return Keywords.Find(k => k.Name == name);
        }
    }

    public class PFSKeyword
    {
        private readonly IList<PFSParameter> _parameters;

        internal PFSKeyword(string name, IList<PFSParameter> parameters)
        {
            Name = name;
            _parameters = parameters;
        }

        internal string Name { get; private set; }

        /// <summary>
        /// The parameter at a 1-based index.
        /// </summary>
        public PFSParameter GetParameter(int index)
        {
            return _parameters[index - 1];
        }
    }

    public class PFSParameter
    {
        private readonly string _text;

        internal PFSParameter(string text)
        {
            var quoted = text.Length > 1 && text[0] == '\'' && text[text.Length - 1] == '\'';
            _text = quoted ? text.Substring(1, text.Length - 2) : text;
        }

        public bool ToBoolean()
        {
            return bool.Parse(_text);
        }

        public int ToInt()
        {
            return int.Parse(_text, NumberStyles.Integer, CultureInfo.InvariantCulture);
        }

        public double ToDouble()
        {
            return double.Parse(_text, NumberStyles.Float, CultureInfo.InvariantCulture);
        }

        public override string ToString()
        {
            return _text;
        }
    }
}
