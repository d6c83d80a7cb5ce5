namespace HBServiceEngine
{
    /// <summary>
    /// The view model of the BillingDetails dialog, which a service hands in with its control.
    /// </summary>
    public class BillingDetailsViewModel
    {
    }
}
