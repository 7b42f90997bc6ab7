/*
 * Fills export templates with rows built from a collection of objects and returns the result as
 * bytes: CSV text, older binary Excel workbooks or XML-based Excel workbooks. Export picks the
 * writer by format. Each writer finds the spot marked by a mapping's placeholder and writes
 * optional sheet-header values, an optional column-header row and one row per data item there.
 * Cell text for every format comes from GetFormatedCellValue, which reads the mapping's Source
 * property by reflection or uses its static value. GetCSVReady quotes CSV fields, SearchExcel and
 * UpdateSheet serve both workbook writers, and GetReportData builds dictionaries instead of a
 * file.
 */
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using VelneNix.Shared.BusinessLayer;
using static VelneNix.Shared.BusinessLayer.StaticProxy;
using VelneNix.Shared.ReportLibrary.ExportManager;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Reflection;

namespace VelneNix.Shared.WebCommon.EntityManagers
{
    public static class ShExportManager
    {
        /// <summary>
        /// Marker text searched for in templates; for the placeholder name Orders it becomes
        /// %Placeholder:Orders%.
        /// </summary>
        const string PLACEHOLDER_FORMAT = "%Placeholder:{0}%";

        /// <summary>
        /// Any format other than the three handled ones falls through to CSV output, so an unknown
        /// format still yields a CSV byte array.
        /// </summary>
        public static byte[] Export<T>(ExportFormat exportFormat, IEnumerable<T> dataCollection, string templatePath, List<ExportSheetMapping> sheetMappings)
        {
            switch (exportFormat)
            {
                case ExportFormat.CSV:
                    return ExportToCSV<T>(dataCollection, templatePath, sheetMappings);
                    
                case ExportFormat.Excel:
                    return ExportToExcel<T>(dataCollection, templatePath, sheetMappings);

                case ExportFormat.ExcelX:
                    return ExportToExcelX<T>(dataCollection, templatePath, sheetMappings);

                default:
                    return ExportToCSV<T>(dataCollection, templatePath, sheetMappings);
            }
        }

