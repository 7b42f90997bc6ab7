/*
 * Checks that each entity class refuses a name or code that another of its rows already holds, on
 * Create and on a rename through Update, and stores nothing when it does. The same pattern is
 * repeated for each class: store two rows, try a third that copies the first one's name or code,
 * then rename the second to the first one's value. All rows carry the fixture's Tag, so they
 * cannot clash with rows from other runs or other test classes. Charge-tos also show that the rule
 * is per company and ignores archived rows.
 */
using System.Collections.Generic;
using VelneNix.Enterprise.ServiceLayer.Objects;
using VelneNix.Tests.Shared;
using Xunit;
using static VelneNix.Tests.Organisation.Organisation;

namespace VelneNix.Tests.Organisation
{
    /// <summary>
    /// A name or code already held by a row that is not archived (of the same company, where
    /// the entry belongs to one) is refused on Create and on Update, with the result its Sl class
    /// declares, and nothing is stored.
    /// </summary>
    [Collection(SharedSettingsCollection.Name)]
    public class UniquenessTests : IClassFixture<Organisation>
    {
        /// <summary>
        /// One Organisation is shared by every test in the class through IClassFixture, so its Tag
        /// and main company are the same across them.
        /// </summary>
        private readonly Organisation org;

        public UniquenessTests(Organisation org)
        {
            this.org = org;
            // xUnit builds a new instance for each test, so the system user is signed in again
            // before every test. The fixture's Dispose clears the current user only at the end.
            As(org.System);
        }

        /// <summary>
        /// The three expectations are compared as one tuple, so a failure shows the result, the
        /// messages and the stored Id together. The joined messages must equal the key exactly, so
        /// any second message also fails the test. storedId defaults to 0, which Update calls rely
        /// on; Create calls pass the entity's Id to show that no row was given one.
        /// </summary>
        private static void Refused<T>(T expected, string key, T result, List<string> messages, int storedId = 0)
        {
            Assert.Equal((expected, key, 0), (result, string.Join(";", messages), storedId));
        }

