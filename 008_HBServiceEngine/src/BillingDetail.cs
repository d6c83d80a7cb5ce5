using System;

namespace HBServiceEngine
{
    /// <summary>
    /// The payment chosen in the billing dialog: the way to pay and the card or e-check it uses.
    /// </summary>
    public class BillingDetail
    {
        public CreditCard SelectedCreditCard { get; set; }
        public ECheck SelectedECheck { get; set; }
        public PAYMENT_TYPE SelectedPaymentType { get; set; }
    }

    /// <summary>
    /// Raised before an order is placed; every handler sees the same instance, and one that sets
    /// ValidationStatus false stops the order.
    /// </summary>
    public class BillingDetailEventArgs : EventArgs
    {
        public BillingDetailEventArgs(BillingDetail billingDetail)
        {
            BillingDetail = billingDetail;
            ValidationStatus = true;
        }

        public BillingDetail BillingDetail { get; private set; }

        public bool ValidationStatus { get; set; }
    }
}
