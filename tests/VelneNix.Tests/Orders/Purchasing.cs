using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using VelneNix.Enterprise.BusinessLayer.Objects;
using VelneNix.Enterprise.ServiceLayer.Objects;
using VelneNix.Shared.BusinessLayer;
using VelneNix.Shared.BusinessLayer.Interfaces;
using VelneNix.Tests.Shared;
using Xunit;
using ObjectType = VelneNix.Enterprise.BusinessLayer.Objects.Permission.PermissionObjectType;
using Operation = VelneNix.Enterprise.BusinessLayer.Objects.Permission.PermissionOperation;
using RuleType = VelneNix.Enterprise.ServiceLayer.Objects.SlApprovalRule.ApprovalRuleType;

namespace VelneNix.Tests.Orders
{
    /// <summary>
    /// What an order needs around it, made through the project's own calls with codes of its own:
    /// a company with its currency, a department, a supplier, a payment term, the numbering schemes of
    /// requisitions, orders, receivings and returns, the buyer and two approvers, and the department's approval rules
    /// (one step for Ann from 0, one for Bob from 1000), behind the host's settings with the
    /// advanced approval type.
    /// </summary>
    internal sealed class Purchasing
    {
        /// <summary>
        /// What an approver may do with the orders they approve.
        /// </summary>
        public static readonly (Operation, ObjectType)[] Approving = { (Operation.View, ObjectType.PurchaseOrderInstance), (Operation.Edit, ObjectType.PurchaseOrderInstance) };

        public readonly User Admin = People.Save("Ada", ApprovalRuleJobTests.RuleAdministration.Append((Operation.Add, ObjectType.Term)).ToArray());
        public readonly User Buyer = People.Save("Bea", (Operation.Add, ObjectType.PR), (Operation.Edit, ObjectType.PR),
            (Operation.View, ObjectType.PurchaseOrderInstance), (Operation.Edit, ObjectType.PurchaseOrderInstance),
            (Operation.View, ObjectType.PurchaseGoodsReceived), (Operation.Add, ObjectType.PurchaseGoodsReceived));
        public readonly User Ann = People.Save("Ann", Approving);
        public readonly User Bob = People.Save("Bob", Approving);
        public readonly string Code = Guid.NewGuid().ToString("N").Substring(0, 5).ToUpperInvariant();
        public Company Company;
        public Currency Currency;
        public Department Department;
        public Supplier Supplier;
        public Term Term;

        /// <summary>
        /// The host's texts (those of the goods received and returned entries are the ones it ships),
        /// but for the subject of the order's mail to its supplier.
        /// </summary>
        private sealed class Texts : ILocal
        {
            private readonly ILocal host;
            public Texts(ILocal host) { this.host = host; }
            public string GetString(string resourceName, string key) => key == "Supplier_Message_Subject" ? "Purchase order {1} from {0}" : host.GetString(resourceName, key);
            public string GetString(string resourceName, string key, CultureInfo culture) => GetString(resourceName, key);
        }

        /// <summary>
        /// Signs the user in, with the advanced approval type and the texts above, until the result
        /// is disposed.
        /// </summary>
        public static IDisposable As(User user)
        {
            var signIn = Host.SignIn(user);
            var advanced = ApprovalRuleJobTests.Advanced();
            var local = StaticProxy.Local;
            StaticProxy.Local = new Texts(local);
            return new Undo(() =>
            {
                StaticProxy.Local = local;
                advanced.Dispose();
                signIn.Dispose();
            });
        }

