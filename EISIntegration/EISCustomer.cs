namespace EISIntegration
{
    /// <summary>
    /// The customer's profile that HomeBase hands to the service manager.
    /// </summary>
    public class EISCustomer
    {
    }
}
