/*
 * Tests the organisation's companies and the entries picked from them: delivery locations,
 * charge-to accounts, taxes, currencies, number schemes and categories. Each entry is created,
 * changed and archived through its Sl class, then read back through collection filters. A shared
 * Organisation fixture supplies the main company, the system user, a Tag suffix and NewUser. Every
 * test starts as the system user and ends by switching to a fresh user, whose Create calls are
 * refused. Names and codes end with org.Tag, so the EndsWith filters and tag searches pick out
 * only this fixture's rows among whatever the database already holds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VelneNix.Enterprise.ServiceLayer.ObjectCollections;
using VelneNix.Enterprise.ServiceLayer.Objects;
using VelneNix.Shared.ServiceLayer.Descriptors;
using VelneNix.Tests.Shared;
using Xunit;
using static VelneNix.Tests.Organisation.Organisation;

namespace VelneNix.Tests.Organisation
{
    /// <summary>
    /// The organisation's companies and the entries departments and orders pick from
    /// (delivery locations, charge-to accounts, taxes, currencies, number schemes, categories),
    /// each created, changed and archived through its Sl class on the database, and refused to a
    /// user without the right.
    /// </summary>
    [Collection(SharedSettingsCollection.Name)]
    public class OrganisationTests : IClassFixture<Organisation>
    {
        private readonly Organisation org;

        /// <summary>
        /// xUnit hands the same Organisation instance to every test of the class. The constructor
        /// runs before each test, so each one starts signed in as the system user.
        /// </summary>
        public OrganisationTests(Organisation org)
        {
            this.org = org;
            As(org.System);
        }

        /// <summary>
        /// A new descriptor with default settings for each Load call.
        /// </summary>
        private static SlObjectCollectionDescriptor All => new SlObjectCollectionDescriptor();

        [Fact]
        public void CompaniesAreAddedRenamedAndArchived()
        {
            var north = new SlCompany { Name = "North " + org.Tag, Code = "N" + org.Tag, IsActive = true, StartOfFinancialYear = new DateTime(2020, 4, 1) };
            var south = new SlCompany { Name = "South " + org.Tag, Code = "SO" + org.Tag, IsActive = true };
            // Ok checks each result together with its messages; the same out variable is reused by
            // the calls that follow.
            Ok(north.Create(out var messages), messages);
            Ok(south.Create(out messages), messages);
            north.Name = "Northern " + org.Tag;
            Ok(north.Update(out messages), messages);
            Ok(south.Archive(out messages), messages);

            var valid = SlCompanyCollection.Load(All, SlCompanyCollection.Filter.AllValid).ToList();
            // The current financial year's start is compared with Company.GetStartOfFinancialYear,
            // computed from the stored start and today's UTC date, so the check holds whatever day
            // the test runs.
            Assert.Contains(valid, c => c.Name == "Northern " + org.Tag
                && c.StartOfCurrentFinancialYear == VelneNix.Enterprise.BusinessLayer.Objects.Company.GetStartOfFinancialYear(new DateTime(2020, 4, 1), DateTime.UtcNow));
            // AllValid leaves out the archived South company.
            Assert.DoesNotContain(valid, c => c.Name == "South " + org.Tag);
            // A search with archived ones included finds both by a part of their names.
            Assert.Equal(new[] { org.MainCompany.Name, "Northern " + org.Tag, "South " + org.Tag }, SlCompanyCollection.Load(All, SlCompanyCollection.Filter.BySearchParameters,
                null, org.Tag, null, null, null, true, null, null).Select(c => c.Name).OrderBy(n => n));

            // The companies a user's permissions are picked from: those in use the search finds.
            Assert.Equal(new[] { org.MainCompany.Name, "Northern " + org.Tag }, SlCompanyCollection.Load(All, SlCompanyCollection.Filter.ForPermissions,
                org.Tag, true, org.System.Id)?.Select(c => c.Name).OrderBy(n => n));
            // Only the letter case differs from "Northern", and the code is new, so the refusal
            // shows that the name comparison ignores case.
            Assert.Equal(SlCompany.ValidationResult.NameNotUnique, new SlCompany { Name = "NORTHERN " + org.Tag, Code = "X" + org.Tag }.Create(out messages));
            // Archiving the fixture's main company is refused with Error and the ArchiveError
            // message.
            Assert.Equal(SlCompany.ValidationResult.Error, org.MainCompany.Archive(out messages));
            Assert.Equal(new[] { "Company_ArchiveError_Message" }, messages);
            // A new user from the fixture, given no permissions here, so creation is refused.
            As(org.NewUser("cole", null));
            Assert.Equal(SlCompany.ValidationResult.NoPermissions, new SlCompany { Name = "West " + org.Tag, Code = "W" + org.Tag }.Create(out messages));
            Assert.Equal(new[] { "Company_NoPermissions_Message" }, messages);
        }

        [Fact]
        public void DeliveryLocationsAndChargeToAccounts()
        {
            var dock = new SlDeliveryLocation { Name = "Dock " + org.Tag, Code = "D" + org.Tag, CompanyId = org.MainCompany.Id, IsActive = true };
            var yard = new SlDeliveryLocation { Name = "Yard " + org.Tag, Code = "Y" + org.Tag, CompanyId = org.MainCompany.Id, IsActive = true };
            Ok(dock.Create(out var messages), messages);
            Ok(yard.Create(out messages), messages);
            yard.Name = "Back yard " + org.Tag;
            Ok(yard.Update(out messages), messages);
            Ok(dock.Archive(out messages), messages);
            // Archiving removes Dock from the valid list, while the renamed Yard stays under its
            // new name.
            var locations = SlDeliveryLocationCollection.Load(All, SlDeliveryLocationCollection.Filter.AllValid, org.System.Id).Select(l => l.Name).ToList();
            Assert.Contains("Back yard " + org.Tag, locations);
            Assert.DoesNotContain("Dock " + org.Tag, locations);
            // The search by tag within the main company, with false passed for archived rows,
            // returns only the renamed yard.
            Assert.Equal(new[] { "Back yard " + org.Tag }, SlDeliveryLocationCollection.Load(All, SlDeliveryLocationCollection.Filter.BySearchParameters,
                null, org.Tag, 1, null, null, false, null, org.MainCompany.Id, null, null).Select(l => l.Name));

            var freight = new SlChargeTo { Name = "Freight " + org.Tag, CompanyId = org.MainCompany.Id, IsActive = true };
            var travel = new SlChargeTo { Name = "Travel " + org.Tag, CompanyId = org.MainCompany.Id, IsActive = true };
            Ok(freight.Create(out messages), messages);
            Ok(travel.Create(out messages), messages);
            Ok(travel.Archive(out messages), messages);
            // Other rows may exist, so only names ending with the tag are compared; the archived
            // Travel account is gone.
            Assert.Equal(new[] { "Freight " + org.Tag }, SlChargeToCollection.Load(All, SlChargeToCollection.Filter.AllValid).Select(c => c.Name).Where(n => n.EndsWith(org.Tag)));
            // The autocomplete term also skips the archived account.
            Assert.Equal(new[] { "Freight " + org.Tag }, SlChargeToCollection.Load(All, SlChargeToCollection.Filter.ByAutocompleteTerm, org.Tag).Select(x => x.Name));
            var loaded = new SlChargeTo(freight.Id);
            Assert.True(loaded.Load());
            // Loading a charge-to account by id fills CompanyName from its CompanyId.
            Assert.Equal(org.MainCompany.Name, loaded.CompanyName);

            As(org.NewUser("dale", null));
            // These objects carry only a name, yet NoPermissions is what comes back, not a
            // complaint about the missing fields.
            Assert.Equal(SlDeliveryLocation.ValidationResult.NoPermissions, new SlDeliveryLocation { Name = "Shed " + org.Tag }.Create(out messages));
            Assert.Equal(SlChargeTo.ValidationResult.NoPermissions, new SlChargeTo { Name = "Fuel " + org.Tag }.Create(out messages));
        }

        [Fact]
        public void TaxesCurrenciesAndTheirRates()
        {
            var vat = new SlTax { Code = "V" + org.Tag, Description = "VAT", Rate = 20, CompanyId = org.MainCompany.Id, IsActive = true };
            var zero = new SlTax { Code = "Z" + org.Tag, Description = "Zero", Rate = 0, CompanyId = org.MainCompany.Id, IsActive = true };
            Ok(vat.Create(out var messages), messages);
            Ok(zero.Create(out messages), messages);
            vat.Rate = 21;
            Ok(vat.Update(out messages), messages);
            Ok(zero.Archive(out messages), messages);
            // After the update the valid list holds the tax at 21, and the archived zero rate is
            // gone.
            Assert.Equal(new[] { ("V" + org.Tag, 21m) }, SlTaxCollection.Load(All, SlTaxCollection.Filter.AllValid, org.MainCompany.Id)
                .Where(t => t.Code.EndsWith(org.Tag)).Select(t => (t.Code, t.Rate)));
            // The search that includes inactive rows still finds the archived tax. Sorting the
            // codes makes the comparison order-free.
            Assert.Equal(new[] { "V" + org.Tag, "Z" + org.Tag }, SlTaxCollection.Load(All, SlTaxCollection.Filter.BySearchParametersIncludingInactive,
                org.Tag, true, null, null, null, org.MainCompany.Id, null, null).Select(t => t.Code).OrderBy(x => x));

            // Each rate a currency is given is kept with its date.
            var crown = new SlCurrency { Name = "Crown " + org.Tag, ThreeLetterCode = "CRN", Symbol = "C", Rate = 1.5m, IsActive = true };
            Ok(crown.Create(out messages), messages);
            crown.Symbol = "Cr";
            // Changing only the symbol adds no rate entry; the trail below holds exactly two
            // rates.
            Ok(crown.Update(out messages), messages);
            crown.Rate = 1.75m;
            Ok(crown.Update(out messages), messages);
            // Sorted by date, the trail gives the first rate, 1.5, and then the changed one, 1.75.
            Assert.Equal(new decimal?[] { 1.5m, 1.75m }, SlCurrencyRateAuditTrailCollection.Load(All, SlCurrencyRateAuditTrailCollection.Filter.BySearchParameters, crown.Id)
                .OrderBy(r => r.Date).Select(r => r.Rate));
            Ok(crown.Archive(out messages), messages);
            // The ?? gives DoesNotContain an empty sequence if Load returns null.
            Assert.DoesNotContain(SlCurrencyCollection.Load(All, SlCurrencyCollection.Filter.AllValid) ?? Enumerable.Empty<SlCurrency>(), c => c.Id == crown.Id);

            As(org.NewUser("ezra", null));
            Assert.Equal(SlTax.ValidationResult.NoPermissions, new SlTax { Code = "X" + org.Tag }.Create(out messages));
            Assert.Equal(SlCurrency.ValidationResult.NoPermissions, new SlCurrency { Name = "Mark " + org.Tag }.Create(out messages));
        }

        [Fact]
        public void NumberSchemesAndCategories()
        {
            // An order number scheme of the main company, with a prefix, a suffix, padding 5 and
            // start value 100.
            var orders = new SlNumberScheme { Type = SlNumberScheme.SchemeType.Order, Prefix = "PO" + org.Tag, Suffix = "-A", Padding = 5, StartValue = 100, IsActive = true, CompanyId = org.MainCompany.Id };
            Ok(orders.Create(out var messages), messages);
            var again = new SlNumberScheme { Type = SlNumberScheme.SchemeType.Requisition, Prefix = "PO" + org.Tag, Suffix = "-A", StartValue = 1, IsActive = true };
            // Same prefix and suffix, though another type and no company, so the code counts as
            // taken.
            Assert.Equal(SlNumberScheme.ValidationResult.CodeNotUnique, again.Create(out messages));
            Assert.Equal(new[] { "NumberScheme_CodeNotUnique_Message" }, messages);
            // A different suffix is enough for the second scheme to be created.
            again.Suffix = "-B";
            Ok(again.Create(out messages), messages);
            Ok(again.Archive(out messages), messages);
            // Only the first scheme is still valid; its listing carries the main company's name.
            Assert.Equal(new[] { "PO" + org.Tag + "-A " + org.MainCompany.Name }, SlNumberSchemeCollection.Load(All, SlNumberSchemeCollection.Filter.AllValid)
                .Where(s => s.Prefix == "PO" + org.Tag).Select(s => s.Prefix + s.Suffix + " " + s.CompanyName));

            var tools = new SlCategory { Name = "Tools " + org.Tag, Code = "T" + org.Tag, IsActive = true };
            Ok(tools.Create(out messages), messages);
            var saws = new SlCategory { Name = "Saws " + org.Tag, Code = "TS" + org.Tag, IsActive = true, ParentId = tools.Id };
            Ok(saws.Create(out messages), messages);
            // Maps each tagged category's name to its Level.
            var found = SlCategoryCollection.Load(All, SlCategoryCollection.Filter.AllValid).Where(c => c.Name.EndsWith(org.Tag)).ToDictionary(c => c.Name, c => c.Level);
            // Tools has no parent and sits at level 0; Saws, a child of Tools, sits at level 1.
            Assert.Equal((0, 1), (found["Tools " + org.Tag], found["Saws " + org.Tag]));
            Ok(saws.Archive(out messages), messages);
            Assert.DoesNotContain(SlCategoryCollection.Load(All, SlCategoryCollection.Filter.AllValid), c => c.Id == saws.Id);

            As(org.NewUser("finn", null));
            Assert.Equal(SlNumberScheme.ValidationResult.NoPermissions, new SlNumberScheme { Prefix = "Q" + org.Tag }.Create(out messages));
            // SlCategory names its refusal NoPermission, in the singular, unlike the other
            // classes.
            Assert.Equal(SlCategory.ValidationResult.NoPermission, new SlCategory { Name = "Nails " + org.Tag }.Create(out messages));
        }
    }
}