        public Purchasing()
        {
            using (As(Admin))
            {
                Currency = new Currency { Name = "Pound " + Code, Symbol = "£", Code = 826, ThreeLetterCode = "GBP", Rate = 1m, IsActive = true };
                Assert.True(Currency.Save());
                Company = new Company { Name = "Company " + Code, Code = "C" + Code, Address = "1 High Street\r\nLeeds", BaseCurrencyId = Currency.Id, IsActive = true };
                Assert.True(Company.Save());
                Department = new Department { Name = "Department " + Code, Code = "D" + Code, CompanyId = Company.Id, IsActive = true };
                Assert.True(Department.Save());
                Supplier = new Supplier { Name = "Supplier " + Code, Code = "S" + Code, Email = $"orders.{Code}@supplier.example.com", IsActive = true };
                Assert.True(Supplier.Save());
                Term = new Term { Name = "30 days " + Code, Value = 30, CompanyId = Company.Id, IsActive = true };
                Assert.Equal(Term.ValidationResult.Success, Term.Create(out _));
                // As an administrator makes them; a prefix and suffix number one scheme only, so the prefixes carry the code.
                using (Host.SignIn(Host.Admin))
                    foreach (var (type, prefix) in new[] { (SlNumberScheme.SchemeType.Requisition, "REQ-"), (SlNumberScheme.SchemeType.Order, "PO-"),
                        (SlNumberScheme.SchemeType.PurchaseOrderReceiving, "GR-"), (SlNumberScheme.SchemeType.PurchaseOrderReturn, "RT-") })
                        Assert.Equal(SlNumberScheme.ValidationResult.Success, new SlNumberScheme { Type = type, Prefix = prefix + Code + "-", StartValue = 1, Padding = 3, IsCompanyCodeIncluded = true, IsActive = true, CompanyId = Company.Id }.Create(out _));
                Assert.Equal(SlApprovalRule.ValidationResult.Success, ApprovalRuleJobTests.Rule(Department.Id, 0m, ApprovalRuleJobTests.Step(1, RuleType.Generic, Ann)).Create(out _));
                Assert.Equal(SlApprovalRule.ValidationResult.Success, ApprovalRuleJobTests.Rule(Department.Id, 1000m, ApprovalRuleJobTests.Step(1, RuleType.Generic, Bob)).Create(out _));
            }
        }

        /// <summary>
        /// An order below 1000 saved by the buyer and approved by Ann, the one step it needs.
        /// </summary>
        public SlPurchaseRequestOrder Approved(params (decimal Quantity, decimal Price)[] lines) => Approved(Order(lines));

        public SlPurchaseRequestOrder Approved(SlPurchaseRequestOrder order)
        {
            using (As(Buyer))
            {
                Assert.True(order.Save(out _));
                var step = order.GetNextApprovalRuleStep(null);
                order.CurrentApprovalRuleStep = step;
                order.AddForwardForApproval(new SlPurchaseOrderApproval { PurchaseOrderId = order.Id, ApprovalRuleStepId = step.Id, UserId = Ann.Id, UserEmail = Ann.Email, Status = SlPurchaseOrderApproval.ApprovalStatus.Forwarded });
                Assert.Equal(SlPurchaseRequestOrder.ForwardValidationResult.Success, order.Forward(out _, null, step.StepType));
            }
            using (As(Ann))
            {
                order = new SlPurchaseRequestOrder(order.Id);
                Assert.True(order.Load());
                Assert.Equal(SlPurchaseRequestOrder.ApproveValidationResult.Success, order.Approve(out _, Guid.NewGuid()));
            }
            return order;
        }

        /// <summary>
        /// A requisition of the department to the supplier with a line for each (quantity, price).
        /// </summary>
        public SlPurchaseRequestOrder Order(params (decimal Quantity, decimal Price)[] lines)
        {
            var order = new SlPurchaseRequestOrder
            {
                CompanyId = Company.Id, CompanyCode = Company.Code, DepartmentId = Department.Id, DepartmentName = Department.Name, SupplierId = Supplier.Id, SupplierName = Supplier.Name, SupplierEmail = Supplier.Email,
                BaseCurrencyId = Currency.Id, OrderCurrencyId = Currency.Id, TermId = Term.Id, DeliveryDate = DateTime.UtcNow.Date.AddDays(7),
            };
            int n = 1;
            foreach (var (quantity, price) in lines)
                order.AddOrderItem(new SlPurchaseRequestOrderItem { Description = "Line " + n++, Quantity = quantity, Price = price, UnitOfMeasure = "each" });
            return order;
        }
    }
}
