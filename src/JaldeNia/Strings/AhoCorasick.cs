using System;
using System.Collections.Generic;

namespace JaldeNia.Strings
{
    /// <summary>
    /// One occurrence found by <see cref="AhoCorasick"/>: the word as it was added and the index
    /// where it starts in the searched text.
    /// </summary>
    internal struct WordMatch
    {
        public WordMatch(string word, int index)
        {
            Word = word;
            Index = index;
        }

        public string Word { get; }

        public int Index { get; }
    }

    /// <summary>
    /// Aho-Corasick automaton: finds every occurrence of many words in one pass over a text,
    /// overlapping ones included. Add the words, call BuildFail once, then Search.
    /// </summary>
    internal class AhoCorasick
    {
        private class Node
        {
            public Node(IEqualityComparer<char> comparer)
            {
                Children = new Dictionary<char, Node>(comparer);
            }

            public Dictionary<char, Node> Children { get; }
            public Node Fail { get; set; }
            public string Word { get; set; }
            /// <summary>
            /// Nearest node down the fail chain that ends a word.
            /// </summary>
            public Node Output { get; set; }
        }

        private readonly IEqualityComparer<char> _comparer;
        private readonly Node _root;
        private bool _isBuilt;

        public AhoCorasick(IEqualityComparer<char> comparer)
        {
            _comparer = comparer ?? EqualityComparer<char>.Default;
            _root = new Node(_comparer);
        }

        public void Add(string word)
        {
            if (string.IsNullOrEmpty(word))
            {
                return;
            }
            Node node = _root;
            foreach (char c in word)
            {
                Node child;
                if (!node.Children.TryGetValue(c, out child))
                {
                    child = new Node(_comparer);
                    node.Children.Add(c, child);
                }
                node = child;
            }
            node.Word = word;
            _isBuilt = false;
        }

        /// <summary>
        /// Links every node to the longest proper suffix of its path that is also a path (breadth
        /// first, so shorter paths are linked before longer ones).
        /// </summary>
        public void BuildFail()
        {
            var queue = new Queue<Node>();
            _root.Fail = _root;
            foreach (Node child in _root.Children.Values)
            {
                child.Fail = _root;
                child.Output = null;
                queue.Enqueue(child);
            }
            while (queue.Count > 0)
            {
                Node node = queue.Dequeue();
                foreach (KeyValuePair<char, Node> pair in node.Children)
                {
                    Node fail = node.Fail;
                    Node target;
                    while (!fail.Children.TryGetValue(pair.Key, out target) && fail != _root)
                    {
                        fail = fail.Fail;
                    }
                    pair.Value.Fail = target != null && target != pair.Value ? target : _root;
                    pair.Value.Output = pair.Value.Fail.Word != null ? pair.Value.Fail : pair.Value.Fail.Output;
                    queue.Enqueue(pair.Value);
                }
            }
            _isBuilt = true;
        }

        /// <summary>
        /// Every occurrence of every added word, in order of where they end; at the same end, the
        /// longer word first.
        /// </summary>
        public IEnumerable<WordMatch> Search(string text)
        {
            if (!_isBuilt)
            {
                throw new InvalidOperationException("BuildFail must be called after the words are added.");
            }
            if (string.IsNullOrEmpty(text))
            {
                yield break;
            }
            Node node = _root;
            for (int i = 0; i < text.Length; i++)
            {
                Node next;
                while (!node.Children.TryGetValue(text[i], out next) && node != _root)
                {
                    node = node.Fail;
                }
                node = next ?? _root;
                for (Node hit = node.Word != null ? node : node.Output; hit != null; hit = hit.Output)
                {
                    yield return new WordMatch(hit.Word, i - hit.Word.Length + 1);
                }
            }
        }
    }
}
