using System;
using System.Collections.Generic;
using Microsoft.Office.Interop.Word;

namespace JaldeNia.Office.Word
{
	internal sealed class WordFieldElementField : WordFieldElementBase
	{
		#region Private Fields

		private string _name;
		private List<IWordFieldCodeElement> _elements = new List<IWordFieldCodeElement>();
		private static Dictionary<string, FieldTypeInfo> _knownFields;
		private static HashSet<string> _conditionalFields;
		private static HashSet<string> _staticFields;
		private static HashSet<string> _hiddenFields;
		private static Dictionary<WdFieldType, string> _fieldTypeToName;
		/// <summary>
		/// The key is a field name, and its set mixes translatable argument indexes ("1", "2", ...)
		/// with bare switch letters.
		/// </summary>
		private static Dictionary<string, HashSet<string>> _translatableFieldArgs;
		/// <summary>
		/// FIELD_START_CHAR and FIELD_END_CHAR delimit a nested field inside field code text. Every
		/// scanner here pairs them with a depth stack, so quotes and switches inside a nested field
		/// never count at the outer level.
		/// </summary>
		private const Char FIELD_START_CHAR = (Char)0x13;
		private const Char FIELD_END_CHAR = (Char)0x15;
		private const Char DOUBLE_QUOTE = '"';
		private const Char SLASH = '\\';
		/// <summary>
		/// These are the characters that GetEmbeddedFields searches for with IndexOfAny.
		/// </summary>
		private static Char[] _fieldCodeChars = new Char[] { FIELD_START_CHAR, FIELD_END_CHAR };

		// Field types that may be missing from older Word interop assemblies.
		private const int wdFieldBibliography = 97;
		private const int wdFieldCitation = 96;

		#endregion // Private Fields

		// Static constructor.
		static WordFieldElementField()
		{
			// We must call these init functions in this order, and before our code below!
			InitKnownFields();
			InitFieldTypeToNameDictionary();
			InitTranslatableFieldArgumentsDictionary();

			// This set is kept by hand. It must hold the same names that InitKnownFields flags as
			// conditional in its fifth argument: COMPARE, IF, NEXTIF and SKIPIF.
			_conditionalFields = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
			{
				"COMPARE",
				"IF",
				"NEXTIF",
				"SKIPIF"
			};

			_staticFields = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
			_hiddenFields = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
			// This loop reads _knownFields, which is why InitKnownFields has to run before it.
			foreach (var kvp in _knownFields)
			{
				// Names with IsUpdateable false go to _staticFields. IsUpdatableField answers from
				// this set, so any name not in it counts as updatable.
				if (kvp.Value.IsUpdateable == false)
				{
					_staticFields.Add(kvp.Key);
				}

				if (kvp.Value.IsHidden == true)
				{
					_hiddenFields.Add(kvp.Key);
				}
			}
		}

		public WordFieldElementField()
			: base()
		{ }

		/// <summary>
		/// The text is the field code without the field's own start and end chars, while start and
		/// end locate those chars in the parent.
		/// </summary>
		public WordFieldElementField(Int32 start, Int32 end, string text)
		{
			Start = start;
			End = end;
			Text = text;

			// Parse the field and graft its parts onto ourselves.
			WordFieldElementField parsed = ParseFieldCode(text);
			// The parse is null only for empty text. In that case Name stays empty and Elements
			// stays an empty list.
			if (parsed != null)
			{
				// Parsed positions count from the inner text, which begins one past start in the
				// parent. For example, start 10 puts inner position 0 at 11.
				WordFieldElementField.OffsetStartEndPositions(parsed, start + 1);
				this.Name = parsed.Name;
				_elements = parsed.Elements;
			}
		}

		public WordFieldElementField(string name, Int32 start, Int32 end, string text, List<IWordFieldCodeElement> elements)
		{
			Name = name;
			Start = start;
			End = end;
			Text = text;
			// The list is kept by reference, so later changes the caller makes to it show up in
			// Elements.
			_elements = elements;
		}

		#region Public Properties

		public override WordFieldElementType Type
		{
			get { return WordFieldElementType.Field; }
		}

		public string Name
		{
			// Name never returns null.
			get { return _name ?? String.Empty; }
			private set { _name = value ?? String.Empty; }
		}

		public WdFieldType FieldType
		{
			get { return GetFieldType(Name); }
		}

		public List<IWordFieldCodeElement> Elements
		{
			get { return _elements; }
		}

		#endregion // Public Properties

		#region Public Functions

		/// <summary>
		/// Returns a list of tuples holding field arguments, with each tuple containing the
		/// start position, end position, and text of the argument.
		/// </summary>
		/// <param name="text">The text to be parsed for words, derived from a field code.</param>
		public static List<Tuple<Int32, Int32, string>> GetWordsTest(string text, bool acceptOperatorAsWord)
		{
			List<Tuple<Int32, Int32, string>> result = new List<Tuple<int, int, string>>();

			// Null or empty text gives an empty list. Whitespace-only text gives one empty entry
			// at position 0.
			if (String.IsNullOrEmpty(text))
			{
				return result;
			}

			// Get the first word.
			string word;
			Int32 stringLength = text.Length;
			Int32 nextPos;
			Int32 count = 0;
			Int32 wordStartPos;

			word = GetFirstWord(text, out wordStartPos, out nextPos);
			// Each entry holds a start, an inclusive end (nextPos - 1) and the word's text.
			result.Add(new Tuple<Int32, Int32, string>(wordStartPos, nextPos - 1, word));

			// Find the rest.
			while (nextPos < stringLength)
			{
				count++;
				// This cap bounds the result at 1001 entries.
				if (count > 1000)
				{
					// Paranoia.
					break;
				}

				// Move to the next word.
				word = GetNextWord(text, nextPos, out wordStartPos, out nextPos, acceptOperatorAsWord);
				result.Add(new Tuple<Int32, Int32, string>(wordStartPos, nextPos - 1, word));
			}

			return result;
		}

		public static WordFieldElementField ParseFieldCode(string text)
		{
			if (String.IsNullOrEmpty(text))
			{
				return null;
			}

			List<IWordFieldCodeElement> items = new List<IWordFieldCodeElement>();
			Int32 nextWordStartPos;
			Int32 nextPos;
			string fieldName = GetFirstWord(text, out nextWordStartPos, out nextPos);

            if (!IsKnownField(fieldName))
            {
                // Default to REF field if field not known
                fieldName = "REF";
                // An unknown first word is not consumed. The field is parsed as REF, and nextPos
                // is rewound to the word's start so that the word becomes REF's first argument
                // instead of being dropped.
                nextPos = nextWordStartPos;
            }

			// These four field types are not split into words. Their code is kept as freeform
			// runs, cut only at outermost nested fields and at "\#", "\@" and "\*" switches that
			// lie outside quotes and nested fields.
			if (String.Equals(fieldName, "EQ", StringComparison.OrdinalIgnoreCase) ||
				String.Equals(fieldName, "=", StringComparison.OrdinalIgnoreCase) ||
				String.Equals(fieldName, "PRINT", StringComparison.OrdinalIgnoreCase) ||
				String.Equals(fieldName, "PRIVATE", StringComparison.OrdinalIgnoreCase))
			{
				// Find the general field switches, which must be outside nested fields.
				List<FieldCodeElement> generalSwitches = GetGeneralSwitches(text);
				List<FieldCodeElement> embeddedFields = GetEmbeddedFields(text);

				// Place the nested fields and the general switches in the list of tuples.
				Int32 indexFields = 0;
				Int32 indexSwitches = 0;
				FieldCodeElement currKvp = null;
				byte which = 0;
				Int32 loc = nextPos;
				Boolean allDone = false;
				// This merges two lists that are already sorted by start. Each step takes the
				// earlier element, fills any gap before it with freeform text, and moves loc past
				// it. A tie goes to the nested field. When both lists are used up, the rest of the
				// text becomes one freeform tail.
				while (loc < text.Length)
				{
					if (currKvp == null && !allDone)
					{
						Int32 switchesStart = (indexSwitches < generalSwitches.Count ? generalSwitches[indexSwitches].Start : Int32.MaxValue);
						Int32 fieldsStart = (indexFields < embeddedFields.Count ? embeddedFields[indexFields].Start : Int32.MaxValue);

						if (fieldsStart == switchesStart && switchesStart == Int32.MaxValue)
						{
							allDone = true;
						}
						else if (fieldsStart <= switchesStart)
						{
							currKvp = embeddedFields[indexFields];
							// which is 1 for a nested field and 2 for a general switch, and it
							// tells the branch below how to wrap currKvp.
							which = 1;
							indexFields++;
						}
						else if (switchesStart < fieldsStart)
						{
							currKvp = generalSwitches[indexSwitches];
							which = 2;
							indexSwitches++;
						}
					}

					if (currKvp != null)
					{
						// An element that starts at loc adds no gap.
						if (loc < currKvp.Start)
						{
							items.Add(new WordFieldElementFreeformCodeContents(loc, currKvp.Start - 1, text.Substring(loc, currKvp.Start - loc)));
							loc = currKvp.Start;
						}

						if (which == 1)
						{
							// The nested field gets its text without its own start and end chars.
							// For example, a start char at 5 and an end char at 12 give inner text
							// at 6 to 11, of length 12 - 5 - 1 = 6. The new element then shifts
							// its children by 5 + 1.
							items.Add(new WordFieldElementField(currKvp.Start, currKvp.End, text.Substring(currKvp.Start + 1, currKvp.End - currKvp.Start - 1)));
						}
						else if (which == 2)
						{
							// The switch text includes both ends, so its length is End - Start +
							// 1.
							items.Add(new WordFieldElementFormattingSwitch(currKvp.Start, currKvp.End, text.Substring(currKvp.Start, currKvp.End - currKvp.Start + 1)));
						}

						loc = currKvp.End + 1;
						currKvp = null;
					}
					else
					{
						items.Add(new WordFieldElementFreeformCodeContents(loc, text.Length - 1, text.Substring(loc)));
						loc = text.Length;
					}
				}

				// Positions here count from 0 to Length - 1 of the given text. A parent element
				// shifts them into its own coordinates.
				WordFieldElementField temp = new WordFieldElementField(fieldName, 0, text.Length - 1, text, items);
				return temp;
			}

			return ParseFieldCodeStandard(text, fieldName, nextPos);
		}

