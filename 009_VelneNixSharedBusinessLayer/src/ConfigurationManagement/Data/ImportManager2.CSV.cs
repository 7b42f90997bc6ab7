using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace VelneNix.Shared.BusinessLayer.ConfigurationManagement.Data
{
	/// <summary>
	/// The CSV half of ImportManager2. A CSV file is read into a one-sheet workbook of text cells,
	/// so the mappings (column letters or header names, starting and ending rows, acceptable
	/// values) work on it as on an Excel sheet; changes are written back as CSV.
	/// </summary>
	public partial class ImportManager2
	{
		private const char CSV_SEPARATOR = ',';
		private const char CSV_QUOTE = '"';

		private static object GetImportFromCSV<T>(string filePath, List<ImportSheetMapping> sheetMappings)
		{
			IWorkbook workbook = ReadCsvWorkbook(filePath, sheetMappings);
			return new
			{
				data = GetDataForGridFromExcel(workbook, sheetMappings),
				columns = GetColumnsForGrid(sheetMappings),
				columnHeaders = GetColumnHeadersForGrid(sheetMappings),
			};
		}

		private static IEnumerable<T> GetImportObjectsFromCSV<T>(string filePath, List<ImportSheetMapping> sheetMappings)
		{
			return GetDataObjectsFromExcel<T>(ReadCsvWorkbook(filePath, sheetMappings), sheetMappings);
		}

		private static void SetImportFromCSV<T>(string filePathIn, string filePathOut, List<ImportSheetMapping> sheetMappings, Dictionary<string, List<List<object>>> changedData)
		{
			IWorkbook workbook = ReadCsvWorkbook(filePathIn, sheetMappings);
			SetDataToExcel(workbook, sheetMappings, changedData);

			ISheet sheet = workbook.GetSheetAt(0);
			ImportSheetMapping sheetMapping = sheetMappings.FirstOrDefault();
			var csv = new StringBuilder();
			for (int rowIndex = 0; rowIndex <= sheet.LastRowNum; rowIndex++)
			{
				IRow row = sheet.GetRow(rowIndex);
				var values = new List<string>();
				for (int columnIndex = 0; row != null && columnIndex < row.LastCellNum; columnIndex++)
				{
					ImportCellMapping cellMapping = sheetMapping?.CellMappings?.FirstOrDefault(x => GetColumnIndex(sheet, sheetMapping, x) == columnIndex);
					values.Add(ToCsvField(GetCsvText(row.GetCell(columnIndex), cellMapping)));
				}
				csv.Append(string.Join(CSV_SEPARATOR.ToString(), values)).Append("\r\n");
			}

			using (var stream = StaticProxy.FileManager.CreateFileStreamForWrite(filePathOut))
			using (var writer = new StreamWriter(stream, new UTF8Encoding(false)))
			{
				writer.Write(csv.ToString());
			}
		}

		/// <summary>
		/// A workbook with one sheet, named after the first sheet mapping, holding every CSV field
		/// as a text cell (an empty field gives no cell).
		/// </summary>
		private static IWorkbook ReadCsvWorkbook(string filePath, List<ImportSheetMapping> sheetMappings)
		{
			var workbook = new HSSFWorkbook();
			ISheet sheet = workbook.CreateSheet(sheetMappings.Select(x => x.SheetName).FirstOrDefault(x => !string.IsNullOrWhiteSpace(x)) ?? "Sheet1");
			int rowIndex = 0;
			foreach (List<string> fields in ParseCsv(StaticProxy.FileManager.GetAllTextFromFile(filePath)))
			{
				IRow row = sheet.CreateRow(rowIndex++);
				for (int columnIndex = 0; columnIndex < fields.Count; columnIndex++)
				{
					if (fields[columnIndex].Length > 0)
						row.CreateCell(columnIndex).SetCellValue(fields[columnIndex]);
				}
			}
			return workbook;
		}

		/// <summary>
		/// Splits CSV text into records of fields: comma separated, a field in double quotes may
		/// hold commas, line breaks and doubled quotes.
		/// </summary>
		private static IEnumerable<List<string>> ParseCsv(string text)
		{
			var record = new List<string>();
			var field = new StringBuilder();
			bool quoted = false;
			for (int i = 0; i < text.Length; i++)
			{
				char c = text[i];
				if (quoted)
				{
					if (c != CSV_QUOTE)
						field.Append(c);
					else if (i + 1 < text.Length && text[i + 1] == CSV_QUOTE)
						field.Append(text[++i]);
					else
						quoted = false;
				}
				else if (c == CSV_QUOTE)
					quoted = true;
				else if (c == CSV_SEPARATOR)
				{
					record.Add(field.ToString());
					field.Clear();
				}
				else if (c == '\r' || c == '\n')
				{
					if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n')
						i++;
					record.Add(field.ToString());
					field.Clear();
					yield return record;
					record = new List<string>();
				}
				else
					field.Append(c);
			}
			if (field.Length > 0 || record.Count > 0)
			{
				record.Add(field.ToString());
				yield return record;
			}
		}

		/// <summary>
		/// The text of a cell as it goes back into the CSV file: dates in the column's CellFormat,
		/// numbers and booleans in the invariant culture.
		/// </summary>
		private static string GetCsvText(ICell cell, ImportCellMapping cellMapping)
		{
			if (cell == null)
				return string.Empty;

			string cellType = cellMapping?.CellType?.ToLower();
			switch (cell.CellType)
			{
				case CellType.Numeric:
					if (cellType == "date" || cellType == "datetime" || cellType == "time")
					{
						DateTime date = DateTime.FromOADate(cell.NumericCellValue);
						return string.IsNullOrWhiteSpace(cellMapping.CellFormat) ? date.ToString(CultureInfo.CurrentCulture) : date.ToString(cellMapping.CellFormat);
					}
					return cell.NumericCellValue.ToString(CultureInfo.InvariantCulture);
				case CellType.Boolean:
					return cell.BooleanCellValue.ToString();
				case CellType.String:
					return cell.StringCellValue;
				default:
					return string.Empty;
			}
		}

		private static string ToCsvField(string value)
		{
			if (value.IndexOfAny(new[] { CSV_SEPARATOR, CSV_QUOTE, '\r', '\n' }) < 0)
				return value;

			return CSV_QUOTE + value.Replace(CSV_QUOTE.ToString(), new string(CSV_QUOTE, 2)) + CSV_QUOTE;
		}
	}
}