        /// <summary>
        /// Copies the template line by line into memory. A line that holds a mapping's placeholder
        /// text anywhere in it is dropped and replaced by that mapping's output, while every other
        /// line is written unchanged. If one line holds the placeholders of several mappings, their
        /// outputs follow one another in list order. A null dataCollection still writes the header
        /// lines.
        /// </summary>
        public static byte[] ExportToCSV<T>(IEnumerable<T> dataCollection, string templatePath, List<ExportSheetMapping> sheetMappings)
        {
            Encoding encoding = Encoding.UTF8;

            using (MemoryStream memoryStream = new MemoryStream())
            {
                using (StreamWriter streamWriter = new StreamWriter(memoryStream))
                {
                    using (FileStream fileStream = FileManager.CreateFileStreamForRead(templatePath))
                    {
                        using (StreamReader streamReader = new StreamReader(fileStream))
                        {

                            while (!streamReader.EndOfStream)
                            {
                                string line = streamReader.ReadLine();
                                // True means the line is plain template text and gets copied; it
                                // turns false once any mapping's placeholder matches, so the
                                // placeholder line itself is never written.
                                bool wasFound = true;

                                foreach (ExportSheetMapping sheetMapping in sheetMappings)
                                {
                                    if (line.Contains(string.Format(PLACEHOLDER_FORMAT, sheetMapping.PlaceholderName)))
                                    {
                                        wasFound = false;
                                        // Tracks whether this mapping has written anything yet, so
                                        // the fixed byte prefix goes only before its first written
                                        // line, whether that line is a sheet-header value or the
                                        // column header row.
                                        bool isFirst = true;

                                        if (sheetMapping.SheetHeader != null)
                                        {
                                            Type t = sheetMapping.SheetHeader.GetType();
                                            // Every readable public property of the header object
                                            // whose string form is non-empty becomes its own line,
                                            // followed by an empty line; null or empty values are
                                            // skipped entirely.
                                            foreach (PropertyInfo pi in t.GetProperties())
                                            {
                                                if (pi.CanRead)
                                                {
                                                    object value = pi.GetValue(sheetMapping.SheetHeader, null);
                                                    if (value != null && !string.IsNullOrEmpty(value.ToString()))
                                                    {
                                                        if (isFirst)
                                                        {
                                                            isFirst = false;
                                                            streamWriter.WriteLine(encoding.GetString(new byte[] { 0xEF, 0xBB, 0xBF }) + value.ToString());
                                                            streamWriter.WriteLine("");
                                                        }
                                                        else
                                                        {
                                                            streamWriter.WriteLine(value.ToString());
                                                            streamWriter.WriteLine("");
                                                        }
                                                    }
                                                }
                                            }
                                        }

                                        // The header row is written only if at least one mapping
                                        // has a non-blank header; every mapping then contributes a
                                        // field, and blank headers give empty fields.
                                        if (
                                            sheetMapping.CellMappings.Any(x => !string.IsNullOrWhiteSpace(x.CellHeader))
                                            )
                                        {
                                            StringBuilder csvColumnHeader = new StringBuilder();

                                            // Columns are ordered by CellIndexOffset, the same
                                            // order used for data rows below, so headers line up
                                            // with values; here offsets only set order, and gaps
                                            // add no empty columns. Header text is not quoted and
                                            // each field gets a trailing comma, so headers A, B
                                            // and C give the line A,B,C, with a comma at the end.
                                            foreach (ExportCellMapping cellMapping in
                                                    sheetMapping.CellMappings.OrderBy(x => x.CellIndexOffset)
                                                   )
                                            {
                                                csvColumnHeader.Append(cellMapping.CellHeader);
                                                csvColumnHeader.Append(",");
                                            }

                                            //Write the Headers
                                            if (isFirst)
                                                streamWriter.WriteLine(encoding.GetString(new byte[] { 0xEF, 0xBB, 0xBF }) + csvColumnHeader.ToString());
                                            else
                                                streamWriter.WriteLine(csvColumnHeader.ToString());
                                        }

                                        if (dataCollection != null)
                                        {
                                            // Each item becomes one line, built in the same offset
                                            // order as the header.
                                            foreach (T data in dataCollection)
                                            {
                                                StringBuilder csvRowData = new StringBuilder();

                                                foreach (ExportCellMapping cellMapping in
                                                    sheetMapping.CellMappings.OrderBy(x => x.CellIndexOffset)
                                                   )
                                                {
                                                    // A non-empty StaticValue replaces the property
                                                    // value on every row but still passes through the
                                                    // mapping's format. A missing property with no
                                                    // static value yields null, which GetCSVReady turns
                                                    // into an empty field.
                                                    if (!string.IsNullOrEmpty(cellMapping.StaticValue))
                                                        csvRowData.Append(GetCSVReady(GetFormatedCellValue<T>(data, cellMapping, cellMapping.StaticValue)));
                                                    else
                                                        csvRowData.Append(GetCSVReady(GetFormatedCellValue<T>(data, cellMapping)));

                                                    csvRowData.Append(",");
                                                }

                                                streamWriter.WriteLine(csvRowData.ToString());
                                            }
                                        }
                                    }
                                }

                                if (wasFound)
                                    streamWriter.WriteLine(line);
                            }

                            streamReader.Close();
                        }

                        // Flush pushes buffered text into memoryStream before Close, which also
                        // closes memoryStream; ToArray below still works on a closed MemoryStream.
                        streamWriter.Flush();
                        memoryStream.Position = 0;
                        streamWriter.Close();
                        fileStream.Close();
                    }
                }

                return memoryStream.ToArray();
            }
        }