		/// <summary>
		/// This works in two passes. The first pass cuts the code into words, and the second
		/// classifies each word as a switch, a switch parameter, or an argument. nextWordStartPos
		/// is the position just after the field name.
		/// </summary>
		private static WordFieldElementField ParseFieldCodeStandard(string text, string fieldName, int nextWordStartPos)
		{
			Boolean isConditionalField = IsConditionalField(fieldName);

			// Find the switches and embedded fields.
			Boolean isParameterizedSwitch = false;
			Int32 conditionalFieldArgCount = 0;
			List<FieldCodeElement> tmp = new List<FieldCodeElement>();
			Int32 length = text.Length;

			while (nextWordStartPos < length)
			{
				// For conditional fields, operators are split from their operands only while the
				// first two true arguments are being read, and never inside a switch parameter. In
				// IF x>5 "yes" "no", "x" and ">" are read with splitting on. "5" and the result
				// texts are read whole, so a "<" inside a result text stays in its word.
				Boolean acceptOperatorAsWord = (isConditionalField && conditionalFieldArgCount < 2 && !isParameterizedSwitch);
				Int32 wordStart;

				string word = GetNextWord(text, nextWordStartPos, out wordStart, out nextWordStartPos, acceptOperatorAsWord);
				// This skips the empty word that trailing whitespace yields, whose start of 0
				// would be wrong.
				if (word != String.Empty)
				{
					if (isConditionalField)
					{
						if (IsValidSwitchName(word))
						{
							isParameterizedSwitch = IsParameterizedSwitch(fieldName, word);
						}
						else if (isParameterizedSwitch)
						{
							// This is acknowledged as possibly happening, where a word in the field is recognized
							// as a valid switch, but we have moved into its parameter, and we run across a word
							// that looks like a valid switch itself, but is intended as the parameter.

							// "this word is a valid switch, but we are reading its parameters":
							// we assume it to be a parameter
							isParameterizedSwitch = false;
						}
						else
						{
							// We need to count the true arguments so we can disregard operators after "IF"
							// and "SKIP IF", which are switches that can have a switch (not a parameter) as the
							// first and third arguments.
							// SEE http://msdn.microsoft.com/en-us/library/bb220934(office.12).aspx
							conditionalFieldArgCount++;
						}
					}

					// End is inclusive and takes in a closing quote or a field end char.
					tmp.Add(new FieldCodeElement(word, wordStart, nextWordStartPos - 1));
				}
			}

			// Translate tokens into either format switches, parameterless switches, parameterized switches,
			// or general field arguments, the last of which can be embedded fields.
			List<IWordFieldCodeElement> tuples = new List<IWordFieldCodeElement>();
			String currSwitchAlpha = String.Empty;
			isParameterizedSwitch = false;
			Int32 paramStartPos = 0;
			// This is -1 when there are no words, and then the loop body never runs.
			Int32 lastIndex = tmp.Count - 1;
			for (Int32 i = 0; i < tmp.Count; i++)
			{
				FieldCodeElement item = tmp[i];
				if (WordFieldElementField.IsValidSwitchName(item.Text))
				{
					// The item is a switch.
					currSwitchAlpha = WordFieldElementField.GetSwitchLetter(item.Text);
					// A parameterized switch is not emitted yet. It is merged with the next word
					// into one element that spans from the backslash to the end of that word.
					isParameterizedSwitch = WordFieldElementField.IsParameterizedSwitch(fieldName, item.Text);

					// Check for a few special cases.
					if (isParameterizedSwitch)
					{
						// A switch expecting parameters may have none.
						Boolean isParameterlessSwitch = WordFieldElementField.IsParameterlessSwitch(fieldName, item.Text);
						// Letters listed as both parameterized and parameterless, such as TOC's
						// "o" and "n", count as parameterless when nothing follows or the next
						// word is another switch. So "\o \h" gives a parameterless "\o".
						if (isParameterlessSwitch)
						{
							// See if the switch has parameters.
							// In all tested cases, and that disclosed in the MSDN example, if the subsequent
							// data are not switches, there is at least one parameter.
							if (i == lastIndex || WordFieldElementField.IsValidSwitchName(tmp[i + 1].Text))
							{
								isParameterizedSwitch = false;
							}
						}
					}

					if (isParameterizedSwitch)
					{
						// Defer adding the switch.
						paramStartPos = item.Start;
					}
					else
					{
						// Add the parameterless switch.
						tuples.Add(new WordFieldElementParameterlessSwitch(currSwitchAlpha, item.Start, item.End, item.Text));
					}
				}
				else if (isParameterizedSwitch)
				{
					// Word index switch parameters are not surrounded by quotes, so we
					// can treat them and the switch as a formatting switch.
					if (currSwitchAlpha == "#" || currSwitchAlpha == "@" || currSwitchAlpha == "*")
					{
						// "\#", "\@" and "\*" and their parameter become one formatting switch.
						// Any other letter gives a parameterized switch.
						tuples.Add(new WordFieldElementFormattingSwitch(paramStartPos, item.End, text.Substring(paramStartPos, item.End - paramStartPos + 1)));
					}
					else
					{
						tuples.Add(new WordFieldElementParameterizedSwitch(paramStartPos, item.End, text.Substring(paramStartPos, item.End - paramStartPos + 1)));
					}

					// At most one word is taken as a parameter. The words after it are read as
					// arguments.
					isParameterizedSwitch = false;
				}
				else
				{
					// The item is an argument or an embedded field.
					IWordFieldCodeElement parsedArg = ParseArgument(item.Text);
					// ParseArgument reports positions relative to the word, so they are shifted by
					// the word's start in the field code.
					if (parsedArg != null)
					{
						WordFieldElementField.OffsetStartEndPositions(parsedArg, item.Start);
					}
					tuples.Add(parsedArg);
				}
			}

			// A parameterized switch that is the last word has no parameter. It is kept as
			// parameterless and runs to the end of the text.
			if (isParameterizedSwitch)
			{
				// Rare case of empty string final switch parameter.
				tuples.Add(new WordFieldElementParameterlessSwitch(currSwitchAlpha, paramStartPos, text.Length - 1, text.Substring(paramStartPos)));
			}

			WordFieldElementField result = new WordFieldElementField(fieldName, 0, text.Length - 1, text, tuples);
			return result;
		}

		/// <summary>
		/// Wraps the passed text in a WordFieldElementBase, which can be used to replace text in a field code.
		/// If the text is a word list, the returned value is a WordFieldElementComplexArg that contains the
		/// words and the word seperators.
		/// </summary>
		/// <param name="text">Text representing a Word field code argument.</param>
		/// <returns>A WordFieldElementBase.</returns>
		public static IWordFieldCodeElement ParseArgument(string text)
		{
			if (String.IsNullOrEmpty(text))
			{
				return null;
			}

			// Find embedded fields. There could be multiple fields forming a word list.
			List<FieldCodeElement> embeddedFields = GetEmbeddedFields(text);

			// See if the arg is explicitly quoted.
			string trmText = text.Trim();
			// The text is trimmed first so that spaces around the quotes do not hide them. The
			// length of 2 or more keeps a lone quote from counting as both the opening and the
			// closing quote.
			Boolean isQuoteWrapped = (trmText.Length >= 2 && trmText[0] == DOUBLE_QUOTE && trmText[trmText.Length - 1] == DOUBLE_QUOTE);

			// With no nested field, the whole text becomes one simple argument spanning 0 to
			// Length - 1.
			if (embeddedFields.Count == 0)
			{
				// Simple free-form argument.
				WordFieldElementSimpleArgument arg = new WordFieldElementSimpleArgument(0, text.Length - 1, text, isQuoteWrapped);
				return arg;
			}

			// Handle the field case.
			Int32 fieldIndex = 0;
			Int32 pos = 0;
			// Capacity 2n + 1 covers the most parts possible: a run of text before each of the n
			// fields, plus a tail.
			List<IWordFieldCodeElement> parts = new List<IWordFieldCodeElement>((embeddedFields.Count * 2) + 1);
			while (pos < text.Length)
			{
				if (fieldIndex < embeddedFields.Count)
				{
					// Parts alternate between freeform runs and outermost nested fields, and each
					// nested field gets its text without its delimiters. All positions are
					// relative to this argument's text.
					FieldCodeElement tuple = embeddedFields[fieldIndex];
					if (pos < embeddedFields[fieldIndex].Start)
					{
						// Get free-form argument contents until the field (or the end).
						parts.Add(new WordFieldElementFreeformCodeContents(pos, tuple.Start - 1, text.Substring(pos, tuple.Start - pos)));
						pos = tuple.Start;
					}
					else
					{
						// The position is that of the field arg. Get the field.
						parts.Add(new WordFieldElementField(tuple.Start, tuple.End, text.Substring(tuple.Start + 1, tuple.End - tuple.Start - 1)));
						pos = tuple.End + 1;
						fieldIndex++;
					}
				}
				else
				{
					// Finish up with the last part.
					parts.Add(new WordFieldElementFreeformCodeContents(pos, text.Length - 1, text.Substring(pos)));
					pos = text.Length;
				}
			}

			WordFieldElementComplexArgument result = new WordFieldElementComplexArgument(0, text.Length - 1, text, isQuoteWrapped, parts);
			return result;
		}

