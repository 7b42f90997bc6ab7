/*
 * Reads Excel workbooks through sheet and cell mappings and writes edited values back, with XLS
 * opened as HSSF and XLSX as XSSF; the CSV and unrecognised formats are routed to the CSV readers
 * and writers. GetImport produces grid data, a row of JSON per sheet row plus matching column
 * descriptions and headers, while GetImportObjects fills instances of T by reflection; both walk
 * rows the same way, finding each column with GetColumnIndex, converting with
 * GetFormatedCellValue, mapping with GetConvertedValue and filtering rows with
 * CheckValueIsAcceptable. Each grid row carries its zero-based RowIndex, which is the row index
 * SetImport's change lists use to edit or delete rows before the workbook is flushed to a second
 * path. Import then runs a validate pass over all rows before an import pass.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.SS.Util;
using NPOI.XSSF.UserModel;
using VelneNix.Shared.BusinessLayer.Entities.Interfaces;
using VelneNix.Shared.BusinessLayer.Enums;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text;

namespace VelneNix.Shared.BusinessLayer.ConfigurationManagement.Data
{
	public partial class ImportManager2
	{
		#region Import
		/// <summary>
		/// Returns true only when both passes finish with an empty errors list; empty data returns
		/// true. The sequence is enumerated twice, so a lazily produced sequence is produced again
		/// for the second pass.
		/// </summary>
		public static bool Import<T>(IEnumerable<T> data, ref IList<Tuple<ImportErrorSeverity, string>> errors) where T : IImportable
		{
			foreach (T row in data)
			{
				row.Validate(ref errors);
				// The test is on the whole list, not on what this row added, so entries already in
				// the list before the call, or entries of any severity, stop the run.
				if (errors.Count > 0)
					return false;
			}

			// Reached only after every row validated, so no row is imported when any row fails
			// validation; if an Import call adds an error, the rows before it have already been
			// imported.
			foreach (T row in data)
			{
				row.Import(ref errors);
				if (errors.Count > 0)
					return false;
			}

			return true;
		}

		#endregion

		#region Get Data
		/// <summary>
		/// The result is an anonymous object with data, columns and columnHeaders, or null when the
		/// file does not open as a workbook of the requested kind.
		/// </summary>
		public static object GetImport<T>(ImportFormat importFormat, string filePath, List<ImportSheetMapping> sheetMappings) where T : IImportable
		{
			switch (importFormat)
			{
				case ImportFormat.CSV:
					return GetImportFromCSV<T>(filePath, sheetMappings);
				case ImportFormat.XLS:
					return GetImportFromExcel<T>(filePath, sheetMappings);
				case ImportFormat.XLSX:
					return GetImportFromExcelX<T>(filePath, sheetMappings);
				default:
					return GetImportFromCSV<T>(filePath, sheetMappings);
			}
		}
		private static object GetImportFromExcelX<T>(string filePath, List<ImportSheetMapping> sheetMappings)
		{
			// Only an XSSF workbook passes the type pattern; a workbook of another kind yields
			// null instead of being read.
			if (StaticProxy.FileManager.CreateWorkbook(filePath) is XSSFWorkbook workbook)
			{
				// All three arrays come from the same mappings in CellIndexOffset order and each
				// ends with RowIndex, so position i in columns and columnHeaders describes the
				// same key in each data row.
				return new
				{
					data = GetDataForGridFromExcel(workbook, sheetMappings),
					columns = GetColumnsForGrid(sheetMappings),
					columnHeaders = GetColumnHeadersForGrid(sheetMappings),
				};
			}
			return null;
		}
		private static object GetImportFromExcel<T>(string filePath, List<ImportSheetMapping> sheetMappings)
		{
			if (StaticProxy.FileManager.CreateWorkbook(filePath) is HSSFWorkbook workbook)
			{
				return new
				{
					data = GetDataForGridFromExcel(workbook, sheetMappings),
					columns = GetColumnsForGrid(sheetMappings),
					columnHeaders = GetColumnHeadersForGrid(sheetMappings),
				};
			}
			return null;
		}

		/// <summary>
		/// Returns the typed rows, or null when the workbook does not open as the requested kind.
		/// </summary>
		public static IEnumerable<T> GetImportObjects<T>(ImportFormat importFormat, string filePath, List<ImportSheetMapping> sheetMappings) where T : IImportable
		{
			switch (importFormat)
			{
				case ImportFormat.CSV:
					return GetImportObjectsFromCSV<T>(filePath, sheetMappings);
				case ImportFormat.XLS:
					return GetImportObjectsFromExcel<T>(filePath, sheetMappings);
				case ImportFormat.XLSX:
					return GetImportObjectsFromExcelX<T>(filePath, sheetMappings);
				default:
					return GetImportObjectsFromCSV<T>(filePath, sheetMappings);
			}
		}
		private static IEnumerable<T> GetImportObjectsFromExcelX<T>(string filePath, List<ImportSheetMapping> sheetMappings)
		{
			if (StaticProxy.FileManager.CreateWorkbook(filePath) is XSSFWorkbook workbook)
			{
				return GetDataObjectsFromExcel<T>(workbook, sheetMappings);
			}
			return null;
		}
		private static IEnumerable<T> GetImportObjectsFromExcel<T>(string filePath, List<ImportSheetMapping> sheetMappings)
		{
			if (StaticProxy.FileManager.CreateWorkbook(filePath) is HSSFWorkbook workbook)
			{
				return GetDataObjectsFromExcel<T>(workbook, sheetMappings);
			}
			return null;
		}
		#endregion

		#region Set Data
		/// <summary>
		/// Reads filePathIn, applies changedData in memory and writes the result to filePathOut;
		/// the input file is not written.
		/// </summary>
		public static void SetImport<T>(ImportFormat importFormat, string filePathIn, string filePathOut, List<ImportSheetMapping> sheetMappings, Dictionary<string, List<List<object>>> changedData) where T : IImportable
		{
			switch (importFormat)
			{
				case ImportFormat.CSV:
					SetImportFromCSV<T>(filePathIn, filePathOut, sheetMappings, changedData);
					break;
				case ImportFormat.XLS:
					SetImportFromExcel<T>(filePathIn, filePathOut, sheetMappings, changedData);
					break;
				case ImportFormat.XLSX:
					SetImportFromExcelX<T>(filePathIn, filePathOut, sheetMappings, changedData);
					break;
				default:
					SetImportFromCSV<T>(filePathIn, filePathOut, sheetMappings, changedData);
					break;
			}
		}
		private static void SetImportFromExcelX<T>(string filePathIn, string filePathOut, List<ImportSheetMapping> sheetMappings, Dictionary<string, List<List<object>>> changedData)
		{
			if (StaticProxy.FileManager.CreateWorkbook(filePathIn) is XSSFWorkbook workbook)
			{
				SetDataToExcel(workbook, sheetMappings, changedData);
				// Flushed once, after all edits and row deletions for every sheet in changedData.
				StaticProxy.FileManager.FlushWorkbook(filePathOut, workbook);
			}
		}
		private static void SetImportFromExcel<T>(string filePathIn, string filePathOut, List<ImportSheetMapping> sheetMappings, Dictionary<string, List<List<object>>> changedData)
		{
			if (StaticProxy.FileManager.CreateWorkbook(filePathIn) is HSSFWorkbook workbook)
			{
				SetDataToExcel(workbook, sheetMappings, changedData);
				StaticProxy.FileManager.FlushWorkbook(filePathOut, workbook);
			}
		}
		#endregion

		#region Get Data for Grid
		/// <summary>
		/// Rows from every sheet mapping are appended to one array, each as a JSON string keyed by
		/// the mappings' Source values.
		/// </summary>
		private static object[] GetDataForGridFromExcel(IWorkbook workbook, List<ImportSheetMapping> sheetMappings)
		{
			List<object> data = new List<object>();
			foreach (ImportSheetMapping sheetMapping in sheetMappings)
			{
				// An unknown or null sheet name falls back to the first sheet, so several
				// unmatched mappings all read sheet 0.
				ISheet sheet = workbook.GetSheet(sheetMapping.SheetName) ?? workbook.GetSheetAt(0);
				if (sheet == null)
					continue;

				// StartingRow and EndingRow are one-based and inclusive; StartingRow 2 with
				// EndingRow 10 reads zero-based rows 1 through 9. With EndOnEmptyRow set,
				// EndingRow is ignored and reading runs to the sheet's last row, with empty rows
				// skipped.
				int end = sheetMapping.EndingRow.HasValue && !sheetMapping.EndOnEmptyRow ? sheetMapping.EndingRow.Value - 1 : sheet.LastRowNum;
				for (int rowIndex = (sheetMapping.StartingRow ?? 1) - 1; rowIndex <= end; rowIndex++)
				{
					// A missing row is created in the in-memory sheet so the code always has a row
					// object; a new row has no cells, so IsRowEmpty skips it.
					IRow row = sheet.GetRow(rowIndex) ?? sheet.CreateRow(rowIndex);
					if (IsRowEmpty(row))
						continue;

					JObject rowObject = new JObject();
					bool isValid = true;

					foreach (ImportCellMapping cellMapping in sheetMapping.CellMappings.OrderBy(x => x.CellIndexOffset))
					{
						// A whitespace-only Source still adds its key with a null value, a null
						// Source adds nothing, and in both cases the value checked is null, which
						// the acceptability lists see as "NULL".
						if (string.IsNullOrWhiteSpace(cellMapping.Source))
						{
							if (cellMapping.Source != null)
								rowObject[cellMapping.Source] = null;
							isValid &= CheckValueIsAcceptable(cellMapping, null);
							continue;
						}

						ICell cell = row.GetCell(GetColumnIndex(sheet, sheetMapping, cellMapping));
						object value = GetFormatedCellValue(cell, cellMapping);

						if (value != null)
						{
							// Dates are turned into text in CellFormat before conversion and
							// checking, so acceptable-value lists for dated columns are matched
							// against that formatted text; without a format the DateTime itself is
							// serialized.
							if (cellMapping.CellType.ToLower() == "date" || cellMapping.CellType.ToLower() == "datetime")
							{
								if (!string.IsNullOrWhiteSpace(cellMapping.CellFormat))
								{
									value = ((DateTime)value).ToString(cellMapping.CellFormat);
								}
							}
						}

						// A missing cell becomes JSON null, while a present cell whose value
						// failed to parse becomes an empty string.
						rowObject[cellMapping.Source] = cell != null ? JToken.FromObject(GetConvertedValue(cellMapping, value) ?? "") : null;
						// Acceptability is tested on the value before ConvertsTo mapping, and any
						// failing cell drops the whole row.
						isValid &= CheckValueIsAcceptable(cellMapping, cell != null ? value : null);
					}

					if (isValid)
					{
						// Rows that fail a check are left out, but RowIndex keeps each kept row's
						// zero-based sheet position so later edits address the right row.
						rowObject["RowIndex"] = rowIndex;
						data.Add(rowObject.ToString());
					}
				}
			}
			return data.ToArray();
		}
		/// <summary>
		/// Values are compared by their ToString text, with null compared as the literal "NULL". A
		/// non-empty unacceptable list rejects matches; a non-empty acceptable list rejects
		/// anything it does not contain. Example: an unacceptable entry "NULL" rejects rows whose
		/// cell is missing.
		/// </summary>
		private static bool CheckValueIsAcceptable(ImportCellMapping cellMapping, object value)
		{
			if (cellMapping.CellUnacceptableValues != null && cellMapping.CellUnacceptableValues.Count > 0 && cellMapping.CellUnacceptableValues.Any(x => x.Value == (value ?? "NULL").ToString()))
				return false;
			if (cellMapping.CellAcceptableValues != null && cellMapping.CellAcceptableValues.Count > 0 && !cellMapping.CellAcceptableValues.Any(x => x.Value == (value ?? "NULL").ToString()))
				return false;
			return true;
		}
		/// <summary>
		/// When the value matches an acceptable entry, that entry's ConvertsTo replaces it, or the
		/// value is kept if ConvertsTo is null. Example: an entry "Y" converting to true turns a
		/// cell reading Y into true; an entry "NULL" can give missing cells a default.
		/// </summary>
		private static object GetConvertedValue(ImportCellMapping cellMapping, object value)
		{
			if (cellMapping.CellAcceptableValues != null && cellMapping.CellAcceptableValues.Count > 0 && cellMapping.CellAcceptableValues.Any(x => x.Value == (value ?? "NULL").ToString()))
				return cellMapping.CellAcceptableValues.FirstOrDefault(x => x.Value == (value ?? "NULL").ToString()).ConvertsTo ?? value;
			else
				return value;
		}
		/// <summary>
		/// Cells lists only cells that exist, so a row with no cells, or only blank cells, counts
		/// as empty.
		/// </summary>
		private static bool IsRowEmpty(IRow row)
		{
			return row == null || row.Cells.All(d => d.CellType == CellType.Blank);
		}
		/// <summary>
		/// Each column's editor type follows the mapping's CellType, with the format and
		/// correctFormat flag added only when CellFormat is set; unlisted types become text.
		/// </summary>
		private static object[] GetColumnsForGrid(List<ImportSheetMapping> sheetMappings)
		{
			List<object> columns = new List<object>();
			foreach (ImportSheetMapping sheetMapping in sheetMappings)
			{
				foreach (var cellMapping in sheetMapping.CellMappings.OrderBy(x => x.CellIndexOffset))
				{
					switch (cellMapping.CellType.ToLower())
					{
						case "datetime":
						case "date":
							if (!string.IsNullOrWhiteSpace(cellMapping.CellFormat))
							{
								columns.Add(new
								{
									data = cellMapping.Source,
									type = "date",
									width = cellMapping.CellWidth,
									dateFormat = cellMapping.CellFormat,
									correctFormat = true,
								});
							}
							else
							{
								columns.Add(new
								{
									data = cellMapping.Source,
									type = "date",
									width = cellMapping.CellWidth,
								});
							}
							break;
						case "time":
							if (!string.IsNullOrWhiteSpace(cellMapping.CellFormat))
							{
								columns.Add(new
								{
									data = cellMapping.Source,
									type = "time",
									width = cellMapping.CellWidth,
									timeFormat = cellMapping.CellFormat,
									correctFormat = true,
								});
							}
							else
							{
								columns.Add(new
								{
									data = cellMapping.Source,
									type = "time",
									width = cellMapping.CellWidth,
								});
							}
							break;
						case "int16":
						case "int32":
						case "int64":
						case "decimal":
						case "float":
						case "double":
							if (!string.IsNullOrWhiteSpace(cellMapping.CellFormat))
							{
								columns.Add(new
								{
									data = cellMapping.Source,
									type = "numeric",
									width = cellMapping.CellWidth,
									numericFormat = cellMapping.CellFormat,
									correctFormat = true,
								});
							}
							else
							{
								columns.Add(new
								{
									data = cellMapping.Source,
									type = "numeric",
									width = cellMapping.CellWidth,
								});
							}
							break;
						case "boolean":
						case "bool":
							columns.Add(new
							{
								data = cellMapping.Source,
								type = "checkbox",
								width = cellMapping.CellWidth,
							});
							break;
						default:
							columns.Add(new
							{
								data = cellMapping.Source,
								type = "text",
								width = cellMapping.CellWidth,
							});
							break;
					}
				}
			}
			// The trailing RowIndex column gets width 0.01 so it stays in the grid data while
			// taking almost no space.
			columns.Add(new
			{
				data = "RowIndex",
				type = "numeric",
				width = 0.01,
			});
			return columns.ToArray();
		}
		/// <summary>
		/// Uses CellHeader when set and otherwise Source, in the same order and count as
		/// GetColumnsForGrid, including the final RowIndex.
		/// </summary>
		private static object[] GetColumnHeadersForGrid(List<ImportSheetMapping> sheetMappings)
		{
			List<string> columnHeaders = new List<string>();
			foreach (ImportSheetMapping sheetMapping in sheetMappings)
			{
				foreach (var cellMapping in sheetMapping.CellMappings.OrderBy(x => x.CellIndexOffset))
				{
					if (cellMapping.CellHeader != null)
					{
						columnHeaders.Add(cellMapping.CellHeader);
						continue;
					}
					columnHeaders.Add(cellMapping.Source);
				}
			}
			columnHeaders.Add("RowIndex");
			return columnHeaders.ToArray();
		}

		/// <summary>
		/// With a HeaderRow (one-based), the first header cell whose text equals Source wins, so a
		/// header named "Name" in column D gives 3. Otherwise Source is read as column letters. A
		/// blank Source gives -1.
		/// </summary>
		private static int GetColumnIndex(ISheet sheet, ImportSheetMapping sheetMapping, ImportCellMapping cellMapping)
		{
			if (!string.IsNullOrWhiteSpace(cellMapping.Source))
			{
				if (sheetMapping.HeaderRow != null)
				{
					IRow rowHeaders = sheet.GetRow(sheetMapping.HeaderRow.Value - 1);

					foreach (ICell header in rowHeaders.Cells)
					{
						if (GetCellAsString(header) == cellMapping.Source)
						{
							return header.ColumnIndex;
						}
					}
				}

				// Column letters map to zero-based indices: "A" gives 0, "C" gives 2, "AA" gives
				// 26.
				int index = CellReference.ConvertColStringToIndex(cellMapping.Source);
				if (index >= 0)
				{
					return index;
				}
			}
			return -1;
		}
		/// <summary>
		/// Formula cells give their formula text rather than the computed result, and numbers and
		/// dates use the current culture's formatting; blank and unknown cells give an empty
		/// string.
		/// </summary>
		private static string GetCellAsString(ICell cell)
		{
			switch (cell.CellType)
			{
				case CellType.Blank:
					break;
				case CellType.Numeric:
					if (DateUtil.IsCellDateFormatted(cell))
					{
						return cell.DateCellValue.ToString();
					}
					else
					{
						return cell.NumericCellValue.ToString();
					}

				case CellType.String:
					return cell.StringCellValue.ToString();
				case CellType.Formula:
					return cell.CellFormula.ToString();
				case CellType.Unknown:
					break;
				case CellType.Boolean:
					return cell.BooleanCellValue.ToString();
				case CellType.Error:
					return cell.ErrorCellValue.ToString();
			}
			return "";
		}
		/// <summary>
		/// Returns a value of the type named by CellType, or null when the cell is missing,
		/// CellType is blank, the cell kind does not fit or parsing fails; the type name is matched
		/// case-insensitively.
		/// </summary>
		private static object GetFormatedCellValue(ICell cell, ImportCellMapping cellMapping)
		{
			if (cell != null && !string.IsNullOrWhiteSpace(cellMapping.CellType))
				switch (cellMapping.CellType.ToLower())
				{
					case "datetime":
					case "date":
						DateTime date;
						// Numeric date cells hold Excel serial day numbers; if FromOADate rejects
						// the number, its text is parsed with CellFormat instead, and a failed
						// parse leaves DateTime.MinValue.
						if (cell.CellType == CellType.Numeric)
						{
							try
							{
								date = DateTime.FromOADate(cell.NumericCellValue);
							}
							catch
							{
								DateTime.TryParseExact(cell.NumericCellValue.ToString(), cellMapping.CellFormat, GetDateTimeFormatInfo(cellMapping.CellFormat), DateTimeStyles.None, out date);
							}
						}
						else if (cell.CellType == CellType.String)
						{
							// String dates must match CellFormat exactly.
							if (DateTime.TryParseExact(cell.StringCellValue, cellMapping.CellFormat, GetDateTimeFormatInfo(cellMapping.CellFormat), DateTimeStyles.None, out date))
							{
								return date;
							}
							else
								return null;
						}
						else
							return null;

						// DateTime.MinValue, left by a failed parse, is returned as null.
						if (date != DateTime.MinValue)
							return date;
						else
							return null;
					// Only string cells are parsed for times, so a numeric time cell gives null;
					// when the format holds no date part, the parsed value takes the current date.
					case "time":
						DateTime time;
						if (cell.CellType == CellType.String)
						{
							if (DateTime.TryParseExact(cell.StringCellValue, cellMapping.CellFormat, GetDateTimeFormatInfo(cellMapping.CellFormat), DateTimeStyles.None, out time))
							{
								return time;
							}
							else
								return null;
						}
						else
							return null;
					// Numeric cells are cast and so lose any fraction (3.9 becomes 3); string
					// cells are parsed with NumberStyles.Any and the separators derived from
					// CellFormat.
					case "int16":
						if (cell.CellType == CellType.Numeric)
						{
							return (short)cell.NumericCellValue;
						}
						else if (cell.CellType == CellType.String)
						{
							if (short.TryParse(cell.StringCellValue, NumberStyles.Any, GetNumberFormatInfo(cellMapping.CellFormat), out short value))
							{
								return value;
							}
							else
								return null;
						}
						else
							return null;
					case "int32":
						if (cell.CellType == CellType.Numeric)
						{
							return (int)cell.NumericCellValue;
						}
						else if (cell.CellType == CellType.String)
						{
							if (int.TryParse(cell.StringCellValue, NumberStyles.Any, GetNumberFormatInfo(cellMapping.CellFormat), out int value))
							{
								return value;
							}
							else
								return null;
						}
						else
							return null;
					case "int64":
						if (cell.CellType == CellType.Numeric)
						{
							return (long)cell.NumericCellValue;
						}
						else if (cell.CellType == CellType.String)
						{
							if (long.TryParse(cell.StringCellValue, NumberStyles.Any, GetNumberFormatInfo(cellMapping.CellFormat), out long value))
							{
								return value;
							}
							else
								return null;
						}
						else
							return null;
					// Casting a double outside decimal's range throws OverflowException, which is
					// not caught here.
					case "decimal":
						if (cell.CellType == CellType.Numeric)
						{
							return (decimal)cell.NumericCellValue;
						}
						else if (cell.CellType == CellType.String)
						{
							if (decimal.TryParse(cell.StringCellValue, NumberStyles.Any, GetNumberFormatInfo(cellMapping.CellFormat), out decimal value))
							{
								return value;
							}
							else
								return null;
						}
						else
							return null;
					// Both float and double mappings return a double.
					case "float":
					case "double":
						if (cell.CellType == CellType.Numeric)
						{
							return cell.NumericCellValue;
						}
						else if (cell.CellType == CellType.String)
						{
							if (double.TryParse(cell.StringCellValue, NumberStyles.Any, GetNumberFormatInfo(cellMapping.CellFormat), out double value))
							{
								return value;
							}
							else
								return null;
						}
						else
							return null;
					// In localized mode any text other than the localized true string, including
					// the localized false string, gives false rather than null; otherwise
					// bool.TryParse accepts true or false in any letter case.
					case "boolean":
					case "bool":
						if (cell.CellType == CellType.Boolean)
						{
							return cell.BooleanCellValue;
						}
						else if (cell.CellType == CellType.String)
						{
							if (cellMapping.UseLocalized)
							{
								return cell.StringCellValue == StaticProxy.Local.GetString("Shared", "Bool_True");
							}
							else if (bool.TryParse(cell.StringCellValue, out bool value))
							{
								return value;
							}
							else
								return null;
						}
						else
							return null;
					// Formulas with a string or numeric result give that result as text; other
					// formulas fall through to GetCellAsString and give their formula text, and
					// numeric cells give their number or date text.
					case "string":
						if (cell.CellType == CellType.String)
							return cell.StringCellValue;
						else if (cell.CellType == CellType.Formula && cell.CachedFormulaResultType == CellType.String)
							return cell.StringCellValue;
						else if (cell.CellType == CellType.Formula && cell.CachedFormulaResultType == CellType.Numeric)
							return cell.NumericCellValue.ToString();
						return GetCellAsString(cell);
					// Unlisted types return the raw boolean, number or string of the cell.
					default:
						switch (cell.CellType)
						{
							case CellType.Boolean:
								return cell.BooleanCellValue;
							case CellType.Numeric:
								return cell.NumericCellValue;
							case CellType.String:
								return cell.StringCellValue;
							default:
								return cell.StringCellValue;
						}
				}
			return null;
		}
		#endregion

		#region Get Data Objects
		/// <summary>
		/// Walks rows exactly as the grid reader does, but writes each value to the public property
		/// of T named by Destination. Activator.CreateInstance&lt;T&gt; needs a parameterless
		/// constructor. Mappings with a blank Destination are skipped and take no part in the
		/// acceptability check; an unknown property name is skipped while its value is still
		/// checked.
		/// </summary>
		private static IEnumerable<T> GetDataObjectsFromExcel<T>(IWorkbook workbook, List<ImportSheetMapping> sheetMappings)
		{
			List<T> data = new List<T>();
			foreach (ImportSheetMapping sheetMapping in sheetMappings)
			{
				ISheet sheet = workbook.GetSheet(sheetMapping.SheetName) ?? workbook.GetSheetAt(0);
				if (sheet == null)
					continue;

				int end = sheetMapping.EndingRow.HasValue && !sheetMapping.EndOnEmptyRow ? sheetMapping.EndingRow.Value - 1 : sheet.LastRowNum;
				for (int rowIndex = (sheetMapping.StartingRow ?? 1) - 1; rowIndex <= end; rowIndex++)
				{
					IRow row = sheet.GetRow(rowIndex) ?? sheet.CreateRow(rowIndex);
					if (IsRowEmpty(row))
						continue;

					T rowObject = Activator.CreateInstance<T>();
					bool isValid = true;

					foreach (ImportCellMapping cellMapping in sheetMapping.CellMappings.OrderBy(x => x.CellIndexOffset))
					{
						if (string.IsNullOrWhiteSpace(cellMapping.Destination))
							continue;

						ICell cell = row.GetCell(GetColumnIndex(sheet, sheetMapping, cellMapping));
						System.Reflection.PropertyInfo propInfo = typeof(T).GetProperty(cellMapping.Destination);
						object value = GetFormatedCellValue(cell, cellMapping);

						if (propInfo != null)
							propInfo.SetValue(rowObject, cell != null ? GetConvertedValue(cellMapping, value) : null);

						isValid &= CheckValueIsAcceptable(cellMapping, cell != null ? value : null);
					}

					if (isValid)
						data.Add(rowObject);
				}
			}
			return data;
		}
		#endregion

		#region Set Data
		/// <summary>
		/// changedData is keyed by sheet name; each entry is either [rowIndex, source, any,
		/// newValue] for an edit or [rowIndex, any, "delete"] for a deletion, with rowIndex an int
		/// zero-based index as in the grid's RowIndex. Entries whose first item is not an int are
		/// ignored.
		/// </summary>
		private static void SetDataToExcel(IWorkbook workbook, List<ImportSheetMapping> sheetMappings, Dictionary<string, List<List<object>>> changedData)
		{
			if (changedData == null)
				return;

			foreach (var changes in changedData)
			{
				ISheet sheet = workbook.GetSheet(changes.Key) ?? workbook.GetSheetAt(0);
				ImportSheetMapping sheetMapping;
				// The mapping is the one named like the key, else the first mapping; with no
				// mappings at all it is null.
				if (sheetMappings.Any(x => x.SheetName == changes.Key))
					sheetMapping = sheetMappings.FirstOrDefault(x => x.SheetName == changes.Key);
				else if (sheetMappings.Count > 0)
					sheetMapping = sheetMappings.ElementAt(0);
				else
					sheetMapping = sheetMappings.FirstOrDefault(x => x.SheetName == sheet.SheetName);

				List<int> linesToBeRemoved = new List<int>();
				foreach (var change in changes.Value.Where(x => x.Count > 0))
				{
					if (change != null && change[0] is int)
					{
						if (change.Count >= 4)
						{
							int rowIndex = (int)change[0];
							IRow row = sheet.GetRow(rowIndex) ?? sheet.CreateRow(rowIndex);
							int columnIndex = GetColumnIndex(sheet, sheetMapping, change[1] as string);
							// Writes are limited to column indices 0 to 255, the 256 columns of
							// the XLS format, for both workbook kinds.
							if (columnIndex >= 0 && columnIndex <= 255)
							{
								ICell cell = row.GetCell(columnIndex) ?? row.CreateCell(columnIndex);
								// The mapping for the column is looked up by Source and may be
								// null. All edits are applied before any deletion, so edit indices
								// refer to the rows as they were before rows were removed.
								SetFormatedCellValue(cell, sheetMapping.CellMappings.FirstOrDefault(x => x.Source == change[1] as string), change[3]);
							}
						}
						else if (change.Count == 3 && change[2] is string && change[2] as string == "delete")
						{
							linesToBeRemoved.Add((int)change[0]);
						}
					}
				}
				// Remove Rows
				foreach (int lineToBeRemoved in linesToBeRemoved.OrderByDescending(x => x))
				{
					int rowIndex = lineToBeRemoved;
					IRow row = sheet.GetRow(rowIndex) ?? sheet.CreateRow(rowIndex);
					sheet.RemoveRow(row);
					// Deletions run from the highest index down, so each removal and upward shift
					// leaves the indices still to be removed unchanged. Example: deleting rows 3
					// and 7 removes 7 first, then 3, and rows below 3 move up by one. The last row has
					// none below it to move.
					if (rowIndex < sheet.LastRowNum)
						sheet.ShiftRows(rowIndex + 1, sheet.LastRowNum, -1);
				}
			}
		}
		/// <summary>
		/// Same lookup as the mapping overload, keyed by a column name from a change entry: a
		/// header match first, then column letters, and -1 for a blank name.
		/// </summary>
		private static int GetColumnIndex(ISheet sheet, ImportSheetMapping sheetMapping, string columnName)
		{
			if (!string.IsNullOrWhiteSpace(columnName))
			{
				if (sheetMapping.HeaderRow != null)
				{
					IRow rowHeaders = sheet.GetRow(sheetMapping.HeaderRow.Value - 1);

					foreach (ICell header in rowHeaders.Cells)
					{
						if (GetCellAsString(header) == columnName)
						{
							return header.ColumnIndex;
						}
					}
				}

				int index = CellReference.ConvertColStringToIndex(columnName);
				if (index >= 0)
				{
					return index;
				}
			}
			return -1;
		}
		/// <summary>
		/// A null value leaves the cell as it was, as does a value of any type not tested here.
		/// Decimals are stored as doubles, and booleans in localized mode are written as the
		/// localized true or false text.
		/// </summary>
		private static void SetFormatedCellValue(ICell cell, ImportCellMapping cellMapping, object value)
		{
			if (value == null)
				return;

			if (value is DateTime date)
			{
				cell.SetCellValue(date);
			}

			if (value is short int16)
			{
				cell.SetCellValue(int16);
			}
			if (value is int int32)
			{
				cell.SetCellValue(int32);
			}
			if (value is long int64)
			{
				cell.SetCellValue(int64);
			}
			if (value is decimal dec)
			{
				cell.SetCellValue((double)dec);
			}
			if (value is double dbl)
			{
				cell.SetCellValue(dbl);
			}

			if (value is bool boolVal)
			{
				if (cellMapping.UseLocalized)
				{
					if (boolVal)
						cell.SetCellValue(StaticProxy.Local.GetString("Shared", "Bool_True"));
					else
						cell.SetCellValue(StaticProxy.Local.GetString("Shared", "Bool_False"));
				}
				else
				{
					cell.SetCellValue(boolVal);
				}
			}

			if (value is DateTime?)
			{
				cell.SetCellValue(((DateTime?)value).Value);
			}

			if (value is short?)
			{
				cell.SetCellValue(((short?)value).Value);
			}
			if (value is int?)
			{
				cell.SetCellValue(((int?)value).Value);
			}
			if (value is long?)
			{
				cell.SetCellValue(((long?)value).Value);
			}
			if (value is decimal?)
			{
				cell.SetCellValue((double)((decimal?)value).Value);
			}

			if (value is bool?)
			{
				if (cellMapping.UseLocalized)
				{
					if (((bool?)value).Value)
						cell.SetCellValue(StaticProxy.Local.GetString("Shared", "Bool_True"));
					else
						cell.SetCellValue(StaticProxy.Local.GetString("Shared", "Bool_False"));
				}
				else
				{
					cell.SetCellValue(((bool?)value).Value);
				}
			}

			if (value is String str)
			{
				cell.SetCellValue(str);
			}
		}
		#endregion
		#region Format Helpers
		/// <summary>
		/// A new DateTimeFormatInfo carries culture-independent settings, so month and day names in
		/// a custom format are read in that form; the exact format passed to TryParseExact decides
		/// the layout.
		/// </summary>
		private static DateTimeFormatInfo GetDateTimeFormatInfo(string formatSpecifier)
		{
			if (string.IsNullOrWhiteSpace(formatSpecifier))
				return CultureInfo.CurrentCulture.DateTimeFormat;
			return new DateTimeFormatInfo()
			{
				LongDatePattern = formatSpecifier
			};
		}
		/// <summary>
		/// Whichever of comma and dot appears last is the decimal separator, and the count of
		/// characters after it sets the decimal digits. Example: "#,##0.00" gives dot, comma and 2;
		/// "#.##0,00" gives comma, dot and 2. With only one separator, "#,##0" gives comma as the
		/// decimal separator and 0 digits; with none, the current culture's separators are used
		/// with 0 digits.
		/// </summary>
		private static NumberFormatInfo GetNumberFormatInfo(string formatSpecifier)
		{
			if (string.IsNullOrWhiteSpace(formatSpecifier))
				return CultureInfo.CurrentCulture.NumberFormat;

			int decimalSeparatorIndex = 0;
			string decimalSeparator = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
			string thousandsSeparator = CultureInfo.CurrentCulture.NumberFormat.NumberGroupSeparator;
			int indexOfComma = formatSpecifier.LastIndexOf(",");
			int indexOfDot = formatSpecifier.LastIndexOf(".");
			if (indexOfComma != indexOfDot)
			{
				if (indexOfComma > indexOfDot)
				{
					decimalSeparator = ",";
					if (indexOfDot >= 0)
						thousandsSeparator = ".";
					decimalSeparatorIndex = formatSpecifier.Length - indexOfComma - 1;
				}
				else
				{
					decimalSeparator = ".";
					if (indexOfComma >= 0)
						thousandsSeparator = ",";
					decimalSeparatorIndex = formatSpecifier.Length - indexOfDot - 1;
				}
			}
			return new NumberFormatInfo()
			{
				CurrencyDecimalDigits = decimalSeparatorIndex,
				NumberDecimalDigits = decimalSeparatorIndex,
				PercentDecimalDigits = decimalSeparatorIndex,
				CurrencyDecimalSeparator = decimalSeparator,
				NumberDecimalSeparator = decimalSeparator,
				PercentDecimalSeparator = decimalSeparator,
				CurrencyGroupSeparator = thousandsSeparator,
				NumberGroupSeparator = thousandsSeparator,
				PercentGroupSeparator = thousandsSeparator,
			};
		}
		#endregion
		#region Find Column
		/// <summary>
		/// Scans rows top to bottom and cells left to right, returning the first string cell whose
		/// trimmed text equals cellContent exactly and case-sensitively, or null if none matches.
		/// </summary>
		private static ICell SearchExcel(ISheet sheet, string cellContent)
		{
			var rows = sheet.GetRowEnumerator();
			while (rows.MoveNext())
			{
				IRow row = (IRow)rows.Current;

				if (row != null)
				{
					foreach (ICell cell in row)
					{
						if (cell.CellType == CellType.String && cell.StringCellValue.Trim().Equals(cellContent))
						{
							return cell;
						}
					}
				}
			}
			return null;
		}
		#endregion
	}
}
