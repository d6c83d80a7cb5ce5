namespace LeftNavigationPane.AlertsAndNotifications.DataAccess
{
	/// <summary>
	/// The reminder counts, one parenthesised count subquery each, which DBInterface adds up in one
	/// SELECT. Where a query takes {0}, DBInterface formats in the reminder's days value: a
	/// transaction counts once its date is no more than that many days ahead of today. A bill or an
	/// invoice counts once however many lines it has.
	/// </summary>
	internal class SQLqueries
	{
		/// <summary>
		/// Unpaid bills due within {0} days, overdue ones included.
		/// </summary>
		public const string BillsToPayQuery = "(SELECT count(DISTINCT abmc_bill_lineitem.transaction_id) FROM abmc_bill_lineitem" +
												" WHERE (abmc_bill_lineitem.is_paid_bool = 0) AND (abmc_bill_lineitem.is_source_bool = 1) AND (abmc_bill_lineitem.is_memorized_transaction_bool = '0') AND (abmc_bill_lineitem.due_date <= Today() + {0}))";

		/// <summary>
		/// Unpaid invoices due within {0} days, overdue ones included.
		/// </summary>
		public const string InvoicesDueQuery = "(SELECT count(DISTINCT abmc_invoice_lineitem.transaction_id) FROM abmc_invoice_lineitem" +
												" WHERE (abmc_invoice_lineitem.is_paid_bool = 0) AND (abmc_invoice_lineitem.is_source_bool = 1) AND (abmc_invoice_lineitem.is_memorized_transaction_bool = '0') AND (abmc_invoice_lineitem.due_date <= Today() + {0}))";

		/// <summary>
		/// Received payments that no deposit line takes yet; bounced payments are left out.
		/// </summary>
		public const string UndepositedFundsQuery = "(SELECT count(*) FROM abmc_received_payment_header" +
												" WHERE (abmc_received_payment_header.is_bounced_bool = 0) AND NOT EXISTS (SELECT * FROM abmc_deposit_lineitem" +
												" WHERE abmc_deposit_lineitem.source_transaction_id = abmc_received_payment_header.transaction_id))";

		/// <summary>
		/// The transactions queued for printing, by type: the dated ones once dated within {0} days.
		/// </summary>
		public const string ChecksToPrint = "(SELECT count(*) FROM abmc_print_queue" +
												" WHERE (abmc_print_queue.transaction_type = 'check') AND (abmc_print_queue.transaction_date <= Today() + {0}))";

		public const string PaychecksToPrint = "(SELECT count(*) FROM abmc_print_queue" +
												" WHERE (abmc_print_queue.transaction_type = 'paycheck') AND (abmc_print_queue.transaction_date <= Today() + {0}))";

		public const string InvoicesToPrint = "(SELECT count(*) FROM abmc_print_queue" +
												" WHERE (abmc_print_queue.transaction_type = 'invoice') AND (abmc_print_queue.transaction_date <= Today() + {0}))";

		public const string CashSalesToPrint = "(SELECT count(*) FROM abmc_print_queue WHERE (abmc_print_queue.transaction_type = 'sales_receipt'))";

		public const string SalesOrderToPrint = "(SELECT count(*) FROM abmc_print_queue WHERE (abmc_print_queue.transaction_type = 'sales_order'))";

		public const string PurchaseOrderToPrint = "(SELECT count(*) FROM abmc_print_queue WHERE (abmc_print_queue.transaction_type = 'purchase_order'))";

		/// <summary>
		/// Credit card authorizations not yet captured, authorized at least {0} days ago.
		/// </summary>
		public const string OpenAuthToCapture = "(SELECT count(*) FROM abmc_credit_card_auth_header" +
												" WHERE (abmc_credit_card_auth_header.is_captured_bool = 0) AND (abmc_credit_card_auth_header.transaction_date <= Today() - {0}))";
	}
}