		/// <summary>
		/// Returns the field name string constant corresponding to our FieldType member.
		/// </summary>
		/// <param name="field">The Word interop Field to inspect.</param>
		public static string GetFieldName(global::Microsoft.Office.Interop.Word.Field field)
		{
			if (field == null)
			{
				throw new ArgumentNullException("field");
			}

			string fieldName;
			// Field types with no entry in the table give an empty string, not an exception.
			if (_fieldTypeToName.TryGetValue(field.Type, out fieldName))
			{
				return fieldName;
			}

			return String.Empty;
		}

		/// <summary>
		/// Returns a value indicating if the field argument is known to contain translatable text.
		/// </summary>
		/// <param name="fieldName">The name of the field.</param>
		/// <param name="argIndex">The index of the argument in the field code. A value of zero is
		/// for a field with no arguments or with field codes that take arguments but aren't
		/// translatable.</param>
		public static Boolean IsTranslatableFieldArgument(string fieldName, int argIndex)
		{
			if (String.IsNullOrEmpty(fieldName))
			{
				return false;
			}

			// An index of 0 is read as 1, so a field whose set holds "1" answers true for 0 as
			// well.
			if (argIndex == 0)
			{
				argIndex = 1;
			}

			HashSet<string> nums;
			// Argument numbers and switch letters share one set of strings, so the index is looked
			// up as text. For example, 2 is tested as "2".
			return (_translatableFieldArgs.TryGetValue(fieldName, out nums) && nums.Contains(argIndex.ToString()));
		}

		/// <summary>
		/// Returns a value indicating if the given field switch is known to contain translatable text.
		/// </summary>
		public static Boolean IsTranslatableFieldSwitch(string fieldName, string switchName)
		{
			if (switchName == null || fieldName == null)
			{
				return false;
			}

			HashSet<string> switches;
			// switchName must be the bare letter, without the backslash, to match. Field names and
			// letters compare case-insensitively, and a digit here would match an argument index
			// entry.
			return (_translatableFieldArgs.TryGetValue(fieldName, out switches) && switches.Contains(switchName));
		}

		/// <summary>
		/// Returns a value indicating if the given field name is one that contains
		/// translatable text in its parameters.
		/// </summary>
		public static Boolean DoesFieldContainTranslatableParameters(string fieldName)
		{
			if (String.IsNullOrEmpty(fieldName))
			{
				return false;
			}

			// This is true for any listed field, whether its entries name arguments or switches.
			return _translatableFieldArgs.ContainsKey(fieldName);
		}

		/// <summary>
		/// Returns a list holding all the translatable parts of the text in the given WordFieldElementFormattingSwitch.
		/// This will be an empty list if there are no translatable switch arguments, or if the switch is not a formatting
		/// switch (switch "#", "@", or "*").
		/// </summary>
		public static List<string> GetFormattingSwitchTranslatables(WordFieldElementFormattingSwitch formattingSwitch)
		{
			List<string> result = new List<string>();
			if (formattingSwitch != null)
			{
				WordFieldElementSimpleArgument arg = formattingSwitch.Argument as WordFieldElementSimpleArgument;
				if (arg != null)
				{
					string unescaped = arg.GetUnescapedText();
					if (!String.IsNullOrEmpty(unescaped))
					{
						// Literal text in a picture switch sits between single quotes. Quotes pair
						// from left to right, and the search resumes after each closing quote. For
						// example, "'Total: '#,##0" yields "Total: ", and "'a'x'b'" yields "a" and
						// "b". An empty pair adds nothing, and an unpaired last quote ends the
						// scan.
						Int32 index = -1;
						do
						{
							index = unescaped.IndexOf('\'', index + 1);
							if (index >= 0)
							{
								Int32 nextQuote = unescaped.IndexOf('\'', index + 1);
								if (nextQuote < 0)
								{
									break;
								}
								else
								{
									string literal = unescaped.Substring(index + 1, nextQuote - index - 1);
									if (!String.IsNullOrEmpty(literal))
									{
										result.Add(literal);
									}
									index = nextQuote;
								}
							}
						} while (index >= 0);
					}
				}
			}

			return result;
		}

		#endregion // Public Functions

		#region Private Functions

		private static void InitFieldTypeToNameDictionary()
		{
			// Add throws on a repeated key. Inside the static constructor that makes the whole
			// type fail to initialize, so each WdFieldType may appear only once.
			_fieldTypeToName = new Dictionary<WdFieldType, string>();
			_fieldTypeToName.Add(WdFieldType.wdFieldExpression, "=");
			_fieldTypeToName.Add(WdFieldType.wdFieldAddin, "ADDIN");
			_fieldTypeToName.Add(WdFieldType.wdFieldAddressBlock, "ADDRESSBLOCK");
			_fieldTypeToName.Add(WdFieldType.wdFieldAdvance, "ADVANCE");
			_fieldTypeToName.Add(WdFieldType.wdFieldAsk, "ASK");
			_fieldTypeToName.Add(WdFieldType.wdFieldAuthor, "AUTHOR");
			_fieldTypeToName.Add(WdFieldType.wdFieldAutoNum, "AUTONUM");
			_fieldTypeToName.Add(WdFieldType.wdFieldAutoNumLegal, "AUTONUMLGL");
			_fieldTypeToName.Add(WdFieldType.wdFieldAutoNumOutline, "AUTONUMOUT");
			_fieldTypeToName.Add(WdFieldType.wdFieldAutoText, "AUTOTEXT");
			_fieldTypeToName.Add(WdFieldType.wdFieldAutoTextList, "AUTOTEXTLIST");
			_fieldTypeToName.Add(WdFieldType.wdFieldBarCode, "BARCODE");
			_fieldTypeToName.Add((WdFieldType)wdFieldBibliography, "BIBLIOGRAPHY");
			_fieldTypeToName.Add(WdFieldType.wdFieldBidiOutline, "BIDIOUTLINE");
			_fieldTypeToName.Add((WdFieldType)wdFieldCitation, "CITATION");
			_fieldTypeToName.Add(WdFieldType.wdFieldComments, "COMMENTS");
			_fieldTypeToName.Add(WdFieldType.wdFieldCompare, "COMPARE");
			_fieldTypeToName.Add(WdFieldType.wdFieldOCX, "CONTROL");
			_fieldTypeToName.Add(WdFieldType.wdFieldCreateDate, "CREATEDATE");
			_fieldTypeToName.Add(WdFieldType.wdFieldData, "DATA");
			_fieldTypeToName.Add(WdFieldType.wdFieldDatabase, "DATABASE");
			_fieldTypeToName.Add(WdFieldType.wdFieldDate, "DATE");
			_fieldTypeToName.Add(WdFieldType.wdFieldDDE, "DDE");
			_fieldTypeToName.Add(WdFieldType.wdFieldDDEAuto, "DDEAUTO");
			_fieldTypeToName.Add(WdFieldType.wdFieldDocProperty, "DOCPROPERTY");
			_fieldTypeToName.Add(WdFieldType.wdFieldDocVariable, "DOCVARIABLE");
			_fieldTypeToName.Add(WdFieldType.wdFieldEditTime, "EDITTIME");
			_fieldTypeToName.Add(WdFieldType.wdFieldEmbed, "EMBED");
			_fieldTypeToName.Add(WdFieldType.wdFieldFormula, "EQ");
			_fieldTypeToName.Add(WdFieldType.wdFieldFileName, "FILENAME");
			_fieldTypeToName.Add(WdFieldType.wdFieldFileSize, "FILESIZE");
			_fieldTypeToName.Add(WdFieldType.wdFieldFillIn, "FILLIN");
			_fieldTypeToName.Add(WdFieldType.wdFieldFormCheckBox, "FORMCHECKBOX");
			_fieldTypeToName.Add(WdFieldType.wdFieldFormDropDown, "FORMDROPDOWN");
			_fieldTypeToName.Add(WdFieldType.wdFieldFormTextInput, "FORMTEXT");
			_fieldTypeToName.Add(WdFieldType.wdFieldFootnoteRef, "FTNREF");
			_fieldTypeToName.Add(WdFieldType.wdFieldGlossary, "GLOSSARY");
			_fieldTypeToName.Add(WdFieldType.wdFieldGoToButton, "GOTOBUTTON");
			_fieldTypeToName.Add(WdFieldType.wdFieldGreetingLine, "GREETINGLINE");
			_fieldTypeToName.Add(WdFieldType.wdFieldHyperlink, "HYPERLINK");
			_fieldTypeToName.Add(WdFieldType.wdFieldIf, "IF");
			_fieldTypeToName.Add(WdFieldType.wdFieldImport, "IMPORT");
			_fieldTypeToName.Add(WdFieldType.wdFieldInclude, "INCLUDE");        // 36
			_fieldTypeToName.Add(WdFieldType.wdFieldIncludePicture, "INCLUDEPICTURE");
			_fieldTypeToName.Add(WdFieldType.wdFieldIncludeText, "INCLUDETEXT");
			_fieldTypeToName.Add(WdFieldType.wdFieldIndex, "INDEX");
			_fieldTypeToName.Add(WdFieldType.wdFieldInfo, "INFO");
			_fieldTypeToName.Add(WdFieldType.wdFieldKeyWord, "KEYWORDS");
			_fieldTypeToName.Add(WdFieldType.wdFieldLastSavedBy, "LASTSAVEDBY");
			_fieldTypeToName.Add(WdFieldType.wdFieldLink, "LINK");
			_fieldTypeToName.Add(WdFieldType.wdFieldListNum, "LISTNUM");
			_fieldTypeToName.Add(WdFieldType.wdFieldMacroButton, "MACROBUTTON");
			_fieldTypeToName.Add(WdFieldType.wdFieldMergeField, "MERGEFIELD");
			_fieldTypeToName.Add(WdFieldType.wdFieldMergeRec, "MERGEREC");
			_fieldTypeToName.Add(WdFieldType.wdFieldMergeSeq, "MERGESEQ");
			_fieldTypeToName.Add(WdFieldType.wdFieldNext, "NEXT");
			_fieldTypeToName.Add(WdFieldType.wdFieldNextIf, "NEXTIF");
			_fieldTypeToName.Add(WdFieldType.wdFieldNoteRef, "NOTEREF");
			_fieldTypeToName.Add(WdFieldType.wdFieldNumChars, "NUMCHARS");
			_fieldTypeToName.Add(WdFieldType.wdFieldNumPages, "NUMPAGES");
			_fieldTypeToName.Add(WdFieldType.wdFieldNumWords, "NUMWORDS");
			_fieldTypeToName.Add(WdFieldType.wdFieldPage, "PAGE");
			_fieldTypeToName.Add(WdFieldType.wdFieldPageRef, "PAGEREF");
			_fieldTypeToName.Add(WdFieldType.wdFieldPrint, "PRINT");
			_fieldTypeToName.Add(WdFieldType.wdFieldPrintDate, "PRINTDATE");
			_fieldTypeToName.Add(WdFieldType.wdFieldPrivate, "PRIVATE");
			_fieldTypeToName.Add(WdFieldType.wdFieldQuote, "QUOTE");
			_fieldTypeToName.Add(WdFieldType.wdFieldRefDoc, "RD");
			_fieldTypeToName.Add(WdFieldType.wdFieldRef, "REF");
			_fieldTypeToName.Add(WdFieldType.wdFieldRevisionNum, "REVNUM");
			_fieldTypeToName.Add(WdFieldType.wdFieldSaveDate, "SAVEDATE");
			_fieldTypeToName.Add(WdFieldType.wdFieldSection, "SECTION");
			_fieldTypeToName.Add(WdFieldType.wdFieldSectionPages, "SECTIONPAGES");
			_fieldTypeToName.Add(WdFieldType.wdFieldSequence, "SEQ");
			_fieldTypeToName.Add(WdFieldType.wdFieldSet, "SET");
			_fieldTypeToName.Add(WdFieldType.wdFieldShape, "SHAPE");
			_fieldTypeToName.Add(WdFieldType.wdFieldSkipIf, "SKIPIF");
			_fieldTypeToName.Add(WdFieldType.wdFieldStyleRef, "STYLEREF");
			_fieldTypeToName.Add(WdFieldType.wdFieldSubject, "SUBJECT");
			_fieldTypeToName.Add(WdFieldType.wdFieldSymbol, "SYMBOL");
			_fieldTypeToName.Add(WdFieldType.wdFieldTOAEntry, "TA");
			_fieldTypeToName.Add(WdFieldType.wdFieldTOCEntry, "TC");
			_fieldTypeToName.Add(WdFieldType.wdFieldTemplate, "TEMPLATE");
			_fieldTypeToName.Add(WdFieldType.wdFieldTime, "TIME");
			_fieldTypeToName.Add(WdFieldType.wdFieldTitle, "TITLE");
			_fieldTypeToName.Add(WdFieldType.wdFieldTOA, "TOA");
			_fieldTypeToName.Add(WdFieldType.wdFieldTOC, "TOC");
			_fieldTypeToName.Add(WdFieldType.wdFieldUserAddress, "USERADDRESS");
			_fieldTypeToName.Add(WdFieldType.wdFieldUserInitials, "USERINITIALS");
			_fieldTypeToName.Add(WdFieldType.wdFieldUserName, "USERNAME");
			_fieldTypeToName.Add(WdFieldType.wdFieldIndexEntry, "XE");
		}

