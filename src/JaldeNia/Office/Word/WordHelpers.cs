using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;

using Microsoft.Office.Interop.Word;

using JaldeNia.Common;
using JaldeNia.Strings;
using JaldeNia.Math;

using MinoVel;
using MinoVel.Properties;

namespace JaldeNia.Office.Word
{
    /// <summary>
    /// Microsoft Word-specific utilities.
    /// </summary>
    internal static partial class WordHelpers
    {
        #region Variables

        /// <summary>
        /// Word unit for moving a range by character formatting runs.
        /// </summary>
        private const int wdCharacterFormatting = 13;

        /// <summary>
        /// Window class name of the Word document window.
        /// </summary>
        private const string WordDocumentWindowClassName = "_WwG";

        /// <summary>
        /// Window class name of the Word application window.
        /// </summary>
        private const string WordAppWindowClassName = "OpusApp";

        /// <summary>
        /// Word movement type: collapse the range when moving.
        /// </summary>
        private const int wdMove = 0;

        /// <summary>
        /// Word movement type: extend the range when moving.
        /// </summary>
        private const int wdExtend = 1;

        /// <summary>
        /// Line feed (carriage return), space, tab, line break, page break or column break characters.
        /// </summary>
        private static readonly char[] WordBreaks = { '\r'    // Paragraph mark | Paragraph break.
                                                    , '\v'    // Line break.
                                                    , '\f'    // Page break | Section break.
                                                    , (char)14// Column break.
                                                    };

        #endregion Variables

        #region Windows API

        /// <summary>
        /// Retrieves the window handle of the window that has the input focus.
        /// </summary>
        /// <returns>Returns the HWND of the focused window.</returns>
        [DllImport("user32.dll")]
        private static extern IntPtr GetFocus();

        /// <summary>
        /// Copies the specified string to the specified buffer, checking the length of the string against
        /// the size of the buffer.
        /// </summary>
        /// <param name="hWnd">A handle to the window.</param>
        /// <param name="buf">The buffer to which the string is copied.</param>
        /// <param name="nMaxCount">The size of the buffer, in characters.</param>
        /// <returns>If the function succeeds, the return value is the length of the string copied
        /// to the buffer, in characters.</returns>
        [DllImport("user32.dll")]
        private static extern int GetClassName(IntPtr hWnd, System.Text.StringBuilder buf, int nMaxCount);

        /// <summary>
        /// Returns a handle to the foreground window.
        /// </summary>
        /// <returns>Handle to the foreground window.</returns>
        [DllImport("USER32.DLL", ExactSpelling=true, CharSet=CharSet.Auto)]
        private static extern IntPtr GetForegroundWindow();

        /// <summary>
        /// Returns a handle to the desktop window.
        /// </summary>
        /// <returns>Handle to the desktop window.</returns>
        [DllImport("user32.dll")]
        private static extern IntPtr GetDesktopWindow();

        /// <summary>
        /// Retrieves the process identifier of the calling process.
        /// </summary>
        /// <returns>The return value is the process identifier of the calling process.</returns>
        [DllImport("kernel32.dll", CharSet=CharSet.Auto, SetLastError=true)]
        private static extern uint GetCurrentProcessId();

        /// <summary>
        /// Retrieves a handle to a window whose class name and window name match the specified strings.
        /// The function searches child windows, beginning with the one following the specified child window.
        /// </summary>
        /// <param name="parentHandle">A handle to the parent window whose child windows are to be searched.
        /// If hwndParent is NULL, the function uses the desktop window as the parent window.
        /// The function searches among windows that are child windows of the desktop.
        /// It is also possible to pass desktop window handle in hwndParent directly.</param>
        /// <param name="hWndChildAfter">A handle to a child window.
        /// The search begins with the next child window in the Z order.
        /// The child window must be a direct child window of hwndParent, not just a descendant window.
        /// If hwndParent and hwndChildAfter are both NULL, the function searches
        /// all top-level and message-only windows.</param>
        /// <param name="className">The class name as a null-terminated string.
        /// If lpszClass is a global atom, it must be a previously added atom.</param>
        /// <param name="windowTitle">The window name.
        /// If the window name is NULL, it matches any window name.</param>
        /// <returns>If the function succeeds, the return value is a handle to the window that has the specified
        /// class and window names.
        /// If the function fails, the return value is NULL.</returns>
        [DllImport("user32.dll", SetLastError=true)]
        private static extern IntPtr FindWindowEx(IntPtr parentHandle, IntPtr hWndChildAfter, string className,
                                                  string windowTitle);

        /// <summary>
        /// Retrieves the identifier of the thread that created the specified window and, optionally,
        /// the identifier of the process that created the window.
        /// </summary>
        /// <param name="hWnd">A handle to the window.</param>
        /// <param name="lpdwProcessId">A pointer to a variable that receives the process identifier.
        /// If this parameter is not NULL, GetWindowThreadProcessId copies the identifier of the process
        /// to the variable; otherwise, it does not.</param>
        /// <returns>The return value is the identifier of the thread that created the window.</returns>
        [DllImport("user32.dll", SetLastError=true)]
        private static extern uint GetWindowThreadProcessId(IntPtr hWnd, out uint lpdwProcessId);

        /// <summary>
        /// Copies the text of the specified window's title bar (if it has one) into a buffer.
        /// If the specified window is a control, the text of the control is copied.
        /// However, GetWindowText cannot retrieve the text of a control in another application.
        /// </summary>
        /// <param name="hWnd">A handle to the window or control.</param>
        /// <param name="lpString">The buffer that will receive the text.
        /// If the string is as long or longer than the buffer, the string is truncated and terminated with a null character.</param>
        /// <param name="nMaxCount">The maximum number of characters to copy to the buffer, including the null character.
        /// If the text exceeds this limit, it is truncated.</param>
        /// <returns>If the function succeeds, the return value is the length, in characters,
        /// of the copied string, not including the terminating null character.
        /// If the window has no title bar or text, if the title bar is empty, or if the window
        /// or control handle is invalid, the return value is zero.</returns>
        [DllImport("user32.dll", CharSet=CharSet.Auto, BestFitMapping=true)]
        private static extern int GetWindowText(IntPtr hWnd, StringBuilder lpString, int nMaxCount);

        /// <summary>
        /// Retrieves the length, in characters, of the specified window's title bar text (if the window has a title bar).
        /// If the specified window is a control, the function retrieves the length of the text within the control.
        /// However, GetWindowTextLength cannot retrieve the length of the text of an edit control in another application.
        /// </summary>
        /// <param name="hWnd">A handle to the window or control.</param>
        /// <returns>If the function succeeds, the return value is the length, in characters, of the text.
        /// Under certain conditions, this value might be greater than the length of the text.
        /// If the window has no text, the return value is zero. To get extended error information, call GetLastError.</returns>
        [DllImport("user32.dll", CharSet=CharSet.Auto)]
        private static extern int GetWindowTextLength(IntPtr hWnd);

        #endregion Windows API

        #region Word-Related Functions

        /// <summary>
        /// Checks if the specified string consists of characters that are compatible with the Word wholewords property.
        /// </summary>
        /// <param name="text">String to check. Can be <c>null</c> or empty.</param>
        /// <returns><c>true</c> if all the characters of the specified string are compatible with the Word wholewords property.</returns>
        public static bool IsWordFindWholeWordsCompatibleString(string text)
        {
            // Empty or null text is treated as compatible.
            if (string.IsNullOrEmpty(text))
                return true;

            foreach (char ch in text)
            {
                UnicodeCategory chCategory = Char.GetUnicodeCategory(ch);
                // Letters, marks and numbers pass. Any space, punctuation or symbol makes the
                // string fail the whole-word check.
                switch (chCategory)
                {
                    case UnicodeCategory.UppercaseLetter      : // Lu, Letters, Uppercase | Ll, Letters, Lowercase.
                    case UnicodeCategory.LowercaseLetter      :
                    case UnicodeCategory.TitlecaseLetter      : // Lt, Letters, Titlecase.
                    case UnicodeCategory.ModifierLetter       : // Lm, Letters, Modifier.
                    case UnicodeCategory.OtherLetter          : // Lo, Letters, Other.
                    case UnicodeCategory.NonSpacingMark       : // Mn, Marks, Nonspacing.
                    case UnicodeCategory.SpacingCombiningMark : // Mc, Marks, Spacing Combining.
                    case UnicodeCategory.EnclosingMark        : // Me, Marks, Enclosing.
                    case UnicodeCategory.DecimalDigitNumber   : // Nd, Numbers, Decimal Digit.
                    case UnicodeCategory.LetterNumber         : // Nl, Numbers, Letter.                  
                    case UnicodeCategory.OtherNumber          : // No, Numbers, Other.
                        break;
                    default:
                        return false;
                }// switch.
            }
            return true;
        }

        #region Colors

        // Application's color strings.
        private const string Color_None         = "none";
        private const string Color_Black        = "black";
        private const string Color_Blue         = "blue";
        private const string Color_Turquoise    = "turquoise";
        private const string Color_BrightGreen  = "brightgreen";
        private const string Color_Pink         = "pink";
        private const string Color_Red          = "red";
        private const string Color_Yellow       = "yellow";
        private const string Color_White        = "white";
        private const string Color_DarkBlue     = "darkblue";
        private const string Color_Teal         = "teal";
        private const string Color_Green        = "green";
        private const string Color_Violet       = "violet";
        private const string Color_DarkRed      = "darkred";
        private const string Color_DarkYellow   = "darkyellow";
        private const string Color_Gray50       = "gray50";
        private const string Color_Gray25       = "gray25";

        /// <summary>
        /// Converts the specified WdColorIndex value to a string value.
        /// </summary>
        /// <param name="colorIndex">Color value to be converted.</param>
        /// <returns>String value of the specified color value.</returns>
        public static string WordColorIndexToString(WdColorIndex colorIndex)
        {
            switch (colorIndex)
            {
                case WdColorIndex.wdNoHighlight   : return Color_None;
                case WdColorIndex.wdBlack         : return Color_Black;
                case WdColorIndex.wdBlue          : return Color_Blue;
                case WdColorIndex.wdTurquoise     : return Color_Turquoise;
                case WdColorIndex.wdBrightGreen   : return Color_BrightGreen;
                case WdColorIndex.wdPink          : return Color_Pink;
                case WdColorIndex.wdRed           : return Color_Red;
                case WdColorIndex.wdYellow        : return Color_Yellow;
                case WdColorIndex.wdWhite         : return Color_White;
                case WdColorIndex.wdDarkBlue      : return Color_DarkBlue;
                case WdColorIndex.wdTeal          : return Color_Teal;
                case WdColorIndex.wdGreen         : return Color_Green;
                case WdColorIndex.wdViolet        : return Color_Violet;
                case WdColorIndex.wdDarkRed       : return Color_DarkRed;
                case WdColorIndex.wdDarkYellow    : return Color_DarkYellow;
                case WdColorIndex.wdGray50        : return Color_Gray50;
                case WdColorIndex.wdGray25        : return Color_Gray25;
                // Unknown indexes map to "none", the same as no highlight.
                default                           : return Color_None;
            }// switch.
        }// WordColorIndexToString().

        /// <summary>
        /// Converts the specified WdColorIndex into a readable text string.
        /// </summary>
        /// <param name="colorIndex">The color index which text should be returned.</param>
        /// <returns>Readable text for the specified color index.</returns>
        public static string WordColorIndexToReadableText(WdColorIndex colorIndex)
        {
            switch (colorIndex)
            {
                case WdColorIndex.wdNoHighlight   : return Resources.ColorSelector_None;
                case WdColorIndex.wdYellow        : return Resources.ColorSelector_Yellow;
                case WdColorIndex.wdBrightGreen   : return Resources.ColorSelector_BrightGreen;
                case WdColorIndex.wdBlack         : return Resources.ColorSelector_Black;
                case WdColorIndex.wdBlue          : return Resources.ColorSelector_Blue;
                case WdColorIndex.wdTurquoise     : return Resources.ColorSelector_Turquoise;
                case WdColorIndex.wdPink          : return Resources.ColorSelector_Pink;
                case WdColorIndex.wdRed           : return Resources.ColorSelector_Red;
                case WdColorIndex.wdWhite         : return Resources.ColorSelector_White;
                case WdColorIndex.wdDarkBlue      : return Resources.ColorSelector_DarkBlue;
                case WdColorIndex.wdTeal          : return Resources.ColorSelector_Teal;
                case WdColorIndex.wdGreen         : return Resources.ColorSelector_Green;
                case WdColorIndex.wdViolet        : return Resources.ColorSelector_Violet;
                case WdColorIndex.wdDarkRed       : return Resources.ColorSelector_DarkRed;
                case WdColorIndex.wdDarkYellow    : return Resources.ColorSelector_DarkYellow;
                case WdColorIndex.wdGray50        : return Resources.ColorSelector_Gray50;
                case WdColorIndex.wdGray25        : return Resources.ColorSelector_Gray25;
                default                           : return Resources.ColorSelector_None;
            }// switch.
        }// WordColorIndexToReadableText().
        /// <summary>
        /// Converts the specified string value to a WdColorIndex value.
        /// </summary>
        /// <param name="color">Color string value to be converted.</param>
        /// <returns>String value of the specified color value.</returns>
        public static WdColorIndex WordColorIndexToEnum(string color)
        {
            // The match is exact and case-sensitive. Unknown strings, including "none", map to no
            // highlight.
            switch (color)
            {
                case Color_Black       : return WdColorIndex.wdBlack;
                case Color_Blue        : return WdColorIndex.wdBlue;
                case Color_Turquoise   : return WdColorIndex.wdTurquoise;
                case Color_BrightGreen : return WdColorIndex.wdBrightGreen;
                case Color_Pink        : return WdColorIndex.wdPink;
                case Color_Red         : return WdColorIndex.wdRed;
                case Color_Yellow      : return WdColorIndex.wdYellow;
                case Color_White       : return WdColorIndex.wdWhite;
                case Color_DarkBlue    : return WdColorIndex.wdDarkBlue;
                case Color_Teal        : return WdColorIndex.wdTeal;
                case Color_Green       : return WdColorIndex.wdGreen;
                case Color_Violet      : return WdColorIndex.wdViolet;
                case Color_DarkRed     : return WdColorIndex.wdDarkRed;
                case Color_DarkYellow  : return WdColorIndex.wdDarkYellow;
                case Color_Gray50      : return WdColorIndex.wdGray50;
                case Color_Gray25      : return WdColorIndex.wdGray25;
                default                : return WdColorIndex.wdNoHighlight;
            }// switch.
        }// WordColorIndexToEnum().

        #endregion Colors

        /// <summary>
        /// Gets Word window handle, which is more preferable to use (instead of using GetActiveWordWindowHandleAlternative())
        /// because this method retains focus during call execution.
        /// </summary>
        /// <param name="wordApp">Word application object. Cannot be null.</param>
        /// <returns>Handle to the currently focused Word window.</returns>
        /// <remarks>Could work incorreclty if SelectionChange program-defined events are handled by
        /// custom user's event code, since those events can result in focus retention.</remarks>
        public static IntPtr GetActiveWordWindowHandle(Microsoft.Office.Interop.Word.Application wordApp)
        {
            // Word 2013 and newer versions expose the window handle directly.
            int wordVersion = JaldeNia.Office.Word.WordHelpers.GetVersion(wordApp);
            // From version 15 on, the window handle is read from the Window.Hwnd property,
            // late-bound. Focus-based detection is not used for these versions.
            if (wordVersion >= WordConstants.Word2013)
            {
                object activeWindow = null;
                try
                {
                    activeWindow = wordApp.ActiveWindow;
                    if (activeWindow != null)
                    {
                        object result = activeWindow.GetType().InvokeMember("Hwnd"
                                                                          , BindingFlags.GetProperty, null
                                                                          , activeWindow, null);
                        if (result != null)
                            return new IntPtr((int)result);
                    }
                }
                catch (COMException)
                {
                }
                finally
                {
                    if (activeWindow != null)
                        JaldeNia.Office.OfficeHelpers.ReleaseComObject(activeWindow);
                }
                // On version 15 and later, a failure returns IntPtr.Zero. The focus-based fallback
                // below is never tried for these versions.
                return IntPtr.Zero;
            }
            // Older versions expose no handle, so the focused window is checked by its class name
            // instead.
            IntPtr focusWindow = JaldeNia.Office.Word.WordHelpers.GetFocus();
            string className = string.Empty;
            int bufferLength = 256; // MAX_CLASS_NAME.
            StringBuilder buffer = new StringBuilder(bufferLength);
            if (WordHelpers.GetClassName(focusWindow, buffer, bufferLength) > 0)// If the function succeeds,
                                                                                // the return value is the number of characters copied to the buffer, not including the terminating null character.
            {
                className = buffer.ToString();
            }
            if (JaldeNia.Office.Word.WordHelpers.WordDocumentWindowClassName == className ||  // Word 2011, 2015.
                JaldeNia.Office.Word.WordHelpers.WordAppWindowClassName      == className)    // Word 2003, 2007, 2010. 
            {
                return focusWindow;
            }
            else
            {
                // If the focused window is not a Word document or application window, Word is
                // searched by its top-level window title instead.
                return GetActiveWordWindowHandleAlternative(wordApp);
            }
        }// GetActiveWordWindowHandle().

