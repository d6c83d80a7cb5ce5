namespace LeftNavigationPane.AlertsAndNotifications.DataAccess
{
	/// <summary>
	/// The reminder counts, one parenthesised count subquery each, which DBInterface adds up in one
	/// SELECT. Where a query takes {0}, DBInterface formats in the reminder's days value: a
	/// transaction counts once its date is no more than that many days ahead of today.
	/// </summary>
	internal class SQLqueries
	{
		/// <summary>
		/// Unpaid bills due within {0} days, overdue ones included.
		/// </summary>
		public const string BillsToPayQuery = "(SELECT count(*) FROM abmc_bill_header" +
												" WHERE (abmc_bill_header.is_paid_bool = 0) AND (abmc_bill_header.due_date <= Today() + {0}))";

		/// <summary>
		/// Unpaid invoices due within {0} days, overdue ones included.
		/// </summary>
		public const string InvoicesDueQuery = "(SELECT count(*) FROM abmc_invoice_header" +
												" WHERE (abmc_invoice_header.is_paid_bool = 0) AND (abmc_invoice_header.due_date <= Today() + {0}))";

		/// <summary>
		/// Payments and sales receipts not yet deposited; bounced payments are left out.
		/// </summary>
		public const string UndepositedFundsQuery = "((SELECT count(*) FROM abmc_received_payment_header" +
												" WHERE (abmc_received_payment_header.is_deposited_bool = 0) AND (abmc_received_payment_header.is_bounced_bool = 0))" +
												" + (SELECT count(*) FROM abmc_sales_receipt_header WHERE (abmc_sales_receipt_header.is_deposited_bool = 0)))";

		public const string ChecksToPrint = "(SELECT count(*) FROM abmc_check_header" +
												" WHERE (abmc_check_header.is_to_be_printed_bool = 1) AND (abmc_check_header.transaction_date <= Today() + {0}))";

		public const string PaychecksToPrint = "(SELECT count(*) FROM abmc_paycheck_header" +
												" WHERE (abmc_paycheck_header.is_to_be_printed_bool = 1) AND (abmc_paycheck_header.transaction_date <= Today() + {0}))";

		public const string InvoicesToPrint = "(SELECT count(*) FROM abmc_invoice_header" +
												" WHERE (abmc_invoice_header.is_to_be_printed_bool = 1) AND (abmc_invoice_header.transaction_date <= Today() + {0}))";

		public const string CashSalesToPrint = "(SELECT count(*) FROM abmc_sales_receipt_header WHERE (abmc_sales_receipt_header.is_to_be_printed_bool = 1))";

		public const string SalesOrderToPrint = "(SELECT count(*) FROM abmc_sales_order_header WHERE (abmc_sales_order_header.is_to_be_printed_bool = 1))";

		public const string PurchaseOrderToPrint = "(SELECT count(*) FROM abmc_purchase_order_header WHERE (abmc_purchase_order_header.is_to_be_printed_bool = 1))";

		/// <summary>
		/// Credit card authorizations not yet captured, authorized at least {0} days ago.
		/// </summary>
		public const string OpenAuthToCapture = "(SELECT count(*) FROM abmc_credit_card_auth_header" +
												" WHERE (abmc_credit_card_auth_header.is_captured_bool = 0) AND (abmc_credit_card_auth_header.transaction_date <= Today() - {0}))";
	}
}