		private static void InitTranslatableFieldArgumentsDictionary()
		{
			// The key is a field name. The value is a hash set of strings identifying either zero
			// or more field arguments, or zero or more switches.
			_translatableFieldArgs = new Dictionary<string, HashSet<string>>(StringComparer.OrdinalIgnoreCase);

			// Field code matches are indicated by passing a "n" where n is a an integer > 0
			// indicating the argument index.

			// Field code switch matches are indicated by passing the switch's name as a string key,
			// With the key part being the alphabetical portion only, without the "\".

			// ADDRESSBLOCK:
			// First argument: formatting switch list - not translatable.
			// Second argument: Text.
			// Third argument: Text.
			_translatableFieldArgs.Add("ADDRESSBLOCK", new HashSet<string>(StringComparer.OrdinalIgnoreCase) { "e", "f" });

			// ASK:
			// First argument is text indicating the name of the bookmark to be created.
			// Second argument is the text for the dialog.
			_translatableFieldArgs.Add("ASK", new HashSet<string>(StringComparer.OrdinalIgnoreCase) { "d", "2" });

			// AUTHOR:
			// First argument is the new author to set.
			_translatableFieldArgs.Add("AUTHOR", new HashSet<string>(StringComparer.OrdinalIgnoreCase) { "1" });

			// COMMENTS:
			// First argument is the new comment to set.
			_translatableFieldArgs.Add("COMMENTS", new HashSet<string>(StringComparer.OrdinalIgnoreCase) { "1" });

			// KEYWORDS:
			// First argument is the new value to set.
			_translatableFieldArgs.Add("KEYWORDS", new HashSet<string>(StringComparer.OrdinalIgnoreCase) { "1" });

			// SUBJECT:
			// First argument is the new value to set.
			_translatableFieldArgs.Add("SUBJECT", new HashSet<string>(StringComparer.OrdinalIgnoreCase) { "1" });

			// TITLE:
			// First argument is the new value to set.
			_translatableFieldArgs.Add("TITLE", new HashSet<string>(StringComparer.OrdinalIgnoreCase) { "1" });

			// USERADDRESS:
			// First optional argument: New value for the field.
			_translatableFieldArgs.Add("USERADDRESS", new HashSet<string>(StringComparer.OrdinalIgnoreCase) { "1" });

			// USERINITIALS:
			// First optional argument: New value for the field.
			_translatableFieldArgs.Add("USERINITIALS", new HashSet<string>(StringComparer.OrdinalIgnoreCase) { "1" });

			// USERNAME:
			// First optional argument: New value for the field.
			_translatableFieldArgs.Add("USERNAME", new HashSet<string>(StringComparer.OrdinalIgnoreCase) { "1" });

			// AUTOTEXTLIST:
			// First argument: Text for "List all AutoText entries starting with" first selection group.
			// Second argument: Text for "List all AutoText entries starting with" second selection group.
			_translatableFieldArgs.Add("AUTOTEXTLIST", new HashSet<string>(StringComparer.OrdinalIgnoreCase) { "t", "1" });

			// CITATION:
			// First argument: a field list separated by semi-colons, with each item including commas.
			// Second argument: Not documented.
			_translatableFieldArgs.Add("CITATION", new HashSet<string>(StringComparer.OrdinalIgnoreCase) { "f", "s" });

			// FILLIN:
			// First argument is text for the dialog text.
			_translatableFieldArgs.Add("FILLIN", new HashSet<string>(StringComparer.OrdinalIgnoreCase) { "d", "1" });

			// GOTOBUTTON:
			// Second argument is user-shown text.
			_translatableFieldArgs.Add("GOTOBUTTON", new HashSet<string>(StringComparer.OrdinalIgnoreCase) { "2" });

			// GREETINGLINE:
			// First argument is the prefix to be displayed before the name.
			_translatableFieldArgs.Add("GREETINGLINE", new HashSet<string>(StringComparer.OrdinalIgnoreCase) { "e" });

			// HYPERLINK:
			// switch "o" is tooltip text.
			_translatableFieldArgs.Add("HYPERLINK", new HashSet<string>(StringComparer.OrdinalIgnoreCase) { "o" });

			// IF:
			// Second argument: Text value returned if true (optional). Can be a sub-field.
			// Third argument: Text value returned if false (optional). Can be a sub-field.
			_translatableFieldArgs.Add("IF", new HashSet<string>(StringComparer.OrdinalIgnoreCase) { "1", "2", "4", "5" });

			// INFO:
			// First argument is name of the field (object) whose contents are to be displayed.
			// Second argument: New information to be assigned to the specified item (optional).
			_translatableFieldArgs.Add("INFO", new HashSet<string>(StringComparer.OrdinalIgnoreCase) { "2" });

			// MACROBUTTON:
			// Second argument: Text in document that indicates to the user that the field and the macro exist.
			_translatableFieldArgs.Add("MACROBUTTON", new HashSet<string>(StringComparer.OrdinalIgnoreCase) { "2" });

			// MERGEFIELD:
			// 2: switch "b" - Text to be printed before the mail merge field if the merge field is not blank.
			// 3: switch "f" - Text to be printed after the mail merge field if the merge field is not blank.
			_translatableFieldArgs.Add("MERGEFIELD", new HashSet<string>(StringComparer.OrdinalIgnoreCase) { "b", "f" });

			// QUOTE:
			// First argument is the text to format.
			_translatableFieldArgs.Add("QUOTE", new HashSet<string>(StringComparer.OrdinalIgnoreCase) { "1" });

			// SET:
			// Second argument is the text value to assign.
			_translatableFieldArgs.Add("SET", new HashSet<string>(StringComparer.OrdinalIgnoreCase) { "2" });

			// TA:
			// switch "l": Long citation text.
			// switch "s": Short citation text.
			_translatableFieldArgs.Add("TA", new HashSet<string>(StringComparer.OrdinalIgnoreCase) { "l", "s" });

			// TC:
			// First argument: Table of contents entry text.
			_translatableFieldArgs.Add("TC", new HashSet<string>(StringComparer.OrdinalIgnoreCase) { "1" });

			// XE:
			// first argument is the index entry text.
			// Third argument: switch "t" - Text to include in the table of contents.
			_translatableFieldArgs.Add("XE", new HashSet<string>(StringComparer.OrdinalIgnoreCase) { "1", "t" });
		}

