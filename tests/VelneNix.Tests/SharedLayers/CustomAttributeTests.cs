/*
 * Exercises custom attributes on items against the database. It defines attributes of each data
 * type, sets, saves and reloads their values, checks the rules that refuse bad definitions and
 * values, and tests list attributes. Each test defines what it needs through Define, which records
 * the definitions so Dispose deletes them after the test. Items come from NewItem and their values
 * are written by Update on the item's attribute set or on a single attribute. They are then read
 * back through a fresh Item whose attributes are loaded again. The two concurrency cases delete a
 * row from another task in the middle of an update and expect the whole edit to roll back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.BusinessLayer.Attributes.Enums;
using VelneNix.Shared.BusinessLayer.Attributes.Managers;
using VelneNix.Shared.BusinessLayer.Attributes.ObjectCollections;
using VelneNix.Shared.BusinessLayer.Attributes.Objects;
using VelneNix.Shared.BusinessLayer.Attributes.TypedValues;
using VelneNix.Shared.BusinessLayer.Cache.Providers;
using VelneNix.Shared.BusinessLayer.Formatting.Managers;
using VelneNix.Shared.BusinessLayer.Logging;
using VelneNix.Shared.BusinessLayer.Objects;
using VelneNix.Shared.BusinessLayer.User.Managers;
using VelneNix.Shared.ServiceLayer.Attributes.Objects;
using VelneNix.Tests.Shared;
using Xunit;

namespace VelneNix.Tests.SharedLayers
{
    /// <summary>
    /// User-defined fields on items. Attribute.config names the Item container, StaticProxy's
    /// attribute manager is wired as a host wires it, and the definitions and values go through
    /// shared.AttributeDefinition and shared.AttributeValue (each definition is named uniquely, since
    /// the attribute layer commits in transactions of its own).
    /// </summary>
    [Collection(SharedSettingsCollection.Name)]
    public class CustomAttributeTests : IDisposable
    {
        /// <summary>
        /// Definitions created by the current test; Dispose deletes them in the order they were
        /// added.
        /// </summary>
        private readonly List<ShAttributeDefinition> defined = new List<ShAttributeDefinition>();

        /// <summary>
        /// One eight-character suffix per test run, shared by every test of the class, so names
        /// built from it don't clash with rows left by other runs.
        /// </summary>
        private static readonly string Suffix = Guid.NewGuid().ToString("N").Substring(0, 8);

        /// <summary>
        /// Sets both current-user properties once for the class, before any item or definition is
        /// saved.
        /// </summary>
        static CustomAttributeTests()
        {
            SharedSettings.Use();
            ShUser.CurrentUser = new ShUser(1);
            User.currentUser = new User { IsSystem = true };
        }

        /// <summary>
        /// Every container of the type loads every definition, so this test's go again.
        /// </summary>
        public void Dispose()
        {
            defined.ForEach(definition => definition.Delete());
        }

        /// <summary>
        /// Builds an active, single-valued definition on the Item container, named by its type and
        /// suffix, for example Integer plus R plus the suffix. The save must succeed with no errors
        /// before the definition is tracked for cleanup.
        /// </summary>
        private ShAttributeDefinition Define(AttributeDataType type, string suffix, bool required = false)
        {
            var definition = new ShAttributeDefinition { Name = type + suffix, ContainerType = "Item", AttributeDataType = type, AttributeValueType = AttributeValueType.Single, IsActive = true, IsRequired = required };
            Assert.True(definition.Save(out var errors));
            Assert.Empty(errors);
            defined.Add(definition);
            return definition;
        }

        private static Item NewItem()
        {
            // The name shares the run suffix while the code gets six fresh hex characters, so each
            // item has its own code.
            var item = new Item { Name = "Crate " + Suffix, Code = "C-" + Guid.NewGuid().ToString("N").Substring(0, 6) };
            Assert.True(item.Save());
            return item;
        }

        [Fact]
        public void ValuesOfEveryDataTypeAreSetOnAnItemSavedAndReadBack()
        {
            // Each sample pairs the text given to SetSingleValue with the typed value GetValue
            // must return after a reload; for example, the text 12.5 comes back as the decimal
            // 12.5.
            var samples = new (AttributeDataType Type, string Text, object Read)[]
            {
                (AttributeDataType.Boolean, "True", true),
                (AttributeDataType.Integer, "42", 42),
                (AttributeDataType.Decimal, "12.5", 12.5m),
                (AttributeDataType.String, "blue", "blue"),
                (AttributeDataType.DateTime, "2024-03-01 10:30", new DateTime(2024, 3, 1, 10, 30, 0)),
                (AttributeDataType.DropDownList, "Large", "Large"),
                (AttributeDataType.Reference, "7", "7"),
                (AttributeDataType.Hyperlink, "https://example.org/spec", new Uri("https://example.org/spec")),
            };
            foreach (var sample in samples)
            {
                Define(sample.Type, Suffix);
            }
            var item = NewItem();
            var other = NewItem();
            foreach (var sample in samples)
            {
                Assert.True(item.Attributes.GetAttribute(sample.Type + Suffix).SetSingleValue(sample.Text));
            }
            // The second item gets only the string value, to show that values stay with their own
            // item.
            Assert.True(other.Attributes.GetAttribute("String" + Suffix).SetSingleValue("red"));
            Assert.True(item.Attributes.Update());
            Assert.True(other.Attributes.Update());

            var loaded = new Item(item.Id);
            // The values below are read through a new Item loaded from storage, not from the
            // instance that set them.
            loaded.LoadAttributes(true);
            foreach (var sample in samples)
            {
                Assert.Equal(sample.Read, loaded.Attributes.GetAttribute(sample.Type + Suffix).GetValue());
            }
            // Loading the stored DateTime value on its own through the service-layer type reports
            // its data type by name.
            var dateValue = new ShSlAttributeValue(loaded.Attributes.GetAttribute("DateTime" + Suffix).Values.Single().Id);
            Assert.True(dateValue.Load());
            Assert.Equal("DateTime", dateValue.DataType);
            var otherLoaded = new Item(other.Id);
            otherLoaded.LoadAttributes(true);
            Assert.Equal("red", otherLoaded.Attributes.GetAttribute("String" + Suffix).GetValue());
            // The integer attribute was never set on the other item, so it reads back as null.
            Assert.Null(otherLoaded.Attributes.GetAttribute("Integer" + Suffix).GetValue());
        }

        [Fact]
        public void StoredValueChangedIsWrittenByUpdate()
        {
            Define(AttributeDataType.Decimal, "U" + Suffix);
            var item = NewItem();
            Assert.True(item.Attributes.GetAttribute("DecimalU" + Suffix).SetSingleValue("0.4"));
            Assert.True(item.Attributes.Update());
            var edited = new Item(item.Id);
            edited.LoadAttributes(true);
            // The edit goes through a second Item loaded from storage, and only this one
            // attribute's Update runs. The changed stored value must be written by that single
            // update, so 0.4 becomes 0.45.
            Assert.True(edited.Attributes.GetAttribute("DecimalU" + Suffix).SetSingleValue("0.45"));
            Assert.True(edited.Attributes.GetAttribute("DecimalU" + Suffix).Update());

            var loaded = new Item(item.Id);
            loaded.LoadAttributes(true);
            Assert.Equal(0.45m, loaded.Attributes.GetAttribute("DecimalU" + Suffix).GetValue());
        }

        [Fact]
        public void DecimalAndIntegerSetThroughTheirTypedValuesAreSavedAndReadBack()
        {
            var weight = Define(AttributeDataType.Decimal, "T" + Suffix);
            var count = Define(AttributeDataType.Integer, "T" + Suffix);
            var item = NewItem();
            // Values are added with a typed value already set instead of text. The decimal reads
            // back as 12.75, and the integer's stored value is the text 42.
            item.Attributes.GetAttribute(weight.Name).AddValue(new ShAttributeValue(item, weight, null) { TypedValue = new AttributeTypedValueNullableDecimal(weight, 12.75m) });
            item.Attributes.GetAttribute(count.Name).AddValue(new ShAttributeValue(item, count, null) { TypedValue = new AttributeTypedValueNullableInteger(count, 42) });
            Assert.True(item.Attributes.Update());

            var loaded = new Item(item.Id);
            loaded.LoadAttributes(true);
            Assert.Equal(12.75m, loaded.Attributes.GetAttribute(weight.Name).GetValue());
            Assert.Equal("42", loaded.Attributes.GetAttribute(count.Name).Values.Single().Value);
        }

        [Fact]
        public void DefinitionsAndValuesThatBreakTheirRulesAreRefused()
        {
            // With no container type the save fails with exactly that one error.
            var noContainer = new ShAttributeDefinition { Name = "Loose" + Suffix, AttributeDataType = AttributeDataType.String, AttributeValueType = AttributeValueType.Single };
            Assert.False(noContainer.Save(out var errors));
            Assert.Equal(new[] { ShAttributeDefinition.Error.ContainerIsNotDefined }, errors);
            // Min 5 above Max 1 is refused as a range error and nothing else.
            var backwards = new ShAttributeDefinition { Name = "Range" + Suffix, ContainerType = "Item", AttributeDataType = AttributeDataType.Integer, AttributeValueType = AttributeValueType.Single, Min = 5, Max = 1 };
            Assert.False(backwards.Save(out errors));
            Assert.Equal(new[] { ShAttributeDefinition.Error.MinIsGreaterThanMax }, errors);

            var count = Define(AttributeDataType.Integer, "R" + Suffix, required: true);
            Define(AttributeDataType.DateTime, "R" + Suffix);
            var attributes = NewItem().Attributes;
            // Text that doesn't parse as the attribute's type is refused, and so is an empty
            // value.
            Assert.False(attributes.GetAttribute("Integer" + "R" + Suffix).SetSingleValue("many"));
            Assert.False(attributes.GetAttribute("Integer" + "R" + Suffix).AddValue(""));
            Assert.False(attributes.GetAttribute("DateTime" + "R" + Suffix).SetSingleValue("someday"));
            // Once a valid value is set, adding a second one is refused because the definition
            // takes a single value.
            Assert.True(attributes.GetAttribute("Integer" + "R" + Suffix).SetSingleValue("3"));
            Assert.False(attributes.GetAttribute("Integer" + "R" + Suffix).AddValue("4"));
            // The cast picks the object overload, which also refuses a string for an integer
            // definition.
            Assert.False(count.IsValueValid((object)"x"));
        }

        [Fact]
        public void ListAttributeTakesOnlyItsListedValuesUpToItsMaximum()
        {
            // A string list that takes at most two values, chosen from the three added below.
            var sizes = new ShAttributeDefinition { Name = "Sizes" + Suffix, ContainerType = "Item", AttributeDataType = AttributeDataType.String, AttributeValueType = AttributeValueType.List, IsActive = true, Max = 2, ListOfValues = new ShAttributeListValueCollection() };
            foreach (var size in new[] { "Small", "Medium", "Large" })
            {
                sizes.AddListValue(size);
            }
            Assert.True(sizes.Save(out var errors));
            defined.Add(sizes);

            var item = NewItem();
            var attribute = item.Attributes.GetAttribute(sizes.Name);
            // Three kinds of value are refused: one not in the list, one already added, and a
            // third value past Max 2.
            Assert.False(attribute.AddValue("Huge"));
            Assert.True(attribute.AddValue("Small"));
            Assert.False(attribute.AddValue("Small"));
            Assert.True(attribute.AddValue("Large"));
            Assert.False(attribute.AddValue("Medium"));
            Assert.True(item.Attributes.Update());

            var loaded = new Item(item.Id);
            loaded.LoadAttributes(true);
            // Values are sorted so the check doesn't depend on the order they load in.
            Assert.Equal(new[] { "Large", "Small" }, loaded.Attributes.GetAttribute(sizes.Name).Values.Select(v => v.Value).OrderBy(v => v).ToArray());

            // Large swapped for Medium while another user removes Small, which this edit keeps: its
            // update finds no row, so the edit fails and neither the delete nor the insert is kept.
            var edited = loaded.Attributes.GetAttribute(sizes.Name);
            var small = edited.Values.Single(v => v.Value == "Small");
            Assert.True(edited.RemoveValue("Large"));
            Assert.True(edited.AddValue("Medium"));
            // Runs when Medium's row is inserted during the update below. The delete runs on a
            // pool thread and is waited on, so it finishes before the edit goes on to Small.
            edited.Values.Single(v => v.Value == "Medium").Created += (sender, args) =>
                System.Threading.Tasks.Task.Run(() => new ShAttributeValue(small.Id).Delete()).Wait();
            Assert.False(edited.Update());
            var afterFailedEdit = new Item(item.Id);
            afterFailedEdit.LoadAttributes(true);
            // Only Large remains: its removal was undone with the rest of the edit, Medium was
            // never kept, and Small was deleted by the other task.
            Assert.Equal(new[] { "Large" }, afterFailedEdit.Attributes.GetAttribute(sizes.Name).Values.Select(v => v.Value).ToArray());
        }

        [Fact]
        public void ValuesAddedToANewListDefinitionAreSavedWithIt()
        {
            // This list definition has no Max and no list collection set up front, yet the values
            // added below are still saved with it.
            var colours = new ShAttributeDefinition { Name = "Colours" + Suffix, ContainerType = "Item", AttributeDataType = AttributeDataType.String, AttributeValueType = AttributeValueType.List, IsActive = true };
            colours.AddListValue("Red");
            colours.AddListValue("Blue");
            Assert.True(colours.Save(out var errors));
            defined.Add(colours);

            // Reads the stored list values straight back by definition id, apart from the
            // definition object.
            var stored = new ShAttributeListValueCollection(ShAttributeListValueCollection.Filter.ByAttributeDefinition, colours.Id);
            Assert.True(stored.Load());
            Assert.Equal(new[] { "Blue", "Red" }, stored.Select(v => v.Value).OrderBy(v => v).ToArray());

            // A kept value renamed is written by the update.
            colours.ListOfValues.Single(v => v.Value == "Blue").Value = "Navy";
            Assert.True(colours.Update());
            var renamed = new ShAttributeListValueCollection(ShAttributeListValueCollection.Filter.ByAttributeDefinition, colours.Id);
            Assert.True(renamed.Load());
            Assert.Equal(new[] { "Navy", "Red" }, renamed.Select(v => v.Value).OrderBy(v => v).ToArray());

            // Red swapped for Green while another user removes Navy, which this edit keeps: its
            // update finds no row, so the edit fails and neither the delete nor the insert is kept.
            var blue = colours.ListOfValues.Single(v => v.Value == "Navy");
            colours.RemoveListValue("Red");
            colours.AddListValue("Green");
            // This follows the same pattern as the item case: the other delete runs when Green is
            // inserted, so the edit's update of Navy finds no row.
            colours.ListOfValues.Single(v => v.Value == "Green").Created += (sender, args) =>
                System.Threading.Tasks.Task.Run(() => new ShAttributeListValue(blue.Id).Delete()).Wait();
            Assert.False(colours.Update());
            var afterFailedEdit = new ShAttributeListValueCollection(ShAttributeListValueCollection.Filter.ByAttributeDefinition, colours.Id);
            Assert.True(afterFailedEdit.Load());
            // Red's removal is undone with the failed edit and Navy was deleted by the other task,
            // so only Red is left.
            Assert.Equal(new[] { "Red" }, afterFailedEdit.Select(v => v.Value).ToArray());
        }
    }
}