        /// <summary>
        /// Opens the template as a binary workbook. If the created workbook is not an HSSFWorkbook,
        /// the cast gives null, nothing is written and an empty array is returned. A mapping whose
        /// sheet is missing, or whose placeholder cell is not found, leaves its sheet as it is in
        /// the template.
        /// </summary>
        public static byte[] ExportToExcel<T>(IEnumerable<T> dataCollection, string templatePath, List<ExportSheetMapping> sheetMappings)
        {
            using (MemoryStream memoryStream = new MemoryStream())
            {

                HSSFWorkbook hssfworkbook = FileManager.CreateWorkbook(templatePath) as HSSFWorkbook;

                if (hssfworkbook != null)
                {
                    foreach (ExportSheetMapping sheetMapping in sheetMappings)
                    {
                        ISheet sheet = hssfworkbook.GetSheet(sheetMapping.SheetName);

                        if (sheet != null)
                        {
                            ICell startPlaceholder = SearchExcel(sheet, string.Format(PLACEHOLDER_FORMAT, sheetMapping.PlaceholderName));

                            if (startPlaceholder != null)
                            {
                                // rowIndex is the next row to write. It starts on the placeholder
                                // row, so without a sheet header the column header or the first
                                // data row lands there.
                                int rowIndex = startPlaceholder.RowIndex;

                                if (sheetMapping.SheetHeader != null)
                                {
                                    // Sheet-header values start one row below the placeholder, in
                                    // its column, one value per row. UpdateSheet does not shift
                                    // rows, so these values overwrite whatever the template has in
                                    // those cells.
                                    rowIndex++;
                                    Type t = sheetMapping.SheetHeader.GetType();
                                    foreach (PropertyInfo pi in t.GetProperties())
                                    {
                                        if (pi.CanRead)
                                        {
                                            object value = pi.GetValue(sheetMapping.SheetHeader, null);
                                            if (value != null && !string.IsNullOrEmpty(value.ToString()))
                                                rowIndex = UpdateSheet(sheet, startPlaceholder, rowIndex, value.ToString());
                                        }
                                    }
                                }

                                if (
                                    sheetMapping.CellMappings.Any(x => !string.IsNullOrWhiteSpace(x.CellHeader))
                                    )
                                {
                                    // ShiftRows from rowIndex to the last row moves every row from
                                    // rowIndex down by one, so the new row takes its place and the
                                    // template rows that were there move below it. This repeats for
                                    // every row written, so template content after the placeholder
                                    // keeps following the data.
                                    if (sheetMapping.CellMappings.Count > 0)
                                        sheet.ShiftRows(rowIndex, Math.Max(rowIndex, sheet.LastRowNum), 1);

                                    // Reuses the row if the template has one at this index,
                                    // otherwise creates it.
                                    IRow cellRow = sheet.GetRow(rowIndex) ?? sheet.CreateRow(rowIndex);

                                    //Write the Headers
                                    foreach (ExportCellMapping cellMapping in sheetMapping.CellMappings)
                                    {
                                        // The column is the placeholder's column plus the offset:
                                        // a placeholder in column C (index 2) with offset 3 writes
                                        // to index 5, column F. Unlike the CSV path, mappings are
                                        // taken in list order, since each cell's position comes
                                        // from its offset.
                                        ICell cell = cellRow.GetCell(startPlaceholder.ColumnIndex + cellMapping.CellIndexOffset) ?? cellRow.CreateCell(startPlaceholder.ColumnIndex + cellMapping.CellIndexOffset);

                                        cell.SetCellValue(cellMapping.CellHeader);
                                    }

                                    // Data rows start directly below the header row.
                                    rowIndex++;
                                }

                                if (dataCollection != null)
                                {
                                    foreach (T data in dataCollection)
                                    {
                                        // Each item shifts the rows from rowIndex down by one
                                        // before writing, as for the header row, so n items push
                                        // template content after the placeholder down by n rows.
                                        if (sheetMapping.CellMappings.Count > 0)
                                            sheet.ShiftRows(rowIndex, Math.Max(rowIndex, sheet.LastRowNum), 1);

                                        IRow cellRow = sheet.GetRow(rowIndex) ?? sheet.CreateRow(rowIndex);

                                        foreach (ExportCellMapping cellMapping in sheetMapping.CellMappings)
                                        {
                                            ICell cell = cellRow.GetCell(startPlaceholder.ColumnIndex + cellMapping.CellIndexOffset) ?? cellRow.CreateCell(startPlaceholder.ColumnIndex + cellMapping.CellIndexOffset);

                                            // When formatting finds neither the property nor a
                                            // static value, the cell gets the Source name itself
                                            // instead of empty text.
                                            if (!string.IsNullOrEmpty(cellMapping.StaticValue))
                                                cell.SetCellValue(GetFormatedCellValue<T>(data, cellMapping, cellMapping.StaticValue) ?? cellMapping.Source);
                                            else
                                                cell.SetCellValue(GetFormatedCellValue<T>(data, cellMapping) ?? cellMapping.Source);
                                        }

                                        rowIndex++;
                                    }
                                }

                                // Clears the marker text so it does not appear in the output; the
                                // cell itself and any formatting on it stay.
                                startPlaceholder.SetCellValue("");
                            }
                        }
                    }

                    // Reached only when the cast succeeded; otherwise memoryStream stays empty.
                    hssfworkbook.Write(memoryStream);
                }

                return memoryStream.ToArray();
            }
        }

