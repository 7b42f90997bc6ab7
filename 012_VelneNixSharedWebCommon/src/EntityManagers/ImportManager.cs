/*
 * Moves spreadsheet data for entity type T into a database table and drives the stored procedures
 * that validate, insert and clear that table's contents. ImportTemplate builds a header-only CSV
 * or XLSX file from a column list. Upload matches the file's header against T's private fields
 * marked with ImportColumnAttribute, turns the rows into a DataTable and bulk-copies it into the
 * table named by T's table attribute. Remove, Validate and ImportValid each run a stored procedure
 * whose name is that table name plus a fixed suffix. These operations reuse
 * DatabaseAccessContext.CurrentContext when one is set and otherwise open and dispose a context of
 * their own.
 */
using Microsoft.VisualBasic.FileIO;
using NPOI.HSSF.UserModel;
using NPOI.HSSF.Util;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.BusinessLayer.DAL;
using VelneNix.Shared.BusinessLayer.Entities.Base;
using VelneNix.Shared.BusinessLayer.Entities.Metadata;
using VelneNix.Shared.BusinessLayer.Shared;
using VelneNix.Shared.BusinessLayer.Utilities.Excel;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using ImportFormat = VelneNix.Shared.BusinessLayer.ConfigurationManagement.Data.ImportFormat;

namespace VelneNix.Shared.WebCommon.EntityManagers
{
    /// <summary>
    /// T supplies both the import columns, through its attributed fields, and the destination
    /// table, through PersistentEntity.GetTableAttribute. The class has no instance fields, so the
    /// manager carries nothing between calls and enforces no order among Remove, Upload, Validate
    /// and ImportValid.
    /// </summary>
    public class ImportManager<T> where T : PersistentEntity
    {
        #region Enums...

        /// <summary>
        /// Result codes returned by the public methods; text explaining a non-Success result goes
        /// into the out message list. Error is 0, so default(ValidationResult) reads as Error.
        /// </summary>
        public enum ValidationResult
        {
            Error = 0,
            Success = 1,
            WrongNumberOfColumns = 2,
            NoFieldsToImport = 3,
            ColumnMappingError = 4,

        }

        #endregion
        #region Constants...

        /// <summary>
        /// Filled with the table name: a table named Items gives the procedure Items_DeleteAll. The
        /// Validate and InsertValid formats below are built the same way.
        /// </summary>
        private const string DELETE_COMMAND_FORMAT = "{0}_DeleteAll";

        private const string VALIDATE_COMMAND_FORMAT = "{0}_Validate";
        private const string INSERT_VALID_COMMAND_FORMAT = "{0}_InsertValid";

        /// <summary>
        /// Parameter names sent to the stored procedures; a procedure must declare a parameter with
        /// exactly the matching name for the value to bind.
        /// </summary>
        private const string CURRENT_USER_PARAMETER = "@CurrentUserId";
        private const string APPLICATION_ID = "@ApplicationId";
        private const string OBJECT_ID = "@ObjectId";
        private const string ACTION = "@Action";
        private const string AUDIT_TRAIL_MESSAGE = "@AuditTrailMessage";
        private const string PRICE_DECIMAL_FORMAT = "@PriceDecimalFormat";
        private const string NUMBER_DECIMAL_FORMAT = "@NumberDecimalFormat";

        /// <summary>
        /// Row count at which the CSV path writes its DataTable to the server and empties it, so at
        /// most this many parsed rows are buffered at once; the workbook path does not use it.
        /// </summary>
        private const int BULK_INSERT_ROW_NUMBER = 1000;

        #endregion

        #region Download Template...

        /// <summary>
        /// Returns the bytes of an import file whose first row names the given columns;
        /// templatePath is read only for XLSX. XLS and any unlisted format throw
        /// NotSupportedException, which is not caught here, even though Upload itself reads .xls
        /// files.
        /// </summary>
        public static byte[] ImportTemplate(ImportFormat importFormat, List<ExcelColumn> columnNames, string templatePath)
        {
            switch (importFormat)
            {
                case ImportFormat.CSV:
                    return ImportFromCSV(columnNames);
                case ImportFormat.XLS:
                    throw new NotSupportedException();
                case ImportFormat.XLSX:
                    return ImportFromExcelX(columnNames, templatePath);
                default:
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Produces exactly one line: the column names as given, joined by commas without quoting,
        /// followed by a line break.
        /// </summary>
        private static byte[] ImportFromCSV(List<ExcelColumn> columns)
        {
            StringBuilder sb = new StringBuilder();

            sb.AppendLine(string.Join(",", columns.Select(c => c.ColumnName).ToArray()));
            string value = sb.ToString();
            // Encodes the text as UTF-8 with a byte-order mark, so the upload reader detects the
            // encoding when the template is sent back.
            byte[] data = Encoding.UTF8.GetPreamble().Concat(Encoding.UTF8.GetBytes(value)).ToArray();
            return data;
        }

        /// <summary>
        /// Loads the workbook at templatePath, writes the column names across the first stored row
        /// of sheet 0, styles them and returns the saved file.
        /// </summary>
        private static byte[] ImportFromExcelX(List<ExcelColumn> columns, string templatePath)
        {
            using (MemoryStream memoryStream = new MemoryStream())
            {
                // If the loaded workbook is not an XSSFWorkbook, the cast yields null, nothing is
                // written and the method returns a zero-length array.
                XSSFWorkbook xssfworkbook = StaticProxy.FileManager.CreateWorkbook(templatePath) as XSSFWorkbook;
                if (xssfworkbook != null)
                {
                    // Sheet 0 is renamed to a localized string, so the sheet name in the download
                    // depends on the current resources.
                    xssfworkbook.SetSheetName(0, StaticProxy.Local.GetString("Shared", "Import_ExcelSheetName_Text"));

                    ISheet sheet = xssfworkbook.GetSheetAt(0);
                    sheet.CreateFreezePane(0, 1); //Freeze first header row
                    // The row enumerator yields stored rows only, so headerRow is the first row
                    // the template contains, not necessarily row index 0.
                    System.Collections.IEnumerator rit = sheet.GetRowEnumerator();
                    rit.MoveNext();
                    IRow headerRow = rit.Current as IRow;

                    if (headerRow != null)
                    {
                        for (int i = 0; i < columns.Count(); i++)
                        {
                            string columnName = columns[i].ColumnName;

                            // A cell the template already has at position i is reused; only its
                            // value is replaced here and its style at the end of the loop.
                            ICell cell = headerRow.GetCell(i) ?? headerRow.CreateCell(i);
                            cell.SetCellValue(columnName);

                            string columnFormat = columns[i].ColumnFormat;
                            // A non-blank ColumnFormat becomes the default style of the whole
                            // column, so values typed under the header in Excel pick up that
                            // number format; the header cell itself receives its own style below.
                            if (!string.IsNullOrWhiteSpace(columnFormat))
                            {
                                IDataFormat dataFormat = xssfworkbook.CreateDataFormat();
                                ICellStyle cellStyle = xssfworkbook.CreateCellStyle();
                                cellStyle.DataFormat = dataFormat.GetFormat(columnFormat);
                                sheet.SetDefaultColumnStyle(i, cellStyle);
                            }

                            // Set header style
                            ICellStyle headerCellStyle = xssfworkbook.CreateCellStyle();
                            // A new style object is created on each pass, so n columns add n
                            // header styles plus one more for each formatted column.
                            headerCellStyle.FillForegroundColor = HSSFColor.LightCornflowerBlue.Index;
                            headerCellStyle.FillPattern = FillPattern.SolidForeground;
                            cell.CellStyle = headerCellStyle;

                            // Keeps the wider of the template width and the auto-fitted width: a
                            // template width of 4000 units with an auto-fit of 2500 is restored to
                            // 4000, while an auto-fit of 5000 stays at 5000.
                            int originalWidth = (int)sheet.GetColumnWidth(i);
                            sheet.AutoSizeColumn(i);
                            if (originalWidth > sheet.GetColumnWidth(i))
                            {
                                sheet.SetColumnWidth(i, originalWidth);
                            }
                        }
                    }

                    xssfworkbook.Write(memoryStream);
                }

                // Read before the using block disposes the stream; it holds whatever Write
                // produced, or nothing when no workbook was loaded.
                return memoryStream.ToArray();
            }
        }

        #endregion
        #region Delete All...

        /// <summary>
        /// Clears T's table through its DeleteAll procedure. An exception is logged and turned into
        /// Error with one localized message; it is not rethrown.
        /// </summary>
        public ValidationResult Remove(out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            try
            {
                Delete();
                return ValidationResult.Success;
            }
            catch (Exception exception)
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "Import_DeleteErrorMessage"));
                StaticProxy.Logger.Log(exception);
                return ValidationResult.Error;
            }
        }

