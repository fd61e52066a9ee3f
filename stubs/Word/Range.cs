// Stand-in for Microsoft Word's object model (Microsoft.Office.Interop.Word): interfaces only, with the
// members the add-in calls; the document behind them is in this folder's other files.
using System;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Word
{
    [ComImport, Guid("19637564-8350-5C35-9194-44985438BE60")]
    public interface Range
    {
    }

    [ComImport, Guid("F08083CA-E442-5A7F-BA69-A8265421B601")]
    public interface Find
    {
    }

    [ComImport, Guid("7E25F5E7-6AB0-59DF-8C2F-0AAD035275A0")]
    public interface Replacement
    {
    }

    [ComImport, Guid("4E41CD22-63A4-5252-83F4-98970AD05EA9")]
    public interface Font
    {
    }

    [ComImport, Guid("EB47CD6C-ECCF-5620-ABB2-852D45411C8A")]
    public interface ParagraphFormat
    {
    }

    [ComImport, Guid("E3FD0C69-CCD8-55CC-A4F0-CAFFB314055F")]
    public interface Paragraph
    {
    }

    [ComImport, Guid("04731A73-9C85-5036-9199-AA433C15A30C")]
    public interface Paragraphs
    {
    }

    [ComImport, Guid("F6772FFC-EE63-55BF-AAEF-6B457C5E2731")]
    public interface Characters
    {
    }

    [ComImport, Guid("DDD05706-75BF-507B-B3F4-DEE6998A6A01")]
    public interface Words
    {
    }

    [ComImport, Guid("6F2A0BFC-47CF-5683-AF04-65985B66C864")]
    public interface Sentences
    {
    }

    [ComImport, Guid("BA066F65-D60A-5B21-95B1-65C5DD83A8E3")]
    public interface StoryRanges
    {
    }

    [ComImport, Guid("D7852AE4-8AB5-5EED-BAD7-F85C9EE99F86")]
    public interface TabStops
    {
    }

    [ComImport, Guid("FB7DEDDD-A0AB-5014-923E-69EED95FCDBF")]
    public interface TabStop
    {
    }

    [ComImport, Guid("6B2A46C2-79D0-59C1-AB82-80263B8C8E28")]
    public interface ListFormat
    {
    }

    [ComImport, Guid("3A8A1714-899C-5F02-A1EA-B95273956C1D")]
    public interface ListParagraphs
    {
    }

    [ComImport, Guid("147BC82B-64DC-5277-BD39-C7EB86E61629")]
    public interface Border
    {
    }

    [ComImport, Guid("A46B32A1-E65B-5A65-A057-5E0C3414C91E")]
    public interface Borders
    {
    }

    [ComImport, Guid("77DCA3F4-757C-5CDE-92BB-A4BCF06A1404")]
    public interface Shading
    {
    }

    [ComImport, Guid("0C795EDA-193C-5713-9037-CDC91F5FFFD0")]
    public interface Hyperlinks
    {
    }

    [ComImport, Guid("8FF38C6C-92C4-5930-BE4C-6DBD0A899598")]
    public interface Hyperlink
    {
    }
}
