using System;
using System.Collections.Generic;

namespace MinoVel
{
  /// <summary>
  /// A memory storage class for a document's conversion report that lists what
  /// needs to be changed.
  /// </summary>
  internal class PfcDocumentContentReport
  {
    /// <summary>
    /// Constructor.
    /// </summary>
    private PfcDocumentContentReport()
    {
    }

    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="documentPath">The full path of the document this class is about.</param>
    public PfcDocumentContentReport(string documentPath)
    {
      // An empty path is refused as well as null, both with ArgumentNullException; Analyze always
      // passes at least the document name.
      if (String.IsNullOrEmpty(documentPath))
        throw new ArgumentNullException("documentPath");
      DocumentPath = documentPath;
    }

    #region Properties

    /// <summary>
    /// The full path to the document.
    /// </summary>
    public string DocumentPath { get; private set; }

    /// <summary>
    /// True if we found any issues we thought were of importance that we had to fix or report.
    /// False if not.
    /// </summary>
    public bool HasFoundIssues
    {
      get
      {
        // Hidden text, highlighted text and optional hyphens are judged by their run counts, not
        // by their location lists, so a count above zero counts as an issue even with an empty
        // list.
        if (_tabIssues != null && _tabIssues.Count > 0)
          return true;
        if (_zwnjIssues != null && _zwnjIssues.Count > 0)
          return true;
        if (_zwspIssues != null && _zwspIssues.Count > 0)
          return true;
        // The count setters reject negatives, so a count above zero is the same as a count that is
        // not zero.
        if (_hiddenTextCount > 0)
          return true;
        if (_highlightedTextCount > 0)
          return true;
        if (_optionalHyphenCount > 0)
          return true;
        if (_varParaIssues != null && _varParaIssues.Count > 0)
          return true;
        if (_falseTocIssues != null && _falseTocIssues.Count > 0)
          return true;
        if (_spaceIssues != null && _spaceIssues.Count > 0)
          return true;
        if (_redundantBookmarkIssues != null &&
          _redundantBookmarkIssues.Count > 0)
          return true;
        if (_rowHeightIssues != null &&
          _rowHeightIssues.Count > 0)
          return true;
        if (_footnoteShiftBeforePunctIssues != null &&
          _footnoteShiftBeforePunctIssues.Count > 0)
          return true;
        if (_footnoteShiftAfterPunctIssues != null &&
          _footnoteShiftAfterPunctIssues.Count > 0)
          return true;
        return false;
      }
    }

    /// <summary>
    /// The number of issues found in the document that can be reported
    /// atomically.
    /// </summary>
    /// <remarks>This does not include hidden text, highlighted text and optional hyphens.</remarks>
    public int IndividualIssueCount
    {
      get
      {
        // Tested against null only, so reading this never creates the lazy lists as the property
        // getters would.
        int retval = 0;
        if (_tabIssues != null)
          retval += _tabIssues.Count;
        if (_zwnjIssues != null)
          retval += _zwnjIssues.Count;
        if (_zwspIssues != null)
          retval += _zwspIssues.Count;
        if (_varParaIssues != null)
          retval += _varParaIssues.Count;
        if (_falseTocIssues != null)
          retval += _falseTocIssues.Count;
        if (_spaceIssues != null)
          retval += _spaceIssues.Count;
        if (_redundantBookmarkIssues != null)
          retval += _redundantBookmarkIssues.Count;
        if (_rowHeightIssues != null)
          retval += _rowHeightIssues.Count;
        if (_footnoteShiftBeforePunctIssues != null)
          retval += _footnoteShiftBeforePunctIssues.Count;
        if (_footnoteShiftAfterPunctIssues != null)
          retval += _footnoteShiftAfterPunctIssues.Count;
        return retval;
      }
    }

