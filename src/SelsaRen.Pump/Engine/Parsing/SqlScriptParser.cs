/*
 * Extracts INSERT statements from script text with one forward cursor. Each INSERT, with an
 * optional INTO, must be followed by a table name, a column list in parentheses, the word VALUES
 * and one value row in parentheses. A statement that fails at any step is dropped, its parts are
 * cleared, and the search resumes where parsing stopped. The cursor, the parts and the result list
 * are instance fields, and each Parse clears the list returned by the previous call.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SelsaRen.Pump.Engine.Parsing
{
	public sealed class SqlScriptParser
	{
		#region Public methods

		public IEnumerable<SqlInsertStatementData> Parse(string text)
		{
			if (text == null)
				throw new ArgumentNullException("text");

			m_text = text;
			m_position = 0;

			m_insertStatements.Clear();
			while (m_position < m_text.Length && FindInsert())
			{
				SkipInto();
				// Only the first value row is read; any further rows are passed over by the next
				// INSERT search.
				if (ParseTableName() && ParseColumns() && FindValues() && ParseValues())
					m_insertStatements.Add(new SqlInsertStatementData(m_tableName, m_columns.ToArray(), m_values.ToArray()));
				Clear();
			}

			return m_insertStatements;
		}

		#endregion

		#region Private methods

		private bool FindInsert()
		{
			// Matches INSERT anywhere in the remaining text, ignoring case.
			var index = m_text.IndexOf(m_insertString, m_position, StringComparison.OrdinalIgnoreCase);
			if (index == -1)
				return false;

			m_position = index + m_insertString.Length;
			return true;
		}

		private bool ParseTableName()
		{
			var name = GetName('(');
			if (String.IsNullOrEmpty(name))
				return false;

			m_tableName = NormalizeTableName(name);
			return true;
		}

		private bool ParseColumns()
		{
			if (NextNotEmptyChar != '(')
				return false;

			m_position++;

			while (true)
			{
				var name = GetName(',', ')');
				if (String.IsNullOrEmpty(name))
					return false;

				m_columns.Add(NormalizeColumnName(name));

				if (NextNotEmptyChar == ')')
				{
					m_position++;
					break;
				}

				if (NextNotEmptyChar != ',')
					return false;

				m_position++;
			}

			return true;
		}

		/// <summary>
		/// The next whitespace-delimited token must be exactly VALUES, so "VALUES(" written with no
		/// space before the parenthesis fails the statement.
		/// </summary>
		private bool FindValues()
		{
			var substring = GetSubstring(true, true);
			return !String.IsNullOrEmpty(substring) && substring.Equals(m_valuesString, StringComparison.OrdinalIgnoreCase);
		}

		private bool ParseValues()
		{
			if (NextNotEmptyChar != '(')
				return false;

			m_position++;

			while (true)
			{
				var value = GetValue(',', ')');
				if (String.IsNullOrEmpty(value))
					return false;

				m_values.Add(value);

				if (NextNotEmptyChar == ')')
				{
					m_position++;
					break;
				}

				if (NextNotEmptyChar != ',')
					return false;

				m_position++;
			}

			return true;
		}

		private void SkipWhitespaces()
		{
			while (CurrentChar.HasValue && Char.IsWhiteSpace(CurrentChar.Value))
				m_position++;
		}

		private void SkipInto()
		{
			SkipWhitespaces();

			if (m_position <= m_text.Length - m_intoString.Length && m_text.Substring(m_position, m_intoString.Length).Equals(m_intoString, StringComparison.OrdinalIgnoreCase))
				m_position += m_intoString.Length;
		}

		private void Clear()
		{
			m_tableName = null;
			m_columns.Clear();
			m_values.Clear();
		}

		/// <summary>
		/// Reads the next token from m_position. If a stop symbol comes first, the cursor is left
		/// on it and the method returns null. Otherwise the token runs up to whitespace (when
		/// stopOnWhitespace) or a stop symbol, and the cursor is left just after it. Example: "
		/// [dbo].[T] (" with stop '(' returns "[dbo].[T]" and leaves the cursor on the space.
		/// </summary>
		private string GetSubstring(bool skipLeadingWhitespaces, bool stopOnWhitespace, params char[] stopSymbols)
		{
			var startIndex = -1;
			var length = 0;

			for (var i = m_position; i < m_text.Length; i++)
			{
				if (startIndex == -1)
				{
					if (skipLeadingWhitespaces && Char.IsWhiteSpace(m_text[i]))
					{
						m_position++;
						continue;
					}

					if (stopSymbols.Contains(m_text[i]))
					{
						m_position = i;
						return null;
					}
					
					startIndex = i;
					length++;
				}
				else
				{
					if (stopOnWhitespace && Char.IsWhiteSpace(m_text[i]) || stopSymbols.Contains(m_text[i]))
						break;
					length++;
				}
			}

			if (length == 0)
				return null;

			m_position = startIndex + length;
			return m_text.Substring(startIndex, length);
		}

		private string GetName(params char[] stopSymbols)
		{
			var result = GetSubstring(true, true, stopSymbols);
			if (String.IsNullOrEmpty(result))
				return null;

			// A bracketed name with a space in it arrives cut at the space. The rest, up to ']',
			// is appended, and the cursor steps over ']' without appending it. So "[My Table]"
			// becomes "[My Table", which the later bracket trim turns into "My Table".
			if (result.StartsWith("[") && !result.EndsWith("]"))
			{
				var part = GetSubstring(false, false, ']');
				if (String.IsNullOrEmpty(part))
					return null;

				result += part;
				m_position++;
			}

			return result;
		}

		private string GetValue(params char[] stopSymbols)
		{
			var result = GetSubstring(true, true, stopSymbols);
			if (String.IsNullOrEmpty(result))
				return null;

			// A quoted literal may arrive cut at a space, comma or ')'. A lone quote or an odd
			// number of quotes marks it as unfinished. Example: "'a,b'" first gives "'a", and then
			// ",b" and the closing quote are added. Doubled quotes are kept, and the value keeps
			// its quotes and N prefix.
			if (result.StartsWith("'") || result.StartsWith("N'"))
			{
				if (result.TrimStart('N').Length < 2 || result.Count(c => c == '\'') % 2 != 0)
				{
					var part = GetSubstring(false, false, '\'');
					while (CurrentChar == '\'' && NextChar == '\'')
					{
						result += part + "''";
						m_position += 2;
						part = GetSubstring(false, false, '\'');
					}

					result += part + "'";
					m_position++;
				}
			}

			return result;
		}

		private static string NormalizeTableName(string name)
		{
			var parts = name.Split('.');
			// Removes the brackets from each dotted part, so "[dbo].[Orders]" becomes
			// "dbo.Orders".
			return String.Join(".", parts.Select(part => part.Trim('[', ']')));
		}

		private static string NormalizeColumnName(string name)
		{
			return name.Trim('[', ']');
		}

		#endregion

		#region Private properties and fields

		private char? CurrentChar => m_position < m_text.Length ? m_text[m_position] : default(char?);

		private char? NextChar => m_position + 1 < m_text.Length ? m_text[m_position + 1] : default(char?);

		/// <summary>
		/// Reading this property moves the cursor past any whitespace.
		/// </summary>
		private char? NextNotEmptyChar
		{
			get
			{
				SkipWhitespaces();
				return CurrentChar;
			}
		}

		private string m_text;
		private int m_position;

		private string m_tableName;
		private readonly List<string> m_columns = new List<string>();
		private readonly List<string> m_values = new List<string>();

		private readonly List<SqlInsertStatementData> m_insertStatements = new List<SqlInsertStatementData>();

		private const string m_insertString = "INSERT";
		private const string m_intoString = "INTO";
		private const string m_valuesString = "VALUES";

		#endregion
	}
}
