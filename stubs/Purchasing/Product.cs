// Stand-in for Unity IAP (UnityEngine.Purchasing.Product, ProductDefinition, ProductMetadata, PurchaseEventArgs): no store
// ever reports a product here, so these only carry what Store reads.
namespace UnityEngine.Purchasing
{
    public class Product
    {
        public ProductDefinition definition { get; }
        public ProductMetadata metadata { get; }
        public string receipt { get; }
    }

    public class ProductDefinition
    {
        public string id { get; }
    }

    public class ProductMetadata
    {
        public string isoCurrencyCode { get; }
        public decimal localizedPrice { get; }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; }
    }
}