    /// <summary>
    /// The number of non-specific issues found in the document.
    /// </summary>
    /// <remarks>This includes the run counts of hidden text, highlighted text and optional hyphens.</remarks>
    public int FoundIssueCount
    {
      get
      {
        // Adds the three run counts to the individual issues; for example 2 tab issues plus 5
        // hidden runs gives 7, and any hidden-text locations are not added on top.
        int retval = 0;
        if (_tabIssues != null)
          retval += _tabIssues.Count;
        if (_zwnjIssues != null)
          retval += _zwnjIssues.Count;
        if (_zwspIssues != null)
          retval += _zwspIssues.Count;
        if (_hiddenTextCount > 0)
          retval += _hiddenTextCount;
        if (_highlightedTextCount > 0)
          retval += _highlightedTextCount;
        if (_optionalHyphenCount > 0)
          retval += _optionalHyphenCount;
        if (_varParaIssues != null)
          retval += _varParaIssues.Count;
        if (_falseTocIssues != null)
          retval += _falseTocIssues.Count;
        if (_spaceIssues != null)
          retval += _spaceIssues.Count;
        if (_redundantBookmarkIssues != null)
          retval += _redundantBookmarkIssues.Count;
        if (_rowHeightIssues != null)
          retval += _rowHeightIssues.Count;
        if (_footnoteShiftBeforePunctIssues != null)
          retval += _footnoteShiftBeforePunctIssues.Count;
        if (_footnoteShiftAfterPunctIssues != null)
          retval += _footnoteShiftAfterPunctIssues.Count;
        return retval;
      }
    }

    /// <summary>
    /// The tab issues found in the document.
    /// </summary>
    public List<PfcMatchRecord> TabIssues
    {
      get
      {
        // on access, this is loaded
        if (_tabIssues == null)
          _tabIssues = new List<PfcMatchRecord>();
        return _tabIssues;
      }
      set { _tabIssues = value; }
    }

    /// <summary>
    /// The zero-width-non-joiner issues found in the document.
    /// </summary>
    public List<PfcMatchRecord> ZwnjIssues
    {
      get
      {
        // on access, this is loaded
        if (_zwnjIssues == null)
          _zwnjIssues = new List<PfcMatchRecord>();
        return _zwnjIssues;
      }
      set { _zwnjIssues = value; }
    }

    /// <summary>
    /// The zero-width-space issues found in the document.
    /// </summary>
    public List<PfcMatchRecord> ZwspIssues
    {
      get
      {
        // on access, this is loaded
        if (_zwspIssues == null)
          _zwspIssues = new List<PfcMatchRecord>();
        return _zwspIssues;
      }
      set { _zwspIssues = value; }
    }

    /// <summary>
    /// The number of runs of hidden text found in the document.
    /// </summary>
    public int HiddenTextCount
    {
      get { return _hiddenTextCount; }
      set
      {
        // Negative counts are rejected so the sums in HasFoundIssues and FoundIssueCount stay
        // meaningful.
        if (value < 0)
          throw new ArgumentOutOfRangeException("value");
        _hiddenTextCount = value;
      }
    }

    /// <summary>
    /// The locations of the hidden-text issues found in the document.
    /// </summary>
    public List<PfcMatchRecord> HiddenTextIssues
    {
      get
      {
        // on access, this is loaded
        if (_hiddenTextIssues == null)
          _hiddenTextIssues = new List<PfcMatchRecord>();
        return _hiddenTextIssues;
      }
      set { _hiddenTextIssues = value; }
    }

    /// <summary>
    /// The number of runs of highlighted text found in the document.
    /// </summary>
    public int HighlightedTextCount
    {
      get { return _highlightedTextCount; }
      set
      {
        if (value < 0)
          throw new ArgumentOutOfRangeException("value");
        _highlightedTextCount = value;
      }
    }

    /// <summary>
    /// The locations of the highlighted-text issues found in the document.
    /// </summary>
    public List<PfcMatchRecord> HighlightedTextIssues
    {
      get
      {
        // on access, this is loaded
        if (_highlightedTextIssues == null)
          _highlightedTextIssues = new List<PfcMatchRecord>();
        return _highlightedTextIssues;
      }
      set { _highlightedTextIssues = value; }
    }

    /// <summary>
    /// The number of runs of optional-hyphen found in the document.
    /// </summary>
    public int OptionalHyphenCount
    {
      get { return _optionalHyphenCount; }
      set
      {
        if (value < 0)
          throw new ArgumentOutOfRangeException("value");
        _optionalHyphenCount = value;
      }
    }

