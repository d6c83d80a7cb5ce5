namespace HBServiceEngine
{
    /// <summary>
    /// A payment card as entered in the billing dialog. The token replaces the number once the
    /// payment gateway has tokenized it.
    /// </summary>
    public class CreditCard
    {
        public CreditCard(string type, string number, string expiryMonth, string expiryYear, string cvv)
        {
            Type = type;
            Number = number;
            ExpiryMonth = expiryMonth;
            ExpiryYear = expiryYear;
            CVV = cvv;
        }

        public string Type { get; set; }
        public string Number { get; set; }
        public string ExpiryMonth { get; set; }
        public string ExpiryYear { get; set; }
        public string CVV { get; set; }
        public string TokenizedCreditCardNumber { get; set; }
    }
}
