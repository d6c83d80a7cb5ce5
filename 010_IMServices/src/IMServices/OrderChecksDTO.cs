/*
 * Carries one checks order as flat string properties. Their name prefixes group them into billing
 * address, card, e-check, shipping address and order or session fields.
 */
namespace IMServices
{
    /// <summary>
    /// An order as sent to the checks store, and its answer, which carries the order id once the
    /// store has taken the order.
    /// </summary>
    public class OrderChecksDTO
    {
        /// <summary>
        /// No property checks its value, so empty or null strings stay as they are set.
        /// </summary>
        public string bill_to_address1 { get; set; }
        public string bill_to_address2 { get; set; }
        public string bill_to_business_name { get; set; }
        public string bill_to_city { get; set; }
        public string bill_to_first_name { get; set; }
        public string bill_to_last_name { get; set; }
        public string bill_to_phone { get; set; }
        public string bill_to_state { get; set; }
        public string bill_to_zip { get; set; }
        /// <summary>
        /// The card fields and the e-check fields sit side by side, and nothing in this class keeps
        /// them in line with pymtMethod, so the code that fills it chooses which group to set.
        /// </summary>
        public string cc_cvv { get; set; }
        public string cc_expdate { get; set; }
        public string cc_expmonth { get; set; }
        public string cc_expyear { get; set; }
        public string cc_Number { get; set; }
        public string cc_type { get; set; }
        public string echeck_accNo { get; set; }
        public string echeck_routingNo { get; set; }
        public string echeck_BankName { get; set; }
        public string pymtMethod { get; set; }
        public string ship_to_address1 { get; set; }
        public string ship_to_address2 { get; set; }
        public string ship_to_business_name { get; set; }
        public string ship_to_city { get; set; }
        public string ship_to_email { get; set; }
        public string ship_to_first_name { get; set; }
        public string ship_to_last_name { get; set; }
        public string ship_to_phone { get; set; }
        public string ship_to_state { get; set; }
        public string ship_to_zip { get; set; }
        public string ship_address_type { get; set; }
        public string shopperId { get; set; }
        /// <summary>
        /// Flags such as signature_required are strings too, so whoever fills them decides their
        /// written form.
        /// </summary>
        public string signature_required { get; set; }
        public string orderid { get; set; }
        public string sessionId { get; set; }
    }
}
