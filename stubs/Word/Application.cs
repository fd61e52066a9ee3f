// Stand-in for Microsoft Word's object model (Microsoft.Office.Interop.Word): interfaces only, with the
// members the add-in calls; the document behind them is in this folder's other files.
using System;
using System.Runtime.InteropServices;

namespace Microsoft.Office.Interop.Word
{
    [ComImport, Guid("73D63B76-0A02-5CAA-9690-F921C5504CB6")]
    public interface Application
    {
    }

    [ComImport, Guid("6079C796-B14A-5D0E-8691-BA049161B4DF")]
    public interface _Application
    {
    }

    [ComImport, Guid("4D35FEE8-9110-5C1E-B972-4EC51A6D550F")]
    public interface Document
    {
    }

    [ComImport, Guid("F6F5ABCE-778B-51F4-9B3C-C604A2D274AF")]
    public interface _Document
    {
    }

    [ComImport, Guid("22EDB537-A83A-5DF5-83D1-9834BDDF0227")]
    public interface Documents
    {
    }

    [ComImport, Guid("85848D88-6405-5EC0-9077-A689AFC01AE4")]
    public interface Window
    {
    }

    [ComImport, Guid("DAFE794F-D091-56F6-B7DC-CBFAB3C4C9F4")]
    public interface Windows
    {
    }

    [ComImport, Guid("BFD4752F-74D9-5B30-9B1C-7893073BEB98")]
    public interface View
    {
    }

    [ComImport, Guid("42A1BEDC-7EF9-5B7D-B1F0-3CF8B4FEC7AB")]
    public interface Pane
    {
    }

    [ComImport, Guid("16A703A6-A493-59D0-BFDF-D42163C3C855")]
    public interface Panes
    {
    }

    [ComImport, Guid("CEE27943-9218-5673-B361-3DB54E9F6315")]
    public interface Selection
    {
    }

    [ComImport, Guid("713705A4-1477-5CC7-808E-1A0CFF71C0E6")]
    public interface Options
    {
    }

    [ComImport, Guid("5359F20F-984A-5189-A713-E3370D232D9F")]
    public interface Dialogs
    {
    }

    [ComImport, Guid("B2586BAA-BD44-5C30-99B9-B65D71349135")]
    public interface Dialog
    {
    }

    [ComImport, Guid("8A5A9802-883F-5F9B-B979-D32225898B0A")]
    public interface KeyBinding
    {
    }

    [ComImport, Guid("C873E290-DD53-5881-831F-867CA85E9DA7")]
    public interface KeyBindings
    {
    }

    [ComImport, Guid("F39591BB-C79B-5FF1-A631-02E140941C22")]
    public interface Template
    {
    }

    [ComImport, Guid("2EAF7EF9-D70D-5CC8-92FF-3E68C3991F14")]
    public interface Sections
    {
    }

    [ComImport, Guid("BA8159D1-38F5-5CB3-8F80-38574022D229")]
    public interface Section
    {
    }

    [ComImport, Guid("D745F988-0FAA-5F77-A2B9-EC1A3C3C81A9")]
    public interface HeadersFooters
    {
    }

    [ComImport, Guid("33358718-DFAC-5FDD-A1AC-65669D686841")]
    public interface HeaderFooter
    {
    }

    [ComImport, Guid("917DF804-BC76-5056-8A4B-342DD28E4BAA")]
    public interface PageSetup
    {
    }

    [ComImport, Guid("EFCD2F3D-2D96-5363-AF19-740C357C2309")]
    public interface System
    {
    }

    [ComImport, Guid("C90B1EE9-631B-552C-B7D5-C812092E4D7E")]
    public interface StatusBar
    {
    }
}