		private static void InitKnownFields()
		{
			// SEE "Word 2010: Questions About a Specific Field"
			// http://msdn.microsoft.com/en-us/library/dd927445(v=office.12)
			_knownFields = new Dictionary<string, FieldTypeInfo>(StringComparer.OrdinalIgnoreCase);
			// Keys compare case-insensitively, and Add throws on a duplicate, so a repeated name
			// in any case aborts type initialization. The arguments are: name, interop type,
			// updatable, hidden, conditional, then switches that take a parameter and switches
			// that take none. Switches are given as letters without the backslash, and null means
			// none.
			_knownFields.Add("=", new FieldTypeInfo("=", WdFieldType.wdFieldExpression, true, false, false));
			_knownFields.Add("ADDIN", new FieldTypeInfo("ADDIN", WdFieldType.wdFieldAddin, true, false, false));
			_knownFields.Add("ADDRESSBLOCK", new FieldTypeInfo("ADDRESSBLOCK", WdFieldType.wdFieldAddressBlock, true, false, false, new string[] { "c", "e", "f", "l" }, new string[] { "d" }));
			_knownFields.Add("ADVANCE", new FieldTypeInfo("ADVANCE", WdFieldType.wdFieldAdvance, false, false, false, new string[] { "d", "u", "l", "r", "x", "y" }, null));
			_knownFields.Add("ASK", new FieldTypeInfo("ASK", WdFieldType.wdFieldAsk, true, false, false, new string[] { "d" }, new string[] { "o" }));
			_knownFields.Add("AUTHOR", new FieldTypeInfo("AUTHOR", WdFieldType.wdFieldAuthor, true, false, false, null, null));
			_knownFields.Add("AUTONUM", new FieldTypeInfo("AUTONUM", WdFieldType.wdFieldAutoNum, false, false, false, new string[] { "s" }, null));
			_knownFields.Add("AUTONUMLGL", new FieldTypeInfo("AUTONUMLGL", WdFieldType.wdFieldAutoNumLegal, false, false, false, new string[] { "s" }, new string[] { "e" }));
			_knownFields.Add("AUTONUMOUT", new FieldTypeInfo("AUTONUMOUT", WdFieldType.wdFieldAutoNumOutline, false, false, false, null, null));
			_knownFields.Add("AUTOTEXT", new FieldTypeInfo("AUTOTEXT", WdFieldType.wdFieldAutoText, true, false, false, null, null));
			_knownFields.Add("AUTOTEXTLIST", new FieldTypeInfo("AUTOTEXTLIST", WdFieldType.wdFieldAutoTextList, true, false, false, new string[] { "s", "t" }, null));
			_knownFields.Add("BARCODE", new FieldTypeInfo("BARCODE", WdFieldType.wdFieldBarCode, true, false, false, new string[] { "f" }, new string[] { "u" }));

			// https://support.office.com/en-us/Article/Bibliography-field-BIBLIOGRAPHY-9c47bfb9-4e4b-4eff-b3ca-ebd87e90e4f3
			_knownFields.Add("BIBLIOGRAPHY", new FieldTypeInfo("BIBLIOGRAPHY", (WdFieldType)wdFieldBibliography, true, false, false, new string[] { "l", "f", "m" }, null));
			_knownFields.Add("BIDIOUTLINE", new FieldTypeInfo("BIDIOUTLINE", WdFieldType.wdFieldBidiOutline, false, false, false, null, null));

			// https://support.office.com/en-us/Article/Citation-field-CITATION-376d1f49-029d-4d95-99b8-ace3942d07a9
			_knownFields.Add("CITATION", new FieldTypeInfo("CITATION", (WdFieldType)wdFieldCitation, true, false, false, new string[] { "l", "v", "f", "s", "m", "p" }, new string[] { "n", "t", "y" }));

			_knownFields.Add("CONTROL", new FieldTypeInfo("CONTROL", WdFieldType.wdFieldOCX, true, false, false, null, null));
			_knownFields.Add("COMMENTS", new FieldTypeInfo("COMMENTS", WdFieldType.wdFieldComments, true, false, false, null, null));

			// A conditionally-evaluated field.
			_knownFields.Add("COMPARE", new FieldTypeInfo("COMPARE", WdFieldType.wdFieldCompare, true, false, true, null, null));

			_knownFields.Add("CREATEDATE", new FieldTypeInfo("CREATEDATE", WdFieldType.wdFieldCreateDate, true, false, false, null, new string[] { "h", "s" }));
			_knownFields.Add("DATA", new FieldTypeInfo("DATA", WdFieldType.wdFieldData, true, false, false, null, null));
			_knownFields.Add("DATABASE", new FieldTypeInfo("DATABASE", WdFieldType.wdFieldDatabase, true, false, false, new string[] { "b", "c", "d", "f", "l", "s", "t" }, new string[] { "h", "o" }));
			_knownFields.Add("DATE", new FieldTypeInfo("DATE", WdFieldType.wdFieldDate, true, false, false, null, new string[] { "h", "s", "l" }));
			_knownFields.Add("DDE", new FieldTypeInfo("DDE", WdFieldType.wdFieldDDE, true, false, false, null, null));
			_knownFields.Add("DDEAUTO", new FieldTypeInfo("DDEAUTO", WdFieldType.wdFieldDDEAuto, true, false, false, null, null));
			_knownFields.Add("DOCPROPERTY", new FieldTypeInfo("DOCPROPERTY", WdFieldType.wdFieldDocProperty, true, false, false, null, null));
			_knownFields.Add("DOCVARIABLE", new FieldTypeInfo("DOCVARIABLE", WdFieldType.wdFieldDocVariable, true, false, false, null, null));
			_knownFields.Add("EDITTIME", new FieldTypeInfo("EDITTIME", WdFieldType.wdFieldEditTime, true, false, false, null, null));
			_knownFields.Add("EQ", new FieldTypeInfo("EQ", WdFieldType.wdFieldFormula, true, false, false, null, null));

			_knownFields.Add("EMBED", new FieldTypeInfo("EMBED", WdFieldType.wdFieldEmbed, false, false, false, null, null));

			_knownFields.Add("FILENAME", new FieldTypeInfo("FILENAME", WdFieldType.wdFieldFileName, true, false, false, null, new string[] { "p" }));
			_knownFields.Add("FILESIZE", new FieldTypeInfo("FILESIZE", WdFieldType.wdFieldFileSize, true, false, false, null, new string[] { "k", "m" }));
			_knownFields.Add("FILLIN", new FieldTypeInfo("FILLIN", WdFieldType.wdFieldFillIn, true, false, false, new string[] { "d" }, new string[] { "o" }));
			_knownFields.Add("FTNREF", new FieldTypeInfo("FTNREF", WdFieldType.wdFieldFootnoteRef, true, false, false, null, null));
			_knownFields.Add("FORMCHECKBOX", new FieldTypeInfo("FORMCHECKBOX", WdFieldType.wdFieldFormCheckBox, false, false, false, null, null));
			_knownFields.Add("FORMDROPDOWN", new FieldTypeInfo("FORMDROPDOWN", WdFieldType.wdFieldFormDropDown, false, false, false, null, null));
			_knownFields.Add("FORMTEXT", new FieldTypeInfo("FORMTEXT", WdFieldType.wdFieldFormTextInput, false, false, false, null, null));
			_knownFields.Add("GLOSSARY", new FieldTypeInfo("GLOSSARY", WdFieldType.wdFieldGlossary, false, false, false, null, null));
			_knownFields.Add("GOTOBUTTON", new FieldTypeInfo("GOTOBUTTON", WdFieldType.wdFieldGoToButton, false, false, false, null, null));
			_knownFields.Add("GREETINGLINE", new FieldTypeInfo("GREETINGLINE", WdFieldType.wdFieldGreetingLine, true, false, false, new string[] { "e", "f", "l" }, null));
			_knownFields.Add("HYPERLINK", new FieldTypeInfo("HYPERLINK", WdFieldType.wdFieldHyperlink, false, false, false, new string[] { "l", "o", "t" }, new string[] { "m", "n" }));

			// The IF field is conditionally-evaluated.
			_knownFields.Add("IF", new FieldTypeInfo("IF", WdFieldType.wdFieldIf, true, false, true, null, null));

			_knownFields.Add("IMPORT", new FieldTypeInfo("IMPORT", WdFieldType.wdFieldImport, false, false, false, null, null));

			_knownFields.Add("INCLUDE", new FieldTypeInfo("INCLUDE", WdFieldType.wdFieldInclude, true, false, false, null, null));

			_knownFields.Add("INCLUDEPICTURE", new FieldTypeInfo("INCLUDEPICTURE", WdFieldType.wdFieldIncludePicture, true, false, false, new string[] { "c" }, new string[] { "d" }));
			_knownFields.Add("INCLUDETEXT", new FieldTypeInfo("INCLUDETEXT", WdFieldType.wdFieldIncludeText, true, false, false, new string[] { "c", "n", "t", "x" }, new string[] { "!" }));
			_knownFields.Add("INDEX", new FieldTypeInfo("INDEX", WdFieldType.wdFieldIndex, true, false, false, new string[] { "b", "c", "d", "e", "f", "g", "h", "k", "l", "p", "s", "z" }, new string[] { "r", "y" }));
			_knownFields.Add("INFO", new FieldTypeInfo("INFO", WdFieldType.wdFieldInfo, true, false, false, null, null));
			_knownFields.Add("KEYWORDS", new FieldTypeInfo("KEYWORDS", WdFieldType.wdFieldKeyWord, true, false, false, null, null));
			_knownFields.Add("LASTSAVEDBY", new FieldTypeInfo("LASTSAVEDBY", WdFieldType.wdFieldLastSavedBy, true, false, false, null, null));
			_knownFields.Add("LINK", new FieldTypeInfo("LINK", WdFieldType.wdFieldLink, true, false, false, new string[] { "f" }, new string[] { "a", "b", "d", "h", "p", "r", "t", "u" }));
			_knownFields.Add("LISTNUM", new FieldTypeInfo("LISTNUM", WdFieldType.wdFieldListNum, false, false, false, new string[] { "l", "s" }, null));
			_knownFields.Add("MACROBUTTON", new FieldTypeInfo("MACROBUTTON", WdFieldType.wdFieldMacroButton, false, false, false, null, null));
			_knownFields.Add("MERGEFIELD", new FieldTypeInfo("MERGEFIELD", WdFieldType.wdFieldMergeField, true, false, false, new string[] { "b", "f" }, new string[] { "m", "v" }));
			_knownFields.Add("MERGEREC", new FieldTypeInfo("MERGEREC", WdFieldType.wdFieldMergeRec, true, false, false, null, null));
			_knownFields.Add("MERGESEQ", new FieldTypeInfo("MERGESEQ", WdFieldType.wdFieldMergeSeq, true, false, false, null, null));
			_knownFields.Add("NEXT", new FieldTypeInfo("NEXT", WdFieldType.wdFieldNext, true, false, false, null, null));

			// Like the IF field, NEXTIF is also conditionally-evaluated.
			_knownFields.Add("NEXTIF", new FieldTypeInfo("NEXTIF", WdFieldType.wdFieldNextIf, true, false, true, null, null));

			_knownFields.Add("NOTEREF", new FieldTypeInfo("NOTEREF", WdFieldType.wdFieldNoteRef, true, false, false, null, new string[] { "f", "h", "p" }));
			_knownFields.Add("NUMCHARS", new FieldTypeInfo("NUMCHARS", WdFieldType.wdFieldNumChars, true, false, false, null, null));
			_knownFields.Add("NUMPAGES", new FieldTypeInfo("NUMPAGES", WdFieldType.wdFieldNumPages, true, false, false, null, null));
			_knownFields.Add("NUMWORDS", new FieldTypeInfo("NUMWORDS", WdFieldType.wdFieldNumWords, true, false, false, null, null));
			_knownFields.Add("PAGE", new FieldTypeInfo("PAGE", WdFieldType.wdFieldPage, true, false, false, null, null));
			_knownFields.Add("PAGEREF", new FieldTypeInfo("PAGEREF", WdFieldType.wdFieldPageRef, true, false, false, null, new string[] { "h", "p" }));
			_knownFields.Add("PRINT", new FieldTypeInfo("PRINT", WdFieldType.wdFieldPrint, true, false, false, null, new string[] { "p" }));
			_knownFields.Add("PRINTDATE", new FieldTypeInfo("PRINTDATE", WdFieldType.wdFieldPrintDate, true, false, false, null, new string[] { "h", "s" }));
			_knownFields.Add("PRIVATE", new FieldTypeInfo("PRIVATE", WdFieldType.wdFieldPrivate, false, true, false, null, null));
			_knownFields.Add("QUOTE", new FieldTypeInfo("QUOTE", WdFieldType.wdFieldQuote, true, false, false, null, null));
			_knownFields.Add("RD", new FieldTypeInfo("RD", WdFieldType.wdFieldRefDoc, true, false, false, null, new string[] { "f" }));
			// ParseFieldCode also uses REF for any field name it does not recognize.
			_knownFields.Add("REF", new FieldTypeInfo("REF", WdFieldType.wdFieldRef, true, false, false, new string[] { "d" }, new string[] { "f", "h", "n", "p", "r", "t", "w" }));
			_knownFields.Add("REVNUM", new FieldTypeInfo("REVNUM", WdFieldType.wdFieldRevisionNum, true, false, false, null, null));
			_knownFields.Add("SAVEDATE", new FieldTypeInfo("SAVEDATE", WdFieldType.wdFieldSaveDate, true, false, false, null, new string[] { "h", "s" }));
			_knownFields.Add("SECTION", new FieldTypeInfo("SECTION", WdFieldType.wdFieldSection, true, false, false, null, null));
			_knownFields.Add("SECTIONPAGES", new FieldTypeInfo("SECTIONPAGES", WdFieldType.wdFieldSectionPages, true, false, false, null, null));
			_knownFields.Add("SEQ", new FieldTypeInfo("SEQ", WdFieldType.wdFieldSequence, true, false, false, new string[] { "r", "s" }, new string[] { "c", "h", "n" }));
			_knownFields.Add("SET", new FieldTypeInfo("SET", WdFieldType.wdFieldSet, true, false, false, null, null));
			_knownFields.Add("SHAPE", new FieldTypeInfo("SHAPE", WdFieldType.wdFieldShape, false, false, false, null, null));
			_knownFields.Add("SKIPIF", new FieldTypeInfo("SKIPIF", WdFieldType.wdFieldSkipIf, true, false, true, null, null));
			_knownFields.Add("STYLEREF", new FieldTypeInfo("STYLEREF", WdFieldType.wdFieldStyleRef, true, false, false, null, new string[] { "l", "n", "p", "r", "t", "w" }));
			_knownFields.Add("SUBJECT", new FieldTypeInfo("SUBJECT", WdFieldType.wdFieldSubject, true, false, false, null, null));
			_knownFields.Add("SYMBOL", new FieldTypeInfo("SYMBOL", WdFieldType.wdFieldSymbol, false, false, false, new string[] { "f", "s" }, new string[] { "a", "h", "j", "u" }));
			_knownFields.Add("TA", new FieldTypeInfo("TA", WdFieldType.wdFieldTOAEntry, false, true, false, new string[] { "c", "l", "s", "r" }, new string[] { "b", "i" }));
			_knownFields.Add("TC", new FieldTypeInfo("TC", WdFieldType.wdFieldTOCEntry, false, true, false, new string[] { "f", "l" }, new string[] { "n" }));
			_knownFields.Add("TEMPLATE", new FieldTypeInfo("TEMPLATE", WdFieldType.wdFieldTemplate, true, false, false, null, new string[] { "p" }));
			_knownFields.Add("TIME", new FieldTypeInfo("TIME", WdFieldType.wdFieldTime, true, false, false, null, null));
			_knownFields.Add("TITLE", new FieldTypeInfo("TITLE", WdFieldType.wdFieldTitle, true, false, false, null, null));
			_knownFields.Add("TOA", new FieldTypeInfo("TOA", WdFieldType.wdFieldTOA, true, false, false, new string[] { "b", "c", "e", "g", "s", "d" }, new string[] { "f", "h", "l", "p" }));
			// TOC lists "o" and "n" in both sets, and the parser treats them as parameterless when
			// no parameter follows.
			_knownFields.Add("TOC", new FieldTypeInfo("TOC", WdFieldType.wdFieldTOC, true, false, false, new string[] { "o", "t", "c", "a", "f", "l", "b", "s", "d", "p", "n" }, new string[] { "o", "u", "w", "x", "z", "n", "h" }));
			_knownFields.Add("USERADDRESS", new FieldTypeInfo("USERADDRESS", WdFieldType.wdFieldUserAddress, true, false, false, null, null));
			_knownFields.Add("USERINITIALS", new FieldTypeInfo("USERINITIALS", WdFieldType.wdFieldUserInitials, true, false, false, null, null));
			_knownFields.Add("USERNAME", new FieldTypeInfo("USERNAME", WdFieldType.wdFieldUserName, true, false, false, null, null));
			_knownFields.Add("XE", new FieldTypeInfo("XE", WdFieldType.wdFieldIndexEntry, false, true, false, new string[] { "f", "r", "t" }, new string[] { "b", "i", "y" }));
		}

