using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;

namespace JaldeNia.Utils
{
    /// <summary>
    /// Plain GET requests to the product's servers, whose answers are "Name=Value" lines.
    /// </summary>
    internal static class ServerRequest
    {
        /// <summary>
        /// Requests baseUrl + path with the query built from name/value pairs and returns the
        /// answer's fields (names ignore case). A failed request throws its WebException.
        /// </summary>
        public static Dictionary<string, string> GetFields(string baseUrl, string path, int timeout, params string[] query)
        {
            if (string.IsNullOrEmpty(baseUrl))
                throw new ArgumentNullException("baseUrl");

            var url = new StringBuilder(baseUrl.EndsWith("/", StringComparison.Ordinal) || string.IsNullOrEmpty(path) ? baseUrl : baseUrl + "/");
            url.Append(path);
            for (int i = 0; i + 1 < query.Length; i += 2)
                url.Append(i == 0 ? '?' : '&').Append(Uri.EscapeDataString(query[i])).Append('=').Append(Uri.EscapeDataString(query[i + 1] ?? string.Empty));

            var request = (HttpWebRequest)WebRequest.Create(url.ToString());
            request.Timeout = timeout;
            request.ReadWriteTimeout = timeout;
            var fields = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            using (var response = request.GetResponse())
            using (var reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    int eq = line.IndexOf('=');
                    if (eq > 0)
                        fields[line.Substring(0, eq).Trim()] = Uri.UnescapeDataString(line.Substring(eq + 1).Trim());
                }
            }
            return fields;
        }

        /// <summary>
        /// Returns the field's value, or null when the answer lacks it.
        /// </summary>
        public static string GetField(Dictionary<string, string> fields, string name)
        {
            string value;
            return fields != null && fields.TryGetValue(name, out value) ? value : null;
        }
    }
}