        public ValidationResult Remove(out List<string> validationMessages, int applicationId, int objectId)
        {
            validationMessages = new List<string>();

            try
            {
                Delete(applicationId, objectId);
                return ValidationResult.Success;
            }
            catch (Exception exception)
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "Import_DeleteErrorMessage"));
                StaticProxy.Logger.Log(exception);
                return ValidationResult.Error;
            }
        }

        #endregion

        #region Upload File...
        /// <summary>
        /// Upload without address handling: fields marked IsAddress are matched against the header
        /// like any other column.
        /// </summary>
        public ValidationResult Upload(string filePath, out List<string> validationMessages)
        {
            return this.Upload(filePath, false, out validationMessages);
        }

        /// <summary>
        /// Reads the file and appends its data rows to T's table. Header checking stops at the
        /// first required column that does not match and returns ColumnMappingError before any row
        /// is sent. Any exception, such as a malformed CSV line or a short header, is logged and
        /// returned as Error with one localized message.
        /// </summary>
        public ValidationResult Upload(string filePath, bool isCustomAddressEnabled, out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            try
            {
                DataTable jsonTable = new DataTable();
                // The extension test is exact and case-sensitive: report.csv takes the CSV branch,
                // while report.CSV falls through to the workbook branch and, not being .xlsx, is
                // opened as an .xls workbook.
                bool isCSV = Path.GetExtension(filePath) == ".csv";

                if (isCSV)
                {
                    using (TextFieldParser csvReader = new TextFieldParser(filePath, Encoding.Default))
                    {
                        // Only non-public instance fields are searched; private fields declared in
                        // a base class of T are not returned by this reflection call, so
                        // attributes on them take no part in the import.
                        FieldInfo[] fieldInfo = typeof(T).GetFields(BindingFlags.NonPublic | BindingFlags.Instance);
                        // Attributed fields sorted by Order; this sequence is the order in which
                        // their header columns must appear in the file.
                        FieldInfo[] orderedFieldInfo = fieldInfo.Where(field => field.GetCustomAttribute<ImportColumnAttribute>() != null).OrderBy(field => field.GetCustomAttribute<ImportColumnAttribute>().Order).ToArray();
                        csvReader.SetDelimiters(new string[] { "," });
                        // Quoted values may contain commas, so "Main St, 5" in quotes stays a
                        // single field.
                        csvReader.HasFieldsEnclosedInQuotes = true;
                        //Read columns from CSV file
                        string[] columnHeaders = csvReader.ReadFields();

                        //Columns validation - header...
                        int requiredFields = 0;
                        // Holds the five address column positions found in the header and, during
                        // each row, the five address parts. It is reused for every row; each row
                        // overwrites all five parts before they are formatted, so no value carries
                        // over from the row before.
                        CustomAddress customAddress = new CustomAddress();
                        // requiredFields is a cursor into columnHeaders: a matching field adds a
                        // column and advances it, while an optional field that does not match is
                        // skipped without moving it. Example: fields A (required), B (optional), C
                        // (required) against headers A,C: A matches at 0, B is compared with C and
                        // skipped, C matches at 1, giving two table columns. Headers after the
                        // last match are ignored.
                        foreach (FieldInfo f in orderedFieldInfo)
                        {
                            ImportColumnAttribute impColumnAttr = f.GetCustomAttribute<ImportColumnAttribute>();
                            
                            if (isCustomAddressEnabled && impColumnAttr.IsAddress)
                            {
                                // An address field consumes five consecutive headers but adds only
                                // one table column, so from here on requiredFields counts four
                                // more header positions than jsonTable has columns.
                                ValidationResult result = this.GetAddressColumnIndexes(columnHeaders, ref requiredFields, impColumnAttr, f, jsonTable, customAddress, validationMessages);
                                if (result != ValidationResult.Success)
                                {
                                    return result;
                                }
                            }
                            else
                            {
                                // The expected header text: the localized name if set, otherwise
                                // the upper-cased ColumnName, or the upper-cased field name when
                                // ColumnName is empty.
                                string columnName = impColumnAttr.LocalizedColumnName;

                                if (string.IsNullOrEmpty(columnName))
                                {
                                    columnName = string.IsNullOrEmpty(impColumnAttr.ColumnName) ? f.Name.ToUpper() : impColumnAttr.ColumnName.ToUpper();
                                }

                                // The table column name prefers the unlocalized ColumnName.
                                // InnerBulkInsert maps columns by position, so this name labels
                                // the column but does not choose the destination column.
                                string jsonColName = impColumnAttr.ColumnName;
                                if (string.IsNullOrEmpty(jsonColName))
                                {
                                    jsonColName = columnName;
                                }

                                // Case-insensitive comparison with the header at the cursor; the
                                // bounds check makes every field after the last header count as a
                                // mismatch instead of throwing.
                                if ((requiredFields < columnHeaders.Count()) && (columnHeaders[requiredFields].ToUpper() == (columnName ?? string.Empty).ToUpper()))
                                {
                                    DataColumn csvDataColumn = new DataColumn(jsonColName);
                                    csvDataColumn.AllowDBNull = true;
                                    jsonTable.Columns.Add(csvDataColumn);
                                    requiredFields++;
                                }
                                else
                                {
                                    // A missing optional column only leaves the cursor in place; a
                                    // missing required one ends the upload with the expected
                                    // header text inserted into the message.
                                    if (impColumnAttr.RequiredField)
                                    {
                                        validationMessages.Add(string.Format(StaticProxy.Local.GetString("Admin", "Import_ColumnMappingErrorMessage"), columnName));
                                        return ValidationResult.ColumnMappingError;
                                    }
                                }
                            }
                        }
                        string[] csvFields = new string[requiredFields];
                        while (!csvReader.EndOfData)
                        {
                            // An address block takes five file columns but one array slot, and
                            // this size counts on exactly one block having been matched. Example:
                            // headers Name, Street, City/Town, State/Province, Zip, Country, Phone
                            // give requiredFields 7 and an array of 3 slots.
                            if (isCustomAddressEnabled)
                            {
                                csvFields = new string[requiredFields -  4];
                            }
                            else
                            {
                                csvFields = new string[requiredFields];
                            }

                            int index = 0;
                            bool addressCreated = false;
                            // index is the field's position in the record, reduced by four once
                            // the address has been built, so after the address block it equals the
                            // array slot to fill.
                            foreach (string f in csvReader.ReadFields())
                            {
                                if (isCustomAddressEnabled)
                                {
                                    // The five address fields are diverted into customAddress and
                                    // continue skips the slot write for them. Trace with
                                    // StreetIndex 1 and the headers above: Name goes to slot 0;
                                    // Street through Zip are stored; Country writes the formatted
                                    // address to slot 1 and sets index to 2; Phone then lands in
                                    // slot 2.
                                    if (index >= customAddress.StreetIndex && !addressCreated)
                                    {
                                        if (this.GetAddressColumnValues(ref index, customAddress, f, csvFields, ref addressCreated))
                                        {
                                            continue;
                                        }
                                    }

                                    // Values past the matched columns are dropped, and a record
                                    // with fewer values than slots leaves its trailing slots null.
                                    if (index < (requiredFields - 4))
                                    {
                                        // Empty fields become null, so the column receives its
                                        // default, a database NULL, rather than an empty string.
                                        if (f == "")
                                            csvFields[index] = null;
                                        else
                                            csvFields[index] = f;
                                    }

                                    index++;
                                }
                                else
                                {
                                    if (index < requiredFields)
                                    {
                                        if (f == "")
                                            csvFields[index] = null;
                                        else
                                            csvFields[index] = f;
                                    }

                                    index++;
                                }
                            }

                            // The string array becomes the row's values, one per column in order.
                            jsonTable.Rows.Add(csvFields);

                            // Every 1000 rows the buffer is written and emptied; Clear removes the
                            // rows but keeps the columns. Batches already sent are not taken back
                            // if a later record throws.
                            if (jsonTable.Rows.Count == BULK_INSERT_ROW_NUMBER)
                            {
                                BulkInsert(jsonTable);
                                jsonTable.Clear();
                            }
                        }
                        // Writes the remainder, between 0 and 999 rows; an empty remainder is
                        // still passed to BulkInsert.
                        BulkInsert(jsonTable);
                    }
                }
                else
                {
                    // The header is read from row 0 of the chosen sheet and data starts on the row
                    // after it.
                    int startingIndex = 0;

                    // The sheet name is T's type name without its first three characters: a type
                    // named AbcItem looks for a sheet called Item, and a type name shorter than
                    // three characters throws.
                    string tableName = typeof(T).Name.Substring(3);
                    ISheet mySheet;

                    //setup excel object for reading
                    if (Path.GetExtension(filePath) == ".xlsx")
                    {
                        XSSFWorkbook excel = new XSSFWorkbook();
                        excel = (XSSFWorkbook)StaticProxy.FileManager.FillWorkbook(filePath, excel);

                        // When no sheet has that name, the first sheet is used instead.
                        mySheet = excel.GetSheet(tableName);
                        if (mySheet == null)
                        {
                            mySheet = excel.GetSheetAt(0);
                            startingIndex = 0;
                        }
                    }
                    else
                    {
                        // Any extension other than .xlsx is opened as an .xls workbook.
                        HSSFWorkbook excel = new HSSFWorkbook();
                        excel = (HSSFWorkbook)StaticProxy.FileManager.FillWorkbook(filePath, excel);

                        mySheet = excel.GetSheet(tableName);
                        if (mySheet == null)
                        {
                            mySheet = excel.GetSheetAt(0);
                            startingIndex = 0;
                        }
                    }

                    FieldInfo[] fieldInfo = typeof(T).GetFields(BindingFlags.NonPublic | BindingFlags.Instance);
                    FieldInfo[] orderedFieldInfo = fieldInfo.Where(field => field.GetCustomAttribute<ImportColumnAttribute>() != null).OrderBy(field => field.GetCustomAttribute<ImportColumnAttribute>().Order).ToArray();

                    //Columns validation - header
                    int requiredFields = 0;
                    CustomAddress customAddress = new CustomAddress();
                    // Unlike the CSV branch, this table gets one column per stored header cell, in
                    // sheet order and named after the header text, whether or not a field matched
                    // that header.
                    DataTable excelData = new DataTable();
                    IRow headerRow = mySheet.GetRow(startingIndex);
                    // LastCellNum is one past the last cell index, so data rows are read at
                    // positions 0 through LastCellNum - 1.
                    int headerCellCount = headerRow.LastCellNum;
                    foreach (ICell headerCell in headerRow)
                    {
                        excelData.Columns.Add(headerCell.ToString());
                    }
                    string[] excelTable = headerRow.Cells.Select(cell => cell.ToString()).ToArray();

                    // Same cursor matching as the CSV branch, but here it only checks the header;
                    // it adds no columns to excelData.
                    foreach (FieldInfo f in orderedFieldInfo)
                    {
                        ImportColumnAttribute impColumnAttr = f.GetCustomAttribute<ImportColumnAttribute>();

                        if (isCustomAddressEnabled && impColumnAttr.IsAddress)
                        {
                            ValidationResult result = this.GetAddressColumnIndexes(excelTable, ref requiredFields, impColumnAttr, f, jsonTable, customAddress, validationMessages);
                            if (result != ValidationResult.Success)
                            {
                                return result;
                            }
                        }
                        else
                        {
                            string columnName = impColumnAttr.LocalizedColumnName;

                            if (string.IsNullOrEmpty(columnName))
                            {
                                columnName = string.IsNullOrEmpty(impColumnAttr.ColumnName) ? f.Name.ToUpper() : impColumnAttr.ColumnName.ToUpper();
                            }

                            // Compares the header cell at the cursor case-insensitively; if the
                            // header row has no cell at that position, GetCell returns null and
                            // the resulting exception is reported as Error.
                            if (requiredFields < mySheet.GetRow(startingIndex).LastCellNum && mySheet.GetRow(startingIndex).GetCell(requiredFields).ToString().ToUpper() == columnName.ToUpper())
                            {
                                requiredFields++;
                            }
                            else
                            {
                                if (impColumnAttr.RequiredField)
                                {
                                    validationMessages.Add(string.Format(StaticProxy.Local.GetString("Admin", "Import_ColumnMappingErrorMessage"), columnName));
                                    return ValidationResult.ColumnMappingError;
                                }
                            }
                        }
                    }

                    int index = 0;
                    bool addressCreated;
                    // Row indexes are 0-based and LastRowNum is the index of the last stored row,
                    // so the bound is inclusive.
                    for (int i = startingIndex + 1; i <= mySheet.LastRowNum; i++)
                    {
                        IRow row = mySheet.GetRow(i);
                        // Rows that were never written to the sheet are skipped instead of being
                        // added as blank rows.
                        if (row != null)
                        {
                            // A new DataRow starts with every column at its default, so any
                            // position left unassigned below reaches the database as NULL.
                            DataRow jsonRow = excelData.NewRow();
                            addressCreated = false;

                            index = 0;
                            // j walks every header position while index is the target column;
                            // after an address is built, index lags j by four.
                            for (int j = 0; j < headerCellCount; j++)
                            {
                                ICell cell = row.GetCell(j);

                                if (isCustomAddressEnabled)
                                {
                                    string columnValue = null;

                                    //Empty cell = null in table
                                    if (cell != null)
                                    {
                                        //Convert cell to string (everything comes in numeric format)...
                                        switch (cell.CellType)
                                        {
                                            // Numeric cells, date-formatted ones included, are
                                            // stored as the number's text in the current culture,
                                            // so a date arrives as its serial number.
                                            case CellType.Numeric:
                                                columnValue = cell.NumericCellValue.ToString();
                                                break;
                                            // Whitespace-only text leaves columnValue null, the
                                            // same as a missing cell.
                                            case CellType.String:
                                                string cellValue = cell.ToString();
                                                if (!string.IsNullOrWhiteSpace(cellValue))
                                                {
                                                    columnValue = cell.ToString();
                                                }
                                                break;
                                            default:
                                                string cellValueDefault = cell.ToString();
                                                if (!string.IsNullOrWhiteSpace(cellValueDefault))
                                                {
                                                    columnValue = cellValueDefault;
                                                }
                                                break;
                                        }
                                    }

                                    // Address values are diverted as in the CSV branch, with the
                                    // formatted address written into jsonRow at the street's
                                    // column.
                                    if (index >= customAddress.StreetIndex && !addressCreated)
                                    {
                                        if (this.GetAddressColumnValues(ref index, customAddress, columnValue, jsonRow, ref addressCreated))
                                        {
                                            continue;
                                        }
                                    }

                                    // Values after the address shift left by four, so the last
                                    // four columns of excelData are not written here and keep
                                    // their default.
                                    if (index < requiredFields - 4)
                                    {
                                        if (cell == null)
                                        {
                                            jsonRow[index] = null;
                                        }
                                        else
                                        {
                                            jsonRow[index] = columnValue;
                                        }
                                    }

                                    index++;
                                }
                                else
                                {
                                    // A missing cell is set to null explicitly; whitespace-only
                                    // text below is left unassigned, which also ends as the column
                                    // default.
                                    if (cell == null)
                                    {
                                        jsonRow[index] = null;
                                    }
                                    else
                                    {
                                        //Convert cell to string (everything comes in numeric format)...
                                        switch (cell.CellType)
                                        {
                                            case CellType.Numeric:
                                                jsonRow[index] = cell.NumericCellValue.ToString();
                                                break;
                                            case CellType.String:
                                                string cellValue = cell.ToString();
                                                if (!string.IsNullOrWhiteSpace(cellValue))
                                                {
                                                    jsonRow[index] = cell.ToString();
                                                }
                                                break;
                                            default:
                                                string cellValueDefault = cell.ToString();
                                                if (!string.IsNullOrWhiteSpace(cellValueDefault))
                                                {
                                                    jsonRow[index] = cell.ToString();
                                                }
                                                break;
                                        }
                                    }

                                    index++;
                                }
                            }

                            // Every stored data row is buffered; there is no 1000-row flush on
                            // this path, so the whole sheet is held in memory and sent in one
                            // BulkInsert.
                            excelData.Rows.Add(jsonRow);
                        }
                    }

                    BulkInsert(excelData);
                }

                // On this path no cell value is checked beyond the header; Success means the rows
                // were copied into the table.
                return ValidationResult.Success;
            }
            catch (Exception exception)
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "Import_UploadErrorMessage"));
                StaticProxy.Logger.Log(exception);
                return ValidationResult.Error;
            }
        }

        #region Custom Address columns...

        /// <summary>
        /// Expects the address block at the cursor as five headers in fixed order: STREET,
        /// CITY/TOWN, STATE/PROVINCE, ZIP, COUNTRY, compared case-insensitively and never
        /// localized. It records each position in customAddress, adds one column named after the
        /// address field and advances requiredFields by five; the first mismatch returns
        /// ColumnMappingError naming that header. The cursor is not bounds-checked, so a header
        /// that ends inside the block throws and Upload reports Error.
        /// </summary>
        private ValidationResult GetAddressColumnIndexes(string[] csvFields, ref int requiredFields, ImportColumnAttribute impColumnAttr, FieldInfo importField, DataTable csvData, CustomAddress customAddress, List<string> validationMessages)
        {
            // Address Street
            if (csvFields[requiredFields].ToUpper() == "STREET")
            {
                string columnName = impColumnAttr.LocalizedColumnName;

                if (string.IsNullOrEmpty(columnName))
                {
                    columnName = string.IsNullOrEmpty(impColumnAttr.ColumnName) ? importField.Name.ToUpper() : impColumnAttr.ColumnName.ToUpper();
                }

                // Only the STREET position adds a column; the other four parts are merged into it.
                DataColumn csvDataColumn = new DataColumn(columnName);
                csvDataColumn.AllowDBNull = true;
                csvData.Columns.Add(csvDataColumn);
                customAddress.StreetIndex = requiredFields;
                requiredFields++;
            }
            else
            {
                validationMessages.Add(string.Format(StaticProxy.Local.GetString("Admin", "Import_ColumnMappingErrorMessage"), "STREET"));
                return ValidationResult.ColumnMappingError;
            }

            // Address City/Town
            if (csvFields[requiredFields].ToUpper() == "CITY/TOWN")
            {
                customAddress.CityIndex = requiredFields;
                requiredFields++;
            }
            else
            {
                validationMessages.Add(string.Format(StaticProxy.Local.GetString("Admin", "Import_ColumnMappingErrorMessage"), "CITY/TOWN"));
                return ValidationResult.ColumnMappingError;
            }

            // Address State/Province
            if (csvFields[requiredFields].ToUpper() == "STATE/PROVINCE")
            {
                customAddress.StateIndex = requiredFields;
                requiredFields++;
            }
            else
            {
                validationMessages.Add(string.Format(StaticProxy.Local.GetString("Admin", "Import_ColumnMappingErrorMessage"), "STATE/PROVINCE"));
                return ValidationResult.ColumnMappingError;
            }

            // Address Zip
            if (csvFields[requiredFields].ToUpper() == "ZIP")
            {
                customAddress.ZipIndex = requiredFields;
                requiredFields++;
            }
            else
            {
                validationMessages.Add(string.Format(StaticProxy.Local.GetString("Admin", "Import_ColumnMappingErrorMessage"), "ZIP"));
                return ValidationResult.ColumnMappingError;
            }

            // Address Country
            if (csvFields[requiredFields].ToUpper() == "COUNTRY")
            {
                customAddress.CountryIndex = requiredFields;
                requiredFields++;
            }
            else
            {
                validationMessages.Add(string.Format(StaticProxy.Local.GetString("Admin", "Import_ColumnMappingErrorMessage"), "COUNTRY"));
                return ValidationResult.ColumnMappingError;
            }

            return ValidationResult.Success;
        }

        /// <summary>
        /// Called with index at or after StreetIndex until the row's address is built. Each of the
        /// five part positions stores its value, empty becoming null, advances index and returns
        /// true so the caller writes no slot for it. At CountryIndex it fills slot index - 5, the
        /// street position, and moves index back by four so the next value lands right after the
        /// address. Any other position returns false.
        /// </summary>
        private bool GetAddressColumnValues(ref int index, CustomAddress customAddress, string fieldValue, string[] fieldData, ref bool addressCreated)
        {
            if (index == customAddress.StreetIndex)
            {
                if (!string.IsNullOrEmpty(fieldValue))
                    customAddress.Street = fieldValue;
                else
                    customAddress.Street = null;

                index++;
                return true;
            }
            else if (index == customAddress.CityIndex)
            {
                if (!string.IsNullOrEmpty(fieldValue))
                    customAddress.City = fieldValue;
                else
                    customAddress.City = null;

                index++;
                return true;
            }
            else if (index == customAddress.StateIndex)
            {
                if (!string.IsNullOrEmpty(fieldValue))
                    customAddress.State = fieldValue;
                else
                    customAddress.State = null;

                index++;
                return true;
            }
            else if (index == customAddress.ZipIndex)
            {
                if (!string.IsNullOrEmpty(fieldValue))
                    customAddress.Zip = fieldValue;
                else
                    customAddress.Zip = null;

                index++;
                return true;
            }
            else if (index == customAddress.CountryIndex)
            {
                if (!string.IsNullOrEmpty(fieldValue))
                {
                    customAddress.Country = fieldValue;
                }
                else
                {
                    customAddress.Country = null;
                }

                index++;

                // Only when all five parts are empty is the slot set to null; a single non-empty
                // part is enough to build the free-text address.
                if (string.IsNullOrEmpty(customAddress.Street) && string.IsNullOrEmpty(customAddress.City) && string.IsNullOrEmpty(customAddress.State) && string.IsNullOrEmpty(customAddress.Zip) && string.IsNullOrEmpty(customAddress.Country))
                {
                    // index was just moved past CountryIndex, which is StreetIndex + 4, so index -
                    // 5 is StreetIndex: with StreetIndex 1, index is 6 and slot 1 is written.
                    fieldData[index - 5] = null;
                }
                else
                {
                    // The five parts, any of which may be null, are combined into one string by
                    // StaticProxy.GetAddressAsFreeText.
                    fieldData[index - 5] = StaticProxy.GetAddressAsFreeText(customAddress.Street, customAddress.City, customAddress.State, customAddress.Zip, customAddress.Country);
                }

                // Continuing the example, index goes from 6 to 2, the slot right after the
                // address.
                index -= 4;
                // Marks this row's address as done so the caller stops routing later fields here.
                addressCreated = true;
                return true;
            }

            return false;
        }

        /// <summary>
        /// DataRow counterpart of the method above with the same index arithmetic; the address is
        /// stored in the row's column at StreetIndex.
        /// </summary>
        private bool GetAddressColumnValues(ref int index, CustomAddress customAddress, string fieldValue, DataRow fieldData, ref bool addressCreated)
        {
            if (index == customAddress.StreetIndex)
            {
                if (!string.IsNullOrEmpty(fieldValue))
                    customAddress.Street = fieldValue;
                else
                    customAddress.Street = null;

                index++;
                return true;
            }
            else if (index == customAddress.CityIndex)
            {
                if (!string.IsNullOrEmpty(fieldValue))
                    customAddress.City = fieldValue;
                else
                    customAddress.City = null;

                index++;
                return true;
            }
            else if (index == customAddress.StateIndex)
            {
                if (!string.IsNullOrEmpty(fieldValue))
                    customAddress.State = fieldValue;
                else
                    customAddress.State = null;

                index++;
                return true;
            }
            else if (index == customAddress.ZipIndex)
            {
                if (!string.IsNullOrEmpty(fieldValue))
                    customAddress.Zip = fieldValue;
                else
                    customAddress.Zip = null;

                index++;
                return true;
            }
            else if (index == customAddress.CountryIndex)
            {
                if (!string.IsNullOrEmpty(fieldValue))
                {
                    customAddress.Country = fieldValue;
                }
                else
                {
                    customAddress.Country = null;
                }

                index++;

                if (string.IsNullOrEmpty(customAddress.Street) && string.IsNullOrEmpty(customAddress.City) && string.IsNullOrEmpty(customAddress.State) && string.IsNullOrEmpty(customAddress.Zip) && string.IsNullOrEmpty(customAddress.Country))
                {
                    fieldData[index - 5] = null;
                }
                else
                {
                    fieldData[index - 5] = StaticProxy.GetAddressAsFreeText(customAddress.Street, customAddress.City, customAddress.State, customAddress.Zip, customAddress.Country);
                }

                index -= 4;
                addressCreated = true;
                return true;
            }

            return false;
        }
        #endregion

        #endregion

        #region Validate...

        /// <summary>
        /// Runs the table's _Validate procedure. Success only means the procedure ran without an
        /// exception; per-row outcomes are not read back here.
        /// </summary>
        public ValidationResult Validate(out List<string> validationMessages)
        {
            validationMessages = new List<string>();

            try
            {
                // An ambient context is reused, so the command shares its connection and
                // transaction; otherwise a new context exists only for this call.
                if (DatabaseAccessContext.CurrentContext == null)
                {
                    using (DatabaseAccessContext dbContext = new DatabaseAccessContext())
                    {
                        this.InnerValidate(dbContext);
                    }
                }
                else
                {
                    this.InnerValidate(DatabaseAccessContext.CurrentContext);
                }
            }
            catch (Exception exception)
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "Import_ValidationErrorMessage"));
                StaticProxy.Logger.Log(exception);
                return ValidationResult.Error;
            }

            return ValidationResult.Success;
        }

        public ValidationResult Validate(out List<string> validationMessages, int applicationId, int objectId)
        {
            validationMessages = new List<string>();

            try
            {
                if (DatabaseAccessContext.CurrentContext == null)
                {
                    using (DatabaseAccessContext dbContext = new DatabaseAccessContext())
                    {
                        this.InnerValidate(dbContext, applicationId, objectId);
                    }
                }
                else
                {
                    this.InnerValidate(DatabaseAccessContext.CurrentContext, applicationId, objectId);
                }
            }
            catch (Exception exception)
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "Import_ValidationErrorMessage"));
                StaticProxy.Logger.Log(exception);
                return ValidationResult.Error;
            }

            return ValidationResult.Success;
        }

        #endregion
        #region Import Valid...

        /// <summary>
        /// Runs the table's _InsertValid procedure and treats zero affected rows as failure,
        /// reporting that nothing was imported. ExecuteNonQuery counts the rows changed by the
        /// procedure's statements; if the procedure sets NOCOUNT ON it returns -1, which passes
        /// this check as Success.
        /// </summary>
        public ValidationResult ImportValid(out List<string> validationMessages, int? currentUserId, string priceDecimalFormat = null)
        {
            validationMessages = new List<string>();

            try
            {
                if (DatabaseAccessContext.CurrentContext == null)
                {
                    using (DatabaseAccessContext dbContext = new DatabaseAccessContext())
                    {
                        // The procedure name comes from T's table attribute: a table named Items
                        // runs Items_InsertValid.
                        int validRows = this.InnerInsertValid(PersistentEntity.GetTableAttribute(typeof(T)).Name, dbContext, currentUserId, priceDecimalFormat);

                        if (validRows == 0)
                        {
                            validationMessages.Add(StaticProxy.Local.GetString("Admin", "Import_ImportNoValidErrorMessage"));
                            return ValidationResult.Error;
                        }
                    }
                }
                else
                {
                    int validRows = this.InnerInsertValid(PersistentEntity.GetTableAttribute(typeof(T)).Name, DatabaseAccessContext.CurrentContext, currentUserId, priceDecimalFormat);

                    if (validRows == 0)
                    {
                        // With an ambient context, the zero-row case reports the
                        // Import_ImportValidErrorMessage text, the same key used for exceptions,
                        // rather than the no-valid text used in the branch above.
                        validationMessages.Add(StaticProxy.Local.GetString("Admin", "Import_ImportValidErrorMessage"));
                        return ValidationResult.Error;
                    }
                }
            }
            catch (Exception exception)
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "Import_ImportValidErrorMessage"));
                StaticProxy.Logger.Log(exception);
                return ValidationResult.Error;
            }

            return ValidationResult.Success;
        }

        /// <summary>
        /// Variant that forwards an optional action code and audit trail message instead of a price
        /// format; a null or blank value is left out of the call.
        /// </summary>
        public ValidationResult ImportValid(out List<string> validationMessages, int? currentUserId, int? action, string auditTrailMessage)
        {
            validationMessages = new List<string>();

            try
            {
                if (DatabaseAccessContext.CurrentContext == null)
                {
                    using (DatabaseAccessContext dbContext = new DatabaseAccessContext())
                    {
                        int validRows = this.InnerInsertValid(PersistentEntity.GetTableAttribute(typeof(T)).Name, dbContext, currentUserId, action, auditTrailMessage);

                        if (validRows == 0)
                        {
                            validationMessages.Add(StaticProxy.Local.GetString("Admin", "Import_ImportNoValidErrorMessage"));
                            return ValidationResult.Error;
                        }
                    }
                }
                else
                {
                    int validRows = this.InnerInsertValid(PersistentEntity.GetTableAttribute(typeof(T)).Name, DatabaseAccessContext.CurrentContext, currentUserId, action, auditTrailMessage);

                    if (validRows == 0)
                    {
                        validationMessages.Add(StaticProxy.Local.GetString("Admin", "Import_ImportValidErrorMessage"));
                        return ValidationResult.Error;
                    }
                }
            }
            catch (Exception exception)
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "Import_ImportValidErrorMessage"));
                StaticProxy.Logger.Log(exception);
                return ValidationResult.Error;
            }

            return ValidationResult.Success;
        }
        /// <summary>
        /// Variant whose four values are all required by the signature and always sent to the
        /// procedure, the number format included.
        /// </summary>
        public ValidationResult ImportValidOrderBatchActions(out List<string> validationMessages, int currentUserId, int action, string auditTrailMessage, string numberDecimalFormat)
        {
            validationMessages = new List<string>();

            try
            {
                if (DatabaseAccessContext.CurrentContext == null)
                {
                    using (DatabaseAccessContext dbContext = new DatabaseAccessContext())
                    {
                        int validRows = this.InnerInsertValidOrderBatchActions(PersistentEntity.GetTableAttribute(typeof(T)).Name, dbContext, currentUserId, action, auditTrailMessage, numberDecimalFormat);

                        if (validRows == 0)
                        {
                            validationMessages.Add(StaticProxy.Local.GetString("Admin", "Import_ImportNoValidErrorMessage"));
                            return ValidationResult.Error;
                        }
                    }
                }
                else
                {
                    int validRows = this.InnerInsertValidOrderBatchActions(PersistentEntity.GetTableAttribute(typeof(T)).Name, DatabaseAccessContext.CurrentContext, currentUserId, action, auditTrailMessage, numberDecimalFormat);

                    if (validRows == 0)
                    {
                        validationMessages.Add(StaticProxy.Local.GetString("Admin", "Import_ImportValidErrorMessage"));
                        return ValidationResult.Error;
                    }
                }
            }
            catch (Exception exception)
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "Import_ImportValidErrorMessage"));
                StaticProxy.Logger.Log(exception);
                return ValidationResult.Error;
            }

            return ValidationResult.Success;
        }

        /// <summary>
        /// Variant that always sends applicationId and objectId, with the user id optional.
        /// </summary>
        public ValidationResult ImportValid(out List<string> validationMessages, int applicationId, int objectId, int? currentUserId)
        {
            validationMessages = new List<string>();

            try
            {
                if (DatabaseAccessContext.CurrentContext == null)
                {
                    using (DatabaseAccessContext dbContext = new DatabaseAccessContext())
                    {
                        int validRows = this.InnerInsertValid(PersistentEntity.GetTableAttribute(typeof(T)).Name, dbContext, applicationId, objectId, currentUserId);

                        if (validRows == 0)
                        {
                            validationMessages.Add(StaticProxy.Local.GetString("Admin", "Import_ImportNoValidErrorMessage"));
                            return ValidationResult.Error;
                        }
                    }
                }
                else
                {
                    int validRows = this.InnerInsertValid(PersistentEntity.GetTableAttribute(typeof(T)).Name, DatabaseAccessContext.CurrentContext, applicationId, objectId, currentUserId);

                    if (validRows == 0)
                    {
                        validationMessages.Add(StaticProxy.Local.GetString("Admin", "Import_ImportValidErrorMessage"));
                        return ValidationResult.Error;
                    }
                }
            }
            catch (Exception exception)
            {
                validationMessages.Add(StaticProxy.Local.GetString("Admin", "Import_ImportValidErrorMessage"));
                StaticProxy.Logger.Log(exception);
                return ValidationResult.Error;
            }

            return ValidationResult.Success;
        }

        #endregion

        #region Methods...

        /// <summary>
        /// Runs DeleteAll inside the ambient context when one is set, otherwise in a context of its
        /// own; exceptions pass up to Remove.
        /// </summary>
        private void Delete()
        {
            if (DatabaseAccessContext.CurrentContext == null)
            {
                using (DatabaseAccessContext dbContext = new DatabaseAccessContext())
                {
                    this.InnerDelete(PersistentEntity.GetTableAttribute(typeof(T)).Name, dbContext);
                }
            }
            else
            {
                this.InnerDelete(PersistentEntity.GetTableAttribute(typeof(T)).Name, DatabaseAccessContext.CurrentContext);
            }
        }

        private void Delete(int applicationId, int objectId)
        {
            if (DatabaseAccessContext.CurrentContext == null)
            {
                using (DatabaseAccessContext dbContext = new DatabaseAccessContext())
                {
                    this.InnerDelete(PersistentEntity.GetTableAttribute(typeof(T)).Name, dbContext, applicationId, objectId);
                }
            }
            else
            {
                this.InnerDelete(PersistentEntity.GetTableAttribute(typeof(T)).Name, DatabaseAccessContext.CurrentContext, applicationId, objectId);
            }
        }

        /// <summary>
        /// With no ambient context, each call opens its own context, so the CSV path's 1000-row
        /// batches are written in separate contexts.
        /// </summary>
        private void BulkInsert(DataTable dt)
        {
            if (DatabaseAccessContext.CurrentContext == null)
            {
                using (DatabaseAccessContext dbContext = new DatabaseAccessContext())
                {
                    this.InnerBulkInsert(PersistentEntity.GetTableAttribute(typeof(T)).Name, dt, dbContext);
                }
            }
            else
            {
                this.InnerBulkInsert(PersistentEntity.GetTableAttribute(typeof(T)).Name, dt, DatabaseAccessContext.CurrentContext);
            }
        }

        /// <summary>
        /// Executes the table's DeleteAll procedure with no parameters.
        /// </summary>
        private void InnerDelete(string tableName, DatabaseAccessContext dbContext)
        {
            string commandText = string.Format(string.Format(DELETE_COMMAND_FORMAT, tableName));

            // The command takes the context's transaction, so it runs inside any transaction the
            // context has open; a null transaction leaves it outside one.
            using (SqlCommand command = new SqlCommand
            {
                Connection = dbContext.Connection,
                CommandType = CommandType.StoredProcedure,
                CommandText = commandText,
                Transaction = (dbContext.Transaction != null) ? dbContext.Transaction : null
            })
            {
                command.ExecuteNonQuery();
            }
        }

        private void InnerDelete(string tableName, DatabaseAccessContext dbContext, int applicationId, int objectId)
        {
            string commandText = string.Format(string.Format(DELETE_COMMAND_FORMAT, tableName));

            using (SqlCommand command = new SqlCommand
            {
                Connection = dbContext.Connection,
                CommandType = CommandType.StoredProcedure,
                CommandText = commandText,
                Transaction = (dbContext.Transaction != null) ? dbContext.Transaction : null
            })
            {
                // Both ids are always sent as int parameters.
                command.Parameters.Add(APPLICATION_ID, SqlDbType.Int);
                command.Parameters[APPLICATION_ID].Value = applicationId;
                command.Parameters.Add(OBJECT_ID, SqlDbType.Int);
                command.Parameters[OBJECT_ID].Value = objectId;

                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Copies every row of dt into tableName. No column mappings are set, so SqlBulkCopy
        /// matches DataTable columns to table columns by position, not by name: the first DataTable
        /// column fills the table's first column, and so on.
        /// </summary>
        private void InnerBulkInsert(string tableName, DataTable dt, DatabaseAccessContext dbContext)
        {
            using (SqlBulkCopy bulkCopy = new SqlBulkCopy(dbContext.Connection))
            {
                bulkCopy.DestinationTableName = tableName;
                // One batch for the whole table; a count of 0 for an empty table is SqlBulkCopy's
                // default, which also means a single batch.
                bulkCopy.BatchSize = dt.Rows.Count;
                bulkCopy.WriteToServer(dt);
            }
        }

        /// <summary>
        /// Public, so a caller that holds a context can run the _Validate procedure directly;
        /// unlike Validate, it lets exceptions propagate.
        /// </summary>
        public void InnerValidate(DatabaseAccessContext dbContext)
        {
            string commandText = string.Format(string.Format(VALIDATE_COMMAND_FORMAT, PersistentEntity.GetTableAttribute(typeof(T)).Name));

            using (SqlCommand command = new SqlCommand
            {
                Connection = dbContext.Connection,
                CommandType = CommandType.StoredProcedure,
                CommandText = commandText,
                Transaction = (dbContext.Transaction != null) ? dbContext.Transaction : null
            })
            {
                command.ExecuteNonQuery();
            }
        }

        public void InnerValidate(DatabaseAccessContext dbContext, int applicationId, int objectId)
        {
            string commandText = string.Format(string.Format(VALIDATE_COMMAND_FORMAT, PersistentEntity.GetTableAttribute(typeof(T)).Name));

            using (SqlCommand command = new SqlCommand
            {
                Connection = dbContext.Connection,
                CommandType = CommandType.StoredProcedure,
                CommandText = commandText,
                Transaction = (dbContext.Transaction != null) ? dbContext.Transaction : null
            })
            {
                command.Parameters.Add(APPLICATION_ID, SqlDbType.Int);
                command.Parameters[APPLICATION_ID].Value = applicationId;
                command.Parameters.Add(OBJECT_ID, SqlDbType.Int);
                command.Parameters[OBJECT_ID].Value = objectId;

                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Returns the affected-row count of the table's InsertValid procedure. Optional arguments
        /// are sent only when set, so the procedure needs defaults for the parameters that may be
        /// left out.
        /// </summary>
        private int InnerInsertValid(string tableName, DatabaseAccessContext dbContext, int? currentUserId, string priceDecimalFormat)
        {
            string commandText = string.Format(string.Format(INSERT_VALID_COMMAND_FORMAT, tableName));

            using (SqlCommand command = new SqlCommand
            {
                Connection = dbContext.Connection,
                CommandType = CommandType.StoredProcedure,
                CommandText = commandText,
                Transaction = (dbContext.Transaction != null) ? dbContext.Transaction : null
            })
            {
                // A null user id omits @CurrentUserId entirely rather than sending NULL.
                if (currentUserId.HasValue)
                {
                    command.Parameters.Add(CURRENT_USER_PARAMETER, SqlDbType.Int);
                    command.Parameters[CURRENT_USER_PARAMETER].Value = currentUserId;
                }

                // A null, empty or whitespace format is treated as absent and not sent.
                if (!string.IsNullOrWhiteSpace(priceDecimalFormat))
                {
                    command.Parameters.Add(PRICE_DECIMAL_FORMAT, SqlDbType.NVarChar);
                    command.Parameters[PRICE_DECIMAL_FORMAT].Value = priceDecimalFormat;
                }

                return command.ExecuteNonQuery();
            }
        }

        private int InnerInsertValid(string tableName, DatabaseAccessContext dbContext, int? currentUserId, int? action, string auditTrailMessage)
        {
            string commandText = string.Format(string.Format(INSERT_VALID_COMMAND_FORMAT, tableName));

            using (SqlCommand command = new SqlCommand
            {
                Connection = dbContext.Connection,
                CommandType = CommandType.StoredProcedure,
                CommandText = commandText,
                Transaction = (dbContext.Transaction != null) ? dbContext.Transaction : null
            })
            {
                if (currentUserId.HasValue)
                {
                    command.Parameters.Add(CURRENT_USER_PARAMETER, SqlDbType.Int);
                    command.Parameters[CURRENT_USER_PARAMETER].Value = currentUserId;
                }

                if (action.HasValue)
                {
                    command.Parameters.Add(ACTION, SqlDbType.Int);
                    command.Parameters[ACTION].Value = action;
                }

                if (!string.IsNullOrWhiteSpace(auditTrailMessage))
                {
                    command.Parameters.Add(AUDIT_TRAIL_MESSAGE, SqlDbType.NVarChar);
                    command.Parameters[AUDIT_TRAIL_MESSAGE].Value = auditTrailMessage;
                }

                return command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Same procedure, sending the user id, action, audit message and number format
        /// unconditionally.
        /// </summary>
        private int InnerInsertValidOrderBatchActions(string tableName, DatabaseAccessContext dbContext, int currentUserId, int action, string auditTrailMessage, string numberDecimalFormat)
        {
            string commandText = string.Format(string.Format(INSERT_VALID_COMMAND_FORMAT, tableName));

            using (SqlCommand command = new SqlCommand
            {
                Connection = dbContext.Connection,
                CommandType = CommandType.StoredProcedure,
                CommandText = commandText,
                Transaction = (dbContext.Transaction != null) ? dbContext.Transaction : null
            })
            {
                    // A null auditTrailMessage or numberDecimalFormat is assigned as a null Value;
                    // ADO.NET treats a null Value as not supplied, which differs from
                    // DBNull.Value.
                    command.Parameters.Add(CURRENT_USER_PARAMETER, SqlDbType.Int);
                    command.Parameters[CURRENT_USER_PARAMETER].Value = currentUserId;
                    command.Parameters.Add(ACTION, SqlDbType.Int);
                    command.Parameters[ACTION].Value = action;
                    command.Parameters.Add(AUDIT_TRAIL_MESSAGE, SqlDbType.NVarChar);
                    command.Parameters[AUDIT_TRAIL_MESSAGE].Value = auditTrailMessage;
                    command.Parameters.Add(NUMBER_DECIMAL_FORMAT, SqlDbType.NVarChar);
                    command.Parameters[NUMBER_DECIMAL_FORMAT].Value = numberDecimalFormat;

                return command.ExecuteNonQuery();
            }
        }
        /// <summary>
        /// Same procedure, sending applicationId, objectId and, when set, the user id.
        /// </summary>
        private int InnerInsertValid(string tableName, DatabaseAccessContext dbContext, int applicationId, int objectId, int? currentUserId)
        {
            string commandText = string.Format(string.Format(INSERT_VALID_COMMAND_FORMAT, tableName));

            using (SqlCommand command = new SqlCommand
            {
                Connection = dbContext.Connection,
                CommandType = CommandType.StoredProcedure,
                CommandText = commandText,
                Transaction = (dbContext.Transaction != null) ? dbContext.Transaction : null
            })
            {
                // Both ids are always sent; the user id follows only when it has a value.
                command.Parameters.Add(APPLICATION_ID, SqlDbType.Int);
                command.Parameters[APPLICATION_ID].Value = applicationId;
                command.Parameters.Add(OBJECT_ID, SqlDbType.Int);
                command.Parameters[OBJECT_ID].Value = objectId;

                if (currentUserId.HasValue)
                {
                    command.Parameters.Add(CURRENT_USER_PARAMETER, SqlDbType.Int);
                    command.Parameters[CURRENT_USER_PARAMETER].Value = currentUserId;
                }

                return command.ExecuteNonQuery();
            }
        }

        #endregion
    }
}
