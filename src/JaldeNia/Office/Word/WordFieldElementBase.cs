/*
 * Serves as the base for parsed field-code elements, holding each element's start and end offsets,
 * its text and a quoted flag. Subclasses use GetArgument to parse the argument that follows a
 * switch. GetArgument then calls OffsetStartEndPositions, which shifts positions recursively
 * through nested fields, complex arguments and switch arguments. The result is that offsets
 * measured inside a substring become relative to the enclosing text. GetSwitchName strips
 * whitespace and one leading backslash.
 */
using System;
using DocumentFormat.OpenXml;

namespace JaldeNia.Office.Word
{
	internal abstract class WordFieldElementBase : IWordFieldCodeElement
	{
		protected int _start;
		protected int _end;
		protected string _text;

		protected bool _isQuoted;

		public abstract WordFieldElementType Type
		{
			get;
		}

		public virtual int Start
		{
			get { return _start; }
			set { _start = value; }
		}

		public virtual int End
		{
			get { return _end; }
			set { _end = value; }
		}

		public virtual string Text
		{
			// The getter and setter both map null to an empty string, so Text never returns null.
			get { return _text ?? string.Empty; }
			set { _text = value ?? string.Empty; }
		}

		protected IWordFieldCodeElement GetArgument(string switchFullText)
		{
			if (string.IsNullOrEmpty(switchFullText)) return null;
			int len = switchFullText.Length;
			int index = 0;
			for (; index < len && char.IsWhiteSpace(switchFullText[index]); index++) ;
			// Skips exactly two characters, a backslash and a one-letter switch name. For example,
			// in "\# 0.00" the index goes from 0 to 2, then to 3 after the space, "0.00" is
			// parsed, and its positions are shifted by 3.
			index += 2;
			for (; index < len && char.IsWhiteSpace(switchFullText[index]); index++) ;
			// Returns null when nothing but whitespace follows the switch.
			if (index >= len) return null;
			var r = WordFieldElementField.ParseArgument(switchFullText.Substring(index).TrimEnd());
			OffsetStartEndPositions(r, index);
			return r;
		}

		protected static void OffsetStartEndPositions(IWordFieldCodeElement element, int offset)
		{
			if (element == null) return;
			// A zero offset changes nothing, so the recursion is skipped entirely.
			if (offset == 0) return;
			element.Start += offset;
			element.End += offset;
			// Container elements shift each child, and switches shift their argument, so a whole
			// subtree moves by the same offset.
			switch (element.Type)
			{
				case WordFieldElementType.ComplexArgument:
					var arg = element as WordFieldElementComplexArgument;
					if (arg != null && arg.Elements != null)
					{
						foreach (var sub in arg.Elements)
						{
							OffsetStartEndPositions(sub, offset);
						}
					}
					break;
				case WordFieldElementType.Field:
					var field = element as WordFieldElementField;
					if (field != null && field.Elements != null)
					{
						foreach (var sub in field.Elements)
						{
							OffsetStartEndPositions(sub, offset);
						}
					}
					break;
				case WordFieldElementType.FormattingSwitch:
					var formattingSwitch = element as WordFieldElementFormattingSwitch;
					if (formattingSwitch == null) break;
					OffsetStartEndPositions(formattingSwitch.Argument, offset);
					break;
				case WordFieldElementType.ParameterizedSwitch:
					var parameterizedSwitch = element as WordFieldElementParameterizedSwitch;
					if (parameterizedSwitch != null) OffsetStartEndPositions(parameterizedSwitch.Argument, offset);
					break;
			}
		}

		protected string GetSwitchName(string fullSwitchName)
		{
			if (fullSwitchName == null) return string.Empty;
			fullSwitchName = fullSwitchName.Trim();
			if (fullSwitchName.Length > 0)
			{
				// Only one backslash is removed, after trimming. For example, " \h " gives "h",
				// and null gives an empty string.
				if (fullSwitchName.StartsWith("\\")) fullSwitchName = fullSwitchName.Remove(0, 1);
			}
			return fullSwitchName;
		}
	}
}
