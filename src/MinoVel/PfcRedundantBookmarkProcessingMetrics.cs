/*
 * Plain data holders: a mutable record with an integer count and a list of per-story entries,
 * where each entry is an immutable struct whose field count and length are fixed by its
 * constructor.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Microsoft.Office.Interop.Word;
using Microsoft.Office.Core;
using JaldeNia.DataStructures.RangeTree;
using JaldeNia.Office.Word;
using JaldeNia.Strings;

namespace MinoVel
{
   internal class PfcRedundantBookmarkDocumentProcessingMetrics
   {
      public Int32 TocCount { get; set; }
      /// <summary>
      /// Nothing here creates the list, so it stays null until a caller assigns one.
      /// </summary>
      public List<PfcRedundantBookmarkStoryProcessingMetrics> StoryMetrics { get; set; }
   }

   internal struct PfcRedundantBookmarkStoryProcessingMetrics
   {
      public PfcRedundantBookmarkStoryProcessingMetrics(Int32 fieldCount, Int32 length)
      {
         FieldCount = fieldCount;
         Length = length;
      }

      public Int32 FieldCount { get; }
      public Int32 Length { get; }
   }
}
