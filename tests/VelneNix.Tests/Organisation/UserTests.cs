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
    public class UserTests : IClassFixture<Organisation>
    {
        private readonly Organisation org;

        public UserTests(Organisation org)
        {
            this.org = org;
            As(org.System);
        }

        [Fact]
        public void CreateAddsTheUser()
        {
            var user = new SlUser { Email = $"ann.{org.Tag}@example.org", FirstName = "Ann", LastName = "Lee", IsActive = true };
            Ok(user.Create(out var messages), messages);
            var stored = new SlUser($"ann.{org.Tag}@example.org");
            Assert.True(stored.Load());
            Assert.Equal("Ann Lee", stored.FullName);
        }
    }
}
