/*
 * Exception for tokenizing and parsing errors, carrying in its message the line number from either
 * a tokenized Line or an InputBuffer, plus an optional description.
 */
using System;

namespace Melbetro.RpgMaker
{
	public class ParseFailException : Exception
	{
		public ParseFailException(CommandTextReader.Line line) : this(line, null) { }

		public ParseFailException(CommandTextReader.Line line, string description)
			: base("Parse Error on line {0}   :   {1}".F(line.LineNumber, description))
		{ }

		public ParseFailException(InputBuffer line) : this(line, null) { }

		public ParseFailException(InputBuffer line, string description)
			: base("Parse Error on line {0}   :   {1}".F(line.LineNumber, description))
		{ }
	}
}