        /// <summary>
        /// Writes value in the placeholder's column at rowIndex, creating the row and cell as
        /// needed, and returns rowIndex + 1 so callers can chain writes. For example, rowIndex 5
        /// writes row 5 and returns 6.
        /// </summary>
        static int UpdateSheet(ISheet sheet, ICell startPlaceholder, int rowIndex, string value)
        {
            IRow cellRow = sheet.GetRow(rowIndex) ?? sheet.CreateRow(rowIndex);
            ICell cell = cellRow.GetCell(startPlaceholder.ColumnIndex) ?? cellRow.CreateCell(startPlaceholder.ColumnIndex);
            cell.SetCellValue(value);
            rowIndex++;
            return rowIndex;
        }

        /// <summary>
        /// Follows the same steps as ExportToExcel for XML-based workbooks. The template must yield
        /// an XSSFWorkbook; otherwise the result is an empty array.
        /// </summary>
        public static byte[] ExportToExcelX<T>(IEnumerable<T> dataCollection, string templatePath, List<ExportSheetMapping> sheetMappings)
        {
            using (MemoryStream memoryStream = new MemoryStream())
            {
                XSSFWorkbook xssfworkbook = FileManager.CreateWorkbook(templatePath) as XSSFWorkbook;

                if (xssfworkbook != null)
                {
                    foreach (ExportSheetMapping sheetMapping in sheetMappings)
                    {
                        ISheet sheet = xssfworkbook.GetSheet(sheetMapping.SheetName);

                        if (sheet != null)
                        {
                            ICell startPlaceholder = SearchExcel(sheet, string.Format(PLACEHOLDER_FORMAT, sheetMapping.PlaceholderName));

                            if (startPlaceholder != null)
                            {
                                int rowIndex = startPlaceholder.RowIndex;

                                if (sheetMapping.SheetHeader != null)
                                {
                                    rowIndex++;
                                    Type t = sheetMapping.SheetHeader.GetType();
                                    foreach (PropertyInfo pi in t.GetProperties())
                                    {
                                        if (pi.CanRead)
                                        {
                                            object value = pi.GetValue(sheetMapping.SheetHeader, null);
                                            if (value != null && !string.IsNullOrEmpty(value.ToString()))
                                                rowIndex = UpdateSheet(sheet, startPlaceholder, rowIndex, value.ToString());
                                        }
                                    }
                                }

                                if (
                                    sheetMapping.CellMappings.Any(x => !string.IsNullOrWhiteSpace(x.CellHeader))
                                    )
                                {
                                    if (sheetMapping.CellMappings.Count > 0)
                                        sheet.ShiftRows(rowIndex, Math.Max(rowIndex, sheet.LastRowNum), 1);

                                    IRow cellRow = sheet.GetRow(rowIndex) ?? sheet.CreateRow(rowIndex);

                                    //Write the Headers
                                    foreach (ExportCellMapping cellMapping in sheetMapping.CellMappings)
                                    {
                                        ICell cell = cellRow.GetCell(startPlaceholder.ColumnIndex + cellMapping.CellIndexOffset) ?? cellRow.CreateCell(startPlaceholder.ColumnIndex + cellMapping.CellIndexOffset);
                                        cell.SetCellValue(cellMapping.CellHeader);
                                    }

                                    rowIndex++;
                                }

                                if (dataCollection != null)
                                {
                                    foreach (T data in dataCollection)
                                    {
                                        if (sheetMapping.CellMappings.Count > 0)
                                            sheet.ShiftRows(rowIndex, Math.Max(rowIndex, sheet.LastRowNum), 1);

                                        IRow cellRow = sheet.GetRow(rowIndex) ?? sheet.CreateRow(rowIndex);

                                        foreach (ExportCellMapping cellMapping in sheetMapping.CellMappings)
                                        {
                                            ICell cell = cellRow.GetCell(startPlaceholder.ColumnIndex + cellMapping.CellIndexOffset) ?? cellRow.CreateCell(startPlaceholder.ColumnIndex + cellMapping.CellIndexOffset);

                                            if (!string.IsNullOrEmpty(cellMapping.StaticValue))
                                                cell.SetCellValue(GetFormatedCellValue<T>(data, cellMapping, cellMapping.StaticValue) ?? cellMapping.Source);
                                            else
                                                cell.SetCellValue(GetFormatedCellValue<T>(data, cellMapping) ?? cellMapping.Source);
                                        }

                                        rowIndex++;
                                    }
                                }

                                startPlaceholder.SetCellValue("");
                            }
                        }
                    }

                    xssfworkbook.Write(memoryStream);
                }

                return memoryStream.ToArray();
            }
        }

