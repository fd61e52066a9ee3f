/*
 * Collects symbolization rule matches for a Word range by running up to four sources (an
 * excessive-space finder, a symbol finder, a text finder and a per-paragraph processor) and
 * merging their results. ConfigureFromProfile must run first: it builds those helpers, records
 * which ones the profile activates and wires the paragraph processor into a forward paragraph
 * enumerator. Each Process call wraps every match in a visible record and sorts the records with
 * MatchComparer by position and rule specificity. FilterMatches then hides records covered by an
 * earlier one and attaches them to it. Records accumulate across calls, and the AppObject,
 * ProgressObject and CancellationToken setters push their values down to the helpers.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Word = Microsoft.Office.Interop.Word;
using JaldeNia.Progress;
using JaldeNia.Office.Word;


namespace MinoVel
{
    /// <summary>
    /// The class of range processor for symbolization.
    /// </summary>
    class SymbolizerRangeProcessor : SymbolizerRangeProcessorBase
    {
        /// <summary>
        /// Specificity given to GlobalNbspsAfterNumberedNoun in GetRuleSpecificityIndex; lower
        /// values sort first among matches at the same start.
        /// </summary>
        private const int DEF_NBSP_RULE_SPECIFICITY = 51;
        /// <summary>
        /// Holds records from every Process call since the last ClearMatches; each call appends its
        /// sorted, filtered batch.
        /// </summary>
        private List<SymbolizerRuleMatchRecord> _matchList;
        private SymbolizerExcessiveSpaceFinder _spaceFinder;
        private SymbolizerRangeSymbolFinder _symbolFinder;
        private SymbolizerRangeTextFinder _textFinder;
        private SymbolizerParagraphRangeProcessor _paraProcessor;
        /// <summary>
        /// Created only when the paragraph processor validates; it walks paragraphs and hands each
        /// one to _paraProcessor.
        /// </summary>
        private ParagraphRangeEnumerator _paraEnumerator;
        private bool _useSymbolFinder;
        private bool _useTextFinder;
        private bool _useParaProcessor;
        private bool _useSpaceFinder;
        private MatchComparer _comparer;
        private string _docLanguage = string.Empty;
        private Word.Application _appObject;
        private int _wordVersion;
        /// <summary>
        /// Counts Process calls that finished without cancellation.
        /// </summary>
        private int _processedCount;




        //methods
        private SymbolizerRangeProcessor()
        {
        }


        public SymbolizerRangeProcessor(string docLanguage, int wordVersion)
        {
            _docLanguage = docLanguage;
            _wordVersion = wordVersion;
            _matchList = new List<SymbolizerRuleMatchRecord>();
            _comparer = new MatchComparer();
        }



        #region === OBJECT PROPERTIES ===

        /// <summary>
        /// The setter also updates every helper already created, and CreateObjects passes the
        /// current value to helpers built later, so either call order leaves them in step.
        /// </summary>
        public override Word.Application AppObject
        {
            get { return _appObject; }
            set
            {
                _appObject = value;
                if (_paraProcessor != null)
                {
                    _paraProcessor.AppObject = _appObject;
                }
                if (_symbolFinder != null)
                {
                    _symbolFinder.AppObject = _appObject;
                }
                if (_spaceFinder != null)
                {
                    _spaceFinder.AppObject = _appObject;
                }
                if (_textFinder != null)
                {
                    _textFinder.AppObject = _appObject;
                }
            }
        }


        public int WordVersion
        {
            get { return _wordVersion; }
            set { _wordVersion = value; }
        }

        #endregion




        #region === DATA ACCESS METHODS ===

        public override void ConfigureFromProfile(SymbolizerProfile profile, List<string> langFilter = null)
        {
            if (profile == null)
            {
                throw new ArgumentNullException("profile");
            }

            CreateObjects(profile, langFilter);
        }


        /// <summary>
        /// Releasing is opt-in: pass true only when no caller still uses the matched Word ranges.
        /// Records with a null Match are skipped.
        /// </summary>
        public void ClearMatches(bool releaseComObjects = false)
        {
            if (releaseComObjects && _matchList != null && _matchList.Count > 0)
            {
                foreach (SymbolizerRuleMatchRecord rmr in _matchList)
                {
                    if (rmr.Match != null)
                    {
                        rmr.Match.ReleaseComObjects();
                    }
                }
            }
            _matchList = new List<SymbolizerRuleMatchRecord>();
        }


        public List<SymbolizerRuleMatchRecord> Matches
        {
            get { return _matchList ?? new List<SymbolizerRuleMatchRecord>(); }
        }
        #endregion



        #region === MULTISTEP OBJECT METHODS ===

        /// <summary>
        /// The setter dereferences the finders, so ConfigureFromProfile must have run first; the
        /// enumerator gets the value only when paragraph processing is on, because only then does
        /// it exist.
        /// </summary>
        public override MultiStepProgress ProgressObject
        {
            get
            {
                return _progressObject;
            }
            set
            {
                _progressObject = value;
                _spaceFinder.ProgressObject = _progressObject;
                _symbolFinder.ProgressObject = _progressObject;
                _textFinder.ProgressObject = _progressObject;
                if (_useParaProcessor)
                {
                    _paraEnumerator.ProgressObject = _progressObject;
                }
            }
        }


        /// <summary>
        /// Like ProgressObject, the setter needs the finders to exist and forwards the token to the
        /// enumerator only when paragraph processing is on.
        /// </summary>
        public override CancellationToken CancellationToken
        {
            get
            {
                return base.CancellationToken;
            }
            set
            {
                base.CancellationToken = value;
                _spaceFinder.CancellationToken = value;
                _symbolFinder.CancellationToken = value;
                _textFinder.CancellationToken = value;
                if (_useParaProcessor)
                {
                    _paraEnumerator.CancellationToken = value;
                }
            }
        }


        /// <summary>
        /// Fails until ConfigureFromProfile has created all four helpers, and fails when the
        /// profile activates none of them.
        /// </summary>
        public override bool Validate()
        {
            if (_symbolFinder == null || _textFinder == null || _paraProcessor == null || _spaceFinder == null)
            {
                return false;
            }

            if (!_useTextFinder && !_useSymbolFinder && !_useParaProcessor && !_useSpaceFinder)
            {
                return false;
            }

            return true;
        }
        #endregion



        #region === RANGE PROCESSING METHODS ===

        public bool UseTextFinder
        {
            get { return _useTextFinder; }
        }

        public bool UseSpaceFinder
        {
            get { return _useSpaceFinder; }
        }

        public bool UseSymbolFinder
        {
            get { return _useSymbolFinder; }
        }

        public bool UseParaProcessor
        {
            get { return _useParaProcessor; }
        }

        public int ProcessedCount
        {
            get { return _processedCount; }
        }


        /// <summary>
        /// Returns false for a null range, or when cancellation was requested after the batch was
        /// stored; ProcessedCount grows only on a true result.
        /// </summary>
        public override bool Process(Word.Range range, WordDocumentSelection selection)
        {
            if (range == null)
            {
                return false;
            }

            List<SymbolizerRuleMatchRecord> tmpMatches = new List<SymbolizerRuleMatchRecord>();

            // Each active source's matches become visible records; FilterMatches may hide some of
            // them later.
            if (_useSpaceFinder)
            {
                List<ISymbolizerRuleMatch> spaceMatches = _spaceFinder.Search(range, selection);
                if (spaceMatches != null && spaceMatches.Count > 0)
                {
                    foreach(ISymbolizerRuleMatch spaceMatch in spaceMatches)
                    {
                        tmpMatches.Add(new SymbolizerRuleMatchRecord()
                        {
                            Match = spaceMatch,
                            IsVisible = true
                        });
                    }
                }
            }

            if (_useSymbolFinder)
            {
                List<ISymbolizerRuleMatch> symbolMatches = _symbolFinder.Search(range, selection);
                if (symbolMatches != null && symbolMatches.Count > 0)
                {
                    foreach(ISymbolizerRuleMatch symbolMatch in symbolMatches)
                    {
                        tmpMatches.Add(new SymbolizerRuleMatchRecord()
                        {
                            Match = symbolMatch,
                            IsVisible = true
                        });
                    }
                }
            }

            if (_useTextFinder)
            {
                List<ISymbolizerRuleMatch> textMatches = _textFinder.Search(range, selection);
                if (textMatches != null && textMatches.Count > 0)
                {
                    foreach(ISymbolizerRuleMatch textMatch in textMatches)
                    {
                        tmpMatches.Add(new SymbolizerRuleMatchRecord()
                        {
                            Match = textMatch,
                            IsVisible = true
                        });
                    }
                }
            }

            if (_useParaProcessor)
            {
                WordHelpers.ChangeRangeTextRetrievalOptions(range, true, false);
                // The paragraph processor's list is reset without releasing, because matches from
                // earlier calls are still referenced by records in _matchList.
                _paraProcessor.ClearMatches(false);
                // The enumerator walks the range forward, skips empty paragraphs and does not stop
                // on success, calling _paraProcessor.Process for each paragraph so that its
                // Matches fill up.
                _paraEnumerator.Process(range, selection);

                foreach (ISymbolizerRuleMatch paraMatch in _paraProcessor.Matches)
                {
                    tmpMatches.Add(new SymbolizerRuleMatchRecord()
                    {
                        Match = paraMatch,
                        IsVisible = true
                    });
                }
            }


            // Sorting and filtering need at least two records, and FilterMatches relies on the
            // order that MatchComparer produces.
            if (tmpMatches.Count > 1)
            {
                tmpMatches.Sort(_comparer);

                FilterMatches(tmpMatches);
            }

            foreach (SymbolizerRuleMatchRecord rmr in tmpMatches)
            {
            }

            // Records are stored before the cancellation check, so a cancelled call still keeps
            // its batch.
            _matchList.AddRange(tmpMatches);

            if (this.IsCancelled)
            {
                return false;
            }

            _processedCount++;
            return true;
        }


        /// <summary>
        /// Creates helper objects: finders and other
        /// </summary>
        /// <param name="profile">XML profile associated with the finders</param>
        private void CreateObjects(SymbolizerProfile profile, List<string> langFilter = null)
        {
            // Each finder receives the current application object before it is configured.
            _spaceFinder = new SymbolizerExcessiveSpaceFinder();
            _spaceFinder.AppObject = _appObject;
            _spaceFinder.ConfigureFromProfile(profile, langFilter);

            _symbolFinder = new SymbolizerRangeSymbolFinder();
            _symbolFinder.AppObject = _appObject;
            _symbolFinder.ConfigureFromProfile(profile, langFilter);

            _textFinder = new SymbolizerRangeTextFinder();
            _textFinder.AppObject = _appObject;
            _textFinder.ConfigureFromProfile(profile, langFilter);

            _paraProcessor = new SymbolizerParagraphRangeProcessor(_docLanguage);
            _paraProcessor.WordVersion = _wordVersion;
            _paraProcessor.AppObject = _appObject;
            _paraProcessor.ConfigureFromProfile(profile, langFilter);

            _useSpaceFinder = _spaceFinder.IsActivated;
            _useSymbolFinder = _symbolFinder.IsActivated;
            _useTextFinder = _textFinder.IsActivated;
            // The paragraph processor counts as in use when its Validate reports an active finder,
            // not through an IsActivated flag.
            _useParaProcessor = _paraProcessor.Validate();

            if (_useParaProcessor)
            {
                _paraEnumerator = new ParagraphRangeEnumerator();
                _paraEnumerator.Direction = ProcessingDirection.Forward;
                _paraEnumerator.ExitOnSuccess = false;
                _paraEnumerator.ProcessEmptyParagraphs = false;
                _paraEnumerator.RangeProcessor = _paraProcessor;
            }
        }



        /// <summary>
        /// Walks backward from the second-to-last record and lets each record absorb later ones
        /// that start at its start, start inside its span, or are zero-length at its end while it
        /// inserts after itself. The inner loop stops at the first later record that fits none of
        /// these. Example: A(start 0, length 10), B(2, 5), C(3, 1): at i=1, B hides C; at i=0, A
        /// hides B, and C, already hidden, stays attached only to B.
        /// </summary>
        private void FilterMatches(List<SymbolizerRuleMatchRecord> matches)
        {
            if (matches == null || matches.Count <= 1)
            {
                return;
            }

            for (int i = matches.Count - 2; i >= 0; i--)
            {
                SymbolizerRuleMatchRecord lmr = matches[i];
                for (int j = i + 1; j < matches.Count; j++)
                {
                    //check if two matches start at the same position which is almost always equals to having completely 
                    //identical matches, as they are sorted descending by length as well
                    if (lmr.Start == matches[j].Start)
                    {
                        // An already hidden record is not attached again, so each hidden record
                        // belongs to the first, highest-index record that claimed it.
                        if (matches[j].IsVisible)
                        {
                            matches[j].IsVisible = false;
                            lmr.AddHiddenMatch(matches[j]);
                        }
                        continue;
                    }

                    //we're here if the second match starts later inside the first match
                    if (matches[j].Start < lmr.Start + lmr.Length)
                    {
                        if (matches[j].IsVisible)
                        {
                            matches[j].IsVisible = false;
                            lmr.AddHiddenMatch(matches[j]);
                        }
                        continue;
                    }

                    //a point match right at the end of a first match that inserts after it
                    if (matches[j].Start != lmr.Start + lmr.Length || matches[j].Length != 0 ||
                        lmr.Length <= 0 || lmr.Match.ModificationSide != MatchModificationSide.InsertAfter)
                    {
                        break;
                    }

                    if (matches[j].IsVisible)
                    {
                        matches[j].IsVisible = false;
                        lmr.AddHiddenMatch(matches[j]);
                    }
                }
            }
        }



        /// <summary>
        /// Orders records by start ascending. At equal starts, a non-empty InsertBefore record goes
        /// before a zero-length one; otherwise the lower specificity index comes first, then the
        /// greater Length, then the longer phrase when both records have one. Example: two records
        /// at start 5 with lengths 0 and 4, the second InsertBefore, compare as 1, so the length-4
        /// record comes first.
        /// </summary>
        private class MatchComparer : IComparer<SymbolizerRuleMatchRecord>
        {
            public int Compare(SymbolizerRuleMatchRecord x, SymbolizerRuleMatchRecord y)
            {
                int result = x.Start.CompareTo(y.Start);
                if (result == 0)
                {
                    if (x.Length == 0)
                    {
                        if (y.Length > 0 &&
                            y.Match.ModificationSide == MatchModificationSide.InsertBefore)
                        {
                            return 1;
                        }
                    }
                    else if (y.Length == 0 && x.Length > 0 &&
                        x.Match.ModificationSide == MatchModificationSide.InsertBefore)
                    {
                        return -1;
                    }

                    result = GetRuleSpecificityIndex(x.Match.Rule).CompareTo(GetRuleSpecificityIndex(y.Match.Rule));
                    if (result == 0)
                    {
                        result = y.Length.CompareTo(x.Length);
                        if (result == 0 && x.Match.Phrase != null && y.Match.Phrase != null)
                        {
                            result = y.Match.Phrase.Length.CompareTo(x.Match.Phrase.Length);
                        }
                    }
                }
                return result;
            }



            /// <summary>
            /// to make nbsp glueing rules with specificity 50 go after all regular rules
            /// </summary>
            private int GetRuleSpecificityIndex(SymbolizerRuleType ruleType)
            {
                // Listed rules get fixed indexes from 1 to 131, and three nbsp rules share 90, so
                // they fall back to length order. Any other rule gets its numeric enum value plus
                // 500; for example, a value of 3 gives 503, which sorts after every listed index.
                switch (ruleType)
                {
                    case SymbolizerRuleType.EngNbspGlueDayMonth:
                        return 1;
                    case SymbolizerRuleType.RusNbspGlueDayMonth:
                        return 11;
                    case SymbolizerRuleType.RusNbspGlueYearAbbrevToDate:
                        return 21;
                    case SymbolizerRuleType.RusNbspGlueYearAbbrevToYear:
                        return 31;
                    case SymbolizerRuleType.RusNbspGlueInitials:
                        return 41;
                    case SymbolizerRuleType.GlobalSymbolsDegreeSign:
                        return 42;

                    case SymbolizerRuleType.GlobalNbspsAfterNumberedNoun:
                        return DEF_NBSP_RULE_SPECIFICITY;
                    case SymbolizerRuleType.GlobalNbspsBeforeUom:
                        return 61;
                    case SymbolizerRuleType.GlobalNbspsBeforeTitle:
                        return 71;
                    case SymbolizerRuleType.GlobalNbspsBeforeParticle:
                        return 81;
                    case SymbolizerRuleType.GlobalNbspsAfterPreposition:
                        return 90;

                    case SymbolizerRuleType.GlobalNbspsInsidePhrase:
                        return 90;
                    case SymbolizerRuleType.GlobalNbspsReplacePhrase:
                        return 90;
                    case SymbolizerRuleType.GlobalSymbolsMultiplicationSign:
                        return 101;
                    case SymbolizerRuleType.FreNbspPunctAndGuillemets:
                        return 111;
                    case SymbolizerRuleType.FreNbspColon:
                        return 112;
                    case SymbolizerRuleType.GlobalInsertSpacesAroundSlash:
                        return 121;
                    case SymbolizerRuleType.GlobalNbspAsThousandSeparator:
                        return 131;

                    default:
                        return (int)ruleType + 500;
                }
            }
        }

        #endregion
    }
}