        [Fact]
        public void ATakenNameOrCodeIsRefusedOnCreateAndRename()
        {
            string tag = org.Tag;
            int company = org.MainCompany.Id;

            var packers = new SlGroup { Name = "Packers " + tag, IsActive = true };
            var pickers = new SlGroup { Name = "Pickers " + tag, IsActive = true };
            Ok(packers.Create(out var m), m);
            Ok(pickers.Create(out m), m);
            // This name differs from packers' name only in letter case, so the test expects the
            // uniqueness check to ignore case.
            var group = new SlGroup { Name = "PACKERS " + tag, IsActive = true };
            Refused(SlGroup.ValidationResult.NameNotUnique, "Group_NameNotUnique_Message", group.Create(out m), m, group.Id);
            // The rename happens only on this object; the refused Update leaves the stored row
            // with its old name.
            pickers.Name = packers.Name;
            Refused(SlGroup.ValidationResult.NameNotUnique, "Group_NameNotUnique_Message", pickers.Update(out m), m);

            // A charge-to's name is its company's: another company, or an archived one, leaves it free.
            var fuel = new SlChargeTo { Name = "Fuel " + tag, CompanyId = company, IsActive = true };
            var rent = new SlChargeTo { Name = "Rent " + tag, CompanyId = company, IsActive = true };
            Ok(fuel.Create(out m), m);
            Ok(rent.Create(out m), m);
            var chargeTo = new SlChargeTo { Name = fuel.Name, CompanyId = company, IsActive = true };
            Refused(SlChargeTo.ValidationResult.NameNotUnique, "ChargeTo_NameNotUnique_Message", chargeTo.Create(out m), m, chargeTo.Id);
            rent.Name = fuel.Name;
            Refused(SlChargeTo.ValidationResult.NameNotUnique, "ChargeTo_NameNotUnique_Message", rent.Update(out m), m);
            var other = new SlCompany { Name = "Other " + tag, Code = "O" + tag, IsActive = true };
            Ok(other.Create(out m), m);
            // The same name under another company is accepted, which shows the rule is per
            // company.
            Ok(new SlChargeTo { Name = fuel.Name, CompanyId = other.Id, IsActive = true }.Create(out m), m);
            Ok(fuel.Archive(out m), m);
            // This is the same object that was refused earlier, still with Id 0. Now that fuel is
            // archived, the only holder of the name no longer counts, and Create succeeds.
            Ok(chargeTo.Create(out m), m);

            var dock = new SlDeliveryLocation { Name = "Dock " + tag, Code = "D" + tag, CompanyId = company, IsActive = true };
            var gate = new SlDeliveryLocation { Name = "Gate " + tag, Code = "G" + tag, CompanyId = company, IsActive = true };
            Ok(dock.Create(out m), m);
            Ok(gate.Create(out m), m);
            // Only the name clashes here; the code D2 is new, so the refusal comes from the name
            // alone.
            var location = new SlDeliveryLocation { Name = dock.Name, Code = "D2" + tag, CompanyId = company, IsActive = true };
            Refused(SlDeliveryLocation.ValidationResult.NameNotUnique, "DeliveryLocation_NameNotUnique_Message", location.Create(out m), m, location.Id);
            gate.Name = dock.Name;
            Refused(SlDeliveryLocation.ValidationResult.NameNotUnique, "DeliveryLocation_NameNotUnique_Message", gate.Update(out m), m);

            // A tax is named by its code.
            var vat = new SlTax { Code = "V" + tag, Description = "VAT", Rate = 20, CompanyId = company, IsActive = true };
            var zero = new SlTax { Code = "Z" + tag, Description = "Zero", Rate = 0, CompanyId = company, IsActive = true };
            Ok(vat.Create(out m), m);
            Ok(zero.Create(out m), m);
            var tax = new SlTax { Code = vat.Code, Description = "VAT again", Rate = 20, CompanyId = company, IsActive = true };
            Refused(SlTax.ValidationResult.NameNotUnique, "Tax_NameNotUnique_Message", tax.Create(out m), m, tax.Id);
            zero.Code = vat.Code;
            Refused(SlTax.ValidationResult.NameNotUnique, "Tax_NameNotUnique_Message", zero.Update(out m), m);

            // The first six hex characters of the Tag give a number unique to the run, at most
            // 0xFFFFFF, so it fits an int. For example, a tag of "0a1b2c3d" gives 0x0a1b2c =
            // 662316. code + 1 and code + 2 then give distinct codes.
            int code = System.Convert.ToInt32(tag.Substring(0, 6), 16);
            var florin = new SlCurrency { Name = "Florin " + tag, Code = code, ThreeLetterCode = "FLN", Symbol = "f", Rate = 1m, IsActive = true };
            var ducat = new SlCurrency { Name = "Ducat " + tag, Code = code + 1, ThreeLetterCode = "DUC", Symbol = "d", Rate = 1m, IsActive = true };
            Ok(florin.Create(out m), m);
            Ok(ducat.Create(out m), m);
            var currency = new SlCurrency { Name = florin.Name, Code = code + 2, ThreeLetterCode = "FLN", Symbol = "f", Rate = 1m, IsActive = true };
            Refused(SlCurrency.ValidationResult.NameNotUnique, "Currency_NameNotUnique_Message", currency.Create(out m), m, currency.Id);
            // The name is now free but the numeric code is florin's, so the second refusal is for
            // the code.
            currency.Name = "Guilder " + tag;
            currency.Code = code;
            Refused(SlCurrency.ValidationResult.CodeNotUnique, "Currency_CodeNotUnique_Message", currency.Create(out m), m, currency.Id);
            ducat.Name = florin.Name;
            Refused(SlCurrency.ValidationResult.NameNotUnique, "Currency_NameNotUnique_Message", ducat.Update(out m), m);

            var tools = new SlCategory { Name = "Tools " + tag, Code = "T" + tag, IsActive = true };
            var nails = new SlCategory { Name = "Nails " + tag, Code = "N" + tag, IsActive = true };
            Ok(tools.Create(out m), m);
            Ok(nails.Create(out m), m);
            // Categories are checked on their code: the name is new, and only the code copies
            // tools'.
            var category = new SlCategory { Name = "Saws " + tag, Code = tools.Code, IsActive = true };
            Refused(SlCategory.ValidationResult.CodeNotUnique, "Category_CodeNotUnique_Message", category.Create(out m), m, category.Id);
            nails.Code = tools.Code;
            Refused(SlCategory.ValidationResult.CodeNotUnique, "Category_CodeNotUnique_Message", nails.Update(out m), m);

            var acme = new SlSupplier { Name = "Acme " + tag, Code = "A" + tag, IsActive = true };
            var bolt = new SlSupplier { Name = "Bolt " + tag, Code = "B" + tag, IsActive = true };
            Ok(acme.Create(out m), m);
            Ok(bolt.Create(out m), m);
            var supplier = new SlSupplier { Name = acme.Name, Code = "C" + tag, IsActive = true };
            Refused(SlSupplier.ValidationResult.NameNotUnique, "Supplier_NameNotUnique_Message", supplier.Create(out m), m, supplier.Id);
            supplier.Name = "Crane " + tag;
            supplier.Code = acme.Code;
            Refused(SlSupplier.ValidationResult.CodeNotUnique, "Supplier_CodeNotUnique_Message", supplier.Create(out m), m, supplier.Id);
            bolt.Name = acme.Name;
            Refused(SlSupplier.ValidationResult.NameNotUnique, "Supplier_NameNotUnique_Message", bolt.Update(out m), m);
        }
    }
}