		/// <summary>
		/// Returns the outermost fields embedded in the given text, each with its start and end position.
		/// </summary>
		private static List<FieldCodeElement> GetEmbeddedFields(string text)
		{
			List<FieldCodeElement> result = new List<FieldCodeElement>();
			if (!String.IsNullOrEmpty(text))
			{
				Stack<Int32> openFields = new Stack<Int32>();
				Int32 searchPos = 0;
				Int32 foundPos;
				// Only fields at depth one are collected. Each one includes both delimiter chars,
				// and its End is the position of the end char. An end char with no open start is
				// skipped, and a start that is never closed yields nothing.
				while ((foundPos = text.IndexOfAny(_fieldCodeChars, searchPos)) >= 0)
				{
					if (text[foundPos] == FIELD_START_CHAR)
					{
						openFields.Push(foundPos);
					}
					else if (openFields.Count > 0)
					{
						Int32 fieldStart = openFields.Pop();
						if (openFields.Count == 0)
						{
							result.Add(new FieldCodeElement(text.Substring(fieldStart, foundPos - fieldStart + 1), fieldStart, foundPos));
						}
					}

					searchPos = foundPos + 1;
				}
			}

			return result;
		}

		/// <summary>
		/// Returns the general formatting switches ("\#", "\@", "\*") that lie outside nested fields and quoted text.
		/// </summary>
		private static List<FieldCodeElement> GetGeneralSwitches(string text)
		{
			List<FieldCodeElement> result = new List<FieldCodeElement>();
			if (!String.IsNullOrEmpty(text))
			{
				Int32 length = text.Length;
				Int32 pos = 0;
				Int32 lastSlashPos = -1;
				Boolean inQuotes = false;
				Stack<Int32> nestedFields = new Stack<Int32>();
				while (pos < length)
				{
					Char ch = text[pos];
					if (ch == FIELD_START_CHAR)
					{
						nestedFields.Push(pos);
					}
					else if (ch == FIELD_END_CHAR)
					{
						nestedFields.Pop();
					}
					else if (nestedFields.Count == 0)
					{
						// Inside quotes, a backslash escapes the next quote. A doubled backslash
						// escapes nothing, so a quote right after "\\" closes the quoted text.
						if (inQuotes)
						{
							if (ch == SLASH)
							{
								if (lastSlashPos != pos - 1)
								{
									lastSlashPos = pos;
								}
							}
							else if (ch == DOUBLE_QUOTE && lastSlashPos != pos - 1)
							{
								inQuotes = false;
							}
						}
						else if (ch == DOUBLE_QUOTE)
						{
							inQuotes = true;
						}
						else if (ch == SLASH && pos < length - 2)
						{
							// A switch counts only at the start of the text, after whitespace, or
							// after a field end, and only when at least two characters follow the
							// backslash.
							Char switchChar = text[pos + 1];
							if ((switchChar == '#' || switchChar == '@' || switchChar == '*') &&
								(pos == 0 || text[pos - 1] == FIELD_END_CHAR || Char.IsWhiteSpace(text[pos - 1])))
							{
								Int32 switchStart = pos;
								pos += 2;
								Int32 argStart;
								Int32 argEnd;
								string arg = GetNextWord(text, pos, out argStart, out argEnd, false);
								// If the next word is another general switch, this one ends at its
								// own character, and scanning resumes just after it.
								if (arg.StartsWith("\\#") || arg.StartsWith("\\@") || arg.StartsWith("\\*"))
								{
									// The next word is another switch, so this one has no argument.
									result.Add(new FieldCodeElement(text.Substring(switchStart, pos - switchStart), switchStart, pos - 1));
									// continue skips the pos++ below, because pos already points
									// past the switch character.
									continue;
								}

								// argEnd is exclusive. For example, "\* MERGEFORMAT" at 10 reads
								// "MERGEFORMAT" at 13 to 23, so argEnd is 24 and the element spans
								// 10 to 23.
								result.Add(new FieldCodeElement(text.Substring(switchStart, argEnd - switchStart), switchStart, argEnd - 1));
								pos = argEnd;
								continue;
							}
						}
					}

					pos++;
				}
			}

			return result;
		}

