using System.Collections;
using System.Collections.Generic;

namespace JaldeNia.Globalization.WordBreaker
{
    /// <summary>
    /// The words of a text, in order, and the word boundaries around each of its characters.
    /// </summary>
    internal class WordBreakingResult : IEnumerable<Word>
    {
        private readonly List<Word> _words;
        private readonly Word[] _wordAtIndex;

        public WordBreakingResult(string text, List<Word> words, CharacterWordBoundaries[] characterWordBoundaries)
        {
            Text = text;
            _words = words;
            CharacterWordBoundaries = characterWordBoundaries;
            _wordAtIndex = new Word[text.Length];
            foreach (Word word in words)
            {
                for (int i = word.Start; i < word.Start + word.Length; i++)
                {
                    _wordAtIndex[i] = word;
                }
            }
        }

        public string Text { get; }

        public int WordCount
        {
            get { return _words.Count; }
        }

        /// <summary>
        /// One entry per character of Text.
        /// </summary>
        public CharacterWordBoundaries[] CharacterWordBoundaries { get; }

        /// <summary>
        /// The word that holds the character at index, or null for a character between words.
        /// </summary>
        public Word GetWordAtIndex(int index)
        {
            return index >= 0 && index < _wordAtIndex.Length ? _wordAtIndex[index] : null;
        }

        public IEnumerator<Word> GetEnumerator()
        {
            return _words.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
