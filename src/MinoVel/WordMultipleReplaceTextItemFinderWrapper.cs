/*
 * Finds the earliest match of a set of Word multiple-replace text items inside a range by running
 * two passes over one shared finder. The first pass searches plain text items, and the second runs
 * regular-expression items paragraph by paragraph through an enumerator that forwards each
 * paragraph to that same finder. After each pass the finder's first match is duplicated and the
 * finder's first-match state is cleared. The two candidates are then compared by Start, and the
 * earlier one is kept together with its item and, for a regex win, its replacement. The kept range
 * is adjusted against the story's fields, and progress is driven to the end of its step.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Microsoft.Office.Interop.Word;

using JaldeNia.Common;
using JaldeNia.DataStructures.RangeTree;
using JaldeNia.Office.Word;
using JaldeNia.Progress;
using WordApp = Microsoft.Office.Interop.Word.Application;

namespace MinoVel
{
    class WordMultipleReplaceTextItemFinderWrapper : WordRangeProcessorBase
    {
        #region Private fields

        /// <summary>
        /// Progress units reserved for work after the text pass, set to 15% of the unique text item
        /// count in SetupProgressObject.
        /// </summary>
        private int _textitemPostprocessingProgressValue;
        /// <summary>
        /// Paragraph count of the range, added to the progress step total only when the finder
        /// reports a valid regex.
        /// </summary>
        private int _regexProcessingStepParaCount;

        /// <summary>
        /// Serves both passes: it is called directly for plain text and is the enumerator's
        /// RangeProcessor for regex, so the items, progress and application settings are shared.
        /// </summary>
        private FirstWordMultipleReplaceTextItemFinder _finder;
        private ParagraphRangeEnumerator _paraEnumerator;

        /// <summary>
        /// Holds a COM range that is released by the FirstMatch setter or ReleaseFirstMatchObjects
        /// before it is replaced.
        /// </summary>
        private Range _firstMatchRange;
        private WordMultipleReplaceTextItem _firstMatchTextItem;
        private string _firstMatchRegexReplacement;

        #endregion

        #region Constructors

        /// <summary>
        /// The finder must exist before the enumerator is built, because the enumerator binds to it
        /// as its range processor.
        /// </summary>
        public WordMultipleReplaceTextItemFinderWrapper()
        {
            CreateFinderIfNull();
            CreateParagraphRangeEnumerator();
        }

        #endregion

        #region Public properties

        /// <summary>
        /// The getter returns null while no finder exists, and the setter creates the finder first
        /// so the value is not lost.
        /// </summary>
        public MultiStepProgress ProgressObject
        {
            get
            {
                return _finder == null ? null : _finder.ProgressObject;
            }
            set
            {
                CreateFinderIfNull();
                _finder.ProgressObject = value;
            }
        }

        // Текущий установленный объект прогресса считается доступным (..и включённым), 
        // если суб-объект _finder != null и ProgressObject != null.
        protected bool IsProgressObjectEnabled()
        {
            return _finder != null && _finder.ProgressObject != null;
        }

        /// <summary>
        /// Reads as 0 until a finder exists.
        /// </summary>
        public int WordVersion
        {
            get
            {
                return _finder == null ? 0 : _finder.WordVersion;
            }
            set
            {
                CreateFinderIfNull();
                _finder.WordVersion = value;
            }
        }

        public WordApp AppObject
        {
            get
            {
                return _finder == null ? null : _finder.AppObject;
            }
            set
            {
                CreateFinderIfNull();
                _finder.AppObject = value;
            }
        }

        public bool HasFailedItems
        {
            get { return _finder != null && _finder.HasFailedItems; }
        }

        /// <summary>
        /// This is an iterator, so it reflects the finder's failed items at enumeration time, not
        /// at the time of the call.
        /// </summary>
        public IEnumerable<Tuple<WordMultipleReplaceTextItem, SearchItemError>> FailedItemsInfo
        {
            get
            {
                if (_finder == null)
                    yield break;

                foreach (var item in _finder.FailedItemsInfo)
                    yield return item;
            }
        }

        public bool HasValidRegex
        {
            get { return _finder != null && _finder.HasValidRegex; }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// A null collection is ignored without creating the finder.
        /// </summary>
        public void AddTextItems(IEnumerable<WordMultipleReplaceTextItem> collection)
        {
            if (collection == null)
                return;

            CreateFinderIfNull();
            _finder.AddTextItems(collection);
        }

        public void ClearTextItems()
        {
            CreateFinderIfNull();
            _finder.ClearTextItems();
        }

        #endregion

        #region Extended public properties

        /// <summary>
        /// Позволяет обращаться к Range, чей Start минимален при первом обнаружении.
        /// </summary>
        public Range FirstMatch
        {
            get { return _firstMatchRange; }
            // Any held range is released first; assigning null only releases it.
            set
            {
                if (_firstMatchRange != null)
                {
                    JaldeNia.Office.OfficeHelpers.ReleaseComObject(_firstMatchRange);
                    _firstMatchRange = null;
                }

                if (value != null)
                    _firstMatchRange = value;
            }
        }

        public WordMultipleReplaceTextItem FirstMatchTextItem
        {
            get { return _firstMatchTextItem; }
            set { _firstMatchTextItem = value;  }
        }

        public string FirstMatchRegexReplacement
        {
            get { return _firstMatchRegexReplacement; }
            set { _firstMatchRegexReplacement = value; }
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Режим поиска: ищем оба элемента (обычный и регулярный) с сохранением первого из них.
        /// </summary>
        public override bool Process(Range range, WordDocumentSelection selection)
        {
            // Without a finder there is nothing to search, so the method reports no match.
            if (_finder == null)
                return false;

            bool foundItems = false;

            // Clears the previous result so a call that finds nothing leaves no stale match
            // behind.
            ReleaseFirstMatchObjects();
            SetupProgressObject(range);

            Range firstMatchNoRegexRange = null;
            WordMultipleReplaceTextItem firstMatchNoRegexTextItem = null;
            Range firstMatchRegexRange = null;
            WordMultipleReplaceTextItem firstMatchRegexTextItem = null;
            string firstMatchRegexReplacement = null;
            // Stays -1 when the text pass finds nothing; otherwise it takes the End of the text
            // match.
            int noRxProcessingStoryEnd = -1;

            _finder.CancellationToken = CancellationToken;
            try
            {
                WordHelpers.EnableHiddenTextInRange(range);

                // ищем сначала текстовые элементы
                _finder.TextItemType = SearchableTextItemType.Text;
                // The plain text pass runs over the whole range.
                if (_finder.Process(range, selection))
                {
                    // успех
                    if (_finder.FirstMatch != null)
                    {
                        // A duplicate is kept because the finder's first-match state is cleared
                        // right after, so the regex pass starts with no match of its own.
                        firstMatchNoRegexRange = _finder.FirstMatch.Duplicate;
                        firstMatchNoRegexTextItem = _finder.FirstMatchTextItem;
                        _finder.FirstMatch = null;
                        _finder.FirstMatchTextItem = null;
                        _finder.FirstMatchRegexReplacement = null;
                        noRxProcessingStoryEnd = firstMatchNoRegexRange.End;
                    }
                }
                
                if (IsCancelled)
                    return false;

                // Moves progress past the text items plus the reserved units; for example, 20
                // unique items with 3 reserved increments up to 23.
                if (IsProgressObjectEnabled())
                    ProgressObject.IncrementUpTo(_textitemPostprocessingProgressValue + _finder.UniqueTextItemCount);

                // ищем регулярные выражения если есть валидные записи
                if (_finder.HasValidRegex)
                {
                    WordHelpers.ChangeRangeTextRetrievalOptions(range, true, null);
                    _finder.TextItemType = SearchableTextItemType.RegularExpression;

                    // The text match's End is passed as the limit; a regex match starting beyond
                    // it would lose the Start comparison below anyway.
                    _paraEnumerator.ProcessingLimit = noRxProcessingStoryEnd;

                    _paraEnumerator.CancellationToken = CancellationToken;
                    // ExitOnSuccess makes the enumerator stop at the first paragraph where the
                    // finder succeeds.
                    if (_paraEnumerator.Process(range, selection))
                    {
                        if (_finder.FirstMatch != null)
                        {
                            firstMatchRegexRange = _finder.FirstMatch.Duplicate;
                            firstMatchRegexTextItem = _finder.FirstMatchTextItem;
                            firstMatchRegexReplacement = _finder.FirstMatchRegexReplacement;
                            _finder.FirstMatch = null;
                            _finder.FirstMatchTextItem = null;
                            _finder.FirstMatchRegexReplacement = null;
                        }
                    }

                    if (IsCancelled)
                        return false;
                }

                // сохраняем найденные первые результаты
                if (firstMatchNoRegexRange != null)
                {
                    if (firstMatchRegexRange != null)
                    {
                        // Ties go to the plain text match: with both at Start 120 the text match
                        // is kept, while a regex match at Start 80 wins and brings its
                        // replacement.
                        if (firstMatchNoRegexRange.Start <= firstMatchRegexRange.Start)
                        {
                            // The losing duplicate is released, because only the winner is stored
                            // in the fields.
                            JaldeNia.Office.OfficeHelpers.ReleaseComObject(firstMatchRegexRange);
                            _firstMatchRange = firstMatchNoRegexRange;
                            _firstMatchTextItem = firstMatchNoRegexTextItem;
                            // A null replacement marks that the kept match came from a plain text
                            // item.
                            _firstMatchRegexReplacement = null;
                        }
                        else
                        {
                            JaldeNia.Office.OfficeHelpers.ReleaseComObject(firstMatchNoRegexRange);
                            _firstMatchRange = firstMatchRegexRange;
                            _firstMatchTextItem = firstMatchRegexTextItem;
                            _firstMatchRegexReplacement = firstMatchRegexReplacement;
                        }
                    }
                    else
                    {
                        _firstMatchRange = firstMatchNoRegexRange;
                        _firstMatchTextItem = firstMatchNoRegexTextItem;
                        _firstMatchRegexReplacement = null;
                    }

                    foundItems = true;
                }
                else if (firstMatchRegexRange != null)
                {
                    _firstMatchRange = firstMatchRegexRange;
                    _firstMatchTextItem = firstMatchRegexTextItem;
                    _firstMatchRegexReplacement = firstMatchRegexReplacement;

                    foundItems = true;
                }

                if (foundItems)
                {
                    // т.к. неопределён процесс вставки/не вставки новых элементов,
                    // то проверяем на расширенность через поля
                    RangeTree<int, WordField> storyFieldsTree = GetCurrentStoryFields(range, selection);
                    CorrectFullFieldRanges(new List<Range>() { _firstMatchRange }, storyFieldsTree, null);

                    if (storyFieldsTree != null)
                        ReleaseFieldsInStoryFieldsTree(storyFieldsTree);
                }
            }
            finally
            {
                // Runs on every exit, including cancellation, so the finder never keeps a first
                // match between calls.
                _finder.FirstMatch = null;
            }

            if (IsProgressObjectEnabled())
            {
                // Fills the rest of the current step whatever was reached, then moves to the next
                // step.
                ProgressObject.IncrementToEnd();
                ProgressObject.NextStep();
            }

            return foundItems;
        }

        #endregion

        #region Additional methods

        private void CreateFinderIfNull()
        {
            if (_finder == null)
                _finder = new FirstWordMultipleReplaceTextItemFinder();
        }

        // 1. Если для ProgressObject установлен шагов больше, чем 1 (т.е. обработка будет для двух элементов - обычного и регулярного),
        //    проверяем available-свойство и прибавляем к степу кол-во параграфов, т.к. обходится многодиапазонная область, как целая.
        // 2. После обработки одного из двух обработчиков - пропускаем нужное количество шагов (с инкрементом) до конца и переходим на следующую стадию.
        // Side-эффект: после повторного вызова Process() для элемента этот метод опять перенастроит объект прогресса.
        private void SetupProgressObject(Range range)
        {
            if (_finder == null)
                return;
            if (_finder.ProgressObject == null)
                return;

            // Both values are reset on each call, so a repeated Process recomputes them for the
            // new range.
            _regexProcessingStepParaCount = _textitemPostprocessingProgressValue = 0;

            if (IsProgressObjectEnabled())
            {
                int progressObjectTotalUnits = _finder.UniqueTextItemCount;
                if (progressObjectTotalUnits > 0)
                    _textitemPostprocessingProgressValue = Convert.ToInt32(progressObjectTotalUnits * 0.15); // 15% от общего числа

                if (_finder.HasValidRegex)
                {
                    _regexProcessingStepParaCount = WordHelpers.GetParagraphCount(range);
                    progressObjectTotalUnits += _regexProcessingStepParaCount;
                }

                // With 20 items, valid regex and 50 paragraphs, the step total is 20 + 50 + 3 =
                // 73.
                _finder.ProgressObject.SetCurrentStepTotal(progressObjectTotalUnits + _textitemPostprocessingProgressValue);
                _finder.ProgressObject.SetOptimumStepNotificationSize();
            }
        }

        private void ReleaseFirstMatchObjects()
        {
            if (_firstMatchRange != null)
            {
                JaldeNia.Office.OfficeHelpers.ReleaseComObject(_firstMatchRange);
                _firstMatchRange = null;
            }
            _firstMatchTextItem = null;
            _firstMatchRegexReplacement = null;
        }

        private void CreateParagraphRangeEnumerator()
        {
            // The guard makes repeated calls harmless, so only the first one builds the
            // enumerator.
            if (_paraEnumerator != null)
                return;

            CreateFinderIfNull();
            _paraEnumerator = new ParagraphRangeEnumerator();
            // The enumerator walks forward and skips empty paragraphs, so the first success is the
            // earliest regex match in reading order.
            _paraEnumerator.Direction = ProcessingDirection.Forward;
            _paraEnumerator.ExitOnSuccess = true;
            _paraEnumerator.ProcessEmptyParagraphs = false;
            _paraEnumerator.RangeProcessor = _finder;
        }

        #endregion
    }
}