		/// <summary>
		/// Returns the first word of a field code, which is the field name.
		/// </summary>
		private static string GetFirstWord(string text, out Int32 firstWordStartPos, out Int32 nextPos)
		{
			Int32 length = text.Length;
			Int32 pos = 0;
			while (pos < length && Char.IsWhiteSpace(text[pos]))
			{
				pos++;
			}

			// Empty or all-whitespace text gives an empty name, a start of 0, and nextPos at the
			// end.
			if (length <= pos)
			{
				firstWordStartPos = 0;
				nextPos = length;
				return String.Empty;
			}

			// The "=" field name need not be followed by whitespace.
			if (text[pos] == '=')
			{
				// "=2+3" gives "=" with nextPos 1, so the expression is read from position 1.
				firstWordStartPos = pos;
				nextPos = pos + 1;
				return "=";
			}

			return GetNextWord(text, pos, out firstWordStartPos, out nextPos, false);
		}

		/// <summary>
		/// Returns the next word of a field code, starting the search at the given position.
		/// A word may be quoted text, a nested field, a switch, or (optionally) a comparison operator.
		/// </summary>
		private static string GetNextWord(string text, Int32 startPos, out Int32 wordStartPos, out Int32 nextPos, bool operatorIsWord = false)
		{
			Int32 length = text.Length;
			Int32 pos = startPos;
			while (pos < length && Char.IsWhiteSpace(text[pos]))
			{
				pos++;
			}

			// A remainder that is all whitespace gives an empty word with wordStartPos 0 and
			// nextPos at the end. Callers have to skip it, because that start does not point at
			// any word.
			if (length <= pos)
			{
				wordStartPos = 0;
				nextPos = length;
				return String.Empty;
			}

			Int32 wordStart = pos;
			Boolean isQuoted = false;
			// This starts at -2, not -1, so that a backslash at position 0 is never taken as
			// escaped. With -1, the test lastSlashPos != pos - 1 would fail at position 0, and a
			// leading "\x" would not be read as a switch.
			Int32 lastSlashPos = -2;
			if (text[wordStart] == DOUBLE_QUOTE)
			{
				isQuoted = true;
				pos++;
			}

			// A lone double quote at the end of the text is returned as a word by itself.
			if (length <= pos)
			{
				wordStartPos = wordStart;
				nextPos = length;
				return text.Substring(wordStart);
			}

			Stack<Int32> nestedFields = new Stack<Int32>();
			string word = String.Empty;
			while (pos < length)
			{
				Char ch = text[pos];
				// A quoted word runs to its first unescaped closing quote outside nested fields,
				// and that quote is included. If the quote is never closed, the word runs to the
				// end of the text.
				if (isQuoted)
				{
					if (ch == FIELD_START_CHAR)
					{
						nestedFields.Push(pos);
					}
					else if (ch == FIELD_END_CHAR)
					{
						nestedFields.Pop();
					}
					else if (nestedFields.Count == 0)
					{
						if (ch == SLASH)
						{
							// Only a backslash that is not itself preceded by a backslash becomes
							// the escape mark. In "\\" the second backslash escapes nothing, so a
							// quote right after it still closes the word.
							if (lastSlashPos != pos - 1)
							{
								lastSlashPos = pos;
							}
						}
						else if (ch == DOUBLE_QUOTE && lastSlashPos != pos - 1)
						{
							// Closing quote ends the word.
							pos++;
							break;
						}
					}
				}
				else if (ch == FIELD_START_CHAR)
				{
					// Outside quotes, a field start after some text ends the current word, so the
					// nested field becomes the next word. A field that begins a word is taken
					// whole, up to and including its matching end char.
					if (nestedFields.Count == 0 && word != String.Empty)
					{
						break;
					}

					nestedFields.Push(pos);
				}
				else if (ch == FIELD_END_CHAR)
				{
					nestedFields.Pop();
					if (nestedFields.Count == 0)
					{
						// Stepping past the end char keeps it inside the returned word.
						pos++;
						break;
					}
				}
				else if (nestedFields.Count == 0)
				{
					// A double quote ends an unquoted word without being consumed, so it opens the
					// next word.
					if (ch == DOUBLE_QUOTE || Char.IsWhiteSpace(ch))
					{
						break;
					}

					// Comparison operators become words of their own only when asked. For example,
					// "x>5" yields "x", ">" and "5", and "a<>b" yields "a", "<>" and "b". "<=" and
					// ">=" stay whole, while "==" gives two "=" words. A lone "<" or ">" at the
					// very end still comes back as a word.
					if (operatorIsWord)
					{
						Boolean endOfWord = false;
						switch (ch)
						{
							case '<':
								if (word != String.Empty)
								{
									endOfWord = true;
								}
								else if (pos < length - 1 && text[pos + 1] != '>' && text[pos + 1] != '=')
								{
									pos++;
									endOfWord = true;
								}
								break;
							case '=':
								if (word != String.Empty && word != ">" && word != "<")
								{
									endOfWord = true;
								}
								else
								{
									pos++;
									endOfWord = true;
								}
								break;
							case '>':
								if (word != String.Empty && word != "<")
								{
									endOfWord = true;
								}
								else if (pos < length - 1 && text[pos + 1] != '=')
								{
									pos++;
									endOfWord = true;
								}
								break;
						}

						if (endOfWord)
						{
							break;
						}
					}

					// Outside quotes, "\\" is kept as ordinary text, because the second backslash
					// is right after the first and never becomes the switch mark.
					if (ch == SLASH && lastSlashPos != pos - 1)
					{
						lastSlashPos = pos;
						// A backslash in the last position fails this test and is added as an
						// ordinary character.
						if (pos < length - 1 && text[pos + 1] != SLASH)
						{
							// Once a word has begun, an unescaped backslash followed by anything
							// but a backslash ends it. At the start of a word, the backslash and
							// the one character after it form the word. So "\* MERGEFORMAT" yields
							// "\*" then "MERGEFORMAT", and "\#0.00" yields "\#" then "0.00".
							if (word != String.Empty)
							{
								// A switch starts here, ending the current word.
								if (Char.IsWhiteSpace(text[pos + 1]))
								{
									pos++;
								}
								break;
							}

							// A backslash followed by whitespace comes back alone as a
							// one-character word.
							if (Char.IsWhiteSpace(text[pos + 1]))
							{
								pos++;
								break;
							}

							// The switch and its letter form the word.
							pos += 2;
							break;
						}
					}

					// word collects only top-level unquoted characters and serves the emptiness
					// and operator tests. The returned text is cut from the source between
					// wordStart and pos, so it also holds quotes, nested fields and the
					// two-character switches.
					word += ch.ToString();
				}

				pos++;
			}

			string result = text.Substring(wordStart, pos - wordStart);
			nextPos = pos;
			wordStartPos = wordStart;
			return result;
		}

