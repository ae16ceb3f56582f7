#pragma warning disable 1591

namespace Microsoft.Office.Interop.Word
{
    using System.Runtime.InteropServices;

    // The rest of Word's embedded interop types that WordTypeLibrary.cs refers to and that
    // Renvolin.MailMerge.GenerateMailMergeDoc calls. As there, each interface is reached through
    // IDispatch, so the Guid and DispIds must match Word's type library; only the members called
    // are declared, and trailing optional arguments that are not passed are left out.

    /// <summary>
    /// Word itself (interface _Application); created from the "Word.Application" ProgID.
    /// </summary>
    [ComImport()]
    [Guid("00020970-0000-0000-C000-000000000046")]
    [TypeIdentifier]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface Application
    {
        [DispId(6)]
        Documents Documents
        {
            [DispId(6)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        [DispId(23)]
        bool Visible
        {
            [DispId(23)]
            get;
            [DispId(23)]
            [param: In()]
            set;
        }

        [DispId(1105)]
        void Quit([In()] [Optional()] [MarshalAs(UnmanagedType.Struct)] ref object SaveChanges);
    }

    /// <summary>
    /// An open document (interface _Document).
    /// </summary>
    [ComImport()]
    [Guid("0002096B-0000-0000-C000-000000000046")]
    [TypeIdentifier]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface Document
    {
        [DispId(4)]
        Bookmarks Bookmarks
        {
            [DispId(4)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        [DispId(6)]
        Tables Tables
        {
            [DispId(6)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        [DispId(27)]
        MailMerge MailMerge
        {
            [DispId(27)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        /// <summary>
        /// DispId 376 is SaveAs since Word 2002; 102 is the older SaveAs2000.
        /// </summary>
        [DispId(376)]
        void SaveAs([In()] [Optional()] [MarshalAs(UnmanagedType.Struct)] ref object FileName, [In()] [Optional()] [MarshalAs(UnmanagedType.Struct)] ref object FileFormat);

        [DispId(1105)]
        void Close([In()] [Optional()] [MarshalAs(UnmanagedType.Struct)] ref object SaveChanges);
    }

    /// <summary>
    /// A stretch of a document; its default member is Text.
    /// </summary>
    [ComImport()]
    [Guid("0002095E-0000-0000-C000-000000000046")]
    [System.Reflection.DefaultMember("Text")]
    [TypeIdentifier]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface Range
    {
        [DispId(0)]
        string Text
        {
            [DispId(0)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [DispId(0)]
            [param: In()]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }
    }

    [ComImport()]
    [Guid("0002094D-0000-0000-C000-000000000046")]
    [TypeIdentifier]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface Tables
    {
        /// <summary>
        /// Adds a table in place of the range; DispId 4 is the older AddOld.
        /// </summary>
        [DispId(200)]
        [return: MarshalAs(UnmanagedType.Interface)]
        Table Add([In()] [MarshalAs(UnmanagedType.Interface)] Range Range, [In()] int NumRows, [In()] int NumColumns);
    }

    [ComImport()]
    [Guid("00020951-0000-0000-C000-000000000046")]
    [TypeIdentifier]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface Table
    {
        [DispId(100)]
        Columns Columns
        {
            [DispId(100)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        [DispId(101)]
        Rows Rows
        {
            [DispId(101)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        [DispId(1100)]
        Borders Borders
        {
            [DispId(1100)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }
    }

    /// <summary>
    /// Rows are numbered from 1, like Cells.
    /// </summary>
    [ComImport()]
    [Guid("0002094C-0000-0000-C000-000000000046")]
    [TypeIdentifier]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface Rows
    {
        [DispId(0)]
        Row this[[In()] int Index]
        {
            [DispId(0)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }
    }

    [ComImport()]
    [Guid("00020950-0000-0000-C000-000000000046")]
    [TypeIdentifier]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface Row
    {
        [DispId(100)]
        Cells Cells
        {
            [DispId(100)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }
    }

    /// <summary>
    /// A document's mail merge: its kind, its data source and the merge fields in its text.
    /// </summary>
    [ComImport()]
    [Guid("00020920-0000-0000-C000-000000000046")]
    [TypeIdentifier]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface MailMerge
    {
        [DispId(1)]
        WdMailMergeMainDocType MainDocumentType
        {
            [DispId(1)]
            get;
            [DispId(1)]
            [param: In()]
            set;
        }

        [DispId(5)]
        MailMergeFields Fields
        {
            [DispId(5)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        /// <summary>
        /// DispId 112 since Word 2002; 103 is the older OpenDataSource2000.
        /// </summary>
        [DispId(112)]
        void OpenDataSource([In()] [MarshalAs(UnmanagedType.BStr)] string Name, [In()] [Optional()] [MarshalAs(UnmanagedType.Struct)] ref object Format, [In()] [Optional()] [MarshalAs(UnmanagedType.Struct)] ref object ConfirmConversions, [In()] [Optional()] [MarshalAs(UnmanagedType.Struct)] ref object ReadOnly, [In()] [Optional()] [MarshalAs(UnmanagedType.Struct)] ref object LinkToSource);
    }

    [ComImport()]
    [Guid("0002091F-0000-0000-C000-000000000046")]
    [TypeIdentifier]
    [InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface MailMergeFields
    {
        /// <summary>
        /// Puts a MERGEFIELD for the data source column Name in place of the range.
        /// </summary>
        [DispId(101)]
        void Add([In()] [MarshalAs(UnmanagedType.Interface)] Range Range, [In()] [MarshalAs(UnmanagedType.BStr)] string Name);
    }

    [TypeIdentifier("00020905-0000-0000-C000-000000000046", "Microsoft.Office.Interop.Word.WdLineStyle")]
    public enum WdLineStyle
    {
        wdLineStyleSingle = 1
    }

    [TypeIdentifier("00020905-0000-0000-C000-000000000046", "Microsoft.Office.Interop.Word.WdLineWidth")]
    public enum WdLineWidth
    {
        wdLineWidth050pt = 4
    }

    [TypeIdentifier("00020905-0000-0000-C000-000000000046", "Microsoft.Office.Interop.Word.WdColor")]
    public enum WdColor
    {
        wdColorAutomatic = -16777216
    }

    [TypeIdentifier("00020905-0000-0000-C000-000000000046", "Microsoft.Office.Interop.Word.WdMailMergeMainDocType")]
    public enum WdMailMergeMainDocType
    {
        wdFormLetters = 0
    }

    [TypeIdentifier("00020905-0000-0000-C000-000000000046", "Microsoft.Office.Interop.Word.WdSaveFormat")]
    public enum WdSaveFormat
    {
        wdFormatXMLDocument = 12
    }
}

#pragma warning restore 1591