    /// <summary>
    /// The locations of the optional-hyphen issues found in the document.
    /// </summary>
    public List<PfcMatchRecord> OptionalHyphenIssues
    {
      get
      {
        // on access, this is loaded
        if (_optionalHyphenIssues == null)
          _optionalHyphenIssues = new List<PfcMatchRecord>();
        return _optionalHyphenIssues;
      }
      set { _optionalHyphenIssues = value; }
    }

    /// <summary>
    /// The paragraph format issues found in the document.
    /// </summary>
    public List<PfcMatchRecord> VarParaIssues
    {
      get
      {
        // on access, this is loaded
        if (_varParaIssues == null)
          _varParaIssues = new List<PfcMatchRecord>();
        return _varParaIssues;
      }
      set { _varParaIssues = value; }
    }

    /// <summary>
    /// The "false" TOC issues found in the document.
    /// </summary>
    public List<PfcMatchRecord> FalseTocIssues
    {
      get
      {
        // on access, this is loaded
        if (_falseTocIssues == null)
          _falseTocIssues = new List<PfcMatchRecord>();
        return _falseTocIssues;
      }
      set { _falseTocIssues = value; }
    }

    /// <summary>
    /// The excessive-space issues found in the document.
    /// </summary>
    public List<PfcMatchRecord> SpaceIssues
    {
      get
      {
        // on access, this is loaded
        if (_spaceIssues == null)
          _spaceIssues = new List<PfcMatchRecord>();
        return _spaceIssues;
      }
      set { _spaceIssues = value; }
    }

    /// <summary>
    /// The redundant bookmark issues found in the document.
    /// </summary>
    public List<PfcMatchRecord> RedundantBookmarkIssues
    {
      get
      {
        // on access, this is loaded
        if (_redundantBookmarkIssues == null)
          _redundantBookmarkIssues = new List<PfcMatchRecord>();
        return _redundantBookmarkIssues;
      }
      set { _redundantBookmarkIssues = value; }
    }

    /// <summary>
    /// The row height issues found in the document.
    /// </summary>
    public List<PfcMatchRecord> RowHeightIssues
    {
      get
      {
        // on access, this is loaded
        if (_rowHeightIssues == null)
          _rowHeightIssues = new List<PfcMatchRecord>();
        return _rowHeightIssues;
      }
      set { _rowHeightIssues = value; }
    }

    /// <summary>
    /// The footnote shift before punctuation issues found in the document.
    /// </summary>
    public List<PfcMatchRecord> FootnoteShiftBeforePunctuationIssues
    {
      get
      {
        // on access, this is loaded
        if (_footnoteShiftBeforePunctIssues == null)
          _footnoteShiftBeforePunctIssues = new List<PfcMatchRecord>();
        return _footnoteShiftBeforePunctIssues;
      }
      set { _footnoteShiftBeforePunctIssues = value; }
    }

    /// <summary>
    /// The footnote shift after punctuation issues found in the document.
    /// </summary>
    public List<PfcMatchRecord> FootnoteShiftAfterPunctuationIssues
    {
      get
      {
        // on access, this is loaded
        if (_footnoteShiftAfterPunctIssues == null)
          _footnoteShiftAfterPunctIssues = new List<PfcMatchRecord>();
        return _footnoteShiftAfterPunctIssues;
      }
      set { _footnoteShiftAfterPunctIssues = value; }
    }

    #endregion

    // these are only loaded when needed
    List<PfcMatchRecord> _tabIssues;
    List<PfcMatchRecord> _zwnjIssues;
    List<PfcMatchRecord> _zwspIssues;
    int _hiddenTextCount;
    List<PfcMatchRecord> _hiddenTextIssues;
    int _highlightedTextCount;
    List<PfcMatchRecord> _highlightedTextIssues;
    int _optionalHyphenCount;
    List<PfcMatchRecord> _optionalHyphenIssues;
    List<PfcMatchRecord> _varParaIssues;
    List<PfcMatchRecord> _falseTocIssues;
    List<PfcMatchRecord> _spaceIssues;
    List<PfcMatchRecord> _redundantBookmarkIssues;
    List<PfcMatchRecord> _rowHeightIssues;
    List<PfcMatchRecord> _footnoteShiftBeforePunctIssues;
    List<PfcMatchRecord> _footnoteShiftAfterPunctIssues;
  }
}
