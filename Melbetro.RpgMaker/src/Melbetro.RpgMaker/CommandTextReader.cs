/*
 * Turns text lines of event commands into RPG::EventCommand and RPG::MoveCommand data objects.
 * Tokenize and TokenizeLines split each line into tokens and count its leading spaces as the
 * indent. ReadCommand2 then parses a line of the form name(args) by recursive descent:
 * ReadParameterList2 reads the arguments, and ReadInnerCommand2 lets an argument itself be a
 * nested command call. Command names or numeric codes are mapped to a type and a code through the
 * ClassIDs tables, and the parameters become an @parameters array keyed by index.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Melbetro.RpgMaker
{
	public class CommandTextReader
	{
		/// <summary>
		/// WhiteSpace covers both runs of spaces and // comments, and Content is left null for the
		/// punctuation kinds.
		/// </summary>
		public enum TokenType { WhiteSpace, Identifier, Number, String, LParen, RParen, Comma, }

		/// <summary>
		/// A default Token has Type WhiteSpace, the first enum member, and null Content. TokenAt
		/// returns one past the end, so it never matches the identifier, number or punctuation
		/// checks.
		/// </summary>
		public struct Token
		{
			public TokenType Type;
			public string Content;

			public bool IsIdentifier() { return this.Type == TokenType.Identifier; }
			public bool IsIdentifier(string identifier) { return this.Type == TokenType.Identifier && this.Content == identifier; }
			public bool IsNumber() { return this.Type == TokenType.Number; }
			public bool IsString() { return this.Type == TokenType.String; }

			public override string ToString()
			{
				return "{0}:{1}".F(this.Type, this.Content);
			}
		}

		/// <summary>
		/// One tokenized source line; IndentLevel is the raw count of leading spaces.
		/// </summary>
		public class Line
		{
			public int LineNumber;
			public int IndentLevel;

			public List<Token> Tokens;

			public Line(int lineNumber, int indentLevel, List<Token> tokens)
			{
				this.LineNumber = lineNumber;
				this.IndentLevel = indentLevel;
				this.Tokens = tokens;
			}

			/// <summary>
			/// Reading past the last token yields a default WhiteSpace token instead of throwing,
			/// so the parsers can look one or two tokens ahead without bounds checks, and any check
			/// that expects a real token then fails.
			/// </summary>
			public Token TokenAt(int tokenIndex)
			{
				if (tokenIndex < this.Tokens.Count)
					return this.Tokens[tokenIndex];

				return default(Token);
			}
		}
		private readonly RubyObjectBindingMap objectMap;
		
		public CommandTextReader(RubyObjectBindingMap objectMap)
		{
			this.objectMap = objectMap;
		}

		/// <summary>
		/// Parses a whole line as one top-level event command. The first token must be a name or
		/// number followed by '(', and the arguments must end exactly at the last token, so
		/// anything after the closing ')' fails the parse.
		/// </summary>
		public DataObject ReadCommand2(int indentBase, Line line)
		{
			if (!line.TokenAt(0).IsIdentifier() && !line.TokenAt(0).IsNumber()) throw new ParseFailException(line);
			if (line.TokenAt(1).Type != TokenType.LParen) throw new ParseFailException(line);

			// Start just past the name and '(' tokens.
			int index = 2;
			var cmd = ReadCommand2(indentBase, line.TokenAt(0), line, ref index, false);

			if (index != line.Tokens.Count) throw new ParseFailException(line);
			return cmd;
		}

		private DataObject ReadCommand2(int indentBase, Token commandName, Line line, ref int index, bool isMove)
		{
			// Reads the arguments up to and including the matching ')', advancing index for the
			// caller.
			var parameters = ReadParameterList2(indentBase, line, ref index);

			System.Type type;
			DataObject cmd;

			if (isMove)
			{
				if (commandName.IsIdentifier()) type = ClassIDs.moveNameToType[commandName.Content];
				else if (commandName.IsNumber()) type = ClassIDs.moveCodeToType[long.Parse(commandName.Content)];
				else throw new ParseFailException(line, "unknown command type");

				cmd = new DataObject("RPG::MoveCommand");

				cmd.Properties.Add(new DataSymbol(DataString.MakeFromString("@code")), DataFixnum.Make(ClassIDs.moveTypeToCode[type]));
			}
			else
			{
				if (commandName.IsIdentifier()) type = ClassIDs.eventNameToType[commandName.Content];
				else if (commandName.IsNumber()) type = ClassIDs.eventCodeToType[long.Parse(commandName.Content)];
				else throw new ParseFailException(line, "unknown command type");

				cmd = new DataObject("RPG::EventCommand");

				cmd.Properties.Add(new DataSymbol(DataString.MakeFromString("@indent")), DataFixnum.Make(line.IndentLevel - indentBase));
				cmd.Properties.Add(new DataSymbol(DataString.MakeFromString("@code")), DataFixnum.Make(ClassIDs.eventTypeToCode[type]));
			}

			var array = new DataArray();
			cmd.Properties.Add(new DataSymbol(DataString.MakeFromString("@parameters")), array);

			// Parameters are stored in order under integer keys 0 to n-1, each converted with
			// ObjectToData.
			for (var i = 0; i < parameters.Count; i++)
				array.Properties.Add(DataFixnum.Make(i), RpgClassLoader.ObjectToData(parameters[i]));

			return cmd;
		}

		/// <summary>
		/// Reads comma-separated arguments from index and returns after consuming the closing ')'.
		/// The keywords symbol, strings, binary, bytes, move, true, false and null get special
		/// forms, and any other identifier must be a nested command call. Example: the tokens 1 ,
		/// "a" ) give a fixnum 1 and a UTF-8 string, with index left after the ')'.
		/// </summary>
		private List<Data> ReadParameterList2(int indentBase, Line line, ref int index)
		{
			var results = new List<Data>();

			for (;;)
			{
				switch (line.TokenAt(index).Type)
				{
				case TokenType.RParen:
					// ')' is accepted here only as the very first token, giving an empty list;
					// after a comma it fails as an empty argument.
					if (results.Count == 0)
					{
						index++;
						return results;
					}
					throw new ParseFailException(line, "expected expression; found )");

				case TokenType.Identifier:
					switch (line.TokenAt(index).Content)
					{
					case "symbol":
						if (line.TokenAt(index + 1).Type != TokenType.String) throw new ParseFailException(line, "expected string after 'symbol'");
						results.Add(new DataSymbol(DataString.MakeFromString(line.TokenAt(index + 1).Content)));
						index += 2;
						break;

					// strings(...) reads a nested argument list recursively and wraps its items,
					// in order, in a DataArray.
					case "strings":
						if (line.TokenAt(index + 1).Type != TokenType.LParen) throw new ParseFailException(line, "expected ( after 'strings'");
						{
							index += 2;
							var array = ReadParameterList2(indentBase, line, ref index);

							var data = new DataArray();
							foreach (var it in array)
								data.Append(it);

							results.Add(data);
						}
						break;

					case "binary":
						if (line.TokenAt(index + 1).Type != TokenType.String) throw new ParseFailException(line, "expected string after 'binary'");
						// binary text is stored as its UTF-8 bytes with a null encoding, whereas
						// plain string literals are tagged "UTF-8".
						results.Add(RpgClassLoader.ObjectToData(new ScriptString(null, Encoding.UTF8.GetBytes(line.TokenAt(index + 1).Content))));
						index += 2;
						break;

					// bytes(...) reads nested values and narrows each to a byte with checked, so a
					// value outside 0 to 255 throws OverflowException; the buffer is then
					// deserialized through DataReader.
					case "bytes":
						if (line.TokenAt(index + 1).Type != TokenType.LParen) throw new ParseFailException(line, "expected ( after 'bytes'");
						{
							index += 2;
							var array = ReadParameterList2(indentBase, line, ref index);

							var buffer = new byte[array.Count];
							for (var i = 0; i < buffer.Length; i++)
								buffer[i] = checked((byte)array[i].ToInteger());

							results.Add(DataReader.Read(new ByteSlice(buffer)));
						}
						break;

					// move consumes the keyword and then requires a nested command call, which is
					// resolved through the move tables.
					case "move":
						index++;
						if (!ReadInnerCommand2(indentBase, line, ref index, true, results)) throw new ParseFailException(line);
						break;

					case "true":
						results.Add(new DataBool(true));
						index++;
						break;

					case "false":
						results.Add(new DataBool(false));
						index++;
						break;

					case "null":
						// null is kept as a null list entry and passed to ObjectToData with the
						// rest.
						results.Add(null);
						index++;
						break;

					default:
						if (!ReadInnerCommand2(indentBase, line, ref index, false, results)) throw new ParseFailException(line);
						break;
					}
					break;

				// A number followed by '(' is a command called by its numeric code; otherwise it
				// is a literal parsed as decimal or hex.
				case TokenType.Number:
					if (!ReadInnerCommand2(indentBase, line, ref index, false, results))
					{ 
						results.Add(DataFixnum.Make(line.TokenAt(index).Content.ParseLongDecOrHex()));
						index++;
					}
					break;

				case TokenType.String:
					{
						results.Add(RpgClassLoader.ObjectToData(new ScriptString("UTF-8", Encoding.UTF8.GetBytes(line.TokenAt(index).Content))));
						index++;
					}
					break;

				default:
					throw new ParseFailException(line);
				}

				// After each argument the next token must be ')', which ends the list, or ',',
				// which means another argument follows.
				if (line.TokenAt(index).Type == TokenType.RParen)
				{
					index++;
					return results;
				}

				if (line.TokenAt(index).Type != TokenType.Comma) throw new ParseFailException(line, "expected , or )");
				index++;
			}
		}

		/// <summary>
		/// If the tokens at index are a name or number followed by '(', parses the nested command
		/// into args and returns true. Otherwise it leaves index unchanged and returns false, so
		/// the caller can read the token another way.
		/// </summary>
		private bool ReadInnerCommand2(int indentBase, Line line, ref int index, bool isMove, List<Data> args)
		{
			if ((line.TokenAt(index).Type == TokenType.Number || line.TokenAt(index).Type == TokenType.Identifier) &&
				line.TokenAt(index + 1).Type == TokenType.LParen)
			{
				var commandName = line.TokenAt(index);
				index += 2;

				args.Add(ReadCommand2(indentBase, commandName, line, ref index, isMove));
				return true;
			}
			return false;
		}

		/// <summary>
		/// Counts leading spaces as the indent, then pulls tokens until the end of the text,
		/// dropping whitespace and comment tokens unless keepWhitespaceTokens is set. Example: "
		/// Foo(1)" gives IndentLevel 2 and the tokens Foo, (, 1, ).
		/// </summary>
		public static Line Tokenize(int lineNumber, string lineText, bool keepWhitespaceTokens)
		{
			var indentLevel = 0;
			var buf = new InputBuffer(lineNumber, lineText);
			while (buf.CurrentChar == ' ')
			{
				indentLevel++;
				buf.Advance();
			}

			var tokens = new List<Token>();

			for (;;)
			{
				var token = ParseToken(buf);

				if (token == null) break;
				if (keepWhitespaceTokens || token.Value.Type != TokenType.WhiteSpace)
					tokens.Add(token.Value);
			}

			return new Line(lineNumber, indentLevel, tokens);
		}

		/// <summary>
		/// The first character is consumed before the switch, so begin marks where the token
		/// starts. Returns null at the end of the text, which the buffer signals with '\0'.
		/// </summary>
		private static Token? ParseToken(InputBuffer line)
		{
			var begin = line.Index;
			var c = line.CurrentChar;
			line.Advance();

			switch (c)
			{
			case '\0':
				return null;

			case '"':
				{
					var b = new StringBuilder();

					for (;;)
					{
						c = line.CurrentChar;
						line.Advance();
						// An unclosed string reaches '\0' and fails here.
						if (c == '\0') throw new ParseFailException(line, "string doesn't end ?!");

						if (c == '"')
							return new Token { Type = TokenType.String, Content = b.ToString() };

						// Only the \n, \r, \" and \\ escapes are recognized; any other escape
						// throws.
						if (c == '\\')
						{
							c = line.CurrentChar;
							line.Advance();

							switch (c)
							{
							case 'n':
								b.Append('\n');
								break;

							case 'r':
								b.Append('\r');
								break;

							case '"':
								b.Append('"');
								break;

							case '\\':
								b.Append('\\');
								break;

							default:
								throw new ParseFailException(line, "unknown slash-code \\{0}".F(c));
							}
						}
						else b.Append(c);
					}
				}

			case '(':
				return new Token { Type = TokenType.LParen };

			case ')':
				return new Token { Type = TokenType.RParen };

			case ',':
				return new Token { Type = TokenType.Comma };

			case ' ':
				while (line.CurrentChar == ' ')
					line.Advance();

				return new Token { Type = TokenType.WhiteSpace, Content = line.Cut(begin, line.Index) };

			// A lone '/' is an error; '//' turns the rest of the line, slashes included, into one
			// whitespace token.
			case '/':
				if (line[line.Index] == '/')
				{
					line.CutRest();
					return new Token { Type = TokenType.WhiteSpace, Content = line.Cut(begin) };
				}
				throw new ParseFailException(line);

			default:
				// A number starts with a digit or '-' and then takes letters, digits and dots, so
				// hex or decimal forms stay one token; the value is only checked later, when it is
				// parsed.
				if (char.IsDigit(c) || c == '-')
				{
					while (char.IsLetterOrDigit(line.CurrentChar) || line.CurrentChar == '.') line.Advance();
					return new Token { Type = TokenType.Number, Content = line.Cut(begin, line.Index) };
				}

				if (c == '_' || char.IsLetter(c))
				{
					while (char.IsLetterOrDigit(line.CurrentChar) || line.CurrentChar == '_') line.Advance();
					return new Token { Type = TokenType.Identifier, Content = line.Cut(begin, line.Index) };
				}

				throw new ParseFailException(line);
			}
		}

		/// <summary>
		/// Tokenizes lazily, numbering lines from 1 for error messages.
		/// </summary>
		public static IEnumerable<Line> TokenizeLines(List<string> rawLines)
		{
			var lineNumber = 1;

			foreach (var rawLine in rawLines)
			{
				yield return Tokenize(lineNumber, rawLine, false);
				lineNumber++;
			}
		}
	}
}
