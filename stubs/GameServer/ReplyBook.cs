// Stand-in for the game's server: the reply files it answers from.
// A line "PATH key=term ..." is a reply to the request PATH; several lines for one path are answered
// in turn, the last one repeating. A line "> NAME key=term ..." is a push sent after the reply above it.
// Terms are Erlang text: atoms, integers, "strings", {tuples} (ErlArray), [lists] (ErlList), and 7b for
// an ErlByte. Lines starting with # are comments.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace GameServer
{
    public class Reply
    {
        public ErlKVMessage Answer;
        public List<ErlKVMessage> Pushes = new List<ErlKVMessage>();
    }

    public class ReplyBook
    {
        private readonly Dictionary<string, List<Reply>> m_replies = new Dictionary<string, List<Reply>>();
        private readonly Dictionary<string, int> m_next = new Dictionary<string, int>();

        public static ReplyBook FromFiles(IEnumerable<string> files)
        {
            ReplyBook book = new ReplyBook();
            foreach (string file in files)
            {
                book.AddText(File.ReadAllText(file));
            }
            return book;
        }

        public void AddText(string text)
        {
            Reply last = null;
            foreach (string raw in text.Split('\n'))
            {
                string line = raw.Trim();
                if (line.Length == 0 || line.StartsWith("#"))
                {
                    continue;
                }
                bool push = line.StartsWith(">");
                if (push)
                {
                    line = line.Substring(1).TrimStart();
                }
                int space = line.IndexOfAny(new char[] { ' ', '\t' });
                string name = space < 0 ? line : line.Substring(0, space);
                ErlKVMessage msg = ParseMessage(name, space < 0 ? "" : line.Substring(space));
                if (push)
                {
                    if (last == null)
                    {
                        throw new FormatException("a push needs a reply line above it: " + raw);
                    }
                    last.Pushes.Add(msg);
                }
                else
                {
                    last = new Reply { Answer = msg };
                    if (!m_replies.ContainsKey(name))
                    {
                        m_replies[name] = new List<Reply>();
                    }
                    m_replies[name].Add(last);
                }
            }
        }

        /// <summary>The next reply for a path, the last one repeating; null when the path has none.</summary>
        public Reply Next(string path)
        {
            lock (m_replies)
            {
                List<Reply> list;
                if (!m_replies.TryGetValue(path, out list))
                {
                    return null;
                }
                int index;
                m_next.TryGetValue(path, out index);
                m_next[path] = index + 1;
                return list[Math.Min(index, list.Count - 1)];
            }
        }

        public static ErlKVMessage ParseMessage(string cmd, string pairs)
        {
            ErlKVMessage msg = new ErlKVMessage(cmd);
            TermReader reader = new TermReader(pairs);
            while (reader.SkipSpace())
            {
                string key = reader.Word();
                reader.Expect('=');
                msg.addValue(key, reader.Term());
            }
            return msg;
        }

        /// <summary>Writes a term as Erlang text, as the reply files have it.</summary>
        public static string ToText(object value)
        {
            ErlArray array = value as ErlArray;
            if (array != null)
            {
                return "{" + Join(array.Value) + "}";
            }
            ErlList list = value as ErlList;
            if (list != null)
            {
                return "[" + Join(list.Value) + "]";
            }
            if (value is ErlString)
            {
                return "\"" + ((ErlString)value).getValueString() + "\"";
            }
            if (value is ErlAtom)
            {
                return ((ErlAtom)value).Value;
            }
            if (value is ErlByte)
            {
                return ((ErlByte)value).getValueString() + "b";
            }
            ErlType term = value as ErlType;
            return term != null ? term.getValueString() : Convert.ToString(value);
        }

        private static string Join(ErlType[] items)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < items.Length; i++)
            {
                sb.Append(i == 0 ? "" : ",").Append(ToText(items[i]));
            }
            return sb.ToString();
        }

        private class TermReader
        {
            private readonly string m_text;
            private int m_pos;

            public TermReader(string text)
            {
                m_text = text;
            }

            public bool SkipSpace()
            {
                while (m_pos < m_text.Length && char.IsWhiteSpace(m_text[m_pos]))
                {
                    m_pos++;
                }
                return m_pos < m_text.Length;
            }

            public void Expect(char c)
            {
                SkipSpace();
                if (m_pos >= m_text.Length || m_text[m_pos] != c)
                {
                    throw new FormatException("expected '" + c + "' at " + m_pos + " in: " + m_text);
                }
                m_pos++;
            }

            public string Word()
            {
                SkipSpace();
                int start = m_pos;
                while (m_pos < m_text.Length && (char.IsLetterOrDigit(m_text[m_pos]) || m_text[m_pos] == '_' || m_text[m_pos] == '-' || m_text[m_pos] == '.'))
                {
                    m_pos++;
                }
                if (start == m_pos)
                {
                    throw new FormatException("expected a word at " + m_pos + " in: " + m_text);
                }
                return m_text.Substring(start, m_pos - start);
            }

            public ErlType Term()
            {
                SkipSpace();
                char c = m_text[m_pos];
                if (c == '{' || c == '[')
                {
                    char close = c == '{' ? '}' : ']';
                    m_pos++;
                    List<ErlType> items = new List<ErlType>();
                    SkipSpace();
                    if (m_text[m_pos] == close)
                    {
                        m_pos++;
                    }
                    else
                    {
                        while (true)
                        {
                            items.Add(Term());
                            SkipSpace();
                            char next = m_text[m_pos++];
                            if (next == close)
                            {
                                break;
                            }
                            if (next != ',')
                            {
                                throw new FormatException("expected ',' or '" + close + "' in: " + m_text);
                            }
                        }
                    }
                    return c == '{' ? (ErlType)new ErlArray(items.ToArray()) : new ErlList(items.ToArray());
                }
                if (c == '"' || c == '\'')
                {
                    int end = m_text.IndexOf(c, m_pos + 1);
                    string s = m_text.Substring(m_pos + 1, end - m_pos - 1);
                    m_pos = end + 1;
                    return c == '"' ? (ErlType)new ErlString(s) : new ErlAtom(s);
                }
                string word = Word();
                if (char.IsDigit(word[0]) || word[0] == '-')
                {
                    if (word.EndsWith("b"))
                    {
                        return new ErlByte(byte.Parse(word.Substring(0, word.Length - 1)));
                    }
                    return new ErlInt(int.Parse(word));
                }
                return new ErlAtom(word);
            }
        }
    }
}
