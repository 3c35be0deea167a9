namespace SilverlightApplication1.Web {
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.Linq;
    using System.Web.Ria.Data;
    using System.Windows.Ria.Data;
    using System.Runtime.Serialization;


    /// <summary>
    /// Represents the Customer entity.
    /// </summary>
    [DataContract(Namespace="http://schemas.datacontract.org/2004/07/SilverlightApplication1.Web")]
    public sealed class Customer : Entity {
        
        #region Address
        
        /// <summary>
        /// Backing field; written only through the Address setter so validation and change
        /// notification always run.
        /// </summary>
        private string _address;

        [DataMember()]
        public string Address {
            get {
                return _address;
            }
            set {
                // Assigning the value already held does nothing, so no validation runs and no
                // change events fire.
                if ((_address != value)) {
                    // Validation runs before the Changing notification, so a rejected value throws
                    // with the field still unchanged and no events raised.
                    this.ValidateProperty("Address", value);
                    // Changing is raised before the write and Changed after, so change tracking
                    // sees the old value first; the same order holds in every setter below.
                    this.RaiseDataMemberChanging("Address");
                    this._address = value;
                    this.RaiseDataMemberChanged("Address");
                }
            }
        }

        #endregion
        
        #region City
        
        private string _city;

        [DataMember()]
        public string City {
            get {
                return _city;
            }
            set {
                if ((_city != value)) {
                    this.ValidateProperty("City", value);
                    this.RaiseDataMemberChanging("City");
                    this._city = value;
                    this.RaiseDataMemberChanged("City");
                }
            }
        }

        #endregion
        
        #region CompanyName
        
        private string _companyName;

        [DataMember()]
        public string CompanyName {
            get {
                return _companyName;
            }
            set {
                if ((_companyName != value)) {
                    this.ValidateProperty("CompanyName", value);
                    this.RaiseDataMemberChanging("CompanyName");
                    this._companyName = value;
                    this.RaiseDataMemberChanged("CompanyName");
                }
            }
        }

        #endregion
        
        #region ContactName
        
        private string _contactName;

        [DataMember()]
        public string ContactName {
            get {
                return _contactName;
            }
            set {
                if ((_contactName != value)) {
                    this.ValidateProperty("ContactName", value);
                    this.RaiseDataMemberChanging("ContactName");
                    this._contactName = value;
                    this.RaiseDataMemberChanged("ContactName");
                }
            }
        }

        #endregion
        
        #region ContactTitle
        
        private string _contactTitle;

        [DataMember()]
        public string ContactTitle {
            get {
                return _contactTitle;
            }
            set {
                if ((_contactTitle != value)) {
                    this.ValidateProperty("ContactTitle", value);
                    this.RaiseDataMemberChanging("ContactTitle");
                    this._contactTitle = value;
                    this.RaiseDataMemberChanged("ContactTitle");
                }
            }
        }

        #endregion
        
        #region Country
        
        private string _country;

        [DataMember()]
        public string Country {
            get {
                return _country;
            }
            set {
                if ((_country != value)) {
                    this.ValidateProperty("Country", value);
                    this.RaiseDataMemberChanging("Country");
                    this._country = value;
                    this.RaiseDataMemberChanged("Country");
                }
            }
        }

        #endregion
        
        #region CustomerID
        
        /// <summary>
        /// Holds the key value that GetIdentity returns, so the list uses it to tell entities
        /// apart.
        /// </summary>
        private string _customerID;

        /// <summary>
        /// Marked as the entity key; a changed key gives the entity a new identity in the list.
        /// </summary>
        [DataMember()]
        [Key()]
        public string CustomerID {
            get {
                return _customerID;
            }
            set {
                if ((_customerID != value)) {
                    this.ValidateProperty("CustomerID", value);
                    this.RaiseDataMemberChanging("CustomerID");
                    this._customerID = value;
                    this.RaiseDataMemberChanged("CustomerID");
                }
            }
        }

        #endregion
        
        #region Fax
        
        private string _fax;

        [DataMember()]
        public string Fax {
            get {
                return _fax;
            }
            set {
                if ((_fax != value)) {
                    this.ValidateProperty("Fax", value);
                    this.RaiseDataMemberChanging("Fax");
                    this._fax = value;
                    this.RaiseDataMemberChanged("Fax");
                }
            }
        }

        #endregion
        
        #region Phone
        
        private string _phone;

        [DataMember()]
        public string Phone {
            get {
                return _phone;
            }
            set {
                if ((_phone != value)) {
                    this.ValidateProperty("Phone", value);
                    this.RaiseDataMemberChanging("Phone");
                    this._phone = value;
                    this.RaiseDataMemberChanged("Phone");
                }
            }
        }

        #endregion
        
        #region PostalCode
        
        private string _postalCode;

        [DataMember()]
        public string PostalCode {
            get {
                return _postalCode;
            }
            set {
                if ((_postalCode != value)) {
                    this.ValidateProperty("PostalCode", value);
                    this.RaiseDataMemberChanging("PostalCode");
                    this._postalCode = value;
                    this.RaiseDataMemberChanged("PostalCode");
                }
            }
        }

        #endregion
        
        #region Region
        
        private string _region;

        [DataMember()]
        public string Region {
            get {
                return _region;
            }
            set {
                if ((_region != value)) {
                    this.ValidateProperty("Region", value);
                    this.RaiseDataMemberChanging("Region");
                    this._region = value;
                    this.RaiseDataMemberChanged("Region");
                }
            }
        }

        #endregion


        /// <summary>
        /// Identity is the raw CustomerID string, so two customers with the same ID count as the
        /// same entity, and a null ID gives a null identity.
        /// </summary>
        public override object GetIdentity() {
            return _customerID;
        }
    }

    /// <summary>
    /// Represents the DomainContext, or service proxy, used to interact with the 'SilverlightApplication1-Web-NorthwindDomainService' DomainService.
    /// </summary>
    public sealed class NorthwindDomainContext : DomainContext {
        
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="NorthwindDomainContext"/> class.
        /// </summary>
        public NorthwindDomainContext() : 
                base(new System.Windows.Ria.Data.HttpDomainClient(new System.Uri("DataService.axd/SilverlightApplication1-Web-NorthwindDomainService/", System.UriKind.Relative))) {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NorthwindDomainContext"/> class with the specified service URI.
        /// </summary>
        public NorthwindDomainContext(System.Uri serviceUri) : 
                base(new System.Windows.Ria.Data.HttpDomainClient(serviceUri)) {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NorthwindDomainContext"/> class with an alternate DomainClient instance.
        /// </summary>
        public NorthwindDomainContext(System.Windows.Ria.Data.DomainClient domainClient) : 
                base(domainClient) {
        }

        #endregion
        
        #region Entities

        /// <summary>
        /// Gets the list of <see cref="Customer"/> entities.
        /// </summary>
        public EntityList<Customer> Customers {
            get {
                // Returns the list held by the container, which is created once in
                // NorthwindDomainContextEntityContainer; loads fill this list, not a returned
                // result.
                return this.Entities.GetEntityList<Customer>();
            }
        }

        #endregion

        #region Queries

        /// <summary>
        /// An empty in-memory root for composing queries; its rows are never read, and only the
        /// operators chained onto it are passed to LoadCustomers.
        /// </summary>
        private static System.Linq.IQueryable<Customer> _CustomersQuery = new Customer[0].AsQueryable();

        /// <summary>
        /// Gets an instance of the 'Customers' query.
        /// </summary>
        public static IQueryable<Customer> CustomersQuery {
            get {
                return _CustomersQuery;
            }
        }

        /// <summary>
        /// Asynchronously invokes the 'GetCustomers' query.
        /// </summary>
        /// <param name="query">The composed <see cref="IQueryable{Customer}"/> to execute.</param>
        /// <param name="mergeOption"> The <see cref="MergeOption"/> to apply to the query results.</param>
        /// <param name="userState">An optional user-defined state object that is passed along with the load operation.</param>
        /// <remarks>
        /// Results are not returned.  Loaded entities are placed in <see cref="Customers"/>.
        /// </remarks>
        [LoadMethod(typeof(Customer))]
        public void LoadCustomers(IQueryable<Customer> query, MergeOption mergeOption, Object userState) {
            // The null stands for no query parameters; a null query loads everything GetCustomers
            // returns.
            this.Load(
                "GetCustomers", 
                null, 
                query, 
                mergeOption, 
                userState);
        }

        /// <summary>
        /// Asynchronously invokes the 'GetCustomers' query with a <see cref="MergeOption"/> of <see cref="MergeOption.KeepCurrentValues"/>.
        /// </summary>
        [LoadMethod(typeof(Customer))]
        public void LoadCustomers() {
            // Loads every customer with no composed query; rows already held keep their local
            // values.
            this.LoadCustomers(null, MergeOption.KeepCurrentValues, null);
        }

        /// <summary>
        /// Asynchronously invokes the 'GetCustomers' query with a <see cref="MergeOption"/> of <see cref="MergeOption.KeepCurrentValues"/>.
        /// </summary>
        /// <param name="query">The composed <see cref="IQueryable{Customer}"/> to execute.</param>
        /// <param name="userState">An optional user-defined state object that is passed along with the load operation.</param>
        /// <remarks>
        /// Results are not returned.  Loaded entities are placed in <see cref="Customers"/>.
        /// </remarks>
        [LoadMethod(typeof(Customer))]
        public void LoadCustomers(IQueryable<Customer> query, Object userState) {
            // KeepCurrentValues means reloaded rows do not overwrite local values, so server
            // changes to rows already held do not show until they are dropped from the list.
            this.LoadCustomers(query, MergeOption.KeepCurrentValues, userState);
        }

        #endregion

        #region EntityContainer

        /// <summary>
        /// Called by the base context to build its container; the Customers list exists only
        /// because this container creates it.
        /// </summary>
        protected override EntityContainer CreateEntityContainer() {
            return new NorthwindDomainContextEntityContainer();
        }

        #endregion

        /// <summary>
        /// Models the client-side EntityContainer for the 'NorthwindDomainContext'.
        /// </summary>
        internal sealed class NorthwindDomainContextEntityContainer : EntityContainer {
            
            /// <summary>
            /// Initializes a new instance of the 'NorthwindDomainContextEntityContainer' class.
            /// </summary>
            public NorthwindDomainContextEntityContainer() {
                // EntityListOperations.None registers the list for loading only, with no add, edit
                // or remove operations.
                this.CreateEntityList<Customer>(EntityListOperations.None);
            }
        }
    }
}
