/*
 * Checks that a number scheme's next value and formatted number follow its start value, padding,
 * prefix, suffix and the included codes.
 */
using VelneNix.Enterprise.BusinessLayer.Objects;
using Xunit;

namespace VelneNix.Tests.Enterprise
{
    /// <summary>
    /// How a number scheme numbers documents: the next value and the number made from it.
    /// </summary>
    public class NumberSchemeTests
    {
        [Fact]
        public void NumbersArePaddedWithTheCodesTheSchemeIncludes()
        {
            var scheme = new NumberScheme { Prefix = "PO-", Suffix = "/A", Padding = 5, StartValue = 100, CurrentValue = 0, IsDepartmentCodeIncluded = true };

            Assert.Equal(100m, scheme.NextValue);
            // The company code is left out until IsCompanyCodeIncluded is set, and 100 is padded
            // to five digits as 00100.
            Assert.Equal("PO-FIN00100/A", scheme.FormatNumber(scheme.NextValue, "ACME", "FIN"));
            Assert.Equal("PO-{DepartmentCode}00100/A", scheme.NumberSchemeTemplate);

            scheme.CurrentValue = 123456;
            scheme.IsCompanyCodeIncluded = true;
            // The next value, 123457, has more digits than the padding of 5 and is expected in
            // full.
            Assert.Equal("PO-ACMEFIN123457/A", scheme.FormatNumber(scheme.NextValue, "ACME", "FIN"));
        }
    }
}
