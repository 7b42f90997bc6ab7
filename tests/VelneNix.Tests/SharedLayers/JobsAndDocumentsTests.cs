/*
 * Checks job definitions and documents against the database through the service-layer wrappers and
 * collections. NewJob builds a job with a schedule, a recurrence at minute 30 of a given hour and
 * one integer parameter. The job tests create jobs, archive one, and read them back through the
 * business-layer type, a name filter, a search on the run suffix and the batch engine's list. The
 * document tests create documents under a random object id, list them by record and export them
 * into an .xls template built with NPOI. They also list documents linked by an external
 * reference's foreign key.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NPOI.HSSF.UserModel;
using VelneNix.Enterprise.BusinessLayer.Base;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.BusinessLayer.Interfaces;
using VelneNix.Shared.BusinessLayer.Logging;
using VelneNix.Shared.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer.User.Managers;
using VelneNix.Shared.ServiceLayer.Descriptors;
using VelneNix.Shared.ServiceLayer.ObjectCollections;
using VelneNix.Shared.ServiceLayer.Objects;
using VelneNix.Shared.ReportLibrary.ExportManager;
using VelneNix.Shared.WebCommon.EntityManagers;
using VelneNix.Tests.Shared;
using Xunit;

namespace VelneNix.Tests.SharedLayers
{
    /// <summary>
    /// Job definitions with their schedule, recurrence and parameters, and documents, through
    /// 010's wrappers and lists on shared.JobDefinition, shared.Schedule and shared.Document. Both
    /// commit in transactions of their own, so names are unique.
    /// </summary>
    [Collection(SharedSettingsCollection.Name)]
    public class JobsAndDocumentsTests
    {
        /// <summary>
        /// A per-run suffix added to job names and used as the search text, so only this run's jobs
        /// match.
        /// </summary>
        private static readonly string Suffix = Guid.NewGuid().ToString("N").Substring(0, 8);

        static JobsAndDocumentsTests()
        {
            SharedSettings.Use();
            // Sets the current user once for the class, before any job or document is saved.
            ShUser.CurrentUser = new ShUser(1);
        }

        private static ShSlJobDefinition NewJob(string name, string hour)
        {
            // The recurrence fields read as second 0, minute 30 and the given hour, on every day,
            // month and weekday. The parameter is the text 30 typed as System.Int32.
            return new ShSlJobDefinition
            {
                Name = name + Suffix, Assembly = "VelneNix.Shared.BusinessLayer", Namespace = "VelneNix.Shared.BusinessLayer.Jobs", Class = "Cleanup", Method = "Run",
                Schedule = new ShSlSchedule { StartDate = new DateTime(2025, 1, 1), IsActive = true, ScheduleRecurrence = new ShSlScheduleRecurrence { Sec = "0", Min = "30", Hour = hour, Day = "*", Month = "*", DayOfWeek = "*", IsActive = true } },
                Parameters = new List<IJobDefinitionParameters> { new ShSlJobDefinitionParameters { Name = "days", Type = "System.Int32", Value = "30" } },
            };
        }

        [Fact]
        public void JobsAreScheduledWithTheirParametersAndListedBySearch()
        {
            var nightly = NewJob("Nightly", "2");
            Assert.Equal(ShSlJobDefinition.ValidationResult.Success, nightly.Create(out var messages));
            Assert.Empty(messages);
            var hourly = NewJob("Hourly", "*");
            Assert.Equal(ShSlJobDefinition.ValidationResult.Success, hourly.Create(out _));
            // Archiving keeps the Hourly row, which drops it from the search without archived jobs
            // and from the batch engine list below.
            Assert.Equal(ShSlJobDefinition.ValidationResult.Success, hourly.Archive(out _));

            var loaded = new ShJobDefinition(nightly.Id);
            Assert.True(loaded.Load());
            // The business-layer type reads the schedule's hour, minute, start date and active
            // flag as its own properties.
            Assert.Equal(("2", "30", new DateTime(2025, 1, 1), true), (loaded.Hour, loaded.Min, loaded.StartDate, loaded.IsActive));
            var parameter = Assert.Single(loaded.Parameters);
            Assert.Equal(("days", "30"), (parameter.Name, parameter.Value));
            var byName = new ShJobDefinition(ShJobDefinition.Filter.ByName, "Nightly" + Suffix);
            Assert.True(byName.Load());
            Assert.Equal(nightly.Id, byName.Id);

            var descriptor = new SlObjectCollectionDescriptor();
            // With the last flag false the archived Hourly job is left out. With it true both jobs
            // come back, Nightly first, and the load sets the descriptor's RowCount to 2.
            var current = ShSlJobDefinitionCollection.Load(descriptor, ShSlJobDefinitionCollection.Filter.BySearchParameters, Suffix, true, false);
            Assert.Equal(new[] { "Nightly" + Suffix }, current.Select(j => j.Name).ToArray());
            var all = ShSlJobDefinitionCollection.Load(descriptor, ShSlJobDefinitionCollection.Filter.BySearchParameters, Suffix, true, true);
            Assert.Equal(new[] { "Nightly" + Suffix, "Hourly" + Suffix }, all.Select(j => j.Name).ToArray());
            Assert.Equal(2, descriptor.RowCount);
            // The batch engine list can hold jobs from other runs, so only membership is checked:
            // the active job is in it and the archived one is not.
            var engine = ShSlJobDefinitionCollection.Load(new SlObjectCollectionDescriptor(), ShSlJobDefinitionCollection.Filter.AllByBatchEngine);
            Assert.Contains(engine, j => j.Id == nightly.Id);
            Assert.DoesNotContain(engine, j => j.Id == hourly.Id);
        }

        [Fact]
        public void JobWithoutAScheduleIsRefusedAndNothingIsStored()
        {
            var job = new ShSlJobDefinition { Name = "Unscheduled" + Suffix, Assembly = "a", Namespace = "n", Class = "c", Method = "m" };
            // Without a schedule, Create returns Error with one message, and the name load below
            // finds no row, so nothing was written.
            Assert.Equal(ShSlJobDefinition.ValidationResult.Error, job.Create(out var messages));
            Assert.Single(messages);
            Assert.False(new ShJobDefinition(ShJobDefinition.Filter.ByName) { Name = "Unscheduled" + Suffix }.Load());
        }

        [Fact]
        public void DocumentsAreStoredListedByTheRecordTheyBelongToAndExported()
        {
            // A random object id keeps the listed documents to the ones this run creates.
            var objectId = new Random().Next(100000, int.MaxValue);
            foreach (var name in new[] { "quote.pdf", "drawing.pdf" })
            {
                var document = new ShSlDocument { Name = name, Size = 2048, Object = 7, ObjectId = objectId, IsAttached = true };
                Assert.Equal(ShSlDocument.ValidationResult.Success, document.Create(out _));
            }
            // This document has the same object id but object 8, so the object-7 list must leave
            // it out.
            Assert.Equal(ShSlDocument.ValidationResult.Success, new ShSlDocument { Name = "other.pdf", Object = 8, ObjectId = objectId }.Create(out _));

            var descriptor = new SlObjectCollectionDescriptor();
            var listed = ShShSlDocumentCollection.Load(descriptor, ShShSlDocumentCollection.Filter.ByObject, 7, objectId);
            // The list has quote.pdf before drawing.pdf, each with the size and attached flag it
            // was created with.
            Assert.Equal(new[] { "quote.pdf", "drawing.pdf" }, listed.Select(d => d.Name).ToArray());
            Assert.All(listed, d => Assert.Equal((2048, true), (d.Size, d.IsAttached)));

            // ShExportManager writes the listed documents into an .xls template.
            var template = Path.Combine(SharedSettings.Root, "documents-" + objectId + ".xls");
            var workbook = new HSSFWorkbook();
            // The single placeholder cell in row 0 marks where the Files mapping writes its rows.
            workbook.CreateSheet("Documents").CreateRow(0).CreateCell(0).SetCellValue("%Placeholder:Files%");
            using (var file = File.Create(template))
            {
                workbook.Write(file);
            }
            // Two columns are taken from the Name and Size properties, at offsets 0 and 1 from the
            // placeholder, with the headers File and Bytes.
            var mapping = new ExportSheetMapping
            {
                SheetName = "Documents", PlaceholderName = "Files",
                CellMappings = new List<ExportCellMapping> { new ExportCellMapping { Source = "Name", CellHeader = "File", CellIndexOffset = 0 }, new ExportCellMapping { Source = "Size", CellHeader = "Bytes", CellIndexOffset = 1 } },
            };
            // The exported bytes are opened as a workbook again. Rows 0 to 2 hold the header row
            // and then one row per document, with the size written as 2048.
            var sheet = new HSSFWorkbook(new MemoryStream(ShExportManager.Export(ExportFormat.Excel, listed, template, new List<ExportSheetMapping> { mapping }))).GetSheet("Documents");
            Assert.Equal(new[] { "File", "Bytes", "quote.pdf", "2048", "drawing.pdf", "2048" },
                Enumerable.Range(0, 3).SelectMany(r => new[] { sheet.GetRow(r).GetCell(0).ToString(), sheet.GetRow(r).GetCell(1).ToString() }).ToArray());

            // Updating a document id that has no row returns Error with two messages.
            var missing = new ShSlDocument(int.MaxValue) { Name = "gone.pdf" };
            Assert.Equal(ShSlDocument.ValidationResult.Error, missing.Update(out var messages));
            Assert.Equal(2, messages.Count);
        }

        [Fact]
        public void DocumentsAnIntegrationBroughtInAreListedByItsForeignKeyOnly()
        {
            // Both documents share object and object id, so only the external reference tells them
            // apart.
            var objectId = new Random().Next(100000, int.MaxValue);
            var imported = new ShSlDocument { Name = "bill.pdf", Object = 7, ObjectId = objectId };
            Assert.Equal(ShSlDocument.ValidationResult.Success, imported.Create(out _));
            Assert.Equal(ShSlDocument.ValidationResult.Success, new ShSlDocument { Name = "local.pdf", Object = 7, ObjectId = objectId }.Create(out _));
            var foreignKey = "QB-" + Suffix;
            // Only the imported document gets an external reference, with the run suffix in its
            // foreign key.
            Assert.True(new ExternalReference { Integration = ExternalReference.IntegrationType.QuickBooks, Object = EntityType.Document, ObjectId = imported.Id, ForeignKey = foreignKey, ExternalRef = foreignKey }.Save());

            // Filtering by integration type and foreign key returns the linked document and not
            // the local one.
            var listed = ShShSlDocumentCollection.Load(new SlObjectCollectionDescriptor(), ShShSlDocumentCollection.Filter.ByIntegration, (int)ExternalReference.IntegrationType.QuickBooks, foreignKey);
            Assert.Equal(new[] { "bill.pdf" }, listed.Select(d => d.Name).ToArray());
        }
    }
}
