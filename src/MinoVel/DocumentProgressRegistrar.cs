using System;
using System.Collections.Generic;

namespace MinoVel
{
    /// <summary>
    /// The documents a tool is working on right now, by full path (case ignored), so that closing
    /// one of them can be questioned first.
    /// </summary>
    internal class DocumentProgressRegistrar
    {
        private static DocumentProgressRegistrar _instance;
        private readonly HashSet<string> _documents = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        private DocumentProgressRegistrar()
        {
        }

        public static DocumentProgressRegistrar Instance
        {
            get { return _instance ?? (_instance = new DocumentProgressRegistrar()); }
        }

        public void Register(string documentPath)
        {
            if (!string.IsNullOrEmpty(documentPath)) _documents.Add(documentPath);
        }

        public void Unregister(string documentPath)
        {
            if (!string.IsNullOrEmpty(documentPath)) _documents.Remove(documentPath);
        }

        public bool IsRegistered(string documentPath)
        {
            return !string.IsNullOrEmpty(documentPath) && _documents.Contains(documentPath);
        }
    }
}
