/*
 * Character cursor over one line of text for the tokenizer. It returns '\0' for any position at or
 * past the end, so callers detect the end of input without bounds checks, and it keeps the line
 * number for error messages.
 */
using System;
namespace Melbetro.RpgMaker
{
	public class InputBuffer
	{
		private int _index;
		private char _currentChar;
		public readonly int LineNumber;
		readonly string Line;

		public InputBuffer(int lineNumber, string line)
		{
			this.LineNumber = lineNumber;
			this.Line = line;
			this.Index = 0;
		}

		/// <summary>
		/// Setting Index refreshes the cached CurrentChar, so every move goes through this setter.
		/// </summary>
		public int Index
		{
			get
			{
				return this._index;
			}
			private set
			{
				this._index = value;
				this._currentChar = (value >= this.Line.Length) ? '\0' : this.Line[value];
			}
		}
		public char CurrentChar
		{
			get { return this._currentChar; }
		}
		public char this[int index]
		{
			get
			{
				if (index >= this.Line.Length) return '\0';
				return this.Line[index];
			}
		}

		/// <summary>
		/// Advances past s only when all of its characters match; on a mismatch the position is
		/// unchanged.
		/// </summary>
		public bool Match(string s)
		{
			for (int i = 0; i < s.Length; i++)
				if (this[this.Index + i] != s[i])
					return false;

			this.Index += s.Length;
			return true;
		}

		public string Cut(int startIndex)
		{
			return this.Cut(startIndex, this.Index);
		}

		public string Cut(int startIndex, int endIndex)
		{
			return this.Line.Substring(startIndex, endIndex - startIndex);
		}

		/// <summary>
		/// Returns the unread text and moves Index to the end, so CurrentChar becomes '\0'.
		/// </summary>
		public string CutRest()
		{
			var result = this.Line.Substring(this.Index);
			this.Index = this.Line.Length;
			return result;
		}

		public void Advance()
		{
			this.Index++;
		}
	}
}