		/// <summary>
		/// This is a token with its text and its inclusive start and end positions in the string it
		/// was cut from.
		/// </summary>
		private class FieldCodeElement
		{
			public FieldCodeElement(string text, Int32 start, Int32 end)
			{
				Text = text;
				Start = start;
				End = end;
			}

			public string Text { get; set; }
			public Int32 Start { get; set; }
			public Int32 End { get; set; }
		}

		/// <summary>
		/// This holds the lookup data for one field type. Both switch sets are always non-null and
		/// compare case-insensitively.
		/// </summary>
		private class FieldTypeInfo
		{
			private FieldTypeInfo()
			{ }

			public FieldTypeInfo(string name, WdFieldType type,
								 Boolean isUpdatable, Boolean isHidden, Boolean isConditional)
			{
				this.Name = name;
				this.Type = type;
				this.IsUpdateable = isUpdatable;
				this.IsHidden = isHidden;
				this.IsConditional = isConditional;
				// The sets start empty, so lookups never meet null when no switch list is passed.
				this.ParameterizedSwitches = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
				this.ParameterlessSwitches = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
			}

			public FieldTypeInfo(string name, WdFieldType type,
								 Boolean isUpdatable, Boolean isHidden, Boolean isConditional,
								 string[] paramSwitches, string[] paramlessSwitches)
				: this(name, type, isUpdatable, isHidden, isConditional)
			{
				if (paramSwitches != null)
				{
					this.ParameterizedSwitches = new HashSet<string>(paramSwitches, StringComparer.OrdinalIgnoreCase);
				}
				if (paramlessSwitches != null)
				{
					this.ParameterlessSwitches = new HashSet<string>(paramlessSwitches, StringComparer.OrdinalIgnoreCase);
				}
			}

			public string Name { get; private set; }
			public WdFieldType Type { get; private set; }
			public Boolean IsUpdateable { get; private set; }
			public Boolean IsHidden { get; private set; }
			public Boolean IsConditional { get; private set; }
			public HashSet<string> ParameterizedSwitches { get; private set; }
			public HashSet<string> ParameterlessSwitches { get; private set; }

			public HashSet<string> LocalizableSwitches { get; set; }
			public HashSet<int> LocalizableArguments { get; set; }
		}


		// Determine if a given field is a conditionally-evaluated field.
		public static Boolean IsConditionalField(string fieldName)
		{
			if (String.IsNullOrWhiteSpace(fieldName))
			{
				return false;
			}

			// Names are trimmed and compared case-insensitively. Null or whitespace-only names
			// give false.
			return _conditionalFields.Contains(fieldName.Trim());
		}

		// Determine if a given field is a hidden field.
		public static Boolean IsHiddenField(string fieldName)
		{
			if (String.IsNullOrWhiteSpace(fieldName))
			{
				return false;
			}

			return _hiddenFields.Contains(fieldName.Trim());
		}

		// Determine if a given field is a dynamic field.
		public static Boolean IsUpdatableField(string fieldName)
		{
			if (String.IsNullOrWhiteSpace(fieldName))
			{
				return false;
			}

			// This is true for any name not in the table, because only known static names are
			// listed.
			return !_staticFields.Contains(fieldName.Trim());
		}

		// Determine if a given field is one we know about.
		public static Boolean IsKnownField(string fieldName)
		{
			if (String.IsNullOrWhiteSpace(fieldName))
			{
				return false;
			}

			return _knownFields.ContainsKey(fieldName.Trim());
		}

		/// <summary>
		/// Determine if a field is known to take a parameter for a given switch.
		/// </summary>
		/// <param name="fieldName">The name of the field.</param>
		/// <param name="switchName">The name of the switch.</param>
		public static Boolean IsParameterizedSwitch(string fieldName, string switchName)
		{
			// Whitespace-only names throw ArgumentNullException too, not just null.
			if (String.IsNullOrWhiteSpace(fieldName))
			{
				throw new ArgumentNullException("fieldName");
			}

			if (String.IsNullOrWhiteSpace(switchName))
			{
				throw new ArgumentNullException("switchName");
			}

			switchName = GetSwitchLetter(switchName);
			if (switchName == String.Empty)
			{
				return false;
			}

			FieldTypeInfo info;
			if (_knownFields.TryGetValue(fieldName.Trim(), out info))
			{
				if (info != null)
				{
					Boolean flag = (info.ParameterizedSwitches != null && info.ParameterizedSwitches.Contains(switchName));
					if (flag == false)
					{
						// "\#", "\@" and "\*" take a parameter for every known field, even where
						// they are not listed. Unknown field names give false.
						switch (switchName[0])
						{
							case '#':
							case '@':
							case '*':
								flag = true;
								break;
						}
					}

					return flag;
				}
			}

			return false;
		}

		/// <summary>
		/// Determine if a field is known to take no parameters for a given switch.
		/// </summary>
		/// <param name="fieldName">The name of the field.</param>
		/// <param name="switchName">The name of the switch.</param>
		public static Boolean IsParameterlessSwitch(string fieldName, string switchName)
		{
			if (String.IsNullOrWhiteSpace(fieldName))
			{
				throw new ArgumentNullException("fieldName");
			}

			if (String.IsNullOrWhiteSpace(switchName))
			{
				throw new ArgumentNullException("switchName");
			}

			switchName = GetSwitchLetter(switchName);
			if (switchName == String.Empty)
			{
				return false;
			}

			FieldTypeInfo info;
			if (_knownFields.TryGetValue(fieldName.Trim(), out info))
			{
				if (info != null)
				{
					if (info.ParameterlessSwitches != null)
					{
						return info.ParameterlessSwitches.Contains(switchName);
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Determine if a switch name, with or without its leading backslash, is a valid
		/// single-character switch.
		/// </summary>
		public static Boolean IsValidSwitchName(string switchName)
		{
			if (switchName == null)
			{
				return false;
			}

			// The name is accepted with or without a backslash. After trimming and stripping,
			// exactly one character must remain: "\o" and "o" pass, while "\ab" and "\" fail.
			// Letters are ASCII only.
			switchName = GetSwitchLetter(switchName);

			if (switchName.Length != 1)
			{
				return false;
			}

			switch (switchName[0])
			{
				case '#': // Numeric picture format switch.
				case '@': // Date-time picture format switch.
				case '*': // General format switch.
				case '!': // Field result UI disable switch.
					return true;
			}

			// The switch can be a letter.
			Boolean result = ((switchName[0] >= 'A' && switchName[0] <= 'Z') || (switchName[0] >= 'a' && switchName[0] <= 'z'));
			return result;
		}

		/// <summary>
		/// Determine if a switch name, which must start with a backslash, is a valid
		/// single-character switch.
		/// </summary>
		/// <remarks>If the switch is not a single character, it is not accepted.</remarks>
		public static Boolean IsValidSwitchNameStrict(string switchName)
		{
			if (switchName == null)
			{
				return false;
			}

			// Unlike IsValidSwitchName, a name without a leading backslash fails here, so "o" is
			// rejected.
			switchName = GetSwitchLetterStrict(switchName);

			if (switchName.Length != 1)
			{
				return false;
			}

			switch (switchName[0])
			{
				case '#': // Numeric picture format switch.
				case '@': // Date-time picture format switch.
				case '*': // General format switch.
				case '!': // Field result UI disable switch.
					return true;
			}

			// The switch can be a letter.
			Boolean result = ((switchName[0] >= 'A' && switchName[0] <= 'Z') || (switchName[0] >= 'a' && switchName[0] <= 'z'));
			return result;
		}

		/// <summary>
		/// Strips a switch to get its name.
		/// </summary>
		/// <param name="fullSwitchName">The full switch, including the slash.</param>
		/// <returns>A string holding the switch letter, or an empty string if there is no legal name present.</returns>
		private static string GetSwitchLetter(string fullSwitchName)
		{
			if (fullSwitchName == null)
			{
				return String.Empty;
			}

			// Trim to remove leading and trailing whitespace.
			fullSwitchName = fullSwitchName.Trim();

			// The backslash character that started the switch is optional.
			// Strip it off if it is present.
			// Don't touch anything following so we don't lose what may turn out to be errant switch arguments.
			if (fullSwitchName.Length > 0 && fullSwitchName.StartsWith("\\"))
			{
				// Only one backslash is stripped, and any trailing characters are kept. Callers
				// check the length themselves.
				fullSwitchName = fullSwitchName.Remove(0, 1);
			}

			return fullSwitchName;
		}

		/// <summary>
		/// Strips a switch to get its name.
		/// Stricter version of GetSwitchLetter - disallows switch starting without backslash.
		/// </summary>
		/// <param name="fullSwitchName">The full switch, including the slash.</param>
		/// <returns>A string holding the switch letter, or an empty string if there is no legal name present.</returns>
		private static string GetSwitchLetterStrict(string fullSwitchName)
		{
			if (String.IsNullOrWhiteSpace(fullSwitchName))
			{
				return String.Empty;
			}

			// Trim to remove leading and trailing whitespace.
			fullSwitchName = fullSwitchName.Trim();

			// If the switch doesn't begin with a slash, it's an error.
			if (fullSwitchName.StartsWith("\\"))
			{
				return fullSwitchName.Remove(0, 1);
			}

			return String.Empty;
		}

		// Returns the Office interop wdFieldType for the passed field name.
		public static WdFieldType GetFieldType(string fieldName)
		{
			FieldTypeInfo data;
			if (_knownFields.TryGetValue(fieldName, out data))
			{
				return data.Type;
			}

			// wdFieldEmpty serves as "undefined" here; calling code must test the known field
			// names via IsKnownField() in order to determine if this return value is legitimate or not.
			return WdFieldType.wdFieldEmpty;
		}

		#endregion // Private Functions
	}
}
