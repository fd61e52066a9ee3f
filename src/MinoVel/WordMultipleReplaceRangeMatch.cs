using JaldeNia.Office.Word;

namespace MinoVel {
   /// <summary>
   ///   Represents a class that contains information regarding a single search match performed over a range.
   /// </summary>
   internal class WordMultipleReplaceRangeMatch : SimpleRangeMatch {
      
      /// <summary>
      /// Gets or sets the regex replacement for the result.
      /// </summary>
      /// <value>
      /// The regex replacement.
      /// </value>
      public string RegexReplacement { get; set; }
   }
}
