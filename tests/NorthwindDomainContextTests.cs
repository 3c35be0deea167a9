/*
 * Checks NorthwindDomainContext against a Site that serves a customers file. A composed query is
 * filtered and ordered over the service's rows before they merge into the list. A reload keeps
 * customers already held with the same identity and adds only new ones. Setters on a loaded
 * customer throw, while a customer in no list raises PropertyChanged only when a value really
 * changes.
 */
namespace SilverlightApplication1.Tests {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using SilverlightApplication1.Web;
    using Xunit;

    public class NorthwindDomainContextTests {
        [Fact]
        public void ComposedQuerySelectsWhatIsLoaded() {
            // Where keeps A1 Zeta and A3 Mid, both in Bern; OrderBy puts Mid before Zeta, so the
            // expected order is A3 then A1.
            using (var site = new Site("A1\tZeta\tBern", "A2\tAlpha\tLyon", "A3\tMid\tBern")) {
                var context = Context(site);
                context.LoadCustomers(NorthwindDomainContext.CustomersQuery.Where(c => c.City == "Bern").OrderBy(c => c.CompanyName), null);
                Assert.Equal(new[] { "A3", "A1" }, context.Customers.Select(c => c.CustomerID));
            }
        }

        [Fact]
        public void ReloadKeepsHeldCustomersAndAddsNewOnes() {
            // Of the two A1 rows, only the first, Old, is held. After the rewrite, A1 New meets
            // the held A1 and is dropped, while A2 is added.
            using (var site = new Site("A1\tOld\tBern", "A1\tTwin\tBern")) {
                var context = Context(site);
                context.LoadCustomers();
                site.Write("A1\tNew\tBern", "A2\tAdded\tLyon");
                context.LoadCustomers();
                Assert.Equal(new[] { "A1 Old", "A2 Added" }, context.Customers.Select(c => c.CustomerID + " " + c.CompanyName));
            }
        }

        [Fact]
        public void SettersRefuseLoadedCustomersAndNotifyOnlyOnChange() {
            using (var site = new Site("A1\tOld\tBern")) {
                var context = Context(site);
                context.LoadCustomers();
                var loaded = context.Customers.Single();
                // A loaded customer's list does not allow Edit, so RaiseDataMemberChanging throws
                // and City stays Bern.
                Assert.Throws<InvalidOperationException>(() => loaded.City = "Lyon");
                Assert.Equal("Bern", loaded.City);
            }
            // A customer in no list has a null list, so its setters may change values; the second
            // City = "Bern" changes nothing and raises nothing.
            var customer = new Customer();
            var changes = new List<string>();
            customer.PropertyChanged += (sender, e) => changes.Add(e.PropertyName);
            customer.City = "Bern";
            customer.City = "Bern";
            customer.Phone = "1";
            Assert.Equal(new[] { "City", "Phone" }, changes);
        }

        private static NorthwindDomainContext Context(Site site) {
            // The trailing slash matters: HttpDomainClient resolves the query name against this
            // address. With the slash, GetCustomers is appended to the path; without it,
            // GetCustomers would replace the service segment and the server would answer 404.
            return new NorthwindDomainContext(new Uri(site.Page, "DataService.axd/SilverlightApplication1-Web-NorthwindDomainService/"));
        }
    }
}
