using System.Collections.Generic;

namespace IMServices
{
    /// <summary>
    /// The checks store's order summary: one line per item and the totals, as formatted amounts,
    /// and the store's message when it rejects the ZIP code.
    /// </summary>
    public class OrderSummaryResponseDTO
    {
        public List<ItemPrice> ItemPrice { get; set; }
        public string ZipValidation { get; set; }
        public string SubTotal { get; set; }
        public string Shipping { get; set; }
        public string Tax { get; set; }
        public string Discount { get; set; }
        public string Total { get; set; }
    }

    public class ItemPrice
    {
        public string Description { get; set; }
        public string Item { get; set; }
        public string Price { get; set; }
    }
}