        /// <summary>
        /// Builds one dictionary per data item per sheet mapping, so two mappings and ten items
        /// give twenty dictionaries, in mapping-then-item order. Keys are the label and value
        /// property names, when given, and each cell mapping's Source; values are the formatted
        /// text. Dictionary.Add throws ArgumentException on a repeated key, for example when the
        /// label property is also a mapping's Source. A null dataCollection gives an empty list.
        /// </summary>
        public static List<Dictionary<string, string>> GetReportData<T>(IEnumerable<T> dataCollection, List<ExportSheetMapping> sheetMappings, string graphLabelPropertyName, string graphValuePropertyName)
        {
            List<Dictionary<string, string>> skipNotUsed = new List<Dictionary<string, string>>();

            foreach (ExportSheetMapping sheetMapping in sheetMappings)
            {
                if (dataCollection != null)
                {
                    foreach (T data in dataCollection)
                    {
                        Dictionary<string, string> dataSkip = new Dictionary<string, string>();
                        if (!string.IsNullOrEmpty(graphLabelPropertyName))
                        {
                            // A temporary mapping with only Source set lets GetFormatedCellValue
                            // read and format the property without a configured column.
                            ExportCellMapping labelMap = new ExportCellMapping();
                            labelMap.Source = graphLabelPropertyName;
                            dataSkip.Add(labelMap.Source, GetFormatedCellValue<T>(data, labelMap));
                        }
                        if (!string.IsNullOrEmpty(graphValuePropertyName))
                        {
                            ExportCellMapping labelMap = new ExportCellMapping();
                            labelMap.Source = graphValuePropertyName;
                            dataSkip.Add(labelMap.Source, GetFormatedCellValue<T>(data, labelMap));
                        }
                        foreach (ExportCellMapping cellMapping in sheetMapping.CellMappings)
                        {
                            // Static values are not used here. A Source with no matching property
                            // stores a null value.
                            dataSkip.Add(cellMapping.Source, GetFormatedCellValue<T>(data, cellMapping));
                        }
                        skipNotUsed.Add(dataSkip);
                    }
                }
            }
            return skipNotUsed;
        }

        /// <summary>
        /// Scans rows top to bottom and cells left to right, and returns the first string cell
        /// whose trimmed text equals cellContent exactly, case included. Missing rows and
        /// non-string cells, formula cells among them, are skipped; null means no match.
        /// </summary>
        static ICell SearchExcel(ISheet sheet, string cellContent)
        {
            for (int i = 0; i <= sheet.LastRowNum; i++)
            {
                IRow row = sheet.GetRow(i);
                if (row != null)
                {
                    foreach (var cell in row)
                    {
                        if (cell.CellType == CellType.String)
                        {
                            if (cell.StringCellValue.Trim().Equals(cellContent))
                            {
                                return cell;
                            }
                        }

                    }
                }

            }

            return null;
        }