        /// <summary>
        /// Gets active Word window handle without using Windows control focusing: looks for a Word application window
        /// of the current process whose title starts with the active window caption.
        /// </summary>
        /// <param name="wordApp">Word application object. Cannot be null.</param>
        /// <returns>Handle to the active Word window.</returns>
        public static IntPtr GetActiveWordWindowHandleAlternative(Microsoft.Office.Interop.Word.Application wordApp)
        {
            if (wordApp == null)
                throw new ArgumentNullException("wordApp");

            Microsoft.Office.Interop.Word.Window activeWindow = null;
            string activeWindowCaption = null;
            try
            {
                activeWindow = wordApp.ActiveWindow;
                if (activeWindow != null)
                    activeWindowCaption = activeWindow.Caption;
            }
            catch (COMException)
            {
            }
            finally
            {
                if (activeWindow != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(activeWindow);
            }
            // Without a caption there is nothing to match window titles against, so no search is
            // made.
            if (activeWindowCaption == null)
                return IntPtr.Zero;

            uint currentProcessId = GetCurrentProcessId();
            IntPtr desktopWindow = GetDesktopWindow();
            IntPtr wordWindow = IntPtr.Zero;
            int attemptCount = 0;
            bool isFound = false;
            do
            {
                attemptCount++;
                isFound = false;
                // The enumeration is capped at 50 top-level windows of the Word class. This bounds
                // the cost when many such windows exist.
                if (attemptCount > 50)
                    break;
                // Passing the previous result as the child-after handle continues the enumeration
                // from that window. A zero result ends the loop.
                wordWindow = FindWindowEx(desktopWindow, wordWindow, WordAppWindowClassName, null);
                if (wordWindow != IntPtr.Zero)
                {
                    uint windowProcessId = 0u;
                    GetWindowThreadProcessId(wordWindow, out windowProcessId);
                    // Only windows of this process are considered. Another Word instance with the
                    // same caption must not match.
                    if (windowProcessId == currentProcessId)
                    {
                        int windowTextLength = GetWindowTextLength(wordWindow);
                        if (windowTextLength > 0)
                        {
                            // One extra character is reserved for the terminating null. Without
                            // it, GetWindowText would cut off the last character.
                            StringBuilder windowText = new StringBuilder(windowTextLength + 1);
                            if (GetWindowText(wordWindow, windowText, windowText.Capacity) > 0)
                            {
                                // A prefix match is used because the frame title may add text
                                // after the document window caption.
                                isFound = windowText.ToString().StartsWith(activeWindowCaption, StringComparison.Ordinal);
                            }
                        }
                    }
                }
            }
            while (!isFound && wordWindow != IntPtr.Zero);

            if (isFound && wordWindow != IntPtr.Zero)
                return wordWindow;
            return IntPtr.Zero;
        }

        /// <summary>
        /// Checks if Word window has focus.
        /// </summary>
        /// <param name="wordApp">Word application object. Cannot be null.</param>
        /// <returns><c>true</c> if Word window is in focus, otherwise <c>false</c>.</returns>
        public static bool IsWordDocumentFocused(Microsoft.Office.Interop.Word.Application wordApp)
        {
            // Word 2013 and newer versions expose the window handle directly.
            int wordVersion = JaldeNia.Office.Word.WordHelpers.GetVersion(wordApp);
            if (wordVersion >= WordConstants.Word2013)
            {
                bool result = false;
                object activeWindow = null;
                try
                {
                    activeWindow = wordApp.ActiveWindow;
                    if (activeWindow != null)
                    {
                        object hWnd = activeWindow.GetType().InvokeMember("Hwnd"
                                                                         , BindingFlags.GetProperty, null
                                                                         , activeWindow, null);
                        if (hWnd != null)
                        {
                            IntPtr activeWindowHandle = new IntPtr((int)hWnd);
                            // The document counts as focused only if its window is the foreground
                            // window.
                            try
                            {
                                result = (GetForegroundWindow() == activeWindowHandle);
                            }
                            catch (Exception ex) when (ex is EntryPointNotFoundException || ex is DllNotFoundException)
                            {
                                // No user32 (not Windows): the foreground window cannot be told, and
                                // Word passes a shortcut on only while it has the focus.
                                result = true;
                            }
                        }
                    }
                }
                catch (COMException)
                {
                }
                finally
                {
                    if (activeWindow != null)
                        JaldeNia.Office.OfficeHelpers.ReleaseComObject(activeWindow);
                }
                return result;
            }
    
            IntPtr focusWindow = JaldeNia.Office.Word.WordHelpers.GetFocus();
            string className = string.Empty;
            int bufferLength = 256; // MAX_CLASS_NAME.
            StringBuilder buffer = new StringBuilder(bufferLength);
            if (GetClassName(focusWindow, buffer, bufferLength) > 0)// If the function succeeds,
                                                                    // the return value is the number
                                                                    // of characters copied to the buffer,
                                                                    // not including the terminating null character.
            {
                className = buffer.ToString();
            }
            if (WordHelpers.WordDocumentWindowClassName == className || // Word 2011, 2015.
                WordHelpers.WordAppWindowClassName      == className)    // Word 2003, 2007, 2010. 
            {
                return true;
            }
            return false;
        }// IsWordDocumentFocused().

        /// <summary>
        /// Checks if the range's text may be a bullet which crashes the document using the CharNum property.
        /// </summary>
        /// <param name="range">An originally non-collapsed (i.e. selection) Word object where the operation occures.
        /// So, can be a whole document, or story range, or paragraph, or strictly the selection the user has selected.</param>
        /// <param name="app">Word Application pointer.</param>
        /// <returns><c>true</c> when the specified range has the potential of being a bullet character.</returns>
        public static bool IsPotentialBulletRange(this Microsoft.Office.Interop.Word.Range range,
                                                  Microsoft.Office.Interop.Word.Application app)
        {
            if (range == null)
                throw new ArgumentNullException("range");
            if (app == null)
                throw new ArgumentNullException("app");

            string text = range.Text;
            if (string.IsNullOrEmpty(text))
                return false;

            // The costly symbol check runs only for single-character ranges. Longer text goes
            // straight to the text-based bullet test.
            if (text.Length == 1)
            {
                char[] wordRangeText = text.ToCharArray();

                // An inline picture appears in the text as '/'. It counts as a possible bullet
                // only when the range really holds an inline shape, so a typed slash does not
                // count.
                if (wordRangeText[0] == '/')
                {
                    if (JaldeNia.Office.Word.WordHelpers.RangeHasInlineShapes(range))
                         return true;
                    else
                        return false;
                }
                else
                {
                    char result;
                    string symbolFont;
                    bool isSymbolCharRange = JaldeNia.Office.Word.WordHelpers.GetCharSymbolInformation(range, app, out result, out symbolFont);
                    if (isSymbolCharRange) // A symbol font character is a possible bullet.
                        return true;
                }
            }// if (text.Length == 1).

            return StringHelpers.IsPotentialBulletText(text);
        }// IsPotentialBulletRange().

        /// <summary>
        /// Checks if the specfied range's text is a private area character or one defined in Word Symbol dialog box,
        /// and retrieves extra information for these characters.
        /// </summary>
        /// <param name="charRange">An originally collapsed (i.e. caret) Word object where the operation occures,
        /// not non-collapsed (i.e. selection) objects. So, can be a character, or word, or sentence, or field, etc.
        /// A caret (start == end), or range, or field, etc.</param>
        /// <param name="app">Word Application pointer.</param>
        /// <param name="charCode">The code of Symbol-like character, or default value if the range does not contain
        /// such a character.</param>
        /// <param name="fontName">The name of the font where the code is located, or default value if the range does not contain
        /// such a character.</param>
        /// <returns><c>true</c> if the specified Word range is a symbol private use area character
        /// or another type of character defined in the Word Symbol dialog box, otherwise <c>false</c>.</returns>
        /// <remarks>You can check the control method at <a href="https://www.unicode.org/charts/PDF/UE000.pdf">UE000</a>
        /// and <a href="https://www.unicode.org/charts/PDF/UF000.pdf">UF000</a> pages.</remarks>
        public static bool GetCharSymbolInformation(Microsoft.Office.Interop.Word.Range charRange,
                                                    Microsoft.Office.Interop.Word.Application app,
                                                    out char charCode,
                                                    out string fontName)
        {
            if (charRange == null)
                throw new ArgumentNullException("charRange");
            if (app == null)
                throw new ArgumentNullException("app");

            charCode = '\u0000';
            fontName = string.Empty;

            string text = charRange.Text;
            if (string.IsNullOrEmpty(text))
                return false;

            if (text.Length != 1)
                return false;
            char wdRangeChar = text[0];
            // Only '(' and characters in this fixed code range reach the Insert Symbol dialog.
            // Everything else is rejected before the costly Select call and dialog query.
            if (wdRangeChar != '(' && (wdRangeChar < 61472 || wdRangeChar > 61695))
                return false;

            // Selecting the character is required: the Insert Symbol dialog reports CharNum and
            // Font for the current selection. This changes the user's selection as a side effect.
            charRange.Select();

            Microsoft.Office.Interop.Word.Dialogs appDialogs = null;
            Microsoft.Office.Interop.Word.Dialog dlgObject = null;
            try
            {
                appDialogs = app.Dialogs;
                dlgObject = appDialogs[WdWordDialog.wdDialogInsertSymbol];
                if (dlgObject != null)
                {
                    object symbolFont = dlgObject.GetType().InvokeMember("Font"
                                                                        , BindingFlags.GetProperty, null
                                                                        , dlgObject, null);
                    // CharNum is read late-bound, through InvokeMember, because the Dialog
                    // interface does not expose it.
                    string charNum = dlgObject.GetType().InvokeMember("CharNum"
                                                                        , BindingFlags.GetProperty, null
                                                                        , dlgObject, null).ToString();
                    int charNumInt;
                    if (int.TryParse(charNum, out charNumInt))
                    {
                        if (charNumInt < 0)
                        {   // CharNum is negative for symbol font characters.
                            // A negative CharNum is shifted by 4096 to get the character code. For
                            // example, -4000 becomes 96.
                            charNumInt += 4096;
                            charCode = (char)charNumInt;
                            fontName = symbolFont.ToString();
                            return true;
                        }
                    }
                }
            }
            finally
            {
                if (dlgObject != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(dlgObject);
                if (appDialogs != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(appDialogs);
            }
            return false;
        }// GetCharSymbolInformation().

        /// <summary>
        /// Checks if selection (subset of Word object that the method works with) contains table cells.
        /// </summary>
        /// <param name="wordApp">Microsoft Word application object.</param>
        /// <returns><c>true</c> if selection includes table columns or rows, or a cell mark,
        /// otherwise <c>false</c>.</returns>
        public static bool SelectionContainsCells(Microsoft.Office.Interop.Word.Application wordApp)
        {
            Microsoft.Office.Interop.Word.Selection curSelection = null;
            try
            {
                curSelection = wordApp.Selection;
                if (curSelection == null)
                    return false;
                if (curSelection.Type == WdSelectionType.wdSelectionNormal)
                {
                    Microsoft.Office.Interop.Word.Range curRange = null;
                    Microsoft.Office.Interop.Word.Range collapsedRange = null;
                    try
                    {
                        curRange = curSelection.Range;
                        if (curRange != null)
                        {
                            collapsedRange = curRange.Duplicate;
                            collapsedRange.Collapse(WdCollapseDirection.wdCollapseStart);
                            string endCell = '\a'.ToString(); // Cell mark.
                            // The start is moved forward until a cell mark. If one is found before
                            // the selection end, the selection reaches into a table cell.
                            return collapsedRange.MoveStartUntil(endCell, WdConstants.wdForward) > 0
                                       && collapsedRange.Start < curRange.End;
                        }
                        return false;
                    }
                    finally
                    {
                        if (collapsedRange != null)
                            JaldeNia.Office.OfficeHelpers.ReleaseComObject(collapsedRange);
                        if (curRange != null)
                            JaldeNia.Office.OfficeHelpers.ReleaseComObject(curRange);
                    }
                }
                // Column and row selections always include cells.
                if (curSelection.Type == WdSelectionType.wdSelectionColumn || curSelection.Type == WdSelectionType.wdSelectionRow)
                {
                    return true;
                }
                return false;
            }
            finally
            {
                if (curSelection != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(curSelection);
            }
        }// SelectionContainsCells().

        /// <summary>
        /// Checks if the specfied range corresponds to a private area characters in the context of adopting emoji use
        /// because emojis are located in the Private Use Areas.
        /// </summary>
        /// <param name="charRange">A single-character Word range.</param>
        /// <param name="app">Word Application pointer.</param>
        /// <returns><c>true</c> if the specified character range corresponds to a symbol in Private Use Areas,
        /// ignoring non-symbol emojis that are also located in Private Use Areas; otherwise <c>false</c>.</returns>
        /// <remarks>You can check the control method at <a href="https://www.unicode.org/charts/PDF/UE000.pdf">UE000</a>
        /// and <a href="https://www.unicode.org/charts/PDF/UF000.pdf">UF000</a> pages.</remarks>
        public static bool IsSymbolCharRange(Microsoft.Office.Interop.Word.Range charRange,
                                             Microsoft.Office.Interop.Word.Application app)
        {
            if (charRange == null)
                throw new ArgumentNullException("charRange");
            if (app == null)
                throw new ArgumentNullException("app");

            // Only a range of exactly one position is checked. A range that spans a field or
            // several characters returns false before the selection is changed.
            if (charRange.Start != charRange.End - 1)
                return false;

            string text = charRange.Text;
            if (string.IsNullOrEmpty(text))
                return false;

            if (text.Length != 1)
                return false;
            char wdRangeChar = text[0];
            if (wdRangeChar != '(' && (wdRangeChar < 61472 || wdRangeChar > 61695))
                return false;

            // Selecting the character changes the user's selection. The dialog reads its values
            // from the selection.
            charRange.Select();

            Microsoft.Office.Interop.Word.Dialogs appDialogs = null;
            Microsoft.Office.Interop.Word.Dialog dlgObject = null;
            try
            {
                appDialogs = app.Dialogs;
                dlgObject = appDialogs[WdWordDialog.wdDialogInsertSymbol];
                
                int charNumInt;
                if (dlgObject != null
                    && int.TryParse(dlgObject.GetType().InvokeMember("CharNum"
                                                                     , BindingFlags.GetProperty, null
                                                                     , dlgObject, null).ToString(), out charNumInt)
                    && charNumInt < 0)
                {   // CharNum is negative for symbol font characters.
                    return true;
                }
            }
            finally
            {
                if (dlgObject != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(dlgObject);
                if (appDialogs != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(appDialogs);
            }
            return false;
        }// IsSymbolCharRange().

        #endregion Word-Related Functions

        #region Range Querying

        /// <summary>
        /// Gets the number of hyperlinks in the specified Range object.
        /// </summary>
        /// <param name="range">Range of text. Cannot be null.</param>
        /// <returns>The number of hyperlinks in the range.</returns>
        public static int GetHyperlinkCount(Microsoft.Office.Interop.Word.Range range)
        {
            if (range == null)
                throw new ArgumentNullException("range");

            Microsoft.Office.Interop.Word.Hyperlinks targets = null;
            try
            {
                targets = range.Hyperlinks;
                if (targets == null)
                    return 0;
                return targets.Count;
            }
            finally
            {
                if (targets != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(targets);
            }
        }//GetHyperlinkCount().

        /// <summary>
        /// Gets the range where the specified shape is anchored.
        /// </summary>
        /// <param name="shape">The shape which the anchor range to be returned. Cannot be null.</param>
        /// <returns>Range of text where the specified shape is anchored.</returns>
        public static Microsoft.Office.Interop.Word.Range GetShapeAnchorRange(Microsoft.Office.Interop.Word.Shape shape)
        {
            if (shape == null)
                throw new ArgumentNullException("shape");

            Microsoft.Office.Interop.Word.WrapFormat wrapFormat = null;
            try
            {
                wrapFormat = shape.WrapFormat;

                // Only inline shapes need their anchor range to be adjusted.
                if (wrapFormat.Type != WdWrapType.wdWrapInline)
                    return shape.Anchor;
            }
            finally
            {
                if (wrapFormat != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(wrapFormat);
            }

            Microsoft.Office.Interop.Word.Range shapeAnchor = shape.Anchor;
            // For an inline shape, the anchor is widened by one character and collapsed to its
            // end; the range then steps back one character. This puts the range on the character
            // right after the anchor start.
            shapeAnchor.MoveEnd(WdUnits.wdCharacter, 1);
            shapeAnchor.Collapse(WdCollapseDirection.wdCollapseEnd);
            shapeAnchor.MoveStart(WdUnits.wdCharacter, -1);
            string anchorText = shapeAnchor.Text;
            // A picture mark followed by a field end mark.
            if (!string.IsNullOrEmpty(anchorText) && anchorText[0] == (char)1
                && anchorText[anchorText.Length - 1] == (char)21)
            {
                return shapeAnchor;
            }
            JaldeNia.Office.OfficeHelpers.ReleaseComObject(shapeAnchor);
            return shape.Anchor;
        }// GetShapeAnchorRange().

        /// <summary>
        /// Shows whether the specified Range object contains fields.
        /// </summary>
        /// <param name="range">Range of text. Cannot be null.</param>
        /// <returns><c>true</c> if the specified range contains fields, otherwise <c>false</c>.</returns>
        public static bool RangeHasFields(this Microsoft.Office.Interop.Word.Range range)
        {
            if (range == null)
                throw new ArgumentNullException("range");

            Microsoft.Office.Interop.Word.Fields words = null;
            try
            {
                words = range.Fields;
                if (words != null && words.Count > 0)
                    return true;
            }
            catch (COMException)
            {
            }
            finally
            {
                if (words != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(words);
            }
            return false;
        }// RangeHasFields().

        /// <summary>
        /// Checks whether the specified range object contains tables.
        /// </summary>
        /// <param name="range">Range of text. Cannot be null.</param>
        /// <returns><c>true</c> if the specified range contains tables, otherwise <c>false</c>.</returns>
        public static bool RangeHasTables(this Microsoft.Office.Interop.Word.Range range)
        {
            if (range == null)
                throw new ArgumentNullException("range");

            Microsoft.Office.Interop.Word.Tables tables = null;
            try
            {
                tables = range.Tables;
                if (tables != null && tables.Count > 0)
                    return true;
            }
            catch (COMException)
            {
            }
            finally
            {
                if (tables != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(tables);
            }
            return false;
        }// RangeHasTables().

        /// <summary>
        /// Checks whether the specified range object is hidden due to font property.
        /// </summary>
        /// <param name="range">Range of text. Cannot be null.</param>
        /// <returns><c>true</c> if the whole range is hidden, <c>false</c> if no text in the range is hidden,
        /// and <c>null</c> otherwise.</returns>
        public static bool? RangeIsHidden(this Microsoft.Office.Interop.Word.Range range)
        {
            Microsoft.Office.Interop.Word.Font font = null;
            try
            {
                font = range.Font;
                int result = font.Hidden;
                // Word reports -1 for true, 0 for false, and any other value (the undefined
                // constant) when the range mixes hidden and visible text. That last case gives
                // null.
                if (result == -1) // True.
                    return true;
                else if (result == 0) // False.
                    return false;
            }
            finally
            {
                if (font != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(font);
            }
            return null;
        }// RangeIsHidden().

        /// <summary>
        /// Shows whether the specified Range object contains Shape objects.
        /// </summary>
        /// <param name="range">Range of text. Cannot be null.</param>
        /// <returns><c>true</c> if the range contains shapes, otherwise <c>false</c>.</returns>
        public static bool RangeHasShapes(this Microsoft.Office.Interop.Word.Range range)
        {
            if (range == null)
                throw new ArgumentNullException("range");

            Microsoft.Office.Interop.Word.ShapeRange shapes = null;
            try
            {
                shapes = range.ShapeRange;
                if (shapes != null)
                    return (shapes.Count > 0);
            }
            catch (COMException)
            {
            }
            finally
            {
                if (shapes != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(shapes);
            }
            return false;
        }// RangeHasShapes().

        /// <summary>
        /// Shows whether the specified Range object contains List paragraphs.
        /// </summary>
        /// <param name="range">Range of text. Cannot be null.</param>
        /// <returns><c>true</c> if the range contains List paragraphs, otherwise <c>false</c>.</returns>
        public static bool RangeHasListParagraphs(Microsoft.Office.Interop.Word.Range range)
        {
            if (range == null)
                throw new ArgumentNullException("range");

            Microsoft.Office.Interop.Word.ListParagraphs lp = null;
            try
            {
                lp = range.ListParagraphs;
                if (lp != null)
                    return (lp.Count > 0);
            }
            catch (COMException)
            {
            }
            finally
            {
                if (lp != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(lp);
            }
            return false;
        }// RangeHasListParagraphs().

        #endregion Range Querying
        #region Table Formatting

        /// <summary>
        /// Applies borders to the specified table.
        /// </summary>
        /// <param name="table">Table to be formatted. Cannot be null.</param>
        /// <param name="lineStyle">New line style.</param>
        /// <param name="lineWidth">New line width.</param>
        /// <param name="lineColor">New table borders' line color. Can be null, which
        /// means the border color should stay intact.</param>
        public static void ApplyTableBordersAll(Microsoft.Office.Interop.Word.Table table,
                                                WdLineStyle lineStyle, WdLineWidth lineWidth, WdColor? lineColor)
        {
            if (table == null)
                throw new ArgumentNullException("table");

            Microsoft.Office.Interop.Word.Borders borders = null;
            Microsoft.Office.Interop.Word.Border insideHorizontal = null;
            Microsoft.Office.Interop.Word.Border insideVertical = null;
            Microsoft.Office.Interop.Word.Border borderTop = null;
            Microsoft.Office.Interop.Word.Border borderBottom = null;
            Microsoft.Office.Interop.Word.Border borderLeft = null;
            Microsoft.Office.Interop.Word.Border borderRight = null;
            try
            {
                borders = table.Borders;
                insideHorizontal = borders[WdBorderType.wdBorderHorizontal];
                insideHorizontal.LineStyle = lineStyle;
                insideVertical = borders[WdBorderType.wdBorderVertical];
                insideVertical.LineStyle = lineStyle;
                borderTop = borders[WdBorderType.wdBorderTop];
                borderTop.LineStyle = lineStyle;
                borderBottom = borders[WdBorderType.wdBorderBottom];
                borderBottom.LineStyle = lineStyle;
                borderLeft = borders[WdBorderType.wdBorderLeft];
                borderLeft.LineStyle = lineStyle;
                borderRight = borders[WdBorderType.wdBorderRight];
                borderRight.LineStyle = lineStyle;

                // A width or color cannot be set on a border whose style is None. Both are applied
                // only when the style is visible.
                if (lineStyle != WdLineStyle.wdLineStyleNone)
                {
                    insideHorizontal.LineWidth = lineWidth;
                    insideVertical.LineWidth = lineWidth;
                    borderTop.LineWidth = lineWidth;
                    borderBottom.LineWidth = lineWidth;
                    borderLeft.LineWidth = lineWidth;
                    borderRight.LineWidth = lineWidth;

                    if (lineColor != null)
                    {
                        insideHorizontal.Color = (WdColor)lineColor;
                        insideVertical.Color = (WdColor)lineColor;
                        borderTop.Color = (WdColor)lineColor;
                        borderBottom.Color = (WdColor)lineColor;
                        borderLeft.Color = (WdColor)lineColor;
                        borderRight.Color = (WdColor)lineColor;
                    }
                }

                // Shadow is always turned off, whatever style is applied.
                borders.Shadow = false;
            }
            finally
            {
                if (insideHorizontal != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(insideHorizontal);
                if (insideVertical != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(insideVertical);
                if (borderTop != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(borderTop);
                if (borderBottom != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(borderBottom);
                if (borderLeft != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(borderLeft);
                if (borderRight != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(borderRight);
                if (borders != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(borders);
            }
        }// ApplyTableBordersAll().

        #endregion Table Formatting

        #region Range Cleaning

        /// <summary>
        /// Enlarges the end of range to the next visual character skipping whitespace characters.
        /// For example, it can be used for expanding range to the next word or sentence or paragraph.
        /// </summary>
        /// <param name="range">Range which end should be expanded to the next following printable character.</param>
        /// <param name="includeLineBreaks">If <c>false</c>, the expansion stops at line break (0x0B) characters.
        /// Otherwise, line breaks are processed as other characters.</param>
        /// <returns>Range's end position which is expanded to the next character
        /// in the document's text, stopping at the auxiliary (non-rangeable technical) characters, such as
        /// paragraph breaks, field characters, etc.</returns>
        /// <remarks>If the next printable character does not follow the boundary end (the range ends with
        /// a technical character), the range is not expanded at all.</remarks>
        public static int GetEndOfRangeExpandedToNextPrintableChar(Microsoft.Office.Interop.Word.Range range, bool includeLineBreaks)
        {
            const WdUnits unit = WdUnits.wdCharacter;
            const int count = 1;
            int shiftedFor = 0;

            int rangeEnd = range.End;
            Microsoft.Office.Interop.Word.Range curCharRange = null;
            try
            {
                // The work is done on a duplicate range, so the caller's range and the selection
                // never move.
                curCharRange = range.Duplicate; // Working with range copy prevents interfering with current selection.
                curCharRange.Collapse(WdCollapseDirection.wdCollapseEnd);
                
                do
                {
                    // MoveEnd returns 0 at the end of the story. That ends the loop with the last
                    // accepted end.
                    shiftedFor = curCharRange.MoveEnd(unit, count);
                    if (shiftedFor > 0)
                    {
                        string curText = curCharRange.Text;
                        if (string.IsNullOrEmpty(curText))
                            return rangeEnd;

                        char curChar = curText[0];
                        // Paragraph mark, page/section break, column break, cell mark.
                        if (curChar == '\r' || curChar == '\f' || curChar == (char)14 || curChar == '\a')
                            break;
                        if (!includeLineBreaks && curChar == '\v')
                            return rangeEnd;
                        if (curChar == (char)2) // Footnote/endnote reference mark.
                            return rangeEnd;
                        if (curChar == '/')
                        {
                            if (JaldeNia.Office.Word.WordHelpers.RangeHasInlineShapes(curCharRange))
                                return rangeEnd;
                            // A slash that is not an inline image is ordinary text. Its end is
                            // returned as the first printable character.
                            return curCharRange.End;
                        }
                        // A one-character step that covers more than one position has crossed a
                        // field. The expansion stops so that no field code is taken in.
                        if (curCharRange.Start + 1 != curCharRange.End && JaldeNia.Office.Word.WordHelpers.RangeHasFields(curCharRange))
                            return rangeEnd;
                        if (!StringHelpers.IsSpace(curChar, false))
                            return curCharRange.End;
                        // Move to the expanded location and try next character.
                        rangeEnd = curCharRange.End;
                        curCharRange.Collapse(WdCollapseDirection.wdCollapseEnd);
                    }// if (shiftedFor > 0).
                }
                while (shiftedFor > 0);
            }
            finally
            {
                if (curCharRange != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(curCharRange);
            }

            return rangeEnd;
        }// GetEndOfRangeExpandedToNextPrintableChar().

        /// <summary>
        /// Enlarges the start of range to the previous visual character skipping whitespace characters.
        /// For example, it can be used for expanding range to the previous word or sentence or paragraph.
        /// </summary>
        /// <param name="range">Range which start should be expanded to the previous printable character.</param>
        /// <param name="includeLineBreaks">If <c>false</c>, the expansion stops at line break (0x0B) characters.
        /// Otherwise, line breaks are processed as other characters.</param>
        /// <returns>Range's start position which is expanded to approach but does not cover the nearest character
        /// in the document's text, stopping at the auxiliary (non-rangeable technical) characters, such as
        /// paragraph breaks, field characters, etc.</returns>
        /// <remarks>If the previous printable character does not precede the boundary start (the range starts with
        /// a technical character), the range is not expanded at all.</remarks>
        public static int GetStartOfRangeExpandedToPreviousPrintableChar(Microsoft.Office.Interop.Word.Range range, bool includeLineBreaks)
        {
            const WdUnits unit = WdUnits.wdCharacter;
            const int count = -1;
            int shiftedFor = 0;

            int rangeStart = range.Start;
            Microsoft.Office.Interop.Word.Range curCharRange = null;
            try
            {
                curCharRange = range.Duplicate; // Working with range copy prevents interfering with current selection.
                curCharRange.Collapse(WdCollapseDirection.wdCollapseStart);

                do
                {
                    // A count of -1 steps the start one character back each time. A return of 0
                    // means the start of the story was reached.
                    shiftedFor = curCharRange.MoveStart(unit, count);
                    if (shiftedFor < 0)
                    {
                        string curText = curCharRange.Text;
                        if (string.IsNullOrEmpty(curText))
                            return rangeStart;

                        char curChar = curText[0];
                        // Paragraph mark, page/section break, column break, cell mark.
                        if (curChar == '\r' || curChar == '\f' || curChar == (char)14 || curChar == '\a')
                            break;
                        if (!includeLineBreaks && curChar == '\v')
                            return rangeStart;
                        if (curChar == (char)2) // Footnote/endnote reference mark.
                            return rangeStart;
                        if (curChar == '/')
                        {
                            if (JaldeNia.Office.Word.WordHelpers.RangeHasInlineShapes(curCharRange))
                                return rangeStart;
                            // The end of the character just found is returned. This leaves the
                            // printable character just outside the range, as the summary states.
                            return curCharRange.End;
                        }
                        if (curCharRange.Start + 1 != curCharRange.End && JaldeNia.Office.Word.WordHelpers.RangeHasFields(curCharRange))
                            return rangeStart;
                        if (!StringHelpers.IsSpace(curChar, false))
                            return curCharRange.End;
                        // Move to the expanded location and try previous character.
                        rangeStart = curCharRange.Start;
                        curCharRange.Collapse(WdCollapseDirection.wdCollapseStart);
                    }// if (shiftedFor < 0).
                }
                while (shiftedFor < 0);
            }
            finally
            {
                if (curCharRange != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(curCharRange);
            }

            return rangeStart;
        }// GetStartOfRangeExpandedToPreviousPrintableChar().

        /// <summary>
        /// Expands the specified <see cref="Microsoft.Office.Interop.Word.Range"/> to whole paragraphs.
        /// </summary>
        /// <param name="range">The range to be expanded.</param>
        public static void AdjustRangeToFirstParagraph(this Microsoft.Office.Interop.Word.Range range)
        {
            if (range == null)
                throw new ArgumentNullException("range");

            // Moving to the start of the paragraph collapses the range to it; extending to the
            // paragraph end then covers exactly the first paragraph the range touches.
            range.StartOf(WdUnits.wdParagraph, wdMove);
            range.EndOf(WdUnits.wdParagraph, wdExtend);
        }// AdjustRangeToFirstParagraph().

        /// <summary>
        /// Sets the specified <see cref="Microsoft.Office.Interop.Word.Range"/> to its last paragraph.
        /// </summary>
        /// <param name="range">The range to be adjusted.</param>
        public static void AdjustRangeToLastParagraph(this Microsoft.Office.Interop.Word.Range range)
        {
            if (range == null)
                throw new ArgumentNullException("range");

            Microsoft.Office.Interop.Word.Paragraphs paras = null;
            Microsoft.Office.Interop.Word.Paragraph lastPara = null;
            Microsoft.Office.Interop.Word.Range lastParaRange = null;
            try
            {
                paras = range.Paragraphs;
                if (paras == null)
                    return;
                lastPara = paras.Last;
                if (lastPara == null)
                    return;
                lastParaRange = lastPara.Range;
                // SetRange moves the caller's range in place. The result is the full span of its
                // last paragraph, including the paragraph mark.
                range.SetRange(lastParaRange.Start, lastParaRange.End);
            }
            finally
            {
                if (lastParaRange != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(lastParaRange);
                if (lastPara != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(lastPara);
                if (paras != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(paras);
            }
        }// AdjustRangeToLastParagraph().

        /// <summary>
        /// Expands the specified range to the start of its paragraph.
        /// </summary>
        /// <param name="range">The range to be expanded.</param>
        public static void ExpandRangeToStartOfParagraph(this Microsoft.Office.Interop.Word.Range range)
        {
            if (range == null)
                throw new ArgumentNullException("range");

            Microsoft.Office.Interop.Word.Range tempRange = null;
            try
            {
                tempRange = range.Duplicate;
                tempRange.StartOf(WdUnits.wdParagraph, wdMove);
                // Only the start is moved. The end stays where the caller put it.
                range.Start = tempRange.Start;
            }
            finally
            {
                if (tempRange != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(tempRange);
            }
        }// ExpandRangeToStartOfParagraph().

        /// <summary>
        /// Replaces all auxillary Word line and page break characters in the specified string to
        /// space characters.
        /// </summary>
        /// <param name="rangeText">String which auxillary break marks should be replaced with spaces.
        /// Can be <c>null</c> or empty.</param>
        /// <returns>Modified string copy with auxillary Word break marks replaced with spaces.
        /// Important: the returned string may contain other auxilllary marks, e.g. bullets or tabs, or
        /// field value markers, or annotation, or endnote, or footer markers, or hard space or
        /// other Word's management characters, so use other methods to remove them or replace
        /// with spaces as well.</returns>
        public static string ReplaceWordBreaksWithSpaces(string rangeText)
        {
            if (string.IsNullOrEmpty(rangeText))
                return string.Empty;

            int brkCharIndex = rangeText.IndexOfAny(WordBreaks);
            if (brkCharIndex == -1)
                return rangeText;

            int trailingPartStartIndex = 0;
            int lastCharIndex = rangeText.Length;
            // Output length never exceeds the input. Each break turns into one space, and a cell
            // mark after a break is dropped.
            StringBuilder brkReplaced = new StringBuilder(rangeText.Length);
            do
            {
                int leadingPartLength = brkCharIndex - trailingPartStartIndex;
                if (leadingPartLength > 0)
                    brkReplaced.Append(rangeText.Substring(trailingPartStartIndex, leadingPartLength));
                brkReplaced.Append(' ');
                // A break followed by a cell mark (the end of a table row) gives one space, not
                // two.
                if (lastCharIndex > brkCharIndex + 1 && rangeText[brkCharIndex + 1] == '\a') // Cell mark.
                {
                    trailingPartStartIndex = brkCharIndex + 2;
                }
                else
                {
                    trailingPartStartIndex = brkCharIndex + 1;
                }
                brkCharIndex = rangeText.IndexOfAny(WordBreaks, trailingPartStartIndex);
            }
            while (brkCharIndex >= 0);
            if (trailingPartStartIndex < lastCharIndex)
                brkReplaced.Append(rangeText.Substring(trailingPartStartIndex));

            return brkReplaced.ToString();
        }// ReplaceWordBreaksWithSpaces().

        /// <summary>
        /// Checks if the range's first char can be used to expand a range to the next following symbol
        /// in order to adjust that range to include something besides technical characters, e.g. to a word.
        /// </summary>
        /// <param name="range">Range which first character should be checked.</param>
        /// <param name="isLineBreakValid">If <c>true</c>, line breaks (0x0B) are considered valid and just as normal
        /// valid symbols in the text, otherwise, if <c>false</c>, they are considered to be auxillary Word breaks.</param>
        /// <returns><c>true</c> if the character of the specified range is a valid expansion character; otherwise <c>false</c>.</returns>
        /// <remarks>The method is used for the process of visual expansion
        /// when that expansion should not include field codes and some auxillary technical symbols (like paragraph marks, etc.).</remarks>
        public static bool IsValidVisualExpansionCharacter(Microsoft.Office.Interop.Word.Range range,
                                                           bool isLineBreakValid = false)
        {
            if (range == null)
                return false;

            string text = range.Text;
            if (string.IsNullOrEmpty(text))
                return false;

            char curChar = text[0];
            // Paragraph mark, page/section break, column break, cell mark, line break.
            if (curChar == '\r' || curChar == '\f' || curChar == (char)14 || curChar == '\a'
                || (!isLineBreakValid && curChar == '\v'))
                return false;
            if (curChar == (char)2) // Footnote/endnote reference mark.
                return false;
            if (curChar == '/' && JaldeNia.Office.Word.WordHelpers.RangeHasInlineShapes(range))
                return false;
            // A range wider than one position here covers a field. Expanding into it is refused.
            if (range.Start + 1 != range.End && JaldeNia.Office.Word.WordHelpers.RangeHasFields(range))
                return false;
            return true;
        }// IsValidVisualExpansionCharacter().

        #endregion Range Cleaning
        #region Working with Fonts

        /// <summary>
        /// Checks if a font title is a symbol font based on some known heuristics and lists.
        /// </summary>
        /// <param name="fontName">Font name to check. Can be <c>null</c> or empty.</param>
        /// <returns><c>true</c> if the string is a font name that is known to be a symbol font, otherwise <c>false</c>.</returns>
        /// <remarks>Note that this method does not get a list of installed fonts on the system. Thus, it only
        /// perform a string analyze.</remarks>
        public static bool IsSymbolFont(string fontName)
        {
            if (string.IsNullOrEmpty(fontName))
                return false;

            // Matching is done on a lowercased copy so that font names match whatever their case.
            fontName = fontName.ToLowerInvariant();

            // Check for known non-symbol fonts.
            if (fontName.StartsWith("arial")) // Aria, Arial Black, Arial Narrow, Arial Rounded MT Bold, Arial Unicode MS.
                return false;
            if (fontName.StartsWith("times")) // Times New Roman.
                return false;
            if (fontName == "garamond" || 
                fontName == "calibri"  ||
                fontName == "cambria")
                return false;
            // Any name containing "serif" (including "sans serif") is treated as a text font.
            if (fontName.IndexOf("serif", StringComparison.Ordinal) >= 0)
                return false;

            // Check for known symbol fonts.
            switch (fontName)
            {
                case "symbol"               : // Symbol, Symbol Greek, Symbol Greek Ext, Symbol Math, Symbol PS.
                case "marlett"              :
                case "braille"              :
                case "webdings"             :
                case "mt extra"             :
                case "symbolps"             :
                case "asana-math"           :
                case "morse code"           :
                case "ms outlook"           :
                case "opensymbol"           :
                case "blackboard bold"      :
                case "computer modern"      :
                case "mathematical pi"      :
                // "cambria math" is listed after the exact "cambria" check, so only the plain
                // family name is excluded as a text font.
                case "cambria math"         :
                case "corel"                :
                case "hm phonetic"          :
                case "lucida math"          :
                case "map symbols"          :
                case "richstyle"            :
                    return true;
            }
            if (fontName.StartsWith("wingdings")) // Wingdings, Wingdings2, Wingdings3.
                return true;
            if (fontName.IndexOf("dingbat", StringComparison.Ordinal) >= 0)
                return true;

            // Check for known non-common symbol fonts.
            if (fontName.StartsWith("bookshelf symbol")) // Bookshelf Symbol 1, Bookshelf Symbol 7.
                return true;
            if (fontName.StartsWith("commercial pi"))
                return true;
            return false;
        }// IsSymbolFont().

        /// <summary>
        /// Returns context around the specified range for additional check.
        /// </summary>
        /// <param name="range">A Word range to get context for. Any non-collapsed range.</param>
        /// <param name="contextUnit">Atomic object which content forms a context for the specified range.
        /// Currently, only words, sentences, paragraphs, stories and sections are supported.</param>
        /// <param name="precedingContext">Returned: preceding context, i.e. the portion of text which
        /// falls into the object for range start. Can be empty, but not <c>null</c>.</param>
        /// <param name="followingContext">Returned: following context, i.e. the portion of text which
        /// falls into the object for range end. Can be empty, but not <c>null</c>.</param>
        /// <param name="trimFollowingContext">If <c>true</c>, in order to omit false matches, the following
        /// context of paragraphs and sentences is trimmed at the first break or cell mark.</param>
        public static void GetRangeContext(this Microsoft.Office.Interop.Word.Range range,
                                           WdUnits contextUnit,
                                           out string precedingContext,
                                           out string followingContext,
                                           bool trimFollowingContext = true)
        {
            if (range == null)
                throw new ArgumentNullException("range");
            if (contextUnit != WdUnits.wdWord
                && contextUnit != WdUnits.wdSentence
                && contextUnit != WdUnits.wdParagraph
                && contextUnit != WdUnits.wdStory
                && contextUnit != WdUnits.wdSection)
            {
                throw new ArgumentOutOfRangeException("contextUnit");
            }

            Microsoft.Office.Interop.Word.Range curRange = null;
            try
            {
                curRange = range.Duplicate;
                // Expands the range start to the start of the context unit.
                curRange.StartOf(contextUnit, WdMovementType.wdExtend);
                // Expands the range end to the end of the context unit.
                curRange.EndOf(contextUnit, WdMovementType.wdExtend);

                // These two hold the unit's start and end, despite their names. They are then used
                // as the outer bounds of the preceding and following text.
                int ccCharEnd = curRange.Start;
                int ccCharStart = curRange.End;

                // The preceding context runs from the start of the unit to the start of the range.
                curRange.SetRange(ccCharEnd, range.Start);
                precedingContext = curRange.Text;
                if (precedingContext == null)
                    precedingContext = string.Empty;

                curRange.SetRange(range.End, ccCharStart);
                followingContext = curRange.Text;
                if (followingContext == null)
                    followingContext = string.Empty;
            }
            finally
            {
                if (curRange != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(curRange);
            }

            if (trimFollowingContext)
            {   // Remove certain extra auxiliary characters to prevent false positive contexts and matches.
                if (contextUnit == WdUnits.wdParagraph || contextUnit == WdUnits.wdSentence)
                {
                    char[] wordBreakChars;
                    if (contextUnit == WdUnits.wdParagraph)
                    {   // Paragraph mark, page/section break, column break, cell mark.
                        // For paragraphs, a line break is kept in the following context. Only
                        // paragraph-level breaks and cell marks end it.
                        wordBreakChars = new[] { '\r', '\f', (char)14, '\a' };
                    }
                    else
                    {// WdUnits.wdSentence, like in the Spelling & Grammar Word dialog.
                        // For sentences, a line break also ends the following context.
                        wordBreakChars = new[] { '\r', '\v', '\f', (char)14, '\a' };
                    }
                    // Everything from the first break on is cut. For example, with a following
                    // context of "abc\rdef" only "abc" is kept.
                    int trimIndex = followingContext.IndexOfAny(wordBreakChars);
                    if (trimIndex >= 0)
                        followingContext = followingContext.Remove(trimIndex);
                }
            }
        }// GetRangeContext().

        /// <summary>
        /// Checks if a range matches at least one check for context, using the specified list of functions,
        /// for each of which this range and its context is passed.
        /// </summary>
        /// <param name="range">Range itself to be checked in its context.</param>
        /// <param name="regexCheckers">List of checkers used to determine if this range match a context. Cannot be null.</param>
        /// <param name="checkFullParagraph">If <c>true</c>, the context is considered to be the entire paragraph
        /// the specified range is located in; otherwise, if <c>false</c>, the context is considered
        /// to be just a sentence.</param>
        /// <returns><c>true</c> if content of this range match at least one context check in the specified
        /// <paramref name="checkFullParagraph"/> context, otherwise <c>false</c>.</returns>
        public static bool IsContextualRegexMatch(this Microsoft.Office.Interop.Word.Range range,
                                                  IEnumerable<Regex> regexCheckers,
                                                  bool checkFullParagraph = false)
        {
            if (range == null)
                throw new ArgumentNullException("range");
            if (regexCheckers == null)
                throw new ArgumentNullException("regexCheckers");

            string matchText = range.Text;
            if (matchText == null)
                matchText = string.Empty;

            string precedingContext;
            string followingContext;
            // A sentence is used as the context unless the whole paragraph is requested. Trimming
            // is always on here.
            range.GetRangeContext(checkFullParagraph ? WdUnits.wdParagraph : WdUnits.wdSentence
                                , out precedingContext, out followingContext, true);
            return StringHelpers.IsContextualRegexMatch(matchText, precedingContext, followingContext, regexCheckers);
        }

        #region Context

        /// <summary>
        /// Returns the text preceding the range. If the first line end mark is encountered the extraction is stopped
        /// so, that result can be shorter than the specified number of characters.
        /// </summary>
        /// <param name="range">The range to get the preceding text for.</param>
        /// <param name="maxChars">Limit on the amount of characters extracted.
        /// The method can extract even less than the specified number of characters.</param>
        /// <param name="addEllipsisIfBreakEncountered">If <c>true</c>, the ellipsis is added to the start of
        /// the returned string when no break was encountered and <paramref name="maxChars"/> characters were taken.</param>
        /// <returns>Text preceding the range not exceeding the specified limit of characters,
        /// or empty string if no such text is found.</returns>
        public static string GetRangeLeftContext(Microsoft.Office.Interop.Word.Range range,
                                                 int maxChars,
                                                 bool addEllipsisIfBreakEncountered = true)
        {
            if (range == null)
                throw new ArgumentNullException("range");
            // maxChars must be at least 2.
            if (maxChars <= 1)
                throw new ArgumentOutOfRangeException("maxChars");

            const WdUnits unit = WdUnits.wdCharacter;
            int shiftedFor;

            Microsoft.Office.Interop.Word.Range usedRange = null;
            try
            {
                bool skippingMarkEncountered = false;
                usedRange = range.Duplicate;
                usedRange.Collapse(WdCollapseDirection.wdCollapseStart);
                // The count is negated, so the start moves backward by up to maxChars. shiftedFor
                // is negative, or 0 at the start of the story.
                shiftedFor = usedRange.MoveStart(unit, -/*count*/maxChars);

                string contextText = usedRange.Text ?? string.Empty;
                if (contextText != string.Empty)
                {
                    int skipFrom = -1; // To skip first unwanted characters and omit too many additional
                                       // unneeded characters and text in the context's beginning.
                    for (int i = contextText.Length - 1; i >= 0; i--)
                    {
                        char contextChar = contextText[i];
                        // Any control character up to 14 (paragraph mark, line break, page break,
                        // column break, cell mark, field marks) ends the context.
                        if (contextChar <= (char)14)
                        {   // Any break or cell mark encountered -- the context is cut off by this mark.
                            skippingMarkEncountered = true;
                            break;
                        }
                        // skipFrom tracks the leftmost character kept, scanning back from the
                        // range start.
                        skipFrom = i;
                    }

                    if (skipFrom != -1)
                    {
                        string preceding = contextText.Substring(skipFrom);
                        // An ellipsis is added only when the full maxChars were taken and no break
                        // cut the text, so more text may lie beyond.
                        if (addEllipsisIfBreakEncountered && !skippingMarkEncountered && System.Math.Abs(shiftedFor) == maxChars)
                        {
                            preceding = '\u2026' + preceding;
                        }
                        return preceding;
                    }
                }
            }
            finally
            {
                if (usedRange != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(usedRange);
            }

            return string.Empty;
        }// GetRangeLeftContext().

        /// <summary>
        /// Returns the text following the range. If the first line end (i.e. paragraph, cell, page, row) mark
        /// is encountered the extraction is stopped so, that result can be shorter than the specified number of characters.
        /// </summary>
        /// <param name="range">The range to get the following text for.</param>
        /// <param name="maxChars">Limit on the amount of characters extracted.
        /// The method can extract even less than the specified number of characters.</param>
        /// <param name="addEllipsisIfBreakEncountered">If <c>true</c>, the ellipsis is added to the end of
        /// the returned string when no break was encountered and <paramref name="maxChars"/> characters were taken.</param>
        /// <returns>Text following the range not exceeding the specified limit of characters,
        /// or empty string if no such text is found.</returns>
        public static string GetRangeRightContext(Microsoft.Office.Interop.Word.Range range,
                                                  int maxChars,
                                                  bool addEllipsisIfBreakEncountered = true)
        {
            if (range == null)
                throw new ArgumentNullException("range");
            if (maxChars <= 1)
                throw new ArgumentOutOfRangeException("maxChars");

            const WdUnits unit = WdUnits.wdCharacter;
            int shiftedFor;

            Microsoft.Office.Interop.Word.Range usedRange = null;
            try
            {
                bool skippingMarkEncountered = false;
                usedRange = range.Duplicate;
                usedRange.Collapse(WdCollapseDirection.wdCollapseEnd);
                // shiftedFor equals maxChars only when the end moved the full distance. A shorter
                // move means the end of the story was reached.
                shiftedFor = usedRange.MoveEnd(unit, maxChars);

                string contextText = usedRange.Text ?? string.Empty;
                if (contextText != string.Empty)
                {
                    // Stop expanding the context if a paragraph/column/page break or a table cell/row's end is
                    // located in a text. This prevents a lot of useless text and/or possible false positives.
                    int skipFrom = -1; // To skip first unwanted characters and omit too many additional
                                       // unneeded characters and text in the context's end.
                    for (int i = 0; i < contextText.Length; i++)
                    {
                        char contextChar = contextText[i];
                        if (contextChar <= (char)14)
                        {   // Any break or cell mark encountered -- the context is cut off by this mark.
                            skippingMarkEncountered = true;
                            break;
                        }
                        skipFrom = i;
                    }

                    if (skipFrom != -1)
                    {
                        // The context keeps characters from index 0 through skipFrom, inclusive.
                        string following = contextText.Substring(0, skipFrom + 1);
                        if (addEllipsisIfBreakEncountered && !skippingMarkEncountered && shiftedFor == maxChars)
                        {
                            following += '\u2026';
                        }
                        return following;
                    }
                }
            }
            finally
            {
                if (usedRange != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(usedRange);
            }

            return string.Empty;
        }// GetRangeRightContext().

        /// <summary>
        /// Gets the context of the specified range (i.e. the text preceding and following the specified range).
        /// </summary>
        /// <param name="range">The range to get the context for.</param>
        /// <param name="leftContext">When this method returns, contains the text preceding the range.</param>
        /// <param name="rightContext">When this method returns, contains the text following the range.</param>
        /// <param name="maxChars">Limit on the amount of characters extracted.
        /// The method can extract even less than the specified number of characters.</param>
        /// <param name="addEllipsisIfBreakEncountered">If <c>true</c>, the ellipsis is added to the start of
        /// the <paramref name="leftContext"/> returned string, or to the end of the 
        /// <paramref name="rightContext"/> string when no break was encountered
        /// and <paramref name="maxChars"/> characters were taken.</param>
        /// <returns><c>true</c> if the preceding or the following text was extracted.</returns>
        public static bool GetRangeContext(Microsoft.Office.Interop.Word.Range range,
                                           out string leftContext,
                                           out string rightContext,
                                           int maxChars,
                                           bool addEllipsisIfBreakEncountered = true)
        {
            if (range == null)
                throw new ArgumentNullException("range");
            if (maxChars <= 1)
                throw new ArgumentOutOfRangeException("maxChars");

            leftContext = GetRangeLeftContext(range, maxChars, addEllipsisIfBreakEncountered);
            rightContext = GetRangeRightContext(range, maxChars, addEllipsisIfBreakEncountered);

            return (leftContext != string.Empty || rightContext != string.Empty);
        }// GetRangeContext().
        #endregion Context
        #endregion Working with Fonts
        #region List Paragraphs

        /// <summary>
        /// Checks if the specified paragraph is a list paragraph.
        /// </summary>
        /// <param name="paragraph">Paragraph, which type to check. Cannot be <c>null</c>.</param>
        /// <returns><c>true</c> if specified paragraph is a list paragraph, otherwise <c>false</c>.</returns>
        public static bool IsListParagraph(Microsoft.Office.Interop.Word.Paragraph paragraph)
        {
            if (paragraph == null)
                throw new ArgumentNullException("paragraph");

            Microsoft.Office.Interop.Word.Range curParaRange = null;
            Microsoft.Office.Interop.Word.ListFormat listFormat = null;
            try
            {
                curParaRange = paragraph.Range;
                if (curParaRange == null)
                    return false;

                listFormat = curParaRange.ListFormat;
                if (listFormat == null)
                    return false;

                return listFormat.ListType != WdListType.wdListNoNumbering;
            }
            catch (COMException)
            {
            }
            finally
            {
                if (listFormat != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(listFormat);
                if (curParaRange != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(curParaRange);
            }
            return false;
        }// IsListParagraph().

        /// <summary>
        /// Tries to get the first list paragraph's range bounds from the specified range.
        /// </summary>
        /// <param name="range">Range to get the first list paragraph's range bounds from.</param>
        /// <returns>Range of the first list paragraph from the paragraphs stores in the specified Word range.</returns>
        public static WordRangeBounds GetFirstListParagraphBounds(this Microsoft.Office.Interop.Word.Range range)
        {
            if (range == null)
                throw new ArgumentNullException("range");

            Microsoft.Office.Interop.Word.ListParagraphs listParas = null;
            Microsoft.Office.Interop.Word.Paragraph curPara = null;
            Microsoft.Office.Interop.Word.Range curParaRange = null;
            try
            {
                listParas = range.ListParagraphs;
                if (listParas != null && listParas.Count > 0)
                {
                    // Word collections are 1-based, so index 1 is the first list paragraph.
                    curPara = listParas[1]; // 1-based index.
                    if (curPara != null)
                    {
                        curParaRange = curPara.Range;
                        if (curParaRange != null)
                        {
                            return new WordRangeBounds(curParaRange.Start, curParaRange.End);
                        }
                    }
                }
            }
            finally
            {
                if (curParaRange != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(curParaRange);
                if (curPara != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(curPara);
                if (listParas != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(listParas);
            }
            // Invalid is returned when the range has no list paragraphs.
            return WordRangeBounds.Invalid;
        }// GetFirstListParagraphBounds().

        #endregion List Paragraphs

        /// <summary>
        /// Gets the character that starts before the beginning of the specified range.
        /// If text is not returned, the string is empty.
        /// </summary>
        /// <param name="range">Range, for which previous character should be returned. Cannot be null.</param>
        /// <returns>Character that starts before specified range, or empty string if the method error occurs
        /// (no string is returned, but not <c>null</c>).</returns>
        public static string GetPreviousCharacterText(this Microsoft.Office.Interop.Word.Range range)
        {
            if (range == null)
                throw new ArgumentNullException("range");

            const WdUnits unit = WdUnits.wdCharacter;
            const int count = -1;

            Microsoft.Office.Interop.Word.Range curCharRange = null;
            try
            {
                curCharRange = range.Duplicate;
                curCharRange.Collapse(WdCollapseDirection.wdCollapseStart);
                int shiftedFor = curCharRange.MoveStart(unit, count);
                // At the start of the story MoveStart returns 0, and an empty string is returned.
                if (shiftedFor != 0)
                {
                    string targetResult = curCharRange.Text ?? string.Empty;
                    // A lone '/' that is exactly one inline image is reported as U+FFFC. The
                    // caller can then tell a picture apart from a typed slash.
                    if (targetResult == '/'.ToString() && JaldeNia.Office.Word.WordHelpers.GetRangeInlineImageCount(curCharRange) == 1)
                    {
                        return "\uFFFC"; // Object replacement character.
                    }
                    return targetResult;
                }
            }
            finally
            {
                if (curCharRange != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(curCharRange);
            }
            return string.Empty;
        }// GetPreviousCharacterText().

        /// <summary>
        /// Gets the character that starts after the end of the specified range. If text is not returned, the string is empty.
        /// </summary>
        /// <param name="range">Range, for which following character should be returned. Cannot be null.</param>
        /// <returns>Character that starts after specified range, or empty string not <c>null</c> if no string is returned.</returns>
        public static string GetNextCharacterText(this Microsoft.Office.Interop.Word.Range range)
        {
            if (range == null)
                throw new ArgumentNullException("range");

            const WdUnits unit = WdUnits.wdCharacter;
            const int count = 1;

            Microsoft.Office.Interop.Word.Range curCharRange = null;
            try
            {
                curCharRange = range.Duplicate;
                curCharRange.Collapse(WdCollapseDirection.wdCollapseEnd);
                int shiftedFor = curCharRange.MoveEnd(unit, count);
                if (shiftedFor != 0)
                {
                    string text = curCharRange.Text ?? string.Empty;
                    if (text == '/'.ToString() && JaldeNia.Office.Word.WordHelpers.GetRangeInlineImageCount(curCharRange) == 1)
                    {
                        return "\uFFFC"; // Object replacement character.
                    }
                    return text;
                }
            }
            finally
            {
                if (curCharRange != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(curCharRange);
            }
            return string.Empty;
        }// GetNextCharacterText().

        /// <summary>
        /// Gets the substring of the specified length that starts before the beginning of the specified range.
        /// If text is not returned, the string is empty.
        /// </summary>
        /// <param name="range">Range, for which previous character should be returned. Cannot be null.</param>
        /// <param name="charCount">Amount of characters to extract.</param>
        /// <returns>Substring that starts before specified range, or empty string not <c>null</c> if no string is returned.</returns>
        public static string GetPreviousText(this Microsoft.Office.Interop.Word.Range range, int charCount)
        {
            if (range == null)
                throw new ArgumentNullException("range");
            if (charCount <= 0)
                throw new ArgumentOutOfRangeException("charCount");

            const WdUnits unit = WdUnits.wdCharacter;
            int count = -charCount;

            Microsoft.Office.Interop.Word.Range curCharRange = null;
            try
            {
                curCharRange = range.Duplicate;
                curCharRange.Collapse(WdCollapseDirection.wdCollapseStart);
                // Fewer than charCount characters may be available near the start of the story.
                // The text actually covered is returned.
                int shiftedFor = curCharRange.MoveStart(unit, count);
                if (shiftedFor != 0)
                {
                    return curCharRange.Text ?? string.Empty;
                }
            }
            finally
            {
                if (curCharRange != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(curCharRange);
            }
            return string.Empty;
        }// GetPreviousText().

        /// <summary>
        /// Gets the substring of the specified length that starts after the end of the specified range.
        /// If text is not returned, the string is empty.
        /// </summary>
        /// <param name="range">Range, for which following character should be returned. Cannot be null.</param>
        /// <param name="charCount">Amount of characters to extract.</param>
        /// <returns>Substring that starts after specified range, or empty string not <c>null</c> if no string is returned.</returns>
        public static string GetFollowingText(this Microsoft.Office.Interop.Word.Range range, int charCount)
        {
            if (range == null)
                throw new ArgumentNullException("range");
            if (charCount <= 0)
                throw new ArgumentOutOfRangeException("charCount");

            Microsoft.Office.Interop.Word.Range curCharRange = null;
            try
            {
                curCharRange = range.Duplicate;
                curCharRange.Collapse(WdCollapseDirection.wdCollapseEnd);
                int shiftedFor = curCharRange.MoveEnd(WdUnits.wdCharacter, charCount);
                if (shiftedFor != 0)
                {
                    return curCharRange.Text ?? string.Empty;
                }
            }
            finally
            {
                if (curCharRange != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(curCharRange);
            }
            return string.Empty;
        }// GetFollowingText().

        /// <summary>
        /// Gets the number of footnotes contained in the specified range.
        /// </summary>
        /// <param name="range">Range to get footnote count from. Cannot be null.</param>
        /// <returns>The number of footnotes in the specified range.</returns>
        public static int GetFootnoteCount(Microsoft.Office.Interop.Word.Range range)
        {
            Microsoft.Office.Interop.Word.Footnotes footnotes = null;
            try
            {
                footnotes = range.Footnotes;
                if (footnotes == null)
                    return 0;
                return footnotes.Count;
            }
            finally
            {
                if (footnotes != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(footnotes);
            }
        }// GetFootnoteCount().

        /// <summary>
        /// Gets the number of endnotes contained in the specified range.
        /// </summary>
        /// <param name="range">Range to get endnote count from. Cannot be null.</param>
        /// <returns>The number of endnotes in the specified range.</returns>
        public static int GetEndnoteCount(Microsoft.Office.Interop.Word.Range range)
        {
            Microsoft.Office.Interop.Word.Endnotes endnotes = null;
            try
            {
                endnotes = range.Endnotes;
                if (endnotes == null)
                    return 0;
                return endnotes.Count;
            }
            finally
            {
                if (endnotes != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(endnotes);
            }
        }// GetEndnoteCount().

        /// <summary>
        /// Gets the range of the characters from <paramref name="characters"/> string that precede
        /// the specified range.
        /// </summary>
        /// <param name="range">The range to check. The range start position is taken as target position to check
        /// for preceding matching characters.</param>
        /// <param name="characters">Characters to search for. Cannot be <c>null</c> or empty.</param>
        /// <param name="maxCharCount">Limit for the backward search, can be at least 1.</param>
        /// <returns>Range of the found matching characters (collapsed if nothing was found).</returns>
        public static Microsoft.Office.Interop.Word.Range GetPrecedingRange(this Microsoft.Office.Interop.Word.Range range,
                                                                            string characters,
                                                                            int maxCharCount)
        {
            if (range == null)
                throw new ArgumentNullException("range");
            if (string.IsNullOrEmpty(characters))
                throw new ArgumentNullException("characters");
            if (maxCharCount <= 0)
                throw new ArgumentOutOfRangeException("maxCharCount");

            Microsoft.Office.Interop.Word.Range resultRange = range.Duplicate;
            resultRange.Collapse(WdCollapseDirection.wdCollapseStart);
            int includedCharCount;
            resultRange.MoveStartBackwardBy(characters, maxCharCount, out includedCharCount);
            return resultRange;
        }// GetPrecedingRange().

        /// <summary>
        /// Gets the range of the characters from <paramref name="characters"/> string that follow
        /// the specified range.
        /// </summary>
        /// <param name="range">The range to check. The range end position is taken as target position to check
        /// for following matching characters.</param>
        /// <param name="characters">Characters to search for. Cannot be <c>null</c> or empty.</param>
        /// <param name="maxCharCount">Limit for the forward search, can be at least 1.</param>
        /// <returns>Range of the found matching characters (collapsed if nothing was found).</returns>
        public static Microsoft.Office.Interop.Word.Range GetFollowingRange(this Microsoft.Office.Interop.Word.Range range,
                                                                            string characters,
                                                                            int maxCharCount)
        {
            if (range == null)
                throw new ArgumentNullException("range");
            if (string.IsNullOrEmpty(characters))
                throw new ArgumentNullException("characters");
            if (maxCharCount <= 0)
                throw new ArgumentOutOfRangeException("maxCharCount");

            Microsoft.Office.Interop.Word.Range resultRange = range.Duplicate;
            resultRange.Collapse(WdCollapseDirection.wdCollapseEnd);
            int includedCharCount;
            resultRange.MoveEndForwardBy(characters, maxCharCount, out includedCharCount);
            return resultRange;
        }// GetFollowingRange().

        #region Finding Nearest Characters

        /// <summary>
        /// Moves the start of a range forward or backward while the characters at the moved edge of the range
        /// are found in the specified string, but not more than the specified number of characters.
        /// </summary>
        /// <param name="range">Range object to move in the specified direction.</param>
        /// <param name="Cset">Characters to compare.
        /// Each character in this string represents one character to match, including whitespace.</param>
        /// <param name="Count">If positive, the start moves forward, if negative, the start moves backward.</param>
        /// <returns>Number of characters the method moved the start.</returns>
        public static int MoveStartWhileAlternative(this Microsoft.Office.Interop.Word.Range range, string Cset, int Count)
        {
            if (Count == 0)
                return 0;
            else if (Count > 0)
                return range.MoveStartWhileForwardAlternative(Cset, Count);
            else
                return range.MoveStartWhileBackwardAlternative(Cset, Count);
        }// MoveStartWhileAlternative().

        /// <summary>
        /// Moves the end of a range forward or backward while the characters at the moved edge of the range
        /// are found in the specified string, but not more than the specified number of characters.
        /// </summary>
        /// <param name="range">Range object to move in the specified direction.</param>
        /// <param name="Cset">Characters to compare.
        /// Each character in this string represents one character to match, including whitespace.</param>
        /// <param name="Count">If positive, the end moves forward, if negative, the end moves backward.</param>
        /// <returns>Number of characters the method moved the end.</returns>
        public static int MoveEndWhileAlternative(this Microsoft.Office.Interop.Word.Range range, string Cset, int Count)
        {
            if (Count == 0)
                return 0;
            else if (Count > 0)
                return range.MoveEndWhileForwardAlternative(Cset, Count);
            else
                return range.MoveEndWhileBackwardAlternative(Cset, Count);
        }// MoveEndWhileAlternative().

        /// <summary>
        /// Moves the start of a range forward a specified number of characters. The movement continues as
        /// long as the characters at the start of the range are found in the specified string.
        /// </summary>
        /// <param name="range">Range object to move in the specified direction.</param>
        /// <param name="Cset">Characters to compare.
        /// Each character in this string represents one character to match, including whitespace.</param>
        /// <param name="Count">Maximum number of characters to move. Must be positive.</param>
        /// <returns>Number of characters the method moved the start.</returns>
        public static int MoveStartWhileForwardAlternative(this Microsoft.Office.Interop.Word.Range range, string Cset, int Count)
        {
            if (range == null)
                throw new ArgumentNullException("range");
            if (string.IsNullOrEmpty(Cset))
                throw new ArgumentNullException("Cset");
                
            if (Count <= 0)
                return 0;

            Microsoft.Office.Interop.Word.Range charRange = null;
            try
            {
                charRange = range.Duplicate;
                charRange.Collapse(WdCollapseDirection.wdCollapseStart);
        
                int start = charRange.Start;
                while (Count > 0)
                {
                    // MoveEnd returns 0 at the end of the story, so the scan stops there.
                    if (charRange.MoveEnd(WdUnits.wdCharacter, 1) == 0)
                    {
                        break;
                    }
                    string text = charRange.Text;
                    // One step may cover several positions, for example a field. Its text must
                    // then appear as a substring of Cset, which for longer text rarely happens, so
                    // such a step usually stops the scan.
                    if (String.IsNullOrEmpty(text) || Cset.IndexOf(text, StringComparison.Ordinal) < 0)
                    {
                        break;
                    }
                    start = charRange.End;
                    // The budget is reduced by the positions actually covered, which can be more
                    // than one per step.
                    Count -= start - charRange.Start;
                    charRange.Collapse(WdCollapseDirection.wdCollapseEnd);
                }

                int magnified = start - range.Start;
                if (magnified > 0)
                    range.Start = start;
                return magnified;
            }
            finally
            {
                if (charRange != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(charRange);
            }
        }// MoveStartWhileForwardAlternative().

        /// <summary>
        /// Moves the start of a range backward a specified number of characters. The movement continues as
        /// long as the characters at the start of the range are found in the specified string.
        /// </summary>
        /// <param name="range">Range object to move in the specified direction.</param>
        /// <param name="Cset">Characters to compare.
        /// Each character in this string represents one character to match, including whitespace.</param>
        /// <param name="Count">Maximum number of characters to move. Must be negative.</param>
        /// <returns>Number of characters the method moved the start.</returns>
        public static int MoveStartWhileBackwardAlternative(this Microsoft.Office.Interop.Word.Range range, string Cset, int Count)
        {
            if (range == null)
                throw new ArgumentNullException("range");
            if (string.IsNullOrEmpty(Cset))
                throw new ArgumentNullException("Cset");
           
            if (Count >= 0)
                return 0;

            Microsoft.Office.Interop.Word.Range charRange = null;
            try
            {
                charRange = range.Duplicate;
                charRange.Collapse(WdCollapseDirection.wdCollapseStart);

                int start = charRange.Start;
                while (Count < 0)
                {
                    if (charRange.MoveStart(WdUnits.wdCharacter, -1) == 0)
                    {
                        break;
                    }
                    string text = charRange.Text;
                    if (String.IsNullOrEmpty(text) || Cset.IndexOf(text, StringComparison.Ordinal) < 0)
                    {
                        break;
                    }
                    start = charRange.Start;
                    // charRange.End - start is positive, so Count rises toward zero.
                    Count += charRange.End - start;
                    charRange.Collapse(WdCollapseDirection.wdCollapseStart);
                }
                
                int minimized = start - range.Start;
                // The result is negative (or zero), matching the sign convention of Word's
                // MoveStartWhile.
                if (minimized < 0)
                    range.Start = start;
                return minimized;
            }
            finally
            {
                if (charRange != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(charRange);
            }
        }// MoveStartWhileBackwardAlternative().

        /// <summary>
        /// Moves the end of a range forward a specified number of characters. The movement continues as
        /// long as the characters at the end of the range are found in the specified string.
        /// </summary>
        /// <param name="range">Range object to move in the specified direction.</param>
        /// <param name="Cset">Characters to compare.
        /// Each character in this string represents one character to match, including whitespace.</param>
        /// <param name="Count">Maximum number of characters to move. Must be positive.</param>
        /// <returns>Number of characters the method moved the end.</returns>
        public static int MoveEndWhileForwardAlternative(this Microsoft.Office.Interop.Word.Range range, string Cset, int Count)
        {
            if (range == null)
                throw new ArgumentNullException("range");
            if (string.IsNullOrEmpty(Cset))
                throw new ArgumentNullException("Cset");
         
            if (Count <= 0)
                return 0;

            Microsoft.Office.Interop.Word.Range charRange = null;
            try
            {
                charRange = range.Duplicate;
                charRange.Collapse(WdCollapseDirection.wdCollapseEnd);
                
                int end = charRange.End;
                while (Count > 0)
                {
                    if (charRange.MoveEnd(WdUnits.wdCharacter, 1) == 0)
                    {
                        break;
                    }
                    string text = charRange.Text;
                    if (String.IsNullOrEmpty(text) || Cset.IndexOf(text, StringComparison.Ordinal) < 0)
                    {
                        break;
                    }
                    end = charRange.End;
                    Count -= end - charRange.Start;
                    charRange.Collapse(WdCollapseDirection.wdCollapseEnd);
                }
                
                // Only the end is moved. The start of the caller's range is left where it was.
                int magnified = end - range.End;
                if (magnified > 0)
                    range.End = end;
                return magnified;
            }
            finally
            {
                if (charRange != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(charRange);
            }
        }// MoveEndWhileForwardAlternative().

        /// <summary>
        /// Moves the end of a range backward a specified number of characters. The movement continues as
        /// long as the characters at the end of the range are found in the specified string.
        /// </summary>
        /// <param name="range">Range object to move in the specified direction.</param>
        /// <param name="Cset">Characters to compare.
        /// Each character in this string represents one character to match, including whitespace.</param>
        /// <param name="Count">Maximum number of characters to move. Must be negative.</param>
        /// <returns>Number of characters the method moved the end.</returns>
        public static int MoveEndWhileBackwardAlternative(this Microsoft.Office.Interop.Word.Range range, string Cset, int Count)
        {
            if (range == null)
                throw new ArgumentNullException("range");
            if (string.IsNullOrEmpty(Cset))
                throw new ArgumentNullException("Cset");
            
            if (Count >= 0)
                return 0;

            Microsoft.Office.Interop.Word.Range charRange = null;
            try
            {
                charRange = range.Duplicate;
                charRange.Collapse(WdCollapseDirection.wdCollapseEnd);

                int end = charRange.End;
                while (Count < 0)
                {
                    // To scan backward from the end, the duplicate's start is extended one
                    // character to the left, and then that character is tested.
                    if (charRange.MoveStart(WdUnits.wdCharacter, -1) == 0)
                    {
                        break;
                    }
                    string text = charRange.Text;
                    if (String.IsNullOrEmpty(text) || Cset.IndexOf(text, StringComparison.Ordinal) < 0)
                    {
                        break;
                    }
                    // The new end is placed before each matching character, so the matched
                    // trailing characters are dropped.
                    end = charRange.Start;
                    Count += charRange.End - end;
                    charRange.Collapse(WdCollapseDirection.wdCollapseStart);
                }

                int minimized = end - range.End;
                if (minimized < 0)
                    range.End = end;
                return minimized;
            }
            finally
            {
                if (charRange != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(charRange);
            }
        }// MoveEndWhileBackwardAlternative().

        /// <summary>
        /// Moves the start of a range backward while the preceding characters are found in the specified string,
        /// repeating the operation not more than the specified number of times.
        /// </summary>
        /// <param name="range">Range which start should be moved.</param>
        /// <param name="characters">List of character to compare with the characters preceding the range.</param>
        /// <param name="maxCharCount">Limit on the number of move operations.</param>
        /// <param name="includedCharCount">When this method returns, contains the number of successful move operations.</param>
        public static void MoveStartBackwardBy(this Microsoft.Office.Interop.Word.Range range, string characters,
                                               int maxCharCount, out int includedCharCount)
        {
            includedCharCount = 0;

            if (range == null)
                throw new ArgumentNullException("range");
            if (string.IsNullOrEmpty(characters))
                throw new ArgumentNullException("characters");
            if (maxCharCount <= 0)
                throw new ArgumentOutOfRangeException("maxCharCount");

            int curMatchedCharCount = 0;
            int shiftedFor;
            do
            {
                // Word's own MoveStartWhile is called with -1 so that each call checks at most one
                // character. The do loop can then count matches and stop at maxCharCount.
                shiftedFor = range.MoveStartWhile(characters, -1); // Backward.
                if (shiftedFor < 0)
                {   // Matching character encountered, so look for the next one.
                    // Each successful step adds one to the count. The loop stops at the first
                    // character not found in the set, or when maxCharCount is reached.
                    curMatchedCharCount++;
                }
            }
            while (curMatchedCharCount < maxCharCount && shiftedFor < 0);
            includedCharCount = curMatchedCharCount;
        }// MoveStartBackwardBy().

        /// <summary>
        /// Moves the end of a range forward while the following characters are found in the specified string,
        /// repeating the operation not more than the specified number of times.
        /// </summary>
        /// <param name="range">Range which end should be moved.</param>
        /// <param name="characters">List of character to compare with the characters following the range.</param>
        /// <param name="maxCharCount">Limit on the number of move operations.</param>
        /// <param name="includedCharCount">When this method returns, contains the number of successful move operations.</param>
        public static void MoveEndForwardBy(this Microsoft.Office.Interop.Word.Range range, string characters,
                                            int maxCharCount, out int includedCharCount)
        {
            includedCharCount = 0;

            if (range == null)
                throw new ArgumentNullException("range");
            if (string.IsNullOrEmpty(characters))
                throw new ArgumentNullException("characters");
            if (maxCharCount <= 0)
                throw new ArgumentOutOfRangeException("maxCharCount");

            int curMatchedCharCount = 0;
            int shiftedFor;
            do
            {
                // One character per call forward, for the same reason as MoveStartBackwardBy.
                shiftedFor = range.MoveEndWhile(characters, 1);    // Forward.
                if (shiftedFor > 0)
                {   // Matching character encountered, so look for the next one.
                    curMatchedCharCount++;
                }
            }
            while (curMatchedCharCount < maxCharCount && shiftedFor > 0);
            includedCharCount = curMatchedCharCount;
        }// MoveEndForwardBy().

        #endregion Finding Nearest Characters
        #region Range and Formatting

        /// <summary>
        /// Gets whether superscript text formatting is turned on, turned off, or a mixture of states.
        /// </summary>
        /// <param name="range">Where the check should be performed. Cannot be null.</param>
        /// <returns><c>true</c> if all text in the specified range is superscripted; <c>false</c> if
        /// the text in the specified range is not superscripted; <c>null</c> if the mixed values of
        /// superscripted text are present.</returns>
        public static bool? GetRangeSuperscript(this Microsoft.Office.Interop.Word.Range range)
        {
            if (range == null)
                throw new ArgumentNullException("range");

            Microsoft.Office.Interop.Word.Font font = null;
            try
            {
                font = range.Font;
                int superResult = font.Superscript;
                // The undefined constant means the range mixes superscript and normal text. -1 is
                // Word's true; any other value is false.
                if (superResult == (int)WdConstants.wdUndefined)
                    return null;
                else
                    return superResult == -1; // True.
            }
            finally
            {
                if (font != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(font);
            }
        }// GetRangeSuperscript().

        /// <summary>
        /// Gets whether subscript text formatting is turned on, turned off, or a mixture of states.
        /// </summary>
        /// <param name="range">Where the check should be performed. Cannot be null.</param>
        /// <returns><c>true</c> if all text in the specified range is subscripted; <c>false</c> if
        /// the text in the specified range is NOT subscripted; <c>null</c> if the mixed values of
        /// subscripted text are present.</returns>
        public static bool? GetRangeSubscript(Microsoft.Office.Interop.Word.Range range)
        {
            if (range == null)
                throw new ArgumentNullException("range");

            Microsoft.Office.Interop.Word.Font font = null;
            try
            {
                font = range.Font;
                int subResult = font.Subscript;
                if (subResult == (int)WdConstants.wdUndefined)
                    return null;
                else
                    return subResult == -1; // True.
            }
            finally
            {
                if (font != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(font);
            }
        }// GetRangeSubscript().

        #endregion Range and Formatting
        #region Word Text Manipulation

        /// <summary>
        /// Indicates what parts of the file the specified range is in (main document or headers and footers, for instance).
        /// </summary>
        /// <param name="range">A non-empty (collapsed is allowed) word range. Can be <c>null</c>.</param>
        /// <returns>Story type filter the specified range refers to.</returns>
        public static WordDocumentStoryTypeFilter GetStoryRangeFilteredType(Microsoft.Office.Interop.Word.Range range)
        {
            if (range == null)
                return WordDocumentStoryTypeFilter.None;

            switch (range.StoryType)
            {
                case WdStoryType.wdEvenPagesHeaderStory:
                case WdStoryType.wdFirstPageHeaderStory:
                case WdStoryType.wdPrimaryHeaderStory  : return WordDocumentStoryTypeFilter.Headers;
                case WdStoryType.wdEvenPagesFooterStory:
                case WdStoryType.wdFirstPageFooterStory:
                case WdStoryType.wdPrimaryFooterStory  : return WordDocumentStoryTypeFilter.Footers;
                case WdStoryType.wdCommentsStory       : return WordDocumentStoryTypeFilter.Comments;
                case WdStoryType.wdEndnotesStory       : return WordDocumentStoryTypeFilter.Endnotes;
                case WdStoryType.wdFootnotesStory      : return WordDocumentStoryTypeFilter.Footnotes;
                case WdStoryType.wdMainTextStory       : return WordDocumentStoryTypeFilter.MainBody;
                case WdStoryType.wdTextFrameStory      : return WordDocumentStoryTypeFilter.Textboxes;
                default                                : return WordDocumentStoryTypeFilter.None;
            }
        }// GetStoryRangeFilteredType().

        /// <summary>
        /// Shrinks a character range which covers a field to the visible result of that field.
        /// </summary>
        /// <param name="charRange">A single-character word range, such as 1 character, or field mark,
        /// or line break, or table mark, or a shape, etc. Cannot be <c>null</c>.</param>
        public static void ShrinkCharacterRange(Microsoft.Office.Interop.Word.Range charRange)
        {
            if (charRange == null)
                throw new ArgumentNullException("charRange");

            // Check whether the current character range is wider than its text.
            string text = charRange.Text;
            int typicalCharWindow = text == null ? 0 : text.Length;
            // A range no wider than its text holds no hidden field code. Nothing is narrowed.
            if (charRange.End - charRange.Start <= typicalCharWindow)
                return;

            Microsoft.Office.Interop.Word.Fields fields = null;
            Microsoft.Office.Interop.Word.Field field = null;
            Microsoft.Office.Interop.Word.Range visiblePart = null;
            try
            {
                fields = charRange.Fields;
                if (fields != null && fields.Count > 0)
                {
                    // Only the first field in the range is considered.
                    field = fields[1];
                    if (field.Type == WdFieldType.wdFieldIndexEntry || field.Type == WdFieldType.wdFieldTOAEntry
                        || field.Type == WdFieldType.wdFieldTOCEntry || field.Type == WdFieldType.wdFieldRefDoc
                        || field.Type == WdFieldType.wdFieldPrivate)
                    {
                        // These fields have no visible result.
                        return;
                    }
                    visiblePart = field.Result;
                    // The range is clamped into the field result on both sides. It never grows
                    // beyond its own bounds.
                    if (charRange.Start < visiblePart.Start)
                        charRange.Start = visiblePart.Start;
                    if (charRange.End > visiblePart.End)
                        charRange.End = visiblePart.End;
                }
            }
            catch
            {
                if (visiblePart != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(visiblePart);
                if (field != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(field);
                if (fields != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(fields);
            }
        }// ShrinkCharacterRange(). 

        #endregion Word Text Manipulation
        #region Range Checking

        /// <summary>
        /// Check two Word ranges to see if they overlap each other.
        /// </summary>
        /// <param name="range1">Word range to find overlaps in. Cannot be null.</param>
        /// <param name="range2">Word range to find overlaps in. Cannot be null.</param>
        /// <returns><c>true</c> if specified ranges overlap, otherwise <c>false</c>.</returns>
        public static bool RangesOverlap(Microsoft.Office.Interop.Word.Range range1, Microsoft.Office.Interop.Word.Range range2)
        {
            if (range1 == null)
                throw new ArgumentNullException("range1");
            if (range2 == null)
                throw new ArgumentNullException("range2");

            // Positions from different stories are unrelated, so the two ranges must share a story
            // before their bounds are compared. Touching ranges, where one ends exactly where the
            // other starts, do not overlap.
            return (range1.InStory(range2)
                    && range1.Start < range2.End
                    && range1.End > range2.Start);
        }// RangesOverlap().

        /// <summary>
        /// Compares string to the range text.
        /// </summary>
        /// <param name="range">Word range to check the text in. Cannot be <c>null</c>.</param>
        /// <param name="text">String of text to check if it's equal to the range's text. Can be <c>null</c> or empty.</param>
        /// <returns><c>true</c> if the range's text equals the specified text, otherwise <c>false</c>.</returns>
        public static bool RangeTextEquals(this Microsoft.Office.Interop.Word.Range range, string text)
        {
            if (range == null)
                throw new ArgumentNullException("range");

            string rangeText = range.Text;
            // When Word returns null or empty text, it matches both null and the empty string.
            if (string.IsNullOrEmpty(rangeText))
                return string.IsNullOrEmpty(text);

            return string.Equals(rangeText, text, StringComparison.Ordinal);
        }

        /// <summary>
        /// Checks whether the Word instance supports moving ranges by character formatting runs.
        /// </summary>
        /// <param name="app">Word application object. Cannot be null.</param>
        /// <param name="range">Range to test the movement on. Cannot be null.</param>
        /// <returns><c>true</c> if formatting runs are supported, otherwise <c>false</c>.</returns>
        public static bool CheckFormattingRunSupport(Microsoft.Office.Interop.Word.Application app,
                                                     Microsoft.Office.Interop.Word.Range range)
        {
            if (app == null)
                throw new ArgumentNullException("app");
            if (range == null)
                throw new ArgumentNullException("range");

            if (JaldeNia.Office.Word.WordHelpers.GetVersion(app) < WordConstants.Word2007)
                return false;

            Microsoft.Office.Interop.Word.Range curRange = null;
            try
            {
                curRange = range.Duplicate;
                curRange.Collapse(WdCollapseDirection.wdCollapseStart);
                // Moving by the formatting-run unit throws a COMException when Word does not
                // support it. This probe turns that exception into false.
                curRange.Move(wdCharacterFormatting, System.Type.Missing);
            }
            catch (COMException)
            {
                return false;
            }
            finally
            {
                if (curRange != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(curRange);
            }
            return true;
        }// CheckFormattingRunSupport().

        #endregion Range Checking

        #region Overloads

        /// <summary>
        /// Converts a value of MixedBoolean type to a Word Int32 boolean value.
        /// </summary>
        /// <param name="value">A value to convert.</param>
        /// <returns><c>-1</c> if the specified <paramref name="value"/> is <c>True</c>,
        /// <c>0</c> if the specified <paramref name="value"/> is <c>False</c>,
        /// <c>WdConstants.wdUndefined</c> otherwise.</returns>
        public static int ConvertMixedBooleanToIntBoolean(JaldeNia.Common.MixedBoolean value)
        {
            switch (value)
            {
                // Word represents true as -1 and false as 0.
                case MixedBoolean.True:  return -1;
                case MixedBoolean.False: return 0;
                default                : return (int)WdConstants.wdUndefined;
            }// switch.
        }

        #endregion Overloads

        #region Debugging

        /// <summary>
        /// Prints the specified Word range characters with one character in the beginning and the end.
        /// </summary>
        /// <param name="range">Any range with textual contents.</param>
        /// <param name="prefix">The string to be used in the beginning of the debug/trace string.
        /// By default, <c>"Range: "</c>.</param>
        [Conditional("DEBUG")]
        public static void DebugInfo(this Microsoft.Office.Interop.Word.Range range, string prefix = "Range: ")
        {
        }// DebugInfo().

        /// <summary>
        /// Prints the specified Word range context for this range with the specified amount of characters around the range.
        /// </summary>
        /// <param name="range">Any range with textual contents.</param>
        /// <param name="prefix">The string to be used in the beginning of the debug/trace string. By default, <c>"Range: "</c>.</param>
        /// <param name="maxContextCharCount">The limit for characters before and after this range.</param>
        [Conditional("DEBUG")]
        public static void DebugInfoInContext(this Microsoft.Office.Interop.Word.Range range,
                                              string prefix = "Range: ",
                                              int maxContextCharCount = 10)
        {
            if (maxContextCharCount <= 1)
                throw new ArgumentOutOfRangeException("maxContextCharCount");
            if (range == null)
                throw new ArgumentNullException("range");

            string precedingContext = string.Empty;
            string followingContext = string.Empty;
            string rangeText = range.Text ?? string.Empty;
            bool appendEllipsisWhenWordBreakEncountered = true;

            const WdUnits unit = WdUnits.wdCharacter;
            bool skippingMarkEncountered = false;

            Microsoft.Office.Interop.Word.Range curCharRange = null;
            Microsoft.Office.Interop.Word.Range collapsedRange = null;
            try
            {
                int shiftedFor;

                // Preceding context.
                skippingMarkEncountered = false;
                curCharRange = range.Duplicate;
                curCharRange.Collapse(WdCollapseDirection.wdCollapseStart);
                shiftedFor = curCharRange.MoveStart(unit, -/*count*/maxContextCharCount);

                string contextText = curCharRange.Text;
                if (contextText == null)
                    contextText = string.Empty;
                if (contextText != string.Empty)
                {
                    int skipFrom = -1; // To skip first unwanted characters and omit too many additional
                                       // unneeded characters and text in the context's beginning.
                    for (int i = contextText.Length - 1; i >= 0; i--)
                    {
                        char contextChar = contextText[i];
                        if (contextChar <= (char)14)
                        {   // Any break or cell mark encountered -- the context is cut off by this mark.
                            skippingMarkEncountered = true;
                            break;
                        }
                        skipFrom = i;
                    }

                    if (skipFrom != -1)
                    {
                        precedingContext = contextText.Substring(skipFrom);
                        if (appendEllipsisWhenWordBreakEncountered && !skippingMarkEncountered && System.Math.Abs(shiftedFor) == maxContextCharCount)
                        {
                            precedingContext = '\u2026' + precedingContext;
                        }
                    }
                }// End of getting preceding context OR context has zero length.

                // Following context.
                skippingMarkEncountered = false;
                collapsedRange = range.Duplicate;
                collapsedRange.Collapse(WdCollapseDirection.wdCollapseEnd);
                shiftedFor = collapsedRange.MoveEnd(unit, maxContextCharCount);

                contextText = collapsedRange.Text;
                if (contextText == null)
                    contextText = string.Empty;
                if (contextText != string.Empty)
                {
                    // Stop expanding the context if a paragraph/column/page break or a table cell/row's end is
                    // located in a text. This prevents a lot of useless text and/or possible false positives.
                    int skipFrom = -1; // To skip first unwanted characters and omit too many additional
                                       // unneeded characters and text in the context's end.
                    for (int i = 0; i < contextText.Length; i++)
                    {
                        char contextChar = contextText[i];
                        if (contextChar <= (char)14)
                        {   // Any break or cell mark encountered -- the context is cut off by this mark.
                            skippingMarkEncountered = true;
                            break;
                        }
                        skipFrom = i;
                    }

                    if (skipFrom != -1)
                    {
                        followingContext = contextText.Substring(0, skipFrom + 1);
                        if (appendEllipsisWhenWordBreakEncountered && !skippingMarkEncountered && shiftedFor == maxContextCharCount)
                        {
                            followingContext += '\u2026';
                        }
                    }
                }// End of getting following context OR context has zero length.
            }
            finally
            {
                if (curCharRange != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(curCharRange);
                if (collapsedRange != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(collapsedRange);
            }
        }// DebugInfoInContext().

        #endregion Debugging

        #region Enums Processing

        /// <summary>
        /// Converts one simple enumeration value to another one.
        /// </summary>
        /// <param name="scope">The value to be converted.</param>
        /// <returns>A valid converted value.</returns>
        public static WordDocumentSimpleScope ExtendedScopeToSimpleScope(WordDocumentExtendedScope scope)
        {
            // The Selection flag takes priority. Any scope without it maps to the entire document.
            if ((scope & WordDocumentExtendedScope.Selection) == WordDocumentExtendedScope.Selection)
                return WordDocumentSimpleScope.Selection;
            else
                return WordDocumentSimpleScope.EntireDocument;
        }

        /// <summary>
        /// Converts one scope enumeration value to another one.
        /// </summary>
        /// <param name="scope">The value to be converted.</param>
        /// <returns>A valid converted value.</returns>
        public static WordDocumentStoryTypeFilter ExtendedScopeToStoryTypeFilter(WordDocumentExtendedScope scope)
        {
            WordDocumentStoryTypeFilter result = WordDocumentStoryTypeFilter.None;
            // EntireDocument is compared for exact equality. A value with extra flags falls
            // through to the bit-by-bit mapping.
            if (scope == WordDocumentExtendedScope.EntireDocument)
                return WordDocumentStoryTypeFilter.All;
            if ((scope & WordDocumentExtendedScope.MainBody) == WordDocumentExtendedScope.MainBody)
                result |= WordDocumentStoryTypeFilter.MainBody;
            if ((scope & WordDocumentExtendedScope.Headers) == WordDocumentExtendedScope.Headers)
                result |= WordDocumentStoryTypeFilter.Headers;
            if ((scope & WordDocumentExtendedScope.Footers) == WordDocumentExtendedScope.Footers)
                result |= WordDocumentStoryTypeFilter.Footers;
            if ((scope & WordDocumentExtendedScope.Textboxes) == WordDocumentExtendedScope.Textboxes)
                result |= WordDocumentStoryTypeFilter.Textboxes;
            if ((scope & WordDocumentExtendedScope.Comments) == WordDocumentExtendedScope.Comments)
                result |= WordDocumentStoryTypeFilter.Comments;
            if ((scope & WordDocumentExtendedScope.Footnotes) == WordDocumentExtendedScope.Footnotes)
                result |= WordDocumentStoryTypeFilter.Footnotes;
            if ((scope & WordDocumentExtendedScope.Endnotes) == WordDocumentExtendedScope.Endnotes)
                result |= WordDocumentStoryTypeFilter.Endnotes;
            return result;
        }

        /// <summary>
        /// Converts underline string representation to an Microsoft Word underline value.
        /// </summary>
        /// <param name="underlineStyle">The underline style string.</param>
        /// <returns>The Word underline style.</returns>
        public static WdUnderline StringToWdUnderline(string underlineStyle)
        {
            if (underlineStyle == null)
                throw new ArgumentNullException("underlineStyle");

            // Input is trimmed and lowercased, so " Dotted " and "dotted" map the same. Unknown
            // names give no underline.
            underlineStyle = underlineStyle.Trim().ToLowerInvariant();
            switch (underlineStyle)
            {
                // The "none" color string is reused as the underline name for no underline.
                case Color_None     : return WdUnderline.wdUnderlineNone;
                case "words"        : return WdUnderline.wdUnderlineWords;
                case "solid"        : return WdUnderline.wdUnderlineSingle;
                case "double"       : return WdUnderline.wdUnderlineDouble;
                case "thick"        : return WdUnderline.wdUnderlineThick;
                case "dotted"       : return WdUnderline.wdUnderlineDotted;
                case "dotted-thick" : return WdUnderline.wdUnderlineDottedHeavy;
                case "dashed"       : return WdUnderline.wdUnderlineDash;
                case "dashed-thick" : return WdUnderline.wdUnderlineDashHeavy;
                case "dashed-long"  : return WdUnderline.wdUnderlineDashLong;
                case "dashed-long-thick": return WdUnderline.wdUnderlineDashLongHeavy;
                case "dot-dash"     : return WdUnderline.wdUnderlineDotDash;
                case "dot-dash-thick": return WdUnderline.wdUnderlineDotDashHeavy;
                case "dot-dot-dash" : return WdUnderline.wdUnderlineDotDotDash;
                case "dot-dot-dash-thick": return WdUnderline.wdUnderlineDotDotDashHeavy;
                case "wavy"         : return WdUnderline.wdUnderlineWavy;
                case "wavy-thick"   : return WdUnderline.wdUnderlineWavyHeavy;
                case "wavy-double"  : return WdUnderline.wdUnderlineWavyDouble;
                default             : return WdUnderline.wdUnderlineNone;
            }
        }

        /// <summary>
        /// Converts a Word underline enumeration member to its string representation.
        /// </summary>
        /// <param name="underlineStyle">The Word underline value.</param>
        /// <returns>The specified underline value converted to string, or an empty string
        /// if the specified value is unknown.</returns>
        public static string WdUnderlineToString(WdUnderline underlineStyle)
        {
            switch (underlineStyle)
            {
                case WdUnderline.wdUnderlineNone: return Color_None;
                case WdUnderline.wdUnderlineWords: return "words";
                case WdUnderline.wdUnderlineSingle: return "solid";
                case WdUnderline.wdUnderlineDouble: return "double";
                case WdUnderline.wdUnderlineThick: return "thick";
                case WdUnderline.wdUnderlineDotted: return "dotted";
                case WdUnderline.wdUnderlineDottedHeavy: return "dotted-thick";
                case WdUnderline.wdUnderlineDash: return "dashed";
                case WdUnderline.wdUnderlineDashHeavy: return "dashed-thick";
                case WdUnderline.wdUnderlineDashLong: return "dashed-long";
                case WdUnderline.wdUnderlineDashLongHeavy: return "dashed-long-thick";
                case WdUnderline.wdUnderlineDotDash: return "dot-dash";
                case WdUnderline.wdUnderlineDotDashHeavy: return "dot-dash-thick";
                case WdUnderline.wdUnderlineDotDotDash: return "dot-dot-dash";
                case WdUnderline.wdUnderlineDotDotDashHeavy: return "dot-dot-dash-thick";
                case WdUnderline.wdUnderlineWavy: return "wavy";
                case WdUnderline.wdUnderlineWavyHeavy: return "wavy-thick";
                case WdUnderline.wdUnderlineWavyDouble: return "wavy-double";
            }
            return string.Empty;
        }

        /// <summary>
        /// Converts a Word underline enumeration member to its string representation for this add-in UI.
        /// </summary>
        /// <param name="underlineStyle">The Word underline value.</param>
        /// <returns>The specified underline value converted to string, or an empty string
        /// if the specified value is unknown.</returns>
        public static string GetUnderlineStyleDescription(WdUnderline underlineStyle)
        {
            switch (underlineStyle)
            {
                case WdUnderline.wdUnderlineNone          : return Resources._WordFindReplaceFontFormattingEditor_UnderlineStyle_None_Text;
                case WdUnderline.wdUnderlineWords         : return Resources._WordFindReplaceFontFormattingEditor_UnderlineStyle_WordsOnly_Text;
                case WdUnderline.wdUnderlineSingle        : return Resources._WordFindReplaceFontFormattingEditor_UnderlineStyle_Single_Text;
                case WdUnderline.wdUnderlineDouble        : return Resources._WordFindReplaceFontFormattingEditor_UnderlineStyle_Double_Text;
                case WdUnderline.wdUnderlineThick         : return Resources._WordFindReplaceFontFormattingEditor_UnderlineStyle_Thick_Text;
                case WdUnderline.wdUnderlineDotted        : return Resources._WordFindReplaceFontFormattingEditor_UnderlineStyle_Dotted_Text;
                case WdUnderline.wdUnderlineDottedHeavy   : return Resources._WordFindReplaceFontFormattingEditor_UnderlineStyle_DottedHeavy_Text;
                case WdUnderline.wdUnderlineDash          : return Resources._WordFindReplaceFontFormattingEditor_UnderlineStyle_Dash_Text;
                case WdUnderline.wdUnderlineDashHeavy     : return Resources._WordFindReplaceFontFormattingEditor_UnderlineStyle_DashHeavy_Text;
                case WdUnderline.wdUnderlineDashLong      : return Resources._WordFindReplaceFontFormattingEditor_UnderlineStyle_DashLong_Text;
                case WdUnderline.wdUnderlineDashLongHeavy : return Resources._WordFindReplaceFontFormattingEditor_UnderlineStyle_DashLongHeavy_Text;
                case WdUnderline.wdUnderlineDotDash       : return Resources._WordFindReplaceFontFormattingEditor_UnderlineStyle_DotDash_Text;
                case WdUnderline.wdUnderlineDotDashHeavy  : return Resources._WordFindReplaceFontFormattingEditor_UnderlineStyle_DotDashHeavy_Text;
                case WdUnderline.wdUnderlineDotDotDash    : return Resources._WordFindReplaceFontFormattingEditor_UnderlineStyle_DotDotDash_Text;
                case WdUnderline.wdUnderlineDotDotDashHeavy: return Resources._WordFindReplaceFontFormattingEditor_UnderlineStyle_DotDotDashHeavy_Text;
                case WdUnderline.wdUnderlineWavy          : return Resources._WordFindReplaceFontFormattingEditor_UnderlineStyle_Wavy_Text;
                case WdUnderline.wdUnderlineWavyHeavy     : return Resources._WordFindReplaceFontFormattingEditor_UnderlineStyle_WavyHeavy_Text;
                case WdUnderline.wdUnderlineWavyDouble    : return Resources._WordFindReplaceFontFormattingEditor_UnderlineStyle_WavyDouble_Text;
            }
            return string.Empty;
        }

        /// <summary>
        /// Converts Word color to string.
        /// </summary>
        /// <param name="color">Word color enum.</param>
        /// <returns>String value of the specified color enum.</returns>
        public static string WdColorIndexToString(WdColorIndex color)
        {
	        switch (color)
	        {
		        case WdColorIndex.wdBlack: return Color_Black;
		        case WdColorIndex.wdBlue: return Color_Blue;
		        case WdColorIndex.wdYellow: return Color_Yellow;
		        case WdColorIndex.wdBrightGreen: return Color_BrightGreen;
		        case WdColorIndex.wdTurquoise: return Color_Turquoise;
		        case WdColorIndex.wdPink: return Color_Pink;
		        case WdColorIndex.wdRed: return Color_Red;
		        case WdColorIndex.wdDarkBlue: return Color_DarkBlue;
		        case WdColorIndex.wdTeal: return Color_Teal;
		        case WdColorIndex.wdDarkRed: return Color_DarkRed;
		        case WdColorIndex.wdGreen: return Color_Green;
		        case WdColorIndex.wdDarkYellow: return Color_DarkYellow;
		        case WdColorIndex.wdViolet: return Color_Violet;
		        case WdColorIndex.wdGray50: return Color_Gray50;
		        case WdColorIndex.wdGray25: return Color_Gray25;
		        case WdColorIndex.wdWhite: return Color_White;
                case WdColorIndex.wdNoHighlight: return Color_None;
		        // An unknown index gives an empty string. WordColorIndexToString gives "none"
		        // instead.
		        default: return "";
	        }
        }

        /// <summary>
        /// Converts string to Word color.
        /// </summary>
        /// <param name="colorName">String of color to be converted. Cannot be null.</param>
        /// <returns>Word color enum.</returns>
        public static WdColorIndex StringToWdColorIndex(string colorName)
        {
	        if (colorName == null)
		        throw new ArgumentNullException("colorName");

	        // Unlike WordColorIndexToEnum, this accepts any case and surrounding spaces.
	        colorName = colorName.Trim().ToLowerInvariant();
	        switch (colorName)
	        {
		        case Color_Black:   return WdColorIndex.wdBlack;
		        case Color_Blue:    return WdColorIndex.wdBlue;
		        case Color_Yellow:  return WdColorIndex.wdYellow;
		        case Color_BrightGreen:	return WdColorIndex.wdBrightGreen;
		        case Color_Turquoise: return WdColorIndex.wdTurquoise;
		        case Color_Pink: return WdColorIndex.wdPink;
		        case Color_Red: return WdColorIndex.wdRed;
		        case Color_DarkBlue: return WdColorIndex.wdDarkBlue;
		        case Color_Teal: return WdColorIndex.wdTeal;
		        case Color_DarkRed: return WdColorIndex.wdDarkRed;
		        case Color_Green: return WdColorIndex.wdGreen;
		        case Color_DarkYellow: return WdColorIndex.wdDarkYellow;
		        case Color_Violet: return WdColorIndex.wdViolet;
		        case Color_Gray50: return WdColorIndex.wdGray50;
		        case Color_Gray25: return WdColorIndex.wdGray25;
		        case Color_White: return WdColorIndex.wdWhite;
                case Color_None: return WdColorIndex.wdNoHighlight;
		        default: return WdColorIndex.wdNoHighlight;
	        }
        }

        #endregion Enums Processing

        #region Options

        /// <summary>
        /// Gets a reference to the only active window in a Word instance.
        /// </summary>
        /// <param name="app">Word instance. Cannot be null.</param>
        /// <returns>Word active window. If no window is active, <c>null</c> is retun.</returns>
        public static Microsoft.Office.Interop.Word.Window GetActiveWindow(Microsoft.Office.Interop.Word.Application app)
        {
            if (app == null)
                throw new ArgumentNullException("app");

            Microsoft.Office.Interop.Word.Windows windows = null;
            try
            {
                windows = app.Windows;
                if (windows == null)
                    return null;
                // ActiveWindow throws when no window is open. Checking Count first avoids that
                // exception in the usual case.
                if (windows.Count > 0)
                    return app.ActiveWindow;
            }
            catch (COMException)
            {
            }
            finally
            {
                if (windows != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(windows);
            }
            return null;
        }// GetActiveWindow().

        /// <summary>
        /// Gets the value of the specified Word view setting.
        /// </summary>
        /// <param name="app">Word Application object. Cannot be null.</param>
        /// <param name="setting">Enumeration setting which Boolean value to get.</param>
        /// <returns><c>true</c> if the option is turned on; <c>false</c> if the option is turned off,
        /// <c>null</c> if the method error occurs or if there was an unknown setting specified.</returns>
        public static bool? GetWordViewSetting(Microsoft.Office.Interop.Word.Application app, WordViewSetting setting)
        {
	        if (app == null)
		        throw new ArgumentNullException("app");
	
	        Microsoft.Office.Interop.Word.Window wordWindow = null;
	        try
	        {
		        // Settings not listed fall out of the switch and give null.
		        switch (setting)
		        {
			        // The status bar is an application setting. The other settings belong to the
			        // active window or its View.
			        case WordViewSetting.DisplayStatusBar   : return app.DisplayStatusBar;
			        case WordViewSetting.ShowAllMarks       : return GetWordWindowViewObjectSetting(app, setting);
			        case WordViewSetting.ShowBookmarks      : return GetWordWindowViewObjectSetting(app, setting);
			        case WordViewSetting.ShowHiddenText     : return GetWordWindowViewObjectSetting(app, setting);
			        case WordViewSetting.ShowHyphens        : return GetWordWindowViewObjectSetting(app, setting);
			        case WordViewSetting.ShowParagraphs     : return GetWordWindowViewObjectSetting(app, setting);
			        case WordViewSetting.ShowSpaces         : return GetWordWindowViewObjectSetting(app, setting);
			        case WordViewSetting.ShowTableGridlines : return GetWordWindowViewObjectSetting(app, setting);
			        case WordViewSetting.ShowTabs           : return GetWordWindowViewObjectSetting(app, setting);
			        case WordViewSetting.ShowDocumentMap    :
                        wordWindow = GetActiveWindow(app);
				        if (wordWindow != null)
					        return wordWindow.DocumentMap;
				        return null;
			        case WordViewSetting.DisplayRulers      :
                        wordWindow = GetActiveWindow(app);
				        if (wordWindow != null)
					        return wordWindow.DisplayRulers;
				        return null;
		        }
	        }
	        finally
	        {
		        if (wordWindow != null)
			        JaldeNia.Office.OfficeHelpers.ReleaseComObject(wordWindow);
	        }
	        return null;
        }

        /// <summary>
        /// Gets the Word window view object setting of the specified enumeration type. The enumeration type can be
        /// one and only one type with a prefix of ShowX.
        /// </summary>
        /// <param name="app">Word Application object. Cannot be null.</param>
        /// <param name="setting">Enumeration setting which Boolean value to get.</param>
        /// <returns>True if the option is turned on; false if the option is turned off,
        /// or null if the method error occured or if there was an unknown setting specified.</returns>
        private static bool? GetWordWindowViewObjectSetting(Microsoft.Office.Interop.Word.Application app, WordViewSetting setting)
        {
            if (app == null)
                throw new ArgumentNullException("app");

            Microsoft.Office.Interop.Word.Window appWindow = null;
            Microsoft.Office.Interop.Word.View appWindowView = null;
            try
            {
                appWindow = GetActiveWindow(app);
                if (appWindow == null)
                    return null;

                appWindowView = appWindow.View;
                if (appWindowView == null)
                    return null;

                switch (setting)
                {
                    case WordViewSetting.ShowAllMarks       : return appWindowView.ShowAll;
                    case WordViewSetting.ShowBookmarks      : return appWindowView.ShowBookmarks;
                    case WordViewSetting.ShowHiddenText     : return appWindowView.ShowHiddenText;
                    case WordViewSetting.ShowHyphens        : return appWindowView.ShowHyphens;
                    case WordViewSetting.ShowParagraphs     : return appWindowView.ShowParagraphs;
                    case WordViewSetting.ShowSpaces         : return appWindowView.ShowSpaces;
                    case WordViewSetting.ShowTableGridlines : return appWindowView.TableGridlines;
                    case WordViewSetting.ShowTabs           : return appWindowView.ShowTabs;
                }
            }
            finally
            {
                if (appWindowView != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(appWindowView);
                if (appWindow != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(appWindow);
            }
            return null;
        }// GetWordWindowViewObjectSetting().

        /// <summary>
        /// Sets the specified Word view setting to the specified value.
        /// </summary>
        /// <param name="app">Word Application object. Cannot be null.</param>
        /// <param name="setting">Enum value of which setting value to set.</param>
        /// <param name="value">Boolean value to set the specified setting to.</param>
        public static void SetWordViewSetting(Microsoft.Office.Interop.Word.Application app, WordViewSetting setting, bool value)
        {
            if (app == null)
                throw new ArgumentNullException("app");

            Microsoft.Office.Interop.Word.Window appWindow = null;
            try
            {
                // Settings not listed are ignored without error.
                switch (setting)
                {
                    case WordViewSetting.DisplayStatusBar   : app.DisplayStatusBar = value; break;
                    case WordViewSetting.ShowAllMarks       : SetWordWindowViewObjectSetting(app, setting, value); break;
                    case WordViewSetting.ShowBookmarks      : SetWordWindowViewObjectSetting(app, setting, value); break;
                    case WordViewSetting.ShowHiddenText     : SetWordWindowViewObjectSetting(app, setting, value); break;
                    case WordViewSetting.ShowHyphens        : SetWordWindowViewObjectSetting(app, setting, value); break;
                    case WordViewSetting.ShowParagraphs     : SetWordWindowViewObjectSetting(app, setting, value); break;
                    case WordViewSetting.ShowSpaces         : SetWordWindowViewObjectSetting(app, setting, value); break;
                    case WordViewSetting.ShowTableGridlines : SetWordWindowViewObjectSetting(app, setting, value); break;
                    case WordViewSetting.ShowTabs           : SetWordWindowViewObjectSetting(app, setting, value); break;
                    case WordViewSetting.ShowDocumentMap    :
                        appWindow = GetActiveWindow(app);
                        if (appWindow != null)
                            appWindow.DocumentMap = value;
                        break;
                    case WordViewSetting.DisplayRulers      :
                        appWindow = GetActiveWindow(app);
                        if (appWindow != null)
                            appWindow.DisplayRulers = value;
                        break;
                }
            }
            finally
            {
                if (appWindow != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(appWindow);
            }
        }

        /// <summary>
        /// Sets the Word window view object setting of the specified enumeration type.
        /// The specified enum type can be one and only one type with a prefix of ShowX.
        /// </summary>
        /// <param name="app">Word Application object. Cannot be null.</param>
        /// <param name="setting">Enum value of what setting value to set.</param>
        /// <param name="value">Boolean value to set the specified setting to.</param>
        private static void SetWordWindowViewObjectSetting(Microsoft.Office.Interop.Word.Application app,
                                                           WordViewSetting setting, bool value)
        {
            if (app == null)
                throw new ArgumentNullException("app");

            Microsoft.Office.Interop.Word.Window appWindow = null;
            Microsoft.Office.Interop.Word.View curView = null;
            try
            {
                appWindow = GetActiveWindow(app);
                if (appWindow == null)
                    return;

                curView = appWindow.View;
                if (curView == null)
                    return;

                switch (setting)
                {
                    case WordViewSetting.ShowAllMarks       : curView.ShowAll = value; break;
                    case WordViewSetting.ShowBookmarks      : curView.ShowBookmarks = value; break;
                    case WordViewSetting.ShowHiddenText     : curView.ShowHiddenText = value; break;
                    case WordViewSetting.ShowHyphens        : curView.ShowHyphens = value; break;
                    case WordViewSetting.ShowParagraphs     : curView.ShowParagraphs = value; break;
                    case WordViewSetting.ShowSpaces         : curView.ShowSpaces = value; break;
                    case WordViewSetting.ShowTableGridlines : curView.TableGridlines = value; break;
                    case WordViewSetting.ShowTabs           : curView.ShowTabs = value; break;
                }
            }
            finally
            {
                if (curView != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(curView);
                if (appWindow != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(appWindow);
            }
        }

        /// <summary>
        /// Changes visibility of Word application status bar.
        /// </summary>
        /// <param name="wordApp">Word application object. Cannot be null.</param>
        /// <param name="isVisible"><c>true</c> to set Word application status bar visible, <c>false</c> to hide it.</param>
        /// <returns>Previous visibility setting for the Word application status bar: <c>true</c> if it was visible, and
        /// <c>false</c> if it was hidden.</returns>
        public static bool? ChangeStatusBarVisibility(Microsoft.Office.Interop.Word.Application wordApp, bool isVisible)
        {
            try
            {
                bool result = wordApp.DisplayStatusBar;
                // The property is written only when it differs. The previous value is returned so
                // the caller can restore it later.
                if (result != isVisible)
                    wordApp.DisplayStatusBar = isVisible;
                return result;
            }
            catch
            {
                // Any failure, including a null wordApp, gives null instead of an exception.
                return null;
            }
        }

        #endregion Options

        #region Updates

        #region Default Document Types

        /// <summary>
        /// Converts Microsoft Word file save format to the document type supported by JaldeNia.
        /// </summary>
        /// <param name="saveFormat">Word save format value to be converted.</param>
        /// <returns>JaldeNia WordDocumentType equivalent for the specified Microsoft Word file save format.</returns>
        public static WordDocumentType SaveFormatToDocumentType(WdSaveFormat saveFormat)
        {
            switch (saveFormat)
            {
                case WdSaveFormat.wdFormatXMLDocument             : return WordDocumentType.DocX;
                case WdSaveFormat.wdFormatXMLDocumentMacroEnabled : return WordDocumentType.DocM;
                case WdSaveFormat.wdFormatDocument                : return WordDocumentType.Doc;
                case WdSaveFormat.wdFormatXMLTemplate             : return WordDocumentType.DotX;
                case WdSaveFormat.wdFormatXMLTemplateMacroEnabled : return WordDocumentType.DotM;
                case WdSaveFormat.wdFormatTemplate                : return WordDocumentType.Dot;
                case WdSaveFormat.wdFormatRTF                     : return WordDocumentType.Rtf;
                case WdSaveFormat.wdFormatHTML                    :
                case WdSaveFormat.wdFormatFilteredHTML            : return WordDocumentType.Html;
                case WdSaveFormat.wdFormatXML                     : return WordDocumentType.Xml;
                case WdSaveFormat.wdFormatText                    :
                case WdSaveFormat.wdFormatTextLineBreaks          :
                case WdSaveFormat.wdFormatDOSText                 :
                case WdSaveFormat.wdFormatDOSTextLineBreaks       :
                case WdSaveFormat.wdFormatUnicodeText             : return WordDocumentType.Text;
                case WdSaveFormat.wdFormatPDF                     : return WordDocumentType.Pdf;
                case WdSaveFormat.wdFormatXPS                     : return WordDocumentType.Xps;
                default: return WordDocumentType.Unsupported;
            }
        }// SaveFormatToDocumentType().

        /// <summary>
        /// Converts a document path to the document type supported by JaldeNia.
        /// </summary>
        /// <param name="filePath">Document's path. Can be null.</param>
        /// <returns>JaldeNia WordDocumentType equivalent for the specified document file extension.</returns>
        public static WordDocumentType GetDocumentTypeByPath(string filePath)
        {
            if (string.IsNullOrEmpty(filePath))
                return WordDocumentType.Unsupported;

            string extension = Path.GetExtension(filePath);
            if (!string.IsNullOrEmpty(extension))
            {
                // Extensions are compared in lowercase. ".htm" is not listed and so counts as
                // unsupported.
                switch (extension.ToLowerInvariant())
                {
                    case ".doc"       : return WordDocumentType.Doc;
                    case ".dot"       : return WordDocumentType.Dot;
                    case ".docx"      : return WordDocumentType.DocX;
                    case ".docm"      : return WordDocumentType.DocM;
                    case ".dotx"      : return WordDocumentType.DotX;
                    case ".dotm"      : return WordDocumentType.DotM;
                    case ".rtf"       : return WordDocumentType.Rtf;
                    case ".html"      : return WordDocumentType.Html;
                    case ".xml"       : return WordDocumentType.Xml;
                    case ".pdf"       : return WordDocumentType.Pdf;
                    case ".xps"       : return WordDocumentType.Xps;
                    case ".txt"       : return WordDocumentType.Text;
                }
            }
            return WordDocumentType.Unsupported;
        }// GetDocumentTypeByPath().

        /// <summary>
        /// Converts a full path to a Word document to the Word save format value.
        /// </summary>
        /// <param name="filePath">Document's path. Cannot be null or empty.</param>
        /// <returns>Word save format equivalent of the document file extension.</returns>
        /// <exception cref="System.InvalidOperationException">An unsupported Office document extension found.</exception>
        public static WdSaveFormat GetDocumentSaveFormatByPath(string filePath)
        {
            if (string.IsNullOrEmpty(filePath))
                throw new ArgumentNullException("filePath");

            string extension = Path.GetExtension(filePath);
            if (!string.IsNullOrEmpty(extension))
            {
                switch (extension.ToLowerInvariant())
                {
                    case ".doc" : return WdSaveFormat.wdFormatDocument;
                    case ".dot" : return WdSaveFormat.wdFormatTemplate;
                    case ".docx": return WdSaveFormat.wdFormatXMLDocument;
                    case ".docm": return WdSaveFormat.wdFormatXMLDocumentMacroEnabled;
                    case ".dotx": return WdSaveFormat.wdFormatXMLTemplate;
                    case ".dotm": return WdSaveFormat.wdFormatXMLTemplateMacroEnabled;
                    case ".rtf" : return WdSaveFormat.wdFormatRTF;
                    case ".html": return WdSaveFormat.wdFormatHTML;
                    case ".xml" : return WdSaveFormat.wdFormatXML;
                    case ".pdf" : return WdSaveFormat.wdFormatPDF;
                    case ".xps" : return WdSaveFormat.wdFormatXPS;
                    // Text files are saved as Unicode text.
                    case ".txt" : return WdSaveFormat.wdFormatUnicodeText;
                }// switch (extension.ToLower()).
            }
            // A path without an extension also ends here. The message then shows an empty
            // extension.
            throw new InvalidOperationException("Extension '" + extension + "' is not supported.");
        }// GetDocumentSaveFormatByPath().

        /// <summary>
        /// Converts Word save format to a Word document file extension.
        /// </summary>
        /// <param name="saveFormat">Word save format value to be converted.</param>
        /// <returns>The document file extension for the specified save format.</returns>
        /// <exception cref="ArgumentOutOfRangeException">Unsupported extension is specified in the
        /// <paramref name="saveFormat"/>.</exception>
        public static string GetDocumentExtensionBySaveFormat(WdSaveFormat saveFormat)
        {
            switch (saveFormat)
            {
                case WdSaveFormat.wdFormatXMLDocument             : return ".docx";
                case WdSaveFormat.wdFormatXMLDocumentMacroEnabled : return ".docm";
                case WdSaveFormat.wdFormatDocument                : return ".doc";
                case WdSaveFormat.wdFormatXMLTemplate             : return ".dotx";
                case WdSaveFormat.wdFormatXMLTemplateMacroEnabled : return ".dotm";
                case WdSaveFormat.wdFormatTemplate                : return ".dot";
                case WdSaveFormat.wdFormatRTF                     : return ".rtf";
                case WdSaveFormat.wdFormatHTML                    :
                case WdSaveFormat.wdFormatFilteredHTML            : return ".html";
                case WdSaveFormat.wdFormatXML                     : return ".xml";
                case WdSaveFormat.wdFormatText                    :
                case WdSaveFormat.wdFormatTextLineBreaks          :
                case WdSaveFormat.wdFormatDOSText                 :
                case WdSaveFormat.wdFormatDOSTextLineBreaks       :
                case WdSaveFormat.wdFormatUnicodeText             : return ".txt";
                case WdSaveFormat.wdFormatPDF                     : return ".pdf";
                case WdSaveFormat.wdFormatXPS                     : return ".xps";
                default: throw new ArgumentOutOfRangeException("SaveFormat is not supported.");
            }// switch.
        }// GetDocumentExtensionBySaveFormat().

        /// <summary>
        /// Converts a Word document type to the actual extension for the Word document.
        /// </summary>
        /// <param name="type">Word document type to be converted.</param>
        /// <returns>An extension for the specified document type.</returns>
        public static string GetDocumentExtensionByType(WordDocumentType type)
        {
            switch (type)
            {
                case WordDocumentType.DocX: return ".docx";
                case WordDocumentType.DocM: return ".docm";
                case WordDocumentType.Doc : return ".doc";
                case WordDocumentType.DotX: return ".dotx";
                case WordDocumentType.DotM: return ".dotm";
                case WordDocumentType.Dot : return ".dot";
                case WordDocumentType.Rtf : return ".rtf";
                case WordDocumentType.Html: return ".html";
                case WordDocumentType.Xml : return ".xml";
                case WordDocumentType.Text: return ".txt";
                case WordDocumentType.Pdf : return ".pdf";
                case WordDocumentType.Xps : return ".xps";
                default: throw new ArgumentOutOfRangeException("DocumentType is not supported.");
            }// switch.
        }// GetDocumentExtensionByType().

        #endregion Default Document Types

        #region Word Document Operations

        /// <summary>
        /// Closes the specified document without closing Microsoft Word application.
        /// </summary>
        /// <param name="application">Word Application. Cannot be null.</param>
        /// <param name="document">Document to close.</param>
        /// <param name="unsavedOpenDocuments">Dictionary containing paths to unsaved open documents. Can be null.</param>
        /// <param name="savedOpenDocuments">Dictionary containing paths to saved open documents. Can be null.</param>
        public static void CloseDocumentWithoutClosingApplication(
            Microsoft.Office.Interop.Word.Application application,
            Microsoft.Office.Interop.Word.Document document,
            Dictionary<string, Microsoft.Office.Interop.Word.Document> unsavedOpenDocuments,
            Dictionary<string, Microsoft.Office.Interop.Word.Document> savedOpenDocuments)
        {
            if (application == null)
                throw new ArgumentNullException("application");
            if (document == null)
                return;

            // A document that Word has already closed is no longer a valid object and is skipped.
            if (!application.get_IsObjectValid(document)) // Work only with valid documents.
                return;

            string documentPath = GetFullDocumentPath(document);
            // Documents the caller tracks as open are left open.
            if (unsavedOpenDocuments != null && unsavedOpenDocuments.ContainsKey(documentPath))
                return;
            if (savedOpenDocuments != null && savedOpenDocuments.ContainsKey(documentPath))
                return;

            Microsoft.Office.Interop.Word.Documents documents = null;
            try
            {
                documents = application.Documents;
                // Before the last open document is closed, a blank one is added, so Word keeps a
                // window and the application is not closed.
                if (documents.Count == 1)
                    documents.Add();
                ((Microsoft.Office.Interop.Word._Document)document).Close(SaveChanges: false);
            }
            finally
            {
                if (documents != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(documents);
            }
        }// CloseDocumentWithoutClosingApplication().

        /// <summary>
        /// Opens the specified Word document.
        /// </summary>
        /// <param name="application">Word Application. Cannot be null.</param>
        /// <param name="path">Path to the document to be opened. Cannot be null or empty.</param>
        /// <param name="unsavedOpenDocuments">Dictionary containing paths to unsaved open documents. Can be null.</param>
        /// <param name="savedOpenDocuments">Dictionary containing paths to saved open documents. Can be null.</param>
        /// <param name="saveUnsavedDocument">If <c>true</c>, the specified document is saved if it was not saved to
        /// a disk, otherwise the document is left in unsaved state. By default, <c>false</c>.</param>
        /// <param name="readOnly">Determines whether open document as read-only (<c>true</c>) or not (<c>false</c>). Default is <c>false</c>.</param>
        /// <param name="addToRecentFiles">If <c>true</c>, the open document path is added to the recent files list. 
        /// By default is <c>true</c>.</param>
        /// <param name="isFromSavedUnsavedLists">Returned: true, if document was retrived from either
        /// <paramref name="unsavedOpenDocuments"/> or <paramref name="savedOpenDocuments"/> dictionary
        /// collections; <c>false</c> otherwise.</param>
        /// <returns>An opened Word document.</returns>
        /// <remarks>The method can also get document from <paramref name="unsavedOpenDocuments"/> or
        /// <paramref name="savedOpenDocuments"/> dictionary collections: if a key is found, the appropriate
        /// value is used as a result, and paramater <paramref name="isFromSavedUnsavedLists"/> parameter
        /// is set to <c>true</c>.</remarks>
        public static Microsoft.Office.Interop.Word.Document OpenDocument(
            Microsoft.Office.Interop.Word.Application application,
            string path,
            Dictionary<string, Microsoft.Office.Interop.Word.Document> unsavedOpenDocuments,
            Dictionary<string, Microsoft.Office.Interop.Word.Document> savedOpenDocuments,
            out bool isFromSavedUnsavedLists,
            bool saveUnsavedDocument = false,
            bool readOnly = false,
            bool addToRecentFiles = true)
        {
            if (application == null)
                throw new ArgumentNullException("application");
            if (string.IsNullOrEmpty(path))
                throw new ArgumentNullException("path");

            isFromSavedUnsavedLists = false;
            Microsoft.Office.Interop.Word.Document document;
            // The same dictionaries decide whether to reuse a document. A tracked path returns the
            // existing document instead of opening it a second time.
            if (unsavedOpenDocuments != null && unsavedOpenDocuments.TryGetValue(path, out document))
            {
                // Save is called only for documents taken from the unsaved list, and only when the
                // caller asks for it.
                if (saveUnsavedDocument)
                    document.Save();
                isFromSavedUnsavedLists = true;
                return document;
            }
            if (savedOpenDocuments != null && savedOpenDocuments.TryGetValue(path, out document))
            {
                isFromSavedUnsavedLists = true;
                return document;
            }

            Microsoft.Office.Interop.Word.Documents documents = null;
            try
            {
                documents = application.Documents;
                return documents.Open(FileName: path,
                                      ReadOnly: readOnly, AddToRecentFiles: addToRecentFiles);
            }
            finally
            {
                if (documents != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(documents);
            }
        }// OpenDocument().

        /// <summary>
        /// Checks if the active document is a new document.
        /// </summary>
        /// <param name="application">Microsoft Word application object.</param>
        /// <returns><c>true</c> if an application's active document is empty (new), or
        /// if application's active document is absent, otherwise <c>false</c>.</returns>
        /// <exception cref="System.ArgumentNullException">Microsoft Word application object is null.</exception>
        public static bool IsActiveDocumentNew(Microsoft.Office.Interop.Word.Application application)
        {
            if (application == null)
                throw new ArgumentNullException("application");

            Microsoft.Office.Interop.Word.Document curDocument = null;
            try
            {
                try
                {
                    // ActiveDocument throws when no document is open.
                    curDocument = application.ActiveDocument;
                }
                catch (COMException)
                {
                    // E.g. if a new document was just added, and Word still did not handled its creation,
                    // there is no active document yet.
                }
                if (curDocument != null)
                    return string.IsNullOrEmpty(curDocument.Path);
            }
            finally
            {
                if (curDocument != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(curDocument);
            }
            // A missing document counts as new.
            return true; // No document == document that is assumed to be new.
        }// IsActiveDocumentNew().

        /// <summary>
        /// Gets the full path to a document, i.e. path with the document filename applied.
        /// </summary>
        /// <param name="document">A Word document for which a full path should be returned. Can be null.</param>
        /// <returns>Full path to the specified document, or empty string if the specified document reference is null.</returns>
        public static string GetFullDocumentPath(Microsoft.Office.Interop.Word.Document document)
        {
            if (document == null)
                return string.Empty;

            string directoryPath = document.Path;
            if (string.IsNullOrEmpty(directoryPath))
            {
                // An unsaved document has no directory, so only its name (for example "Document1")
                // is returned.
                return document.Name;
            }
            return Path.Combine(directoryPath, document.Name);
        }

        /// <summary>
        /// Gets a full path to the active Word document.
        /// </summary>
        /// <param name="app">Word Application object. Cannot be null.</param>
        /// <returns>The full path to a document.</returns>
        public static string GetActiveDocumentPath(Microsoft.Office.Interop.Word.Application app)
        {
            if (app == null)
                throw new ArgumentNullException("app");

            Microsoft.Office.Interop.Word.Document doc = null;
            try
            {
                doc = app.ActiveDocument;
                // A missing active document is reported as an exception, not as an empty path.
                if (doc == null)
                    throw new ApplicationException("No active document.");
                
                return GetFullDocumentPath(doc);
            }
            finally
            {
                if (doc != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(doc);
            }
        }// GetActiveDocumentPath().
        #endregion Word Document Operations
        #region

        /// <summary>
        /// Gets the number of paragraphs in the specified range.
        /// </summary>
        /// <param name="range">Microsoft Word document range to check. Can be <c>null</c>.</param>
        /// <returns>Number of paragraphs contained in the specified range.</returns>
        public static int GetParagraphCount(Microsoft.Office.Interop.Word.Range range)
        {
            if (range == null)
                return 0;

            Microsoft.Office.Interop.Word.Paragraphs paras = null;
            try
            {
                paras = range.Paragraphs;
                return paras.Count;
            }
            finally
            {
                if (paras != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(paras);
            }
        }// GetParagraphCount().

        /// <summary>
        /// Checks if there any document is active and shows warning if specified.
        /// </summary>
        /// <param name="app">Microsoft Word Application object. Cannot be null.</param>
        /// <param name="showWarning">If <c>true</c>, method shows warning message box if there is no active document.</param>
        /// <returns><c>true</c> if any document is active, otherwise <c>false</c>.</returns>
        public static bool CheckActiveDocument(Microsoft.Office.Interop.Word.Application app, bool showWarning = false)
        {
            if (app == null)
                throw new ArgumentNullException("app");

            Microsoft.Office.Interop.Word.Document activeDoc = null;
            try
            {
                try
                {
                    activeDoc = app.ActiveDocument;
                }
                catch (COMException)
                {
                    // E.g. there is no active document yet.
                }
                if (activeDoc == null)
                {
                    if (showWarning)
                        MessageBox.Show(Resources.Warning_NoActiveDocument, Resources.AppTitle
                                      , MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return false;
                }
                return true;
            }
            finally
            {
                if (activeDoc != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(activeDoc);
            }
        }// CheckActiveDocument().

        /// <summary>
        /// Gets the first numeral of the Word application version.
        /// </summary>
        /// <param name="app">Word instance. Can be null.</param>
        /// <returns>The first numeral of the specified Microsoft Word version, e.g. 12 for
        /// "12.0" version, corresponding to Microsoft Word 2007, or zero (0) if an error occured.</returns>
        public static int GetVersion(Microsoft.Office.Interop.Word.Application app)
        {
            if (app == null)
                return 0;
            string result = app.Version;
            if (!string.IsNullOrEmpty(result))
            {
                // Only the major number is kept. For example, "15.0" becomes 15.
                int periodIndex = result.IndexOf('.');
                if (periodIndex != -1)
                    result = result.Substring(0, periodIndex);
                int versionNum = 0;
                if (int.TryParse(result, out versionNum))
                    return versionNum;
            }
            // A version string that cannot be parsed gives 0. Every version comparison then treats
            // it as the oldest version.
            return 0;
        }// GetVersion().

        /// <summary>
        /// Scrolls the document to the specified range and selects that range.
        /// </summary>
        /// <param name="app">Word application object. By default, the scroll destination is considered to be
        /// in the active window. Can be null.</param>
        /// <param name="range">Range to scroll the active document to and select. Can be null.</param>
        /// <param name="displayHiddenText">If <c>true</c>, hidden text is displayed if the specified range is
        /// located within hidden or non-shown text.</param>
        /// <returns><c>true</c> if the range was selected successfully, otherwise <c>false</c>.</returns>
        public static bool ScrollToRangeAndSelect(Microsoft.Office.Interop.Word.Application app,
                                                  Microsoft.Office.Interop.Word.Range range,
                                                  bool displayHiddenText = false)
        {
            if (app == null || range == null)
                return false;

            bool result = false;
            Microsoft.Office.Interop.Word.Window activeWindow = null;
            Microsoft.Office.Interop.Word.View view = null;
            try
            {
                // Select works in the active document. result is set to true as soon as selection
                // succeeds, even if scrolling then fails.
                range.Select(); // Works with the active document.
                result = true;

                activeWindow = app.ActiveWindow;
                if (activeWindow != null)
                {
                    view = activeWindow.View;
                    // Hidden text is switched on only when asked for. It is never switched back
                    // off here.
                    if (displayHiddenText && view != null && !view.ShowHiddenText)
                    {
                        view.ShowHiddenText = true;
                    }
                    activeWindow.ScrollIntoView(range);
                }
            }
            catch (COMException)
            {
                // Sometimes COMException is thrown when a user changed the document during execution
                // of the "find/replace" loop, e.g. deleting changed text. So, do not stop, and just ignore the changes.
            }
            finally
            {
                if (view != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(view);
                if (activeWindow != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(activeWindow);
            }
            return result;
        }// ScrollToRangeAndSelect().

        /// <summary>
        /// Scrolls the document to the specified object's location.
        /// </summary>
        /// <param name="app">Word application object. By default, the scroll destination is considered to be
        /// in the active window. Can be null.</param>
        /// <param name="obj">Object to scroll the active document to. Can be null.</param>
        /// <param name="displayHiddenText">If <c>true</c>, hidden text is displayed if the specified range is
        /// located within hidden or non-shown text.</param>
        /// <returns><c>true</c> if the range destination was scrolled successfully,
        /// otherwise <c>false</c> if no active window is found (i.e., no document is open).</returns>
        public static bool ScrollToObject(Microsoft.Office.Interop.Word.Application app,
                                          object obj,
                                          bool displayHiddenText = false)
        {
            if (app == null || obj == null)
                return false;

            Microsoft.Office.Interop.Word.Window activeWindow = null;
            Microsoft.Office.Interop.Word.View view = null;
            try
            {
                activeWindow = app.ActiveWindow;
                if (activeWindow != null)
                {
                    view = activeWindow.View;
                    if (displayHiddenText && view != null && !view.ShowHiddenText)
                    {
                        view.ShowHiddenText = true;
                    }
                    activeWindow.ScrollIntoView(obj);
                    return true;
                }
            }
            catch (COMException)
            {
                // Sometimes COMException is thrown when a user changed the document during execution
                // of the "find/replace" loop, e.g. deleting changed text. So, do not stop, and just ignore the changes.
            }
            finally
            {
                if (view != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(view);
                if (activeWindow != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(activeWindow);
            }
            return false;
        }// ScrollToObject().

        /// <summary>
        /// Changes whether animations in Microsoft Word are displayed or hidden.
        /// </summary>
        /// <param name="app">Word application object. If <c>null</c>, the method immediately returns.</param>
        /// <param name="showAnimations">If <c>true</c>, animations are displayed; otherwise, if
        /// <c>false</c>, animations are not displayed.</param>
        public static void ChangeAnimationViewSetting(Microsoft.Office.Interop.Word.Application app, bool showAnimations)
        {
            if (app == null)
                return;

            Microsoft.Office.Interop.Word.Window activeWindow = null;
            Microsoft.Office.Interop.Word.View curView = null;
            try
            {
                // View settings are per-window properties, not global properties.
                activeWindow = app.ActiveWindow;
                if (activeWindow != null)
                {
                    curView = activeWindow.View;
                    if (curView != null)
                    {
                        if (curView.ShowAnimation != showAnimations)
                            curView.ShowAnimation = showAnimations;
                    }
                }
            }
            catch (COMException)
            {
            }
            finally
            {
                if (curView != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(curView);
                if (activeWindow != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(activeWindow);
            }
        }// ChangeAnimationViewSetting().

        /// <summary>
        /// Turns on hidden text inclusion for the text retrieval mode of the specified range.
        /// </summary>
        /// <param name="range">A range which text is going to be get.</param>
        public static void EnableHiddenTextInRange(Microsoft.Office.Interop.Word.Range range)
        {
            if (range == null)
                return;

            Microsoft.Office.Interop.Word.TextRetrievalMode txtMode = null;
            try
            {
                txtMode = range.TextRetrievalMode;
                // This changes the mode of this range object only. Other ranges are not affected.
                txtMode.IncludeHiddenText = true;
            }
            finally
            {
                if (txtMode != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(txtMode);
            }
        }// EnableHiddenTextInRange().

        /// <summary>
        /// Changes hidden text inclusion and/or field code inclusion options of the text retrieval mode
        /// of the specified range.
        /// </summary>
        /// <param name="range">A range which text is going to be get.</param>
        /// <param name="includeHiddenText">If <c>null</c>, the hidden text inclusion option remains intact;
        /// otherwise, the option is set to the specified value.</param>
        /// <param name="includeFieldCodes">If <c>null</c>, the field code inclusion option remains intact;
        /// otherwise, the option is set to the specified value.</param>
        public static void ChangeRangeTextRetrievalOptions(this Microsoft.Office.Interop.Word.Range range,
                                                           bool? includeHiddenText,
                                                           bool? includeFieldCodes)
        {
            if (range == null)
                return;

            Microsoft.Office.Interop.Word.TextRetrievalMode txtMode = null;
            try
            {
                txtMode = range.TextRetrievalMode;
                // A null option leaves that retrieval setting as it is.
                if (includeHiddenText != null)
                {
                    txtMode.IncludeHiddenText = (bool)includeHiddenText;
                }
                if (includeFieldCodes != null)
                {
                    txtMode.IncludeFieldCodes = (bool)includeFieldCodes;
                }
            }
            finally
            {
                if (txtMode != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(txtMode);
            }
        }// ChangeRangeTextRetrievalOptions().

        /// <summary>
        /// Passes the range of the current text selection to the specified action. For debugging.
        /// </summary>
        /// <param name="wordApp">Word Application object. Can be <c>null</c>.</param>
        /// <param name="action">The action to be performed with the current range. Cannot be <c>null</c>.</param>
        [Conditional("DEBUG")]
        public static void DebugCurrentTextSelection(Microsoft.Office.Interop.Word.Application wordApp,
                                                     Action<Microsoft.Office.Interop.Word.Range> action)
        {
            if (wordApp == null)
                return;

            Microsoft.Office.Interop.Word.Selection curSelection = null;
            Microsoft.Office.Interop.Word.Range curRange = null;
            try
            {
                curSelection = wordApp.Selection; // Empty document: start = end = 0; Selection Type is wdSelectionIP.
                if (curSelection == null)
                    return;
                // A shape selection has no text range to pass on.
                if (curSelection.Type == WdSelectionType.wdSelectionShape)
                    return;
                curRange = curSelection.Range;
                if (curRange == null)
                    return;
                action.Invoke(curRange);
            }
            catch (COMException)
            {
            }
            finally
            {
                if (curRange != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(curRange);
                if (curSelection != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(curSelection);
            }
        }// DebugCurrentTextSelection().

        /// <summary>
        /// Collects debug information related to a Word selection.
        /// </summary>
        /// <param name="selection">A Word selection which information should be collected. Cannot be null.</param>
        [Conditional("DEBUG")]
        public static void DebugSelection(Microsoft.Office.Interop.Word.Selection selection)
        {
            if (selection == null)
                throw new ArgumentNullException("selection");

            string shapeRangeDebug = string.Empty;
            Microsoft.Office.Interop.Word.ShapeRange shapeRange = null;
            try
            {
                shapeRange = selection.ShapeRange;
                if (shapeRange != null && shapeRange.Count > 0)
                    shapeRangeDebug = string.Format(", ShapeCount={0}", shapeRange.Count);
            }
            catch (COMException)
            {   
            }
            finally
            {
                if (shapeRange != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(shapeRange);
            }

            Microsoft.Office.Interop.Word.Range range = null;
            switch (selection.Type)
            {
                case WdSelectionType.wdSelectionFrame       :
                case WdSelectionType.wdSelectionInlineShape :
                case WdSelectionType.wdSelectionIP          :
                case WdSelectionType.wdSelectionNormal      :
                case WdSelectionType.wdSelectionShape       :
                    try
                    {
                        range = selection.Range;
                    }
                    finally
                    {
                        if (range != null)
                            JaldeNia.Office.OfficeHelpers.ReleaseComObject(range);
                    }
                    break;
                case WdSelectionType.wdSelectionColumn      :
                case WdSelectionType.wdSelectionRow         :
                    Microsoft.Office.Interop.Word.Range rangeStartRange = null;
                    Microsoft.Office.Interop.Word.Range rangeEndRange = null;
                    try
                    {
                        range = selection.Range;
                        rangeStartRange = range.Duplicate;
                        rangeEndRange = range.Duplicate;
                        rangeStartRange.Collapse(WdCollapseDirection.wdCollapseStart);
                        rangeEndRange.Collapse(WdCollapseDirection.wdCollapseEnd);
                        // The end-side duplicate is widened back one position, so it covers the
                        // last character of the selection.
                        rangeEndRange.Start = rangeEndRange.Start - 1;
                    }
                    finally
                    {
                        if (rangeStartRange != null)
                            JaldeNia.Office.OfficeHelpers.ReleaseComObject(rangeStartRange);
                        if (rangeEndRange != null)
                            JaldeNia.Office.OfficeHelpers.ReleaseComObject(rangeEndRange);
                        if (range != null)
                            JaldeNia.Office.OfficeHelpers.ReleaseComObject(range);
                    }
                    break;
            }// switch.
        }// DebugSelection().
        #endregion
        #region Header and Footer

        /// <summary>
        /// Checks if the specified Word document story range refers to a header or footer collections.
        /// </summary>
        /// <param name="storyRange">An empty or non-empty word range, one of story ranges of which story type
        /// should be checked. Can be <c>null</c>.</param>
        /// <returns><c>true</c> if the specified story range is a header or footer story, otherwise <c>false</c>,
        /// also if the specified range is <c>null</c>.</returns>
        public static bool IsHeaderFooterStory(Microsoft.Office.Interop.Word.Range storyRange)
        {
            if (storyRange == null)
                return false;

            WdStoryType storyType = storyRange.StoryType;
            switch (storyType)
            {
                case WdStoryType.wdEvenPagesHeaderStory:
                case WdStoryType.wdEvenPagesFooterStory:
                case WdStoryType.wdFirstPageHeaderStory:
                case WdStoryType.wdFirstPageFooterStory:
                case WdStoryType.wdPrimaryHeaderStory  :
                case WdStoryType.wdPrimaryFooterStory  : return true;
            }
            return false;
        }// IsHeaderFooterStory().

        /// <summary>
        /// Checks if the specified Word document story type refers to a header or footer.
        /// </summary>
        /// <param name="storyType">Word story type of a document story range.</param>
        /// <returns><c>true</c> if the specified story type is a header or footer story, otherwise <c>false</c>.</returns>
        public static bool IsHeaderFooterStory(WdStoryType storyType)
        {
            if (storyType == WdStoryType.wdEvenPagesHeaderStory || storyType == WdStoryType.wdEvenPagesFooterStory
                || storyType == WdStoryType.wdFirstPageHeaderStory || storyType == WdStoryType.wdFirstPageFooterStory
                || storyType == WdStoryType.wdPrimaryHeaderStory || storyType == WdStoryType.wdPrimaryFooterStory)
                return true;
            return false;
        }// IsHeaderFooterStory().

        /// <summary>
        /// In the first section, accesses the primary header story range.
        /// Tries to remove false [[modified]] document state.
        /// </summary>
        /// <param name="document">The document which blank header and footer stories should be accessed. Cannot be null.</param>
        public static void FixBlankHeaderFooterProblem(Microsoft.Office.Interop.Word.Document document)
        {
            Microsoft.Office.Interop.Word.Sections sections = null;
            Microsoft.Office.Interop.Word.Section headerSection = null;
            Microsoft.Office.Interop.Word.HeadersFooters headers = null;
            Microsoft.Office.Interop.Word.HeaderFooter primaryHeader = null;
            Microsoft.Office.Interop.Word.Range headerStoryRange = null;
            try
            {
                sections = document.Sections;
                if (sections == null)
                    return;
                headerSection = sections[1];
                headers = headerSection.Headers;
                if (headers == null)
                    return;
                primaryHeader = headers[WdHeaderFooterIndex.wdHeaderFooterPrimary];
                if (primaryHeader != null)
                {
                    // The saved state is recorded before the header is touched, so a modified flag
                    // caused only by that access can be cleared afterward.
                    bool isDocumentSaved = document.Saved;

                    // Accessing the header story may mark the document as modified even
                    // if the header is empty, so the original saved state is restored.
                    // http://support.microsoft.com/kb/929184/ .
                    headerStoryRange = primaryHeader.Range;
                    // Reading StoryType is what accesses the header story.
                    WdStoryType storyType = headerStoryRange.StoryType;
                    // Saved is reset only if it was true before and the access cleared it. Real
                    // unsaved changes are never hidden.
                    if (isDocumentSaved && !document.Saved)
                        document.Saved = true;
                }
            }
            catch (COMException)
            {
            }
            finally
            {
                if (headerStoryRange != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(headerStoryRange);
                if (primaryHeader != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(primaryHeader);
                if (headers != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(headers);
                if (headerSection != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(headerSection);
                if (sections != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(sections);
            }
        }// FixBlankHeaderFooterProblem().

        /// <summary>
        /// Checks if the specified story range is empty from the user's standpoint, e.g. it covers symbols like
        /// <c>"\r"</c> or <c>"\u0002\r"</c> only.
        /// </summary>
        /// <param name="range">A range which should be checked. Preferably document body, header/footer, textbox,
        /// etc. Can be <c>null</c>.</param>
        /// <returns>Returns <c>true</c> if the range is empty, i.e.
        /// contains symbols like <c>"\r"</c> or <c>"\u0002\r"</c> only, otherwise <c>false</c>.</returns>
        public static bool IsEmptyStoryRange(Microsoft.Office.Interop.Word.Range range)
        {
            // Null counts as empty.
            if (range == null)
                return true;

            int start = range.Start;
            int end = range.End;
            // A range of zero or one position counts as empty.
            if (end - start <= 1)   // Range is an insertion point or a single character.
                return true;
            if (end - start == 2)
            {
                string text = range.Text;
                if (string.IsNullOrEmpty(text))
                    return true;
                // Two positions count as empty only when they hold a reference mark followed by a
                // paragraph mark.
                return (text.Length < 2 || (text[0] == (char)2 && text[1] == '\r'));
            }
            return false;
        }// IsEmptyStoryRange().

        #endregion Header and Footer
        #region Dash Range Checking

        /// <summary>
        /// Removes paragraph, page and column break symbols counted from the end of the specified range till
        /// <c>Range.Start</c> limit. Also removes line breaks if corresponding parameter is specified.
        /// </summary>
        /// <param name="range">The range which break characters should be removed from the end.</param>
        /// <param name="removeLineBreak">If <c>true</c>, line breaks are removed, otherwise, if <c>false</c> (default),
        /// the line breaks are not removed from the range's end.</param>
        /// <returns><c>true</c> if the range is changed (one or more break marks are removed), otherwise <c>false</c>.</returns>
        public static bool RemoveBreaksFromRangeEnd(this Microsoft.Office.Interop.Word.Range range, bool removeLineBreak = false)
        {
            if (range == null)
                throw new ArgumentNullException("range"); 
            // An empty or reversed range has nothing to remove.
            if (range.End <= range.Start)
                return false;

            bool isRangeChanged = false;

            // Find extra breaks at range end.
            int rangeOldEnd = range.End;
            int rangeNewEnd = rangeOldEnd;

            Microsoft.Office.Interop.Word.Range lineBreakCheckRange = null;
            try
            {
                lineBreakCheckRange = range.Duplicate;
                // Hidden text is included, so hidden break characters are seen and removed as
                // well.
                WordHelpers.EnableHiddenTextInRange(lineBreakCheckRange);
                lineBreakCheckRange.Collapse(WdCollapseDirection.wdCollapseEnd);
                if (lineBreakCheckRange.End == range.End - 1)
                {
                    rangeNewEnd = lineBreakCheckRange.End;
                    isRangeChanged = true;
                }
                do
                {
                    // One character is checked at a time, going backward from the end. The loop
                    // stops at the first character that is not a break, or at the range start.
                    if (lineBreakCheckRange.MoveStart(WdUnits.wdCharacter, -1) == 0)
                        break;
                    string checkRangeText = lineBreakCheckRange.Text;
                    if (string.IsNullOrEmpty(checkRangeText))
                        break;
                    char curChar = checkRangeText[0];

                    // Paragraph mark, page/section break, column break, and optionally line break.
                    if (curChar != '\r' && curChar != '\f'
                                        && curChar != (char)14
                        && (!removeLineBreak || curChar != '\v'))
                    {
                        break;
                    }

                    // The new end is placed before each trailing break. For "abc\r\f", the end
                    // moves back by 2.
                    rangeNewEnd = lineBreakCheckRange.Start;
                    isRangeChanged = true;
                    lineBreakCheckRange.Collapse(WdCollapseDirection.wdCollapseStart);
                }
                while (lineBreakCheckRange.Start > range.Start);
            }
            finally
            {
                if (lineBreakCheckRange != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(lineBreakCheckRange);
            }

            if (isRangeChanged)
            {
                // The caller's range is changed only when at least one break was found.
                range.End = rangeNewEnd;
            }
            return isRangeChanged;
        }// RemoveBreaksFromRangeEnd().

        /// <summary>
        /// Removes final paragraph, page and column break marks from the end of the specified paragraph text,
        /// as well as a final cell mark or page break.
        /// </summary>
        /// <param name="paraText">The paragraph text to process.</param>
        public static void ParagraphTextRemoveFinalAuxiliaryChars(ref string paraText)
        {
            if (paraText == null)
                return;

            int i = paraText.Length - 1;
            if (i >= 0)
            {
                int curNoBreakCharIndex = i;

                char curChar = paraText[i];
                // A final cell mark or page break is dropped first. Then the trailing paragraph,
                // page and column breaks are removed.
                if (curChar == '\a' || curChar == '\f')
                {   // Cell mark or page/section break.
                    curNoBreakCharIndex = i - 1;
                }
                for (; curNoBreakCharIndex >= 0; curNoBreakCharIndex--)
                {
                    curChar = paraText[curNoBreakCharIndex];
                    if (curChar != '\r' && curChar != '\f'
                        && curChar != (char)14)
                    {
                        break;
                    }
                }
                if (curNoBreakCharIndex != i)
                {
                    // Text made only of breaks becomes empty.
                    if (curNoBreakCharIndex < 0)
                    {
                        paraText = string.Empty;
                        return;
                    }
                    paraText = paraText.Remove(curNoBreakCharIndex + 1);
                }
            }
        }// ParagraphTextRemoveFinalAuxiliaryChars().

        /// <summary>
        /// Checks if the specified range has only a single paragraph mark or another type of break, e.g. if
        /// a user single- or double- clicked at the end of paragraph.
        /// </summary>
        /// <param name="range">The range to check.</param>
        /// <returns><c>true</c> if the specified range is empty or contains only a paragraph mark, a cell mark
        /// or a page break, optionally preceded by a single auxiliary character.</returns>
        public static bool IsEmptyParagraphRange(this Microsoft.Office.Interop.Word.Range range)
        {
            if (range == null)
                return false;

            // An empty or reversed range counts as an empty paragraph.
            if (range.End - range.Start <= 0)
            {
                return true;
            }

            string text = range.Text;
            if (string.IsNullOrEmpty(text))
            {
                return true;
            }

            if (text.Length == 1 && text[0] == '\r')
            {
                return true;
            }

            int initialStartOffset = text.Length - 1;
            char curChar = text[initialStartOffset];
            if (curChar == '\r')
            {
                // Additional check for reference marks, page breaks and column breaks.
                return (initialStartOffset <= 0 || (initialStartOffset == 1 && (text[0] == (char)2
                                                                             || text[0] == '\f'
                                                                             || text[0] == (char)14)));
            }
            if (curChar == '\a')
            {
                // For cell marks in the ending.
                return (initialStartOffset <= 1);
            }
            if (curChar == '\f')
            {
                if (initialStartOffset == 0)
                    return true;
                // A page break counts as empty when alone or when it follows a line break.
                if (initialStartOffset == 1)
                    return text[0] == '\v';
            }

            return false;
        }// IsEmptyParagraphRange().

        /// <summary>
        /// Removes page and column break symbols from the start and end of the specified range, and optionally
        /// the final paragraph mark.
        /// </summary>
        /// <param name="range">The range which break characters should be removed at the start and end.</param>
        /// <param name="hasFinalParaBreak">Whether the range ends with a paragraph mark; <c>null</c> if unknown.</param>
        /// <param name="removeFinalParaBreak">If <c>true</c>, the final paragraph mark is removed.</param>
        public static void RemoveHardBreaks(Microsoft.Office.Interop.Word.Range range, bool? hasFinalParaBreak, bool removeFinalParaBreak)
        {
            if (range == null)
                throw new ArgumentNullException("range");

            Microsoft.Office.Interop.Word.Range beginRange = null;
            Microsoft.Office.Interop.Word.Range endRange = null;
            try
            {
                int rangeLength = range.End - range.Start;
                if (rangeLength <= 0)
                    return;

                // hasFinalParaBreak set to false skips the removal. null means the last character
                // is read to find out.
                if (removeFinalParaBreak && hasFinalParaBreak != false)
                {
                    if (hasFinalParaBreak == null)
                    {
                        Microsoft.Office.Interop.Word.Range tempRange = null;
                        try
                        {
                            tempRange = range.Duplicate;
                            tempRange.Collapse(WdCollapseDirection.wdCollapseEnd);
                            // The duplicate is collapsed to the end and widened back one position,
                            // so it covers just the last character.
                            tempRange.Start = tempRange.End - 1;
                            string paraBreak = tempRange.Text;
                            hasFinalParaBreak = !string.IsNullOrEmpty(paraBreak) && paraBreak[0] == '\r';
                        }
                        finally
                        {
                            if (tempRange != null)
                                JaldeNia.Office.OfficeHelpers.ReleaseComObject(tempRange);
                        }
                    }
                    // One position is removed for the paragraph mark. If nothing is left, the
                    // remaining steps are skipped.
                    if (hasFinalParaBreak == true)
                    {
                        range.End = range.End - 1;
                        rangeLength--;
                        if (rangeLength == 0)
                            return;
                    }
                }

                // Skip page/section and column breaks at the range start.
                beginRange = range.Duplicate;
                // The budget is the full range length, so leading page and column breaks can be
                // skipped across the whole range.
                int leadingFormatRunCharCount = WordHelpers.MoveStartWhileForwardAlternative(beginRange, "\x000C\x000E", beginRange.End - beginRange.Start);
                if (leadingFormatRunCharCount > 0)
                {
                    // The start is clamped to the end, so the range can never become reversed.
                    range.Start = beginRange.Start > range.End ? range.End : beginRange.Start;
                    rangeLength = rangeLength - leadingFormatRunCharCount;
                }

                if (rangeLength == 0)
                    return;

                endRange = range.Duplicate;
                // The count End - Start is negative and so scans backward, bounded by the range
                // length.
                int trailingFormatRunCharCount = WordHelpers.MoveEndWhileBackwardAlternative(endRange, "\x000C\x000E", endRange.Start - endRange.End);
                if (trailingFormatRunCharCount < 0)
                {
                    // The end is clamped to the start for the same reason.
                    range.End = endRange.End < range.Start ? range.Start : endRange.End;
                }
            }
            finally
            {
                if (beginRange != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(beginRange);
                if (endRange != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(endRange);
            }
        }// RemoveHardBreaks().

        #endregion Dash Range Checking
        #region  Possible Fine Optimization

        /// <summary>
        /// Checks if the specified paragraph range contains any text.
        /// </summary>
        /// <param name="range">Word range to check for characters other than trailing paragraph marks.
        /// Usually range from <c>Paragraph.Range</c> property is considered. Can be <c>null</c>.</param>
        /// <returns><c>true</c> if the specified range contains any text besides break marks and
        /// inline images, otherwise <c>false</c>.</returns>
        public static bool ParagraphRangeContainsText(Microsoft.Office.Interop.Word.Range range)
        {
            if (range == null)
                return false;

            // A range of one position or less holds at most a break, so it contains no text.
            if (range.End - range.Start <= 1)
                return false;

            string rangeText = range.Text;
            if (string.IsNullOrEmpty(rangeText))
                return false;

            // Start with the last character, which is usually a break mark.
            const char paraBreak = '\r';
            int curStartIndex = rangeText.Length - 1;
            char curChar = rangeText[curStartIndex];
            if (curChar == paraBreak)
            {
                if (curStartIndex > 0)
                {
                    // Additional check for reference marks, page breaks and column breaks.
                    if (curStartIndex == 1 && (rangeText[0] == (char)2
                                            || rangeText[0] == '\f'
                                            || rangeText[0] == (char)14))
                    {
                        return false;
                    }
                    return ParagraphRangeContainsText(range, rangeText, curStartIndex);
                }
                return false;
            }
            const char cellMark = '\a';
            if (curChar == cellMark)
            {
                // A cell mark is preceded by a paragraph mark in the text, so both are excluded.
                if (curStartIndex > 1)
                {
                    return ParagraphRangeContainsText(range, rangeText, curStartIndex - 1);
                }
                return false;
            }
            const char pageBreak = '\f';
            if (curChar == pageBreak)
            {
                if (curStartIndex == 0)
                    return false;
                if (curStartIndex == 1)
                {
                    if (rangeText[0] == '\v')
                    {
                        return false;
                    }
                }
            }
            return ParagraphRangeContainsText(range, rangeText, curStartIndex);
        }// ParagraphRangeContainsText().

        /// <summary>
        /// Checks if the specified paragraph range contains any text.
        /// </summary>
        /// <param name="range">Word range to check. Cannot be <c>null</c>.</param>
        /// <param name="rangeText">The precalculated range text.
        /// Cannot be <c>null</c> or empty.</param>
        /// <param name="lastAuxiliaryCharIndex">Precalculated index of the first trailing break character in the
        /// specified range. Cannot be negative.</param>
        /// <returns><c>true</c> if the specified range contains any text besides inline images,
        /// otherwise <c>false</c>.</returns>
        private static bool ParagraphRangeContainsText(Microsoft.Office.Interop.Word.Range range,
                                                       string rangeText,
                                                       int lastAuxiliaryCharIndex)
        {
            // More than five characters before the breaks always counts as text. The inline-shape
            // count is never queried for such ranges.
            if (lastAuxiliaryCharIndex > 5)
                return true;
            // The characters before the trailing break must all be '/', and Word must report the
            // same number of inline images. Only then do the slashes stand for pictures, not typed
            // text.
            if (StringHasOnlyInlineImageChars(rangeText, 0, lastAuxiliaryCharIndex - 1)
                && WordHelpers.GetRangeInlineImageCount(range) == lastAuxiliaryCharIndex)
            {
	            return false;
            }
            return true;
        }// ParagraphRangeContainsText().

        /// <summary>
        /// Checks if text between the specified indices contains only inline image markers.
        /// </summary>
        /// <param name="text">The whole string where the check should take place. Can be <c>null</c> or emtpy.</param>
        /// <param name="fromCharIndex">Start char index to check inline image characters from (inclusively).</param>
        /// <param name="toCharIndex">End char index to check inline image characters to (inclusively).</param>
        /// <returns><c>false</c> if the specified string is <c>null</c> or empty, or
        /// <c>fromCharIndex</c> is less than zero, or <c>toCharIndex</c> is less than zero, or
        /// <c>toCharIndex</c> is less than <c>fromCharIndex</c>. Otherwise, <c>true</c> if the string's chars within
        /// the specified bounds contain only inline image markers, otherwise <c>false</c>.</returns>
        private static bool StringHasOnlyInlineImageChars(string text, int fromCharIndex, int toCharIndex)
        {
            if (string.IsNullOrEmpty(text))
                return false;

            if (fromCharIndex < 0 || toCharIndex < 0 || toCharIndex < fromCharIndex)
                return false;

            bool hasOnlyInlineImageObjects = true;
            for (int i = fromCharIndex; i <= toCharIndex; i++)
            {
                // Inline pictures appear as '/' in range text.
                if (text[i] != '/')
                {
                    hasOnlyInlineImageObjects = false;
                    break;
                }
            }
            return hasOnlyInlineImageObjects;
        }// StringHasOnlyInlineImageChars().

        /// <summary>
        /// Gets the total count of a Word object's characters.
        /// </summary>
        /// <param name="range">The object which gorups the resulting characters. Can be <c>null</c>.</param>
        /// <returns>the total count of a Word object's characters. 0 is returned in any non-valid Word cases, and in case
        /// any Word COM exception occured.</returns>
        public static int GetRangeCharacterCount(this Microsoft.Office.Interop.Word.Range range)
        {
            if (range == null)
                return 0;

            Microsoft.Office.Interop.Word.Characters charColl = null;
            try
            {
                charColl = range.Characters;
                if (charColl != null)
                    return charColl.Count;
            }
            catch (COMException)
            {
            }
            finally
            {
                if (charColl != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(charColl);
            }
            return 0;
        }// GetRangeCharacterCount().

        /// <summary>
        /// Gets the number of inline graphics in a Word object.
        /// </summary>
        /// <param name="range">The object from which to get the number of inline images. Can be <c>null</c>.</param>
        /// <returns>The number of inline images in the specified Word object.</returns>
        public static int GetRangeInlineImageCount(this Microsoft.Office.Interop.Word.Range range)
        {
            if (range == null)
                return 0;

            Microsoft.Office.Interop.Word.InlineShapes shapes = null;
            try
            {
                shapes = range.InlineShapes;
                if (shapes != null)
                    return shapes.Count;
            }
            catch (COMException)
            {
            }
            finally
            {
                if (shapes != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(shapes);
            }
            return 0;
        }// GetRangeInlineImageCount().

        #endregion Possible Fine Optimization

        /// <summary>
        /// Positions the selection at the beginning of the specified Word document.
        /// </summary>
        /// <param name="document">Word document to move selection in. Can be <c>null</c>.</param>
        public static void MoveSelectionToDocumentStart(Microsoft.Office.Interop.Word.Document document)
        {
	        // Null documents are ignored.
	        if (document == null)
                return;
            Microsoft.Office.Interop.Word.Range content = null;
            try
            {
                content = document.Content;
		        if (content != null)
		        {
                    // Collapsing to the start puts the insertion point at the start of the main
                    // story.
                    content.Collapse(WdCollapseDirection.wdCollapseStart);
			        content.Select();
		        }
            }
            finally
            {
                if (content != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(content);
            }
        }// MoveSelectionToDocumentStart().

        #endregion Updates
        #region Logging

        /// <summary>
        /// Displays the specified status message in Microsoft Word application's status bar.
        /// </summary>
        /// <param name="app">Word Application object to set the message to its status bar. Cannot be null.</param>
        /// <param name="message">Message string to display in the Word status bar. Can be null.</param>
        public static void DisplayStatusBarMessage(Microsoft.Office.Interop.Word.Application app, string message)
        {
            if (app == null)
                throw new ArgumentNullException("app");

            if (app.DisplayStatusBar)
            {
                // Null is sent as an empty string, which clears the status bar text. Nothing is
                // written while the status bar is hidden.
                app.StatusBar = message ?? string.Empty;
            }
        }

    #endregion Logging

        #region Word Scope Display

        /// <summary>
        /// Displays an instance of the extended Word document scope selector form as a modal dialog to change the
        /// specified document scope setting.
        /// </summary>
        /// <param name="oldSettings">The original scope setting.</param>
        /// <param name="tool">The tool which is requested to modify this setting. Cannot be null.</param>
        /// <returns>New extended Word document scope value.</returns>
        public static WordDocumentExtendedScope ChangeDocumentScopeSettings(WordDocumentExtendedScope oldSettings, LicensedToolBase tool)
        {
            ExtendedDocScopeSelectorCustomizationDlg dlgWindow = null;
            try
            {
                WordDocumentExtendedScope newOptions = oldSettings;
                dlgWindow = new ExtendedDocScopeSelectorCustomizationDlg();
                dlgWindow.Scope = oldSettings;
                dlgWindow.Tool = tool;
                // The scope changes only when the user confirms with OK. Cancel returns the old
                // value.
                if (dlgWindow.ShowDialog() == DialogResult.OK)
                {
                    newOptions = dlgWindow.Scope;
                }
                return newOptions;
            }
            finally
            {
                if (dlgWindow != null)
                    dlgWindow.Dispose();
            }
        }// ChangeDocumentScopeSettings().

        /// <summary>
        /// Returns human-readable document scope description for the Word scope selector.
        /// </summary>
        /// <param name="scope">Word document scope.</param>
        /// <returns>Human-readable text for presenting scope in Scope Selector tool interface.</returns>
        public static string GetDocumentScopeDescription(WordDocumentExtendedScope scope)
        {
            const string SimpleJoiner = ", ";
            // EntireDocument is shown alone and overrides every other flag.
            if ((scope & WordDocumentExtendedScope.EntireDocument) == WordDocumentExtendedScope.EntireDocument)
                return Resources.ScopeSelector_Option_EntireDocument;

            string result = string.Empty;
            if ((scope & WordDocumentExtendedScope.MainBody) == WordDocumentExtendedScope.MainBody)
            {
                if (result != string.Empty)
                    result += SimpleJoiner;
                result += Resources.ScopeSelector_Option_Body;
            }
            // When both headers and footers are set, they are shown as one combined item instead
            // of two.
            if ((scope & WordDocumentExtendedScope.HeadersAndFooters) == WordDocumentExtendedScope.HeadersAndFooters)
            {
                if (result != string.Empty)
                    result += SimpleJoiner;
                result += Resources.ScopeSelector_Option_HeadersFooters;
            }
            else if ((scope & WordDocumentExtendedScope.Headers) == WordDocumentExtendedScope.Headers)
            {
                if (result != string.Empty)
                    result += SimpleJoiner;
                result += Resources.ScopeSelector_Option_Headers;
            }
            else if ((scope & WordDocumentExtendedScope.Footers) == WordDocumentExtendedScope.Footers)
            {
                if (result != string.Empty)
                    result += SimpleJoiner;
                result += Resources.ScopeSelector_Option_Footers;
            }
            if ((scope & WordDocumentExtendedScope.Textboxes) == WordDocumentExtendedScope.Textboxes)
            {
                if (result != string.Empty)
                    result += SimpleJoiner;
                result += Resources.ScopeSelector_Option_Textboxes;
            }
            if ((scope & WordDocumentExtendedScope.Comments) == WordDocumentExtendedScope.Comments)
            {
                if (result != string.Empty)
                    result += SimpleJoiner;
                result += Resources.ScopeSelector_Option_Comments;
            }
            if ((scope & WordDocumentExtendedScope.Footnotes) == WordDocumentExtendedScope.Footnotes)
            {
                if (result != string.Empty)
                    result += SimpleJoiner;
                result += Resources.ScopeSelector_Option_Footnotes;
            }
            if ((scope & WordDocumentExtendedScope.Endnotes) == WordDocumentExtendedScope.Endnotes)
            {
                if (result != string.Empty)
                    result += SimpleJoiner;
                result += Resources.ScopeSelector_Option_Endnotes;
            }
            // An empty scope is described as the body.
            if (result == string.Empty)
            {   // Default scope information if nothing is set.
                result = Resources.ScopeSelector_Option_Body;
            }
            return result;
        }

        #endregion Word Scope Display

        #region Highlighter

        /// <summary>
        /// Replaces all occurrences found by the specified Find object in the specified range, optionally
        /// validating each match before it is replaced.
        /// </summary>
        /// <param name="searchRange">The range the Find object works with.</param>
        /// <param name="findObject">The Find object to use when replacing characters.</param>
        /// <param name="matchValidator">A function which should check whether the found text is a correct match.
        /// If the function returns <c>true</c>, the match is replaced.</param>
        /// <returns>The number of occurences replaced.</returns>
        public static int ReplaceAllInRange(Microsoft.Office.Interop.Word.Range searchRange,
                                            Microsoft.Office.Interop.Word.Find findObject,
                                            Predicate<Microsoft.Office.Interop.Word.Range> matchValidator = null)
        {
            if (searchRange == null)
                throw new ArgumentNullException("searchRange");
            if (findObject == null)
                throw new ArgumentNullException("findObject");

            bool result = true;
            bool boundsReached = false;
            int replaced = 0;

            do
            {
                // A plain find runs first, so the match can be checked before anything is
                // replaced.
                findObject.Execute(Replace: WdReplace.wdReplaceNone);
                if (findObject.Found)
                {
                    // On success, Find redefines searchRange as the match. An empty match text is
                    // handled in the other branches.
                    if (!string.IsNullOrEmpty(searchRange.Text))
                    {
                        if (matchValidator == null || matchValidator(searchRange))
                        {
                            // Collapse the range to the start of the match, so that the replacement
                            // finds the same match again.
                            searchRange.Collapse(WdCollapseDirection.wdCollapseStart);
                            // Replacing the matched text moves the range past the replacement
                            // text.
                            if (!findObject.Execute(Replace: WdReplace.wdReplaceOne))
                            {
                                result = false; // Break from the loop.
                            }
                            else
                            {
                                replaced++;
                                int oldRangeEnd = searchRange.End;
                                searchRange.Collapse(WdCollapseDirection.wdCollapseEnd);
                                // If collapsing did not move the start past the old end, the
                                // search has stopped making progress. The loop ends instead of
                                // spinning.
                                if (searchRange.Start < oldRangeEnd)
                                {
                                    boundsReached = true; // Break from the loop.
                                }
                            }// Found and replaced something.
                        }
                        else
                        {
                            // A rejected match is skipped by moving past it.
                            int oldRangeEnd = searchRange.End;
                            searchRange.Collapse(WdCollapseDirection.wdCollapseEnd);
                            if (searchRange.Start < oldRangeEnd)
                            {
                                boundsReached = true; // Break from the loop.
                            }
                        }
                    }
                    else if (searchRange.Start != searchRange.End)
                    {
                        int oldRangeEnd = searchRange.End;
                        searchRange.Collapse(WdCollapseDirection.wdCollapseEnd);
                        if (searchRange.Start < oldRangeEnd)
                        {
                            boundsReached = true; // Break from the loop.
                        }
                    }
                    else
                    {   // Matched an empty range.
                        // An empty match at a point can never advance, so the loop ends.
                        boundsReached = true; // Break from the loop.
                    }
                }
                else
                {
                    result = false; // Break from the loop.
                } // Not found.
            }
            while (result && !boundsReached);
            // Only replacements that succeeded are counted. Rejected or failed matches are not.
            return replaced;
        }// ReplaceAllInRange().

        #endregion Highlighter

        #region Deep Logic

        /// <summary>
        /// Expands the specified range start to the start of its line.
        /// The range is kept within the text boundaries given by <paramref name="rangeLimitStart"/>
        /// and <paramref name="rangeLimitEnd"/>.
        /// </summary>
        /// <param name="range">Word text range whose start is expanded. Cannot be null.</param>
        /// <param name="rangeLimitStart">Minimum Word text range start from which the work is performed. Start of document is 0.</param>
        /// <param name="rangeLimitEnd">Maximum Word text range end to wich the work is performed. End of document is
        /// <c>Document.Content.End</c>.</param>
        /// <returns>A new range which starts at the line start and ends at the end of the specified range.</returns>
        public static Microsoft.Office.Interop.Word.Range GetRangeExpandedToLineStart(this Microsoft.Office.Interop.Word.Range range,
                                                                                      int rangeLimitStart, int rangeLimitEnd)
        {
            if (range == null)
                throw new ArgumentNullException("range");

            Microsoft.Office.Interop.Word.Range resultRange = range.Duplicate;
            resultRange.Collapse(WdCollapseDirection.wdCollapseStart);

            // A column number of 1 means the range start is already at the start of its line.
            int rangeStartRowsStart = (int)resultRange.get_Information(WdInformation.wdFirstCharacterColumnNumber);
            if (rangeStartRowsStart == 1)
            {
                resultRange.End = range.End;
                return resultRange;
            }

            int rangeStartLinesStart = (int)resultRange.get_Information(WdInformation.wdFirstCharacterLineNumber);
            float origLineOffsetFromVerticalTextBoundary = 0;     // Initial line position from the text boundary.
            // -1 means Word cannot report line numbers, for example outside Print Layout view. The
            // vertical position is compared instead.
            if (rangeStartLinesStart == -1) // Line number is not available.
            {
                origLineOffsetFromVerticalTextBoundary = (float)resultRange.get_Information(WdInformation.wdVerticalPositionRelativeToTextBoundary);
            }
            // Column N means N-1 characters lie before the start on this line. For example, column
            // 7 moves the end back by 6.
            resultRange.MoveEnd(WdUnits.wdCharacter, -(rangeStartRowsStart - 1));
            // A step back past the lower limit is undone. The line start is then searched for one
            // character at a time.
            if (resultRange.Start < rangeLimitStart)
            {
                resultRange.SetRange(range.Start, range.Start);
                if (rangeStartLinesStart == -1) // Line number is not available.
                {
                    WordHelpers.MoveEndLeftWhileSameLineAlternative(resultRange, origLineOffsetFromVerticalTextBoundary, rangeLimitStart, rangeLimitEnd);
                }
                else
                {
                    WordHelpers.MoveEndLeftWhileSameLine(resultRange, rangeStartLinesStart, rangeLimitStart, rangeLimitEnd);
                }
                resultRange.End = range.End;
                return resultRange;
            }
            
            int rangeEndRowsStart = (int)resultRange.get_Information(WdInformation.wdFirstCharacterColumnNumber);
            int rangeEndLinesStart = 0;
            float resultLineOffsetFromVerticalTextBoundary = 0;     // Resulting line position from the text boundary.
            if (rangeStartLinesStart == -1) // Line number is not available.
            {
                resultLineOffsetFromVerticalTextBoundary = (float)resultRange.get_Information(WdInformation.wdVerticalPositionRelativeToTextBoundary);
            }
            else
            {
                rangeEndLinesStart = (int)resultRange.get_Information(WdInformation.wdFirstCharacterLineNumber);
            }
            // After the jump, column 1 on the same line, or at the same vertical offset, means the
            // line start was reached exactly.
            if (rangeEndRowsStart == 1)
            {
                if (rangeStartLinesStart != -1)
                {
                    if (rangeStartLinesStart == rangeEndLinesStart)
                    {
                        resultRange.End = range.End;
                        return resultRange;
                    }
                }
                else // Line number is not available.
                {
                    if (JaldeNia.Math.MathHelpers.FloatEqual(origLineOffsetFromVerticalTextBoundary, resultLineOffsetFromVerticalTextBoundary))
                    {
                        resultRange.End = range.End;
                        return resultRange;
                    }
                }
            }
            // Landing on an earlier line means the jump went too far, so the start is moved
            // forward again. Otherwise it has not gone far enough and steps back further.
            if ((rangeStartLinesStart != -1 && rangeStartLinesStart > rangeEndLinesStart)
                || (rangeStartLinesStart == -1
                    && origLineOffsetFromVerticalTextBoundary > resultLineOffsetFromVerticalTextBoundary))
            {
                if (rangeStartLinesStart != -1)
                {
                    WordHelpers.MoveStartRightUntilSpecifiedLine(resultRange, rangeStartLinesStart, rangeLimitStart, rangeLimitEnd);
                }
                else // Line number is not available.
                {
                    WordHelpers.MoveStartRightUntilSpecifiedLineAlternative(resultRange, origLineOffsetFromVerticalTextBoundary, rangeLimitStart, rangeLimitEnd);
                }
            }
            else
            {
                if (rangeStartLinesStart != -1)
                {
                    WordHelpers.MoveEndLeftWhileSameLine(resultRange, rangeStartLinesStart, rangeLimitStart, rangeLimitEnd);
                }
                else // Line number is not available.
                {
                    WordHelpers.MoveEndLeftWhileSameLineAlternative(resultRange, origLineOffsetFromVerticalTextBoundary, rangeLimitStart, rangeLimitEnd);
                }
            }
            // The result always ends at the caller's original end.
            resultRange.End = range.End;
            return resultRange;
        }// GetRangeExpandedToLineStart().

        /// <summary>
        /// Steps back one character at a time while the line number stays the same. The range ends
        /// collapsed at the last position on that line, never before rangeLimitStart.
        /// </summary>
        private static void MoveEndLeftWhileSameLine(Microsoft.Office.Interop.Word.Range range, int line,
                                                     int rangeLimitStart, int rangeLimitEnd)
        {
            if (range == null)
                throw new ArgumentNullException("range");

            int count;
            if (range.Start < rangeLimitStart)
            {
                range.SetRange(rangeLimitStart, rangeLimitStart);
                return;
            }
            range.Collapse(WdCollapseDirection.wdCollapseStart);
            int range_End = range.End;
            do
            {
                if (range.MoveEnd(WdUnits.wdCharacter, -1) == 0)
                {
                    break;
                }
                if (range.Start < rangeLimitStart)
                {
                    // Crossing the limit or the line restores the last position that was still on
                    // the line.
                    range.SetRange(range_End, range_End);
                    return;
                }
                count = (int)range.get_Information(WdInformation.wdFirstCharacterLineNumber);
                if (count != line)
                {
                    range.SetRange(range_End, range_End);
                    return;
                }
                range_End = range.End;
            } 
            while (count == line && range.Start > rangeLimitStart);
        }// MoveEndLeftWhileSameLine().

        /// <summary>
        /// Same as MoveEndLeftWhileSameLine, but compares vertical offsets when line numbers are
        /// not available.
        /// </summary>
        private static void MoveEndLeftWhileSameLineAlternative(Microsoft.Office.Interop.Word.Range range,
                                                                float initialOffsetFromVerticalTextBoundary,
                                                                int rangeLimitStart, int rangeLimitEnd)
        {
            if (range == null)
                throw new ArgumentNullException("range");

            float count;
            if (range.Start < rangeLimitStart)
            {
                range.SetRange(rangeLimitStart, rangeLimitStart);
                return;
            }
            range.Collapse(WdCollapseDirection.wdCollapseStart);
            int range_End = range.End;
            do
            {
                if (range.MoveEnd(WdUnits.wdCharacter, -1) == 0)
                {
                    break;
                }
                if (range.Start < rangeLimitStart)
                {
                    range.SetRange(range_End, range_End);
                    return;
                }
                count = (float)range.get_Information(WdInformation.wdVerticalPositionRelativeToTextBoundary);
                // A smaller vertical offset means a previous line has been reached.
                if (count < initialOffsetFromVerticalTextBoundary)
                {
                    range.SetRange(range_End, range_End);
                    return;
                }
                range_End = range.End;
            }
            while (JaldeNia.Math.MathHelpers.FloatEqual(count, initialOffsetFromVerticalTextBoundary) && range.Start > rangeLimitStart);
        }// MoveEndLeftWhileSameLineAlternative().

        /// <summary>
        /// Steps forward one character at a time until the given line is reached, never past
        /// rangeLimitEnd.
        /// </summary>
        private static void MoveStartRightUntilSpecifiedLine(Microsoft.Office.Interop.Word.Range range, int line,
                                                             int rangeLimitStart, int rangeLimitEnd)
        {
            if (range == null)
                throw new ArgumentNullException("range");

            int count;
            if (range.Start >= rangeLimitEnd)
            {
                range.SetRange(rangeLimitEnd, rangeLimitEnd);
                return;
            }
            range.Collapse(WdCollapseDirection.wdCollapseEnd);
            do
            {
                if (range.MoveStart(WdUnits.wdCharacter, 1) == 0)
                {
                    break;
                }
                if (range.End > rangeLimitEnd)
                {
                    range.SetRange(rangeLimitEnd, rangeLimitEnd);
                    return;
                }
                count = (int)range.get_Information(WdInformation.wdFirstCharacterLineNumber);
            }
            while (count != line && (count < line && range.End < rangeLimitEnd));
        }// MoveStartRightUntilSpecifiedLine().

        /// <summary>
        /// Same as MoveStartRightUntilSpecifiedLine, but compares vertical offsets when line
        /// numbers are not available.
        /// </summary>
        private static void MoveStartRightUntilSpecifiedLineAlternative(Microsoft.Office.Interop.Word.Range range,
                                                                        float lineOffsetFromVerticalTextBoundary,
                                                                        int rangeLimitStart, int rangeLimitEnd)
        {
            if (range == null)
                throw new ArgumentNullException("range");

            float count;
            if (range.Start >= rangeLimitEnd)
            {
                range.SetRange(rangeLimitEnd, rangeLimitEnd);
                return;
            }
            range.Collapse(WdCollapseDirection.wdCollapseEnd);
            do
            {
                if (range.MoveStart(WdUnits.wdCharacter, 1) == 0)
                {
                    break;
                }
                if (range.End > rangeLimitEnd)
                {
                    range.SetRange(rangeLimitEnd, rangeLimitEnd);
                    return;
                }
                count = (float)range.get_Information(WdInformation.wdVerticalPositionRelativeToTextBoundary);
            }
            // The loop ends once the offset matches, moves past the target, or reaches the limit.
            while (!JaldeNia.Math.MathHelpers.FloatEqual(count, lineOffsetFromVerticalTextBoundary)
                   && (count < lineOffsetFromVerticalTextBoundary && range.End < rangeLimitEnd));
        }// MoveStartRightUntilSpecifiedLineAlternative().

        #endregion Deep Logic

        #region Font Sizes and Visible Characters

        /// <summary>
        /// Gets the tallest font size (or inline image height) used in the specified range.
        /// </summary>
        /// <param name="app">Word application object. Cannot be null.</param>
        /// <param name="range">The range to check. Cannot be null.</param>
        /// <returns>The tallest font size used in the range.</returns>
        public static float GetRangeTallestFontSize(Microsoft.Office.Interop.Word.Application app,
                                                    Microsoft.Office.Interop.Word.Range range)
        {
            if (app == null)
                throw new ArgumentNullException("app");
            if (range == null)
                throw new ArgumentNullException("range");

            // Formatting-run movement needs Word 2007 or later and must not throw on this range;
            // otherwise the slower per-character enumeration is used. Both paths give the same
            // kind of result.
            if (CheckFormattingRunSupport(app, range))
                return GetRangeTallestFontSizeFromCharacterRuns(range);
            return GetRangeTallestFontSizeByCharacterEnumeration(range);
        }// GetRangeTallestFontSize().

        /// <summary>
        /// Gets the tallest font size (or inline image height) used in the specified range
        /// by moving through the character formatting runs.
        /// </summary>
        /// <param name="range">The range to check.</param>
        /// <returns>The tallest font size used in the range.</returns>
        public static float GetRangeTallestFontSizeFromCharacterRuns(Microsoft.Office.Interop.Word.Range range)
        {
            int runStart = range.Start;
            int rangeEnd = range.End;
            float tallestSize = 0f;
            float firstSize = 0f;

            Microsoft.Office.Interop.Word.Range runEndRange = null;
            Microsoft.Office.Interop.Word.Range runRange = null;
            try
            {
                runEndRange = range.Duplicate;
                runRange = range.Duplicate;
                bool isLastRun;
                do
                {
                    runEndRange.Collapse(WdCollapseDirection.wdCollapseStart);
                    // The run walk ends when Move reports no movement, when it jumps past the
                    // range end, or when it fails to advance past the current run start. The last
                    // check stops an endless loop on a run that does not move forward.
                    isLastRun = runEndRange.Move(wdCharacterFormatting, System.Type.Missing) == 0
                                || runEndRange.Start > rangeEnd
                                || runEndRange.Start <= runStart;
                    // The final run is clipped to the original range end, so text after the range
                    // never counts toward the size.
                    if (isLastRun)
                        runRange.SetRange(runStart, rangeEnd);
                    else
                        runRange.SetRange(runStart, runEndRange.Start);

                    if (runRange.Start < runRange.End)
                    {
                        // A run that covers a field is narrowed to the field result first, so
                        // hidden field code does not count toward the size.
                        ShrinkCharacterRange(runRange);
                        string runText = runRange.Text;
                        // Runs that hold only spaces, tabs or zero-width characters are ignored,
                        // because their font size is not visible on the page.
                        if (!string.IsNullOrEmpty(runText) && RangeHasFullyVisibleCharacters(runRange))
                        {
                            float runSize;
                            float imageHeight;
                            // An inline picture shows up in the text as '/'. Runs made only of
                            // these use the picture height instead of the font size, so a tall
                            // image can become the tallest item.
                            if (IsPotentialImageSequence(runText) && GetTallestImageHeight(runRange, out imageHeight))
                                runSize = imageHeight;
                            else
                                runSize = GetRangeFontSizeFromFirstChar(runRange);

                            // The first measured size is kept as a fallback. It is used when every
                            // measured size is zero.
                            if (firstSize == 0f)
                                firstSize = runSize;
                            if (runSize > tallestSize)
                                tallestSize = runSize;
                        }
                    }
                    // The next run starts where this run ended. The start of the range is never
                    // measured twice.
                    runStart = runEndRange.Start;
                }
                while (!isLastRun);
            }
            finally
            {
                if (runRange != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(runRange);
                if (runEndRange != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(runEndRange);
            }

            // If nothing visible was measured, the result falls back to the size of the first
            // character. This means the method never returns zero just because the range holds
            // only whitespace.
            if (tallestSize == 0f)
            {
                if (firstSize == 0f)
                    return GetRangeFontSizeFromFirstChar(range);
                return firstSize;
            }
            return tallestSize;
        }// GetRangeTallestFontSizeFromCharacterRuns().

        /// <summary>
        /// Gets the tallest font size (or inline image height) used in the specified range
        /// by enumerating its characters.
        /// </summary>
        /// <param name="range">The range to check.</param>
        /// <returns>The tallest font size used in the range.</returns>
        public static float GetRangeTallestFontSizeByCharacterEnumeration(Microsoft.Office.Interop.Word.Range range)
        {
            // A collapsed range has no Characters to enumerate, so the font at the insertion point
            // is used.
            if (range.Start == range.End)
                return GetRangeFontSizeFromFirstChar(range);

            Microsoft.Office.Interop.Word.Characters chars = null;
            Microsoft.Office.Interop.Word.Range charRange = null;
            float tallestSize = 0f;
            float firstSize = 0f;
            try
            {
                chars = range.Characters;
                System.Collections.IEnumerator charEnumerator = chars.GetEnumerator();
                if (charEnumerator != null)
                {
                    while (charEnumerator.MoveNext())
                    {
                        // The enumerator hands back untyped objects. If an item is not a Range,
                        // the loop stops instead of failing on a cast.
                        charRange = charEnumerator.Current as Microsoft.Office.Interop.Word.Range;
                        if (charRange == null)
                            break;

                        ShrinkCharacterRange(charRange);
                        string charText = charRange.Text;
                        if (!string.IsNullOrEmpty(charText) && RangeHasFullyVisibleCharacters(charRange))
                        {
                            float charSize;
                            float imageHeight;
                            if (charText == "/" && GetTallestImageHeight(charRange, out imageHeight))
                                charSize = imageHeight;
                            else
                                charSize = GetRangeFontSizeFromFirstChar(charRange);

                            if (firstSize == 0f)
                                firstSize = charSize;
                            if (charSize > tallestSize)
                                tallestSize = charSize;
                        }
                        // Each character range is released as soon as it has been measured.
                        // Without this, a long range would keep one COM object alive per character
                        // until garbage collection.
                        JaldeNia.Office.OfficeHelpers.ReleaseComObject(charRange);
                        // Setting the reference to null keeps the finally block from releasing the
                        // same object a second time.
                        charRange = null;
                    }
                }
            }
            finally
            {
                if (charRange != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(charRange);
                if (chars != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(chars);
            }

            if (tallestSize == 0f)
            {
                if (firstSize == 0f)
                    return GetRangeFontSizeFromFirstChar(range);
                return firstSize;
            }
            return tallestSize;
        }// GetRangeTallestFontSizeByCharacterEnumeration().

        /// <summary>
        /// Checks if the specified range text consists of inline image markers only.
        /// </summary>
        /// <param name="rangeText">The text to check. Can be <c>null</c> or empty.</param>
        /// <returns><c>true</c> if the text is non-empty and contains only inline image markers.</returns>
        public static bool IsPotentialImageSequence(string rangeText)
        {
            if (rangeText == null)
                return false;
            if (rangeText.Length == 0)
                return false;
            // Every character must be '/'. An empty string was already rejected above.
            return rangeText.All(c => c == '/');
        }// IsPotentialImageSequence().

        /// <summary>
        /// Checks if the specified range contains at least one character that is not a whitespace character.
        /// </summary>
        /// <param name="range">The range to check. Cannot be null.</param>
        /// <returns><c>true</c> if the range contains a fully visible character, otherwise <c>false</c>.</returns>
        public static bool RangeHasFullyVisibleCharacters(Microsoft.Office.Interop.Word.Range range)
        {
            if (range == null)
                throw new ArgumentNullException("range");

            string text = range.Text;
            if (string.IsNullOrEmpty(text))
                return false;

            foreach (char ch in text)
            {
                if (IsFullyVisibleCharacter(ch))
                    return true;
            }
            return false;
        }// RangeHasFullyVisibleCharacters().

        /// <summary>
        /// Checks if the specified character is not one of the whitespace characters.
        /// </summary>
        /// <param name="character">The character to check.</param>
        /// <returns><c>false</c> for tabs, spaces and zero-width characters, otherwise <c>true</c>.</returns>
        private static bool IsFullyVisibleCharacter(char character)
        {
            switch (character)
            {
                case '\t'     : // Tab.
                case ' '      : // Space.
                case '\u2002' : // En space.
                case '\u2003' : // Em space.
                case '\u2005' : // Four-per-em space.
                case '\u200B' : // Zero width space.
                case '\u200C' : // Zero width non-joiner.
                case '\u200D' : // Zero width joiner.
                case '\u3000' : // Ideographic space.
                    // Only these whitespace and zero-width characters count as invisible. Other
                    // spaces, such as a no-break space, count as visible.
                    return false;
                default:
                    return true;
            }
        }// IsFullyVisibleCharacter().

        /// <summary>
        /// Gets the font size of the first character of the specified range.
        /// </summary>
        /// <param name="range">The range to check. Cannot be null.</param>
        /// <returns>The font size of the first character of the range.</returns>
        private static float GetRangeFontSizeFromFirstChar(Microsoft.Office.Interop.Word.Range range)
        {
            if (range == null)
                throw new ArgumentNullException("range");

            Microsoft.Office.Interop.Word.Range firstCharRange = null;
            Microsoft.Office.Interop.Word.Font font = null;
            try
            {
                firstCharRange = range.Duplicate;
                firstCharRange.Collapse(WdCollapseDirection.wdCollapseStart);
                // The range is widened by one character so the font of the first character alone
                // is read. On a collapsed range, reading Font would return the mixed value
                // instead.
                firstCharRange.MoveEnd(WdUnits.wdCharacter, 1);
                // When widening moved past the end of the original range (for example, a collapsed
                // range at the end of the story), the font of the original range is used instead.
                if (firstCharRange.End > range.End)
                    font = range.Font;
                else
                    font = firstCharRange.Font;
                return font.Size;
            }
            finally
            {
                if (font != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(font);
                if (firstCharRange != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(firstCharRange);
            }
        }// GetRangeFontSizeFromFirstChar().

        /// <summary>
        /// Gets the range of the last visible character in the specified range, skipping trailing
        /// breaks, tabs and whitespace characters.
        /// </summary>
        /// <param name="range">The range to check. Cannot be null.</param>
        /// <returns>The range of the last visible character, or a collapsed range if no such character is found.</returns>
        public static Microsoft.Office.Interop.Word.Range GetRangeLastVisibleCharRange(Microsoft.Office.Interop.Word.Range range)
        {
            if (range == null)
                throw new ArgumentNullException("range");

            Microsoft.Office.Interop.Word.Range charRange = null;
            // The found range is handed to the caller, who owns it and must release it. It is
            // released here only when an exception leaves the method.
            bool releaseCharRange = true;
            try
            {
                charRange = range.Duplicate;
                charRange.Collapse(WdCollapseDirection.wdCollapseEnd);
                int rangeStart = range.Start;
                while (true)
                {
                    // MoveStart returns 0 at the start of the story. The collapsed range is then
                    // returned as "no visible character".
                    if (charRange.MoveStart(WdUnits.wdCharacter, -1) == 0)
                    {
                        releaseCharRange = false;
                        return charRange;
                    }
                    // The range never steps before the start of the original range. A collapsed
                    // range at that start means no visible character was found.
                    if (charRange.Start < rangeStart)
                    {
                        releaseCharRange = false;
                        charRange.SetRange(rangeStart, rangeStart);
                        return charRange;
                    }
                    string charText = charRange.Text;
                    if (string.IsNullOrEmpty(charText))
                    {
                        releaseCharRange = false;
                        charRange.Collapse(WdCollapseDirection.wdCollapseEnd);
                        return charRange;
                    }
                    // If a single MoveStart step covers more than one position, it has stepped
                    // over a field. The search stops there instead of returning part of a field.
                    if (charRange.Start + 1 != charRange.End && RangeHasFields(charRange))
                    {
                        releaseCharRange = false;
                        charRange.Collapse(WdCollapseDirection.wdCollapseEnd);
                        return charRange;
                    }
                    char curChar = charText[0];
                    // Skip paragraph marks, line, page and column breaks, tabs, cell marks and spaces.
                    if (curChar != '\r' && curChar != '\v' && curChar != '\f' && curChar != (char)14
                        && curChar != '\t' && curChar != '\a' && !StringHelpers.IsSpace(curChar, false))
                    {
                        releaseCharRange = false;
                        // A footnote or endnote reference mark counts as the last visible item.
                        // The range is collapsed after the mark so the caller gets a position, not
                        // the mark itself.
                        if (curChar == (char)2) // Footnote/endnote reference mark.
                            charRange.Collapse(WdCollapseDirection.wdCollapseEnd);
                        return charRange;
                    }
                    // The search steps one character backward each time: breaks, tabs, cell marks
                    // and spaces are skipped.
                    charRange.Collapse(WdCollapseDirection.wdCollapseStart);
                }
            }
            finally
            {
                if (releaseCharRange && charRange != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(charRange);
            }
        }// GetRangeLastVisibleCharRange().

        #endregion Font Sizes and Visible Characters

        #region Content Controls and Documents

        /// <summary>
        /// Checks if the specified range contains any content control matching the specified conditions.
        /// </summary>
        /// <param name="range">The range to check. Cannot be null.</param>
        /// <param name="wordVersion">Word version number; content controls are supported since Word 2007 (12).</param>
        /// <param name="contentControlMatcher">The function that checks a content control.</param>
        /// <returns><c>true</c> if a matching content control is found, otherwise <c>false</c>.</returns>
        public static bool RangeHasAnyContentControlsMatchingConditions(Microsoft.Office.Interop.Word.Range range,
                                                                        int wordVersion,
                                                                        Predicate<object> contentControlMatcher)
        {
            if (range == null)
                throw new ArgumentNullException("range");
            // Content controls exist only from version 12 on. Older versions always return false.
            if (wordVersion < WordConstants.Word2007)
                return false;

            object contentControls = null;
            object contentControl = null;
            try
            {
                // ContentControls is read late-bound, so this code also loads against interop
                // versions that lack it.
                contentControls = range.GetType().InvokeMember("ContentControls"
                                                              , BindingFlags.GetProperty, null
                                                              , range, null);
                if (contentControls == null)
                    return false;

                object countValue = contentControls.GetType().InvokeMember("Count"
                                                                          , BindingFlags.GetProperty, null
                                                                          , contentControls, null);
                if (countValue == null)
                    return false;

                int count = (int)countValue;
                if (count == 0)
                    return false;

                // Content controls use 1-based indexing.
                for (int i = 1; i <= count; i++)
                {
                    contentControl = contentControls.GetType().InvokeMember("Item"
                                                                           , BindingFlags.InvokeMethod, null
                                                                           , contentControls, new object[] { i });
                    if (contentControl != null)
                    {
                        try
                        {
                            if (contentControlMatcher(contentControl))
                                return true;
                        }
                        finally
                        {
                            // Each item is released right after it is checked. Setting the
                            // reference to null keeps the outer finally from releasing it again.
                            JaldeNia.Office.OfficeHelpers.ReleaseComObject(contentControl);
                            contentControl = null;
                        }
                    }
                }
            }
            finally
            {
                if (contentControl != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(contentControl);
                if (contentControls != null)
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(contentControls);
            }
            return false;
        }// RangeHasAnyContentControlsMatchingConditions().

        /// <summary>
        /// Checks if the specified range contains any content control with locked contents.
        /// </summary>
        /// <param name="range">The range to check. Cannot be null.</param>
        /// <param name="wordVersion">Word version number.</param>
        /// <returns><c>true</c> if a locked content control is found, otherwise <c>false</c>.</returns>
        public static bool RangeHasAnyLockedContentControls(Microsoft.Office.Interop.Word.Range range, int wordVersion)
        {
            return RangeHasAnyContentControlsMatchingConditions(range, wordVersion, ContentControlLocked);
        }

        /// <summary>
        /// Checks if the contents of the specified content control are locked.
        /// </summary>
        /// <param name="contentControl">The content control. Cannot be null.</param>
        /// <returns><c>true</c> if the contents are locked, otherwise <c>false</c>.</returns>
        private static bool ContentControlLocked(object contentControl)
        {
            if (contentControl == null)
                throw new ArgumentNullException("contentControl");

            object lockContents = contentControl.GetType().InvokeMember("LockContents"
                                                                       , BindingFlags.GetProperty, null
                                                                       , contentControl, null);
            // A missing value counts as unlocked.
            return lockContents != null && (bool)lockContents;
        }

        /// <summary>
        /// Determines whether the specified exception thrown while opening a document can be recovered from.
        /// </summary>
        /// <param name="ex">The exception to check. Can be null.</param>
        /// <returns><see cref="ExceptionRecoveryType.Recoverable"/> for documents with restricted permissions,
        /// otherwise <see cref="ExceptionRecoveryType.NonRecoverable"/>.</returns>
        public static ExceptionRecoveryType GetDocumentOpenExceptionRecoveryType(Exception ex)
        {
            if (ex == null)
                return ExceptionRecoveryType.NonRecoverable;

            AggregateException aggregateException = ex as AggregateException;
            if (aggregateException != null)
            {
                // An aggregate is recoverable if any one of its inner exceptions is.
                foreach (Exception innerException in aggregateException.InnerExceptions)
                {
                    if (IsRestrictedPermissionDocumentException(innerException))
                        return ExceptionRecoveryType.Recoverable;
                }
            }
            else if (IsRestrictedPermissionDocumentException(ex))
            {
                return ExceptionRecoveryType.Recoverable;
            }
            return ExceptionRecoveryType.NonRecoverable;
        }

        /// <summary>
        /// Checks if the specified exception is thrown for a document with restricted permissions.
        /// </summary>
        /// <param name="ex">The exception to check. Can be null.</param>
        /// <returns><c>true</c> if the exception is the restricted permission COM error, otherwise <c>false</c>.</returns>
        public static bool IsRestrictedPermissionDocumentException(Exception ex)
        {
            COMException comException = ex as COMException;
            // Only this one COM error code counts as recoverable. Every other exception counts as
            // non-recoverable.
            if (comException != null && comException.ErrorCode == WordConstants.ErrorCodeDocumentProtected)
                return true;
            return false;
        }

        /// <summary>
        /// Gets the Flat OPC XML of the specified range.
        /// </summary>
        /// <param name="range">The range. Cannot be null.</param>
        /// <returns>The XML string, or <c>null</c> if it is not available.</returns>
        public static string GetWordOpenXML(this Microsoft.Office.Interop.Word.Range range)
        {
            if (range == null)
                throw new ArgumentNullException("range");

            // WordOpenXML is read late-bound, so older interop versions without it still load.
            object xml = range.GetType().InvokeMember("WordOpenXML"
                                                     , BindingFlags.GetProperty, null
                                                     , range, null);
            if (xml != null)
                return xml as string ?? string.Empty;
            return null;
        }

        /// <summary>
        /// Gets the Flat OPC XML of the specified document.
        /// </summary>
        /// <param name="document">The document. Cannot be null.</param>
        /// <returns>The XML string, or <c>null</c> if it is not available.</returns>
        public static string GetWordOpenXML(this Microsoft.Office.Interop.Word.Document document)
        {
            if (document == null)
                throw new ArgumentNullException("document");

            object xml = document.GetType().InvokeMember("WordOpenXML"
                                                        , BindingFlags.GetProperty, null
                                                        , document, null);
            if (xml != null)
                return xml as string ?? string.Empty;
            return null;
        }

        /// <summary>
        /// Gets the Flat OPC XML of the specified selection.
        /// </summary>
        /// <param name="selection">The selection. Cannot be null.</param>
        /// <returns>The XML string, or <c>null</c> if it is not available.</returns>
        public static string GetWordOpenXML(this Microsoft.Office.Interop.Word.Selection selection)
        {
            if (selection == null)
                throw new ArgumentNullException("selection");

            object xml = selection.GetType().InvokeMember("WordOpenXML"
                                                         , BindingFlags.GetProperty, null
                                                         , selection, null);
            if (xml != null)
                return xml as string ?? string.Empty;
            return null;
        }

        /// <summary>
        /// Checks if the specified document is protected.
        /// </summary>
        /// <param name="document">The document to check. Cannot be null.</param>
        /// <returns><c>true</c> if the document has any protection, otherwise <c>false</c>.</returns>
        public static bool IsProtectedDocument(Microsoft.Office.Interop.Word.Document document)
        {
            if (document == null)
                throw new ArgumentNullException("document");

            return document.ProtectionType != WdProtectionType.wdNoProtection;
        }

        #endregion Content Controls and Documents
    }
}
