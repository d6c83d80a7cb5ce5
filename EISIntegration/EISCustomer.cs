namespace EISIntegration
{
    /// <summary>
    /// The customer's profile that HomeBase hands to the service manager.
    /// </summary>
    public class EISCustomer
    {
        /// <summary>
        /// The billing account's owner.
        /// </summary>
        public EISCustomerAccount CustAccount { get; set; }
    }

    public class EISCustomerAccount
    {
        public string FirstName { get; set; }

        public string LastName { get; set; }
    }
}