        /// <summary>
        /// Produces the text for one cell. The value is staticValue when one is given; otherwise it
        /// is the property named by Source, looked up on the declared type T rather than the
        /// runtime type. A missing property with no static value returns null, and a null value
        /// returns empty text.
        /// </summary>
        static string GetFormatedCellValue<T>(T data, ExportCellMapping cellMapping, object staticValue = null)
        {
            // GetProperty with no binding flags finds only public properties and matches the name
            // case-sensitively.
            var prop = typeof(T).GetProperty(cellMapping.Source);

            if (prop == null && staticValue == null)
                return null;

            // dynamic lets the type checks below work on whatever boxed value the property or the
            // static value supplies.
            dynamic myValue = staticValue != null ? staticValue : prop.GetValue(data);

            if (myValue == null)
                return string.Empty;

            // With a format, dates, Int16, Int32, Int64 and decimal apply it using the current
            // culture; for example, decimal 1234.5 with format N2 gives 1,234.50 under an English
            // culture.
            if (!string.IsNullOrWhiteSpace(cellMapping.CellFormat))
            {

                if (myValue is DateTime)
                    return ((DateTime)myValue).ToString(cellMapping.CellFormat);

                if (myValue is Int16)
                    return ((Int16)myValue).ToString(cellMapping.CellFormat);

                if (myValue is Int32)
                    return ((Int32)myValue).ToString(cellMapping.CellFormat);

                if (myValue is Int64)
                    return ((Int64)myValue).ToString(cellMapping.CellFormat);

                if (myValue is decimal)
                    return ((decimal)myValue).ToString(cellMapping.CellFormat);

                // Booleans ignore the format: UseLocalized picks the text stored under the Shared
                // resource keys, otherwise the result is True or False.
                if (myValue is Boolean)
                {
                    return cellMapping.UseLocalized
                                                ? (((bool)myValue) ? StaticProxy.Local.GetString("Shared", "Bool_True") : StaticProxy.Local.GetString("Shared", "Bool_False"))
                                                : ((bool)myValue).ToString()
                                                ;
                }

                if (myValue is DateTime?)
                    return ((DateTime?)myValue).Value.ToString(cellMapping.CellFormat);

                if (myValue is Int16?)
                    return ((Int16?)myValue).Value.ToString(cellMapping.CellFormat);

                if (myValue is Int32?)
                    return ((Int32?)myValue).Value.ToString(cellMapping.CellFormat);

                if (myValue is Int64?)
                    return ((Int64?)myValue).Value.ToString(cellMapping.CellFormat);

                if (myValue is decimal?)
                    return ((decimal?)myValue).Value.ToString(cellMapping.CellFormat);

                if (myValue is bool?)
                {
                    return cellMapping.UseLocalized
                                                ? (((bool?)myValue).Value ? StaticProxy.Local.GetString("Shared", "Bool_True") : StaticProxy.Local.GetString("Shared", "Bool_False"))
                                                : ((bool?)myValue).Value.ToString()
                                                ;
                }

                // Strings use the format as a composite pattern, so the format Ref: {0} with value
                // 12 gives Ref: 12; a format without {0} drops the value. Static values always
                // reach this branch, because they are strings.
                if (myValue is string)
                    return string.Format(cellMapping.CellFormat, ((string)myValue));

                // Any other type, such as double, ignores the format and uses plain ToString.
                return myValue.ToString();
            }

            // Without a format, only booleans get special text; every other value uses ToString
            // with the current culture.
            if (myValue is bool)
            {
                return cellMapping.UseLocalized
                                            ? ((bool)myValue ? StaticProxy.Local.GetString("Shared", "Bool_True") : StaticProxy.Local.GetString("Shared", "Bool_False"))
                                            : ((bool)myValue).ToString()
                                            ;
            }
            else if (myValue is bool?)
            {
                return cellMapping.UseLocalized
                                            ? (((bool?)myValue).Value ? StaticProxy.Local.GetString("Shared", "Bool_True") : StaticProxy.Local.GetString("Shared", "Bool_False"))
                                            : ((bool?)myValue).Value.ToString()
                                            ;
            }

            return myValue.ToString();
        }

        /// <summary>
        /// Prepares one CSV field: it doubles embedded quotes, removes character code 7 and line
        /// breaks, then wraps the result in quotes, so He said "hi" becomes "He said ""hi""". Null
        /// or empty input returns empty text without quotes.
        /// </summary>
        static string GetCSVReady(string value)
        {
            if (string.IsNullOrEmpty(value))
                return string.Empty;

            if (value.Contains("\""))
            {
                value = value.Replace("\"", "\"\"");
            }

            if (value.Contains((char)7))
            {
                value = value.Replace(((char)7).ToString(), "");
            }

            // Platform newline sequences become a space first, and leftover lone carriage returns
            // or line feeds are then dropped. On Windows, a\r\nb therefore gives a b, while a\nb
            // gives ab.
            value = value.Replace(Environment.NewLine, " ")
                        .Replace("\r", string.Empty)
                        .Replace("\n", string.Empty);

            return string.Format("\"{0}\"", value);
        }

    }
}
