using System;
using System.Collections.Generic;
using System.Linq;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.ServiceLayer.Objects;
using VelneNix.Tests.Shared;
using Xunit;
using static VelneNix.Tests.Organisation.Organisation;

namespace VelneNix.Tests.Organisation
{
    [Collection(SharedSettingsCollection.Name)]
    public class DepartmentTests : IClassFixture<Organisation>
    {
        private readonly Organisation org;

        public DepartmentTests(Organisation org)
        {
            this.org = org;
            As(org.System);
        }

        [Fact]
        public void CreateAddsTheDepartment()
        {
            var department = new SlDepartment { Name = "Sales " + org.Tag, Code = "S" + org.Tag, CompanyId = org.MainCompany.Id, IsActive = true,
                CurrentFinancialYearAccount = new SlAccount { Limit = 5000 } };
            Ok(department.Create(out var messages), messages);
            var stored = new SlDepartment(department.Id);
            Assert.True(stored.Load());
            Assert.Equal("Sales " + org.Tag, stored.Name);
        }
    }
}
