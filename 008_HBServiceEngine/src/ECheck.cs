namespace HBServiceEngine
{
    /// <summary>
    /// A bank account to pay from by electronic check.
    /// </summary>
    public class ECheck
    {
        public ECheck(string accountNumber, string routingNumber, string bankName)
        {
            AccountNumber = accountNumber;
            RoutingNumber = routingNumber;
            BankName = bankName;
        }

        public string AccountNumber { get; set; }
        public string RoutingNumber { get; set; }
        public string BankName { get; set; }
    }
}
