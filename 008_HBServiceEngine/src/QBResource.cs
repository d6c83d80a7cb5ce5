/*
 * PAYMENT_TYPE is a flags enum: CREDIT_CARD=1, ECHECK=2, and BANK_ACCOUNT aliases ECHECK, so 3
 * means both. There is also a cancelable command event type.
 */
using System.Windows;


namespace HBServiceEngine
{
    [System.Flags]
    public enum PAYMENT_TYPE
    {
        CREDIT_CARD = 1,
        ECHECK = 2,
        BANK_ACCOUNT = ECHECK,
    }

    public delegate void CancelCommandEventHandler(object sender, CancelCommandEventArgs args);

    public class CancelCommandEventArgs : System.ComponentModel.CancelEventArgs
    {
    }
}
