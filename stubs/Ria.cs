// Replacement for the RIA Services client and its controls: entities, entity lists, the domain
// context that loads them over HTTP from a domain service, DomainDataSource and DataPager.
namespace System.Windows.Ria.Data {
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.ComponentModel.DataAnnotations;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Net.Http;
    using System.Runtime.Serialization;
    using System.Runtime.Serialization.Json;
    using System.Windows.Browser;

    [DataContract]
    public abstract class Entity : INotifyPropertyChanged {
        internal EntityList list;

        public event PropertyChangedEventHandler PropertyChanged;

        public abstract object GetIdentity();

        protected void ValidateProperty(string propertyName, object value) {
            Validator.ValidateProperty(value, new ValidationContext(this) { MemberName = propertyName });
        }

        protected void RaiseDataMemberChanging(string propertyName) {
            if (this.list != null && (this.list.operations & EntityListOperations.Edit) == 0) {
                throw new InvalidOperationException(propertyName + " cannot be changed: the entity's list allows no edit.");
            }
        }

        /// <summary>
        /// This only raises PropertyChanged. RIA Services also marks the entity as modified so that
        /// a later submit sends the change.
        /// </summary>
        protected void RaiseDataMemberChanged(string propertyName) {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    [Flags]
    public enum EntityListOperations {
        None = 0,
        Edit = 2
    }

    /// <summary>
    /// The RIA Services enum also has OverwriteCurrentValues and KeepChanges. This stub offers only
    /// KeepCurrentValues.
    /// </summary>
    public enum MergeOption {
        KeepCurrentValues
    }

    public abstract class EntityList : IEnumerable {
        internal readonly List<Entity> items = new List<Entity>();
        internal EntityListOperations operations;

        // An entity already held (same identity) keeps its current values; a new one is added.
        internal void Merge(Entity entity) {
            if (!this.items.Any(e => Equals(e.GetIdentity(), entity.GetIdentity()))) {
                entity.list = this;
                this.items.Add(entity);
            }
        }

        IEnumerator IEnumerable.GetEnumerator() {
            return this.items.GetEnumerator();
        }
    }

    public sealed class EntityList<T> : EntityList, IEnumerable<T> where T : Entity {
        public IEnumerator<T> GetEnumerator() {
            return this.items.Cast<T>().GetEnumerator();
        }
    }

    public abstract class EntityContainer {
        private readonly Dictionary<Type, EntityList> lists = new Dictionary<Type, EntityList>();

        internal IEnumerable<Type> EntityTypes {
            get {
                return this.lists.Keys;
            }
        }

        protected void CreateEntityList<T>(EntityListOperations operations) where T : Entity {
            this.lists[typeof(T)] = new EntityList<T> { operations = operations };
        }

        public EntityList<T> GetEntityList<T>() where T : Entity {
            return (EntityList<T>)this.GetEntityList(typeof(T));
        }

        public EntityList GetEntityList(Type entityType) {
            return this.lists[entityType];
        }
    }

    public abstract class DomainClient {
        public abstract Entity[] Query(string queryName, IEnumerable<Type> entityTypes);
    }

    // Asks the domain service for a query's entities: GET <service>/<queryName>, which answers
    // a JSON array of entities with DataContract type hints.
    public class HttpDomainClient : DomainClient {
        private readonly Uri serviceUri;

        public HttpDomainClient(Uri serviceUri) {
            this.serviceUri = serviceUri;
        }

        public override Entity[] Query(string queryName, IEnumerable<Type> entityTypes) {
            var service = this.serviceUri.IsAbsoluteUri ? this.serviceUri : new Uri(HtmlPage.Document.DocumentUri, this.serviceUri);
            using (var http = new HttpClient())
            using (var response = http.Send(new HttpRequestMessage(HttpMethod.Get, new Uri(service, queryName)))) {
                var body = response.Content.ReadAsStream();
                if (!response.IsSuccessStatusCode) {
                    throw new InvalidOperationException("Load operation failed for query '" + queryName + "': "
                        + (int)response.StatusCode + " " + new IO.StreamReader(body).ReadToEnd());
                }
                return (Entity[])new DataContractJsonSerializer(typeof(Entity[]), entityTypes).ReadObject(body);
            }
        }
    }

    public abstract class DomainContext {
        private readonly DomainClient domainClient;
        private EntityContainer entities;

        protected DomainContext(DomainClient domainClient) {
            this.domainClient = domainClient;
        }

        public EntityContainer Entities {
            get {
                return this.entities ?? (this.entities = this.CreateEntityContainer());
            }
        }

        protected abstract EntityContainer CreateEntityContainer();

        // Loads synchronously; the composed query's operators run over the rows the service
        // returned, which then merge into the lists (only KeepCurrentValues exists).
        protected void Load(string queryName, IDictionary<string, object> parameters, IQueryable query, MergeOption mergeOption, object userState) {
            // The parameters, mergeOption and userState arguments are ignored here. In RIA
            // Services the parameters go to the named query and userState comes back on the load
            // operation.
            var entities = this.domainClient.Query(queryName, this.Entities.EntityTypes);
            IEnumerable<Entity> loaded = entities;
            if (query != null) {
                var rows = Array.CreateInstance(query.ElementType, entities.Length);
                entities.CopyTo(rows, 0);
                var root = rows.AsQueryable();
                loaded = root.Provider.CreateQuery(new Rebase(root).Visit(query.Expression)).Cast<Entity>();
            }
            foreach (var entity in loaded) {
                this.Entities.GetEntityList(entity.GetType()).Merge(entity);
            }
        }

        // Puts the loaded rows in place of the query's empty root.
        private sealed class Rebase : ExpressionVisitor {
            private readonly IQueryable rows;

            public Rebase(IQueryable rows) {
                this.rows = rows;
            }

            protected override Expression VisitConstant(ConstantExpression node) {
                return node.Value is IQueryable ? Expression.Constant(this.rows) : node;
            }
        }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class LoadMethodAttribute : Attribute {
        public LoadMethodAttribute(Type entityType) {
            this.EntityType = entityType;
        }

        public Type EntityType { get; private set; }
    }
}

namespace System.Web.Ria.Data {
}

namespace System.Windows.Controls {
    using System.Collections;
    using System.ComponentModel;
    using System.Reflection;
    using System.Windows.Ria.Data;

    // With AutoLoad, loads once set up, through the context's parameterless [LoadMethod] method
    // named LoadMethodName; Data is the list of that method's entity type.
    public class DomainDataSource : UIElement, ISupportInitialize {
        public string LoadMethodName { get; set; }
        public bool AutoLoad { get; set; }
        public DomainContext DomainContext { get; set; }

        public IEnumerable Data {
            get {
                return this.DomainContext.Entities.GetEntityList(this.LoadMethod.GetCustomAttribute<LoadMethodAttribute>().EntityType);
            }
        }

        private MethodInfo LoadMethod {
            get {
                return this.DomainContext.GetType().GetMethod(this.LoadMethodName, Type.EmptyTypes);
            }
        }

        void ISupportInitialize.BeginInit() {
        }

        void ISupportInitialize.EndInit() {
            if (this.AutoLoad) {
                this.LoadMethod.Invoke(this.DomainContext, BindingFlags.DoNotWrapExceptions, null, null, null);
            }
        }
    }

    // Holds its Source; no PageSize is set, so all rows stand on one page.
    public class DataPager : UIElement {
        public IEnumerable Source { get; set; }
    }
}
