/*
 * Holds SQL text that measures money amounts in the abmc_ line-item tables: open estimates, open
 * sales orders, open invoice-side balances, the overdue part of those balances, and payments from
 * the last 30 days. Each query runs a UNION ALL of count-and-sum branches inside a derived table
 * and sums them again, so it returns one row of two columns: a line count and a money total. Most
 * branches come in pairs split on whether open_balance_amt is null, so a line meets only one test
 * of a pair. Such a line is summed by its open balance when it has one, otherwise by amount_amt.
 * The text takes no parameters, and dates come from the database clock.
 */
namespace QBMoneyBar.DataAccess
{
	/// <summary>
	/// The class has only static query strings and no methods. Every branch of every query keeps
	/// only lines with is_source_bool = 1 and is_memorized_transaction_bool = '0'. Each line is
	/// joined to its header row by transaction_id, using comma joins with the join condition
	/// written in WHERE. The fragments depend on leading spaces or brackets to stay apart once
	/// concatenated, as in "...AS amount" followed by " FROM ...". Dropping one of those spaces
	/// would fuse two SQL words.
	/// </summary>
	internal class SqlQueries
	{
		/// <summary>
		/// Counts and totals estimate lines that are unpaid (is_paid_bool = 0) and active
		/// (is_inactive_bool = 0). The first branch sums open_balance_amt for lines that have one,
		/// and the second sums amount_amt for lines whose open balance is null. Example: line A has
		/// open balance 40 and amount 100, and line B has a null open balance and amount 70. The
		/// branch rows are (1, 40) and (1, 70), and the outer sums return (2, 110). If nothing
		/// matches, both inner sums are NULL, so the outer sum(amount) is NULL while sum(count) is
		/// 0.
		/// </summary>
		public static string EstimateDataQuery = "SELECT sum(count), sum(amount)  FROM " +
													"(" +
													"SELECT count(*) as count,sum(open_balance_amt) as amount" +
													" FROM abmc_estimate_lineitem, abmc_estimate_header" +
													" WHERE (abmc_estimate_lineitem.is_paid_bool = 0) AND (abmc_estimate_lineitem.open_balance_amt is not null) AND (abmc_estimate_lineitem.is_source_bool  = 1)  AND (abmc_estimate_header.transaction_id = abmc_estimate_lineitem.transaction_id) AND (abmc_estimate_lineitem.is_memorized_transaction_bool = '0') AND (abmc_estimate_lineitem.is_inactive_bool = 0)" +
													" UNION ALL" +
													" SELECT count(*) as count, sum(amount_amt) as amount" +
													" FROM abmc_estimate_lineitem, abmc_estimate_header" +
													" WHERE (abmc_estimate_lineitem.open_balance_amt is null) AND (abmc_estimate_lineitem.is_paid_bool = 0) AND (abmc_estimate_lineitem.is_source_bool  = 1)  AND (abmc_estimate_header.transaction_id = abmc_estimate_lineitem.transaction_id) AND (abmc_estimate_lineitem.is_memorized_transaction_bool = '0') AND (abmc_estimate_lineitem.is_inactive_bool = 0)" +
													" )AS EstimateData";

		/// <summary>
		/// Uses the same paired pattern for active sales order lines that are neither invoiced nor
		/// paid. Here the null-open-balance branch, which sums amount_amt, comes first; the order
		/// of UNION ALL branches does not change the totals. This is the only const in the class,
		/// while the other four queries are static fields that code can reassign at run time. As
		/// with EstimateDataQuery, an empty result gives count 0 and a null amount.
		/// </summary>
		public const string SalesOrderDataQuery = "Select sum(count), sum(amount) FROM" +
													"(  " +
													"SELECT count(*) as count, sum(amount_amt) as amount" +
													" FROM abmc_sales_order_lineitem, abmc_sales_order_header" +
													" WHERE (abmc_sales_order_lineitem.is_invoiced_bool  = 0) AND (abmc_sales_order_lineitem.is_paid_bool = 0) AND (abmc_sales_order_lineitem.open_balance_amt is null) AND (abmc_sales_order_lineitem.is_source_bool  = 1)  AND (abmc_sales_order_header.transaction_id = abmc_sales_order_lineitem.transaction_id) AND (abmc_sales_order_lineitem.is_memorized_transaction_bool = '0') AND (abmc_sales_order_lineitem.is_inactive_bool = 0)" +
													" UNION ALL" +
													" SELECT count(*) as count, sum(open_balance_amt) as amount" +
													" FROM abmc_sales_order_lineitem, abmc_sales_order_header" +
													" WHERE (abmc_sales_order_lineitem.is_invoiced_bool  = 0) AND (abmc_sales_order_lineitem.is_paid_bool = 0)  AND (abmc_sales_order_lineitem.open_balance_amt is not null) AND (abmc_sales_order_lineitem.is_source_bool  = 1)  AND (abmc_sales_order_header.transaction_id = abmc_sales_order_lineitem.transaction_id) AND (abmc_sales_order_lineitem.is_memorized_transaction_bool = '0') AND (abmc_sales_order_lineitem.is_inactive_bool = 0)" +
													"" +
													" )  SalesOrderTable";

		/// <summary>
		/// Totals unpaid, active credit memo, invoice and statement charge lines and subtracts
		/// unpaid received-payment lines, across fourteen branches. Credit memos and invoices have
		/// four branches each. One open-balance/amount pair joins the line to its inventory line by
		/// target_id, and a second pair uses the line alone; all four also require is_no_post_bool
		/// = 0. In the inventory pair's null branch, the amount comes from the inventory row's
		/// amount_amt rather than from the line's. Statement charges use the same four branches
		/// without the no-post test. Received-payment branches add -sum(abs(x)), so a stored 50 or
		/// -50 both subtract 50. They also skip bounced headers and have no inactive test.
		/// </summary>
		public static string InvoiceDataQuery = "SELECT sum(count), sum(amount) FROM " +
												"(  " +
												"SELECT count(*) AS count, sum(abmc_credit_memo_lineitem.open_balance_amt) AS amount" +
												" FROM abmc_credit_memo_lineitem, abmc_credit_memo_inventory_lineitem, abmc_credit_memo_header" +
												" WHERE (abmc_credit_memo_lineitem.is_paid_bool  = 0) AND (abmc_credit_memo_lineitem.open_balance_amt is not null) AND (abmc_credit_memo_lineitem.is_source_bool  = 1)  AND (abmc_credit_memo_header.transaction_id = abmc_credit_memo_lineitem.transaction_id) AND (abmc_credit_memo_inventory_lineitem.target_id = abmc_credit_memo_lineitem.target_id) AND (abmc_credit_memo_lineitem.is_memorized_transaction_bool = '0') AND (abmc_credit_memo_lineitem.is_inactive_bool = 0) AND (abmc_credit_memo_lineitem.is_no_post_bool = 0)" +
												" UNION ALL " +
												" SELECT count(*) AS count, sum(abmc_credit_memo_lineitem.open_balance_amt) AS amount" +
												"  FROM abmc_credit_memo_lineitem, abmc_credit_memo_header" +
												" WHERE (abmc_credit_memo_lineitem.is_paid_bool  = 0) AND (abmc_credit_memo_lineitem.open_balance_amt is not null) AND (abmc_credit_memo_lineitem.is_source_bool  = 1)  AND (abmc_credit_memo_header.transaction_id = abmc_credit_memo_lineitem.transaction_id) AND (abmc_credit_memo_lineitem.is_memorized_transaction_bool = '0') AND (abmc_credit_memo_lineitem.is_inactive_bool = 0)  AND (abmc_credit_memo_lineitem.is_no_post_bool = 0)" +
												" UNION ALL" +
												" SELECT count(*) AS count, sum(abmc_credit_memo_inventory_lineitem.amount_amt) AS amount" +
												" FROM abmc_credit_memo_lineitem, abmc_credit_memo_inventory_lineitem, abmc_credit_memo_header" +
												" WHERE (abmc_credit_memo_lineitem.is_paid_bool  = 0) AND (abmc_credit_memo_lineitem.open_balance_amt is null) AND (abmc_credit_memo_lineitem.is_source_bool  = 1)  AND (abmc_credit_memo_header.transaction_id = abmc_credit_memo_lineitem.transaction_id) AND (abmc_credit_memo_inventory_lineitem.target_id = abmc_credit_memo_lineitem.target_id) AND (abmc_credit_memo_lineitem.is_memorized_transaction_bool = '0') AND (abmc_credit_memo_lineitem.is_inactive_bool = 0) AND (abmc_credit_memo_lineitem.is_no_post_bool = 0)" +
												" UNION ALL " +
												" SELECT count(*) AS count, sum(abmc_credit_memo_lineitem.amount_amt) AS amount" +
												"  FROM abmc_credit_memo_lineitem, abmc_credit_memo_header" +
												" WHERE (abmc_credit_memo_lineitem.is_paid_bool  = 0) AND (abmc_credit_memo_lineitem.open_balance_amt is null) AND (abmc_credit_memo_lineitem.is_source_bool  = 1)  AND (abmc_credit_memo_header.transaction_id = abmc_credit_memo_lineitem.transaction_id) AND (abmc_credit_memo_lineitem.is_memorized_transaction_bool = '0') AND (abmc_credit_memo_lineitem.is_inactive_bool = 0) AND (abmc_credit_memo_lineitem.is_no_post_bool = 0)" +
												" UNION ALL" +
												" SELECT count(*) AS count, sum(abmc_invoice_lineitem.open_balance_amt) AS amount" +
												" FROM abmc_invoice_lineitem, abmc_invoice_inventory_lineitem, abmc_invoice_header" +
												" WHERE (abmc_invoice_lineitem.is_paid_bool  = 0) AND (abmc_invoice_lineitem.open_balance_amt is not null) AND (abmc_invoice_lineitem.is_source_bool  = 1)  AND (abmc_invoice_header.transaction_id = abmc_invoice_lineitem.transaction_id) AND (abmc_invoice_inventory_lineitem.target_id = abmc_invoice_lineitem.target_id) AND (abmc_invoice_lineitem.is_memorized_transaction_bool = '0') AND (abmc_invoice_lineitem.is_inactive_bool = 0) AND (abmc_invoice_lineitem.is_no_post_bool = 0)" +
												" UNION ALL " +
												" SELECT count(*) AS count, sum(abmc_invoice_inventory_lineitem.amount_amt) AS amount" +
												" FROM abmc_invoice_lineitem, abmc_invoice_inventory_lineitem, abmc_invoice_header" +
												" WHERE (abmc_invoice_lineitem.is_paid_bool  = 0) AND (abmc_invoice_lineitem.open_balance_amt is null) AND (abmc_invoice_lineitem.is_source_bool  = 1)  AND (abmc_invoice_header.transaction_id = abmc_invoice_lineitem.transaction_id) AND (abmc_invoice_inventory_lineitem.target_id = abmc_invoice_lineitem.target_id) AND (abmc_invoice_lineitem.is_memorized_transaction_bool = '0') AND (abmc_invoice_lineitem.is_inactive_bool = 0) AND (abmc_invoice_lineitem.is_no_post_bool = 0)" +
												" UNION ALL " +
												" SELECT count(*) AS count, sum(abmc_invoice_lineitem.open_balance_amt) AS amount" +
												"  FROM abmc_invoice_lineitem, abmc_invoice_header" +
												" WHERE (abmc_invoice_lineitem.is_paid_bool  = 0) AND (abmc_invoice_lineitem.open_balance_amt is not null) AND (abmc_invoice_lineitem.is_source_bool  = 1)  AND (abmc_invoice_header.transaction_id = abmc_invoice_lineitem.transaction_id) AND (abmc_invoice_lineitem.is_memorized_transaction_bool = '0') AND (abmc_invoice_lineitem.is_inactive_bool = 0) AND (abmc_invoice_lineitem.is_no_post_bool = 0) " +
												" UNION ALL " +
												" SELECT count(*) AS count, sum(abmc_invoice_lineitem.amount_amt) AS amount" +
												"  FROM abmc_invoice_lineitem, abmc_invoice_header" +
												" WHERE (abmc_invoice_lineitem.is_paid_bool  = 0) AND (abmc_invoice_lineitem.open_balance_amt is null) AND (abmc_invoice_lineitem.is_source_bool  = 1)  AND (abmc_invoice_header.transaction_id = abmc_invoice_lineitem.transaction_id) AND (abmc_invoice_lineitem.is_memorized_transaction_bool = '0') AND (abmc_invoice_lineitem.is_inactive_bool = 0)  AND (abmc_invoice_lineitem.is_no_post_bool = 0)" +
												" UNION ALL" +
												" SELECT count(*) AS count, sum(abmc_statement_charge_lineitem.open_balance_amt) AS amount" +
												" FROM abmc_statement_charge_lineitem, abmc_statement_charge_inventory_lineitem, abmc_statement_charge_header" +
												" WHERE (abmc_statement_charge_lineitem.is_paid_bool  = 0) AND (abmc_statement_charge_lineitem.open_balance_amt is not null) AND (abmc_statement_charge_lineitem.is_source_bool  = 1)  AND (abmc_statement_charge_header.transaction_id = abmc_statement_charge_lineitem.transaction_id) AND (abmc_statement_charge_inventory_lineitem.target_id = abmc_statement_charge_lineitem.target_id) AND (abmc_statement_charge_lineitem.is_memorized_transaction_bool = '0') AND (abmc_statement_charge_lineitem.is_inactive_bool = 0)" +
												" UNION ALL " +
												" SELECT count(*) AS count, sum(abmc_statement_charge_inventory_lineitem.amount_amt) AS amount" +
												" FROM abmc_statement_charge_lineitem, abmc_statement_charge_inventory_lineitem, abmc_statement_charge_header" +
												" WHERE (abmc_statement_charge_lineitem.is_paid_bool  = 0) AND (abmc_statement_charge_lineitem.open_balance_amt is null) AND (abmc_statement_charge_lineitem.is_source_bool  = 1)  AND (abmc_statement_charge_header.transaction_id = abmc_statement_charge_lineitem.transaction_id) AND (abmc_statement_charge_inventory_lineitem.target_id = abmc_statement_charge_lineitem.target_id) AND (abmc_statement_charge_lineitem.is_memorized_transaction_bool = '0') AND (abmc_statement_charge_lineitem.is_inactive_bool = 0)" +
												" UNION ALL" +
												" SELECT count(*) AS count, sum(abmc_statement_charge_lineitem.open_balance_amt) AS amount" +
												" FROM abmc_statement_charge_lineitem, abmc_statement_charge_header" +
												" WHERE (abmc_statement_charge_lineitem.is_paid_bool  = 0) AND (abmc_statement_charge_lineitem.open_balance_amt is not null) AND (abmc_statement_charge_lineitem.is_source_bool  = 1)  AND (abmc_statement_charge_header.transaction_id = abmc_statement_charge_lineitem.transaction_id) AND (abmc_statement_charge_lineitem.is_memorized_transaction_bool = '0') AND (abmc_statement_charge_lineitem.is_inactive_bool = 0)" +
												" UNION ALL " +
												" SELECT count(*) AS count, sum(abmc_statement_charge_lineitem.amount_amt) AS amount" +
												"  FROM abmc_statement_charge_lineitem, abmc_statement_charge_header" +
												" WHERE (abmc_statement_charge_lineitem.is_paid_bool  = 0) AND (abmc_statement_charge_lineitem.open_balance_amt is null) AND (abmc_statement_charge_lineitem.is_source_bool  = 1)  AND (abmc_statement_charge_header.transaction_id = abmc_statement_charge_lineitem.transaction_id) AND (abmc_statement_charge_lineitem.is_memorized_transaction_bool = '0') AND (abmc_statement_charge_lineitem.is_inactive_bool = 0)    " +
												" UNION ALL" +
												" SELECT count(*) AS count, -sum(abs(abmc_received_payment_lineitem.open_balance_amt)) AS amount" +
												" FROM abmc_received_payment_lineitem, abmc_received_payment_header" +
												" WHERE (abmc_received_payment_lineitem.is_paid_bool  = 0)  AND (abmc_received_payment_header.is_bounced_bool = 0) AND (abmc_received_payment_lineitem.open_balance_amt is not null) AND (abmc_received_payment_lineitem.is_source_bool  = 1)  AND (abmc_received_payment_header.transaction_id = abmc_received_payment_lineitem.transaction_id) AND (abmc_received_payment_lineitem.is_memorized_transaction_bool = '0') " +
												" UNION ALL " +
												" SELECT count(*) AS count, -sum(abs(abmc_received_payment_lineitem.amount_amt)) AS amount" +
												" FROM abmc_received_payment_lineitem, abmc_received_payment_header" +
												" WHERE (abmc_received_payment_lineitem.is_paid_bool  = 0)  AND (abmc_received_payment_header.is_bounced_bool = 0) AND (abmc_received_payment_lineitem.open_balance_amt is null) AND (abmc_received_payment_lineitem.is_source_bool  = 1)  AND (abmc_received_payment_header.transaction_id = abmc_received_payment_lineitem.transaction_id) AND (abmc_received_payment_lineitem.is_memorized_transaction_bool = '0') " +
												" ) as InvoiceData";

		/// <summary>
		/// Keeps the credit memo, invoice and statement charge branches of InvoiceDataQuery, twelve
		/// in all, with the same filters plus a due-date test. It has no received-payment branches,
		/// so payments do not lower this total. Credit memo and invoice lines need due_date &lt;
		/// current date, and a null due_date makes that test unknown, which leaves the line out.
		/// Statement charges compare COALESCE(due_date, transaction_date), so a charge with no due
		/// date is included once its transaction date has passed. The test is strict, so lines due
		/// today are not counted.
		/// </summary>
		public static string InvoiceOverDueDataQuery = "SELECT sum(count), sum(amount) FROM" +
													"(  " +
													"SELECT count(*) AS count, sum(abmc_credit_memo_lineitem.open_balance_amt) AS amount" +
													" FROM abmc_credit_memo_lineitem, abmc_credit_memo_inventory_lineitem, abmc_credit_memo_header" +
													" WHERE (abmc_credit_memo_lineitem.is_paid_bool  = 0) AND (abmc_credit_memo_lineitem.open_balance_amt is not null) AND (abmc_credit_memo_lineitem.is_source_bool  = 1)  AND (abmc_credit_memo_header.transaction_id = abmc_credit_memo_lineitem.transaction_id) AND (abmc_credit_memo_inventory_lineitem.target_id = abmc_credit_memo_lineitem.target_id) AND (abmc_credit_memo_lineitem.is_memorized_transaction_bool = '0') AND (abmc_credit_memo_lineitem.is_inactive_bool = 0) AND (abmc_credit_memo_lineitem.due_date < current date) AND (abmc_credit_memo_lineitem.is_no_post_bool = 0)" +
													" UNION ALL " +
													" SELECT count(*) AS count, sum(abmc_credit_memo_lineitem.open_balance_amt) AS amount" +
													"  FROM abmc_credit_memo_lineitem, abmc_credit_memo_header" +
													" WHERE (abmc_credit_memo_lineitem.is_paid_bool  = 0) AND (abmc_credit_memo_lineitem.open_balance_amt is not null) AND (abmc_credit_memo_lineitem.is_source_bool  = 1)  AND (abmc_credit_memo_header.transaction_id = abmc_credit_memo_lineitem.transaction_id) AND (abmc_credit_memo_lineitem.is_memorized_transaction_bool = '0') AND (abmc_credit_memo_lineitem.is_inactive_bool = 0)  AND (abmc_credit_memo_lineitem.due_date < current date) AND (abmc_credit_memo_lineitem.is_no_post_bool = 0)" +
													" UNION ALL" +
													" SELECT count(*) AS count, sum(abmc_credit_memo_inventory_lineitem.amount_amt) AS amount" +
													" FROM abmc_credit_memo_lineitem, abmc_credit_memo_inventory_lineitem, abmc_credit_memo_header" +
													" WHERE (abmc_credit_memo_lineitem.is_paid_bool  = 0) AND (abmc_credit_memo_lineitem.open_balance_amt is null) AND (abmc_credit_memo_lineitem.is_source_bool  = 1)  AND (abmc_credit_memo_header.transaction_id = abmc_credit_memo_lineitem.transaction_id) AND (abmc_credit_memo_inventory_lineitem.target_id = abmc_credit_memo_lineitem.target_id) AND (abmc_credit_memo_lineitem.is_memorized_transaction_bool = '0') AND (abmc_credit_memo_lineitem.is_inactive_bool = 0) AND (abmc_credit_memo_lineitem.due_date < current date) AND (abmc_credit_memo_lineitem.is_no_post_bool = 0)" +
													" UNION ALL " +
													" SELECT count(*) AS count, sum(abmc_credit_memo_lineitem.amount_amt) AS amount" +
													"  FROM abmc_credit_memo_lineitem, abmc_credit_memo_header" +
													" WHERE (abmc_credit_memo_lineitem.is_paid_bool  = 0) AND (abmc_credit_memo_lineitem.open_balance_amt is null) AND (abmc_credit_memo_lineitem.is_source_bool  = 1)  AND (abmc_credit_memo_header.transaction_id = abmc_credit_memo_lineitem.transaction_id) AND (abmc_credit_memo_lineitem.is_memorized_transaction_bool = '0') AND (abmc_credit_memo_lineitem.is_inactive_bool = 0)  AND (abmc_credit_memo_lineitem.due_date < current date) AND (abmc_credit_memo_lineitem.is_no_post_bool = 0)" +
													" UNION ALL" +
													" SELECT count(*) AS count, sum(abmc_invoice_lineitem.open_balance_amt) AS amount" +
													" FROM abmc_invoice_lineitem, abmc_invoice_inventory_lineitem, abmc_invoice_header" +
													" WHERE (abmc_invoice_lineitem.is_paid_bool  = 0) AND (abmc_invoice_lineitem.open_balance_amt is not null) AND (abmc_invoice_lineitem.is_source_bool  = 1)  AND (abmc_invoice_header.transaction_id = abmc_invoice_lineitem.transaction_id) AND (abmc_invoice_inventory_lineitem.target_id = abmc_invoice_lineitem.target_id) AND (abmc_invoice_lineitem.is_memorized_transaction_bool = '0') AND (abmc_invoice_lineitem.is_inactive_bool = 0) AND (abmc_invoice_lineitem.due_date < current date) AND (abmc_invoice_lineitem.is_no_post_bool = 0)" +
													" UNION ALL " +
													" SELECT count(*) AS count, sum(abmc_invoice_inventory_lineitem.amount_amt) AS amount" +
													" FROM abmc_invoice_lineitem, abmc_invoice_inventory_lineitem, abmc_invoice_header" +
													" WHERE (abmc_invoice_lineitem.is_paid_bool  = 0) AND (abmc_invoice_lineitem.open_balance_amt is null) AND (abmc_invoice_lineitem.is_source_bool  = 1)  AND (abmc_invoice_header.transaction_id = abmc_invoice_lineitem.transaction_id) AND (abmc_invoice_inventory_lineitem.target_id = abmc_invoice_lineitem.target_id) AND (abmc_invoice_lineitem.is_memorized_transaction_bool = '0') AND (abmc_invoice_lineitem.is_inactive_bool = 0) AND (abmc_invoice_lineitem.due_date < current date) AND (abmc_invoice_lineitem.is_no_post_bool = 0)" +
													" UNION ALL " +
													" SELECT count(*) AS count, sum(abmc_invoice_lineitem.open_balance_amt) AS amount" +
													"  FROM abmc_invoice_lineitem, abmc_invoice_header" +
													" WHERE (abmc_invoice_lineitem.is_paid_bool  = 0) AND (abmc_invoice_lineitem.open_balance_amt is not null) AND (abmc_invoice_lineitem.is_source_bool  = 1)  AND (abmc_invoice_header.transaction_id = abmc_invoice_lineitem.transaction_id) AND (abmc_invoice_lineitem.is_memorized_transaction_bool = '0') AND (abmc_invoice_lineitem.is_inactive_bool = 0) AND (abmc_invoice_lineitem.due_date < current date) AND (abmc_invoice_lineitem.is_no_post_bool = 0) " +
													" UNION ALL " +
													" SELECT count(*) AS count, sum(abmc_invoice_lineitem.amount_amt) AS amount" +
													"  FROM abmc_invoice_lineitem, abmc_invoice_header" +
													" WHERE (abmc_invoice_lineitem.is_paid_bool  = 0) AND (abmc_invoice_lineitem.open_balance_amt is null) AND (abmc_invoice_lineitem.is_source_bool  = 1)  AND (abmc_invoice_header.transaction_id = abmc_invoice_lineitem.transaction_id) AND (abmc_invoice_lineitem.is_memorized_transaction_bool = '0') AND (abmc_invoice_lineitem.is_inactive_bool = 0) AND (abmc_invoice_lineitem.due_date < current date) AND (abmc_invoice_lineitem.is_no_post_bool = 0)" +
													" UNION ALL" +
													" SELECT count(*) AS count, sum(abmc_statement_charge_lineitem.open_balance_amt) AS amount" +
													" FROM abmc_statement_charge_lineitem, abmc_statement_charge_inventory_lineitem, abmc_statement_charge_header" +
													" WHERE (abmc_statement_charge_lineitem.is_paid_bool  = 0) AND  (abmc_statement_charge_lineitem.open_balance_amt is not null) AND (abmc_statement_charge_lineitem.is_source_bool  = 1)  AND (abmc_statement_charge_header.transaction_id = abmc_statement_charge_lineitem.transaction_id) AND (abmc_statement_charge_inventory_lineitem.target_id = abmc_statement_charge_lineitem.target_id) AND (abmc_statement_charge_lineitem.is_memorized_transaction_bool = '0') AND (abmc_statement_charge_lineitem.is_inactive_bool = 0) AND (COALESCE(abmc_statement_charge_lineitem.due_date, abmc_statement_charge_lineitem.transaction_date) < current date)" +
													" UNION ALL " +
													" SELECT count(*) AS count, sum(abmc_statement_charge_inventory_lineitem.amount_amt) AS amount" +
													" FROM abmc_statement_charge_lineitem, abmc_statement_charge_inventory_lineitem, abmc_statement_charge_header" +
													" WHERE (abmc_statement_charge_lineitem.is_paid_bool  = 0) AND (abmc_statement_charge_lineitem.open_balance_amt is null) AND (abmc_statement_charge_lineitem.is_source_bool  = 1)  AND (abmc_statement_charge_header.transaction_id = abmc_statement_charge_lineitem.transaction_id) AND (abmc_statement_charge_inventory_lineitem.target_id = abmc_statement_charge_lineitem.target_id) AND (abmc_statement_charge_lineitem.is_memorized_transaction_bool = '0') AND (abmc_statement_charge_lineitem.is_inactive_bool = 0) AND (COALESCE(abmc_statement_charge_lineitem.due_date, abmc_statement_charge_lineitem.transaction_date) < current date)" +
													" UNION ALL " +
													" SELECT count(*) AS count, sum(abmc_statement_charge_lineitem.open_balance_amt) AS amount" +
													"  FROM abmc_statement_charge_lineitem, abmc_statement_charge_header" +
													" WHERE  (abmc_statement_charge_lineitem.is_paid_bool  = 0) AND (abmc_statement_charge_lineitem.open_balance_amt is not null) AND (abmc_statement_charge_lineitem.is_source_bool  = 1)  AND (abmc_statement_charge_header.transaction_id = abmc_statement_charge_lineitem.transaction_id) AND (abmc_statement_charge_lineitem.is_memorized_transaction_bool = '0') AND (abmc_statement_charge_lineitem.is_inactive_bool = 0) AND (COALESCE(abmc_statement_charge_lineitem.due_date, abmc_statement_charge_lineitem.transaction_date) < current date)" +
													" UNION ALL " +
													" SELECT count(*) AS count, sum(abmc_statement_charge_lineitem.amount_amt) AS amount" +
													"  FROM abmc_statement_charge_lineitem, abmc_statement_charge_header" +
													" WHERE  (abmc_statement_charge_lineitem.is_paid_bool  = 0) AND (abmc_statement_charge_lineitem.open_balance_amt is null) AND (abmc_statement_charge_lineitem.is_source_bool  = 1)  AND (abmc_statement_charge_header.transaction_id = abmc_statement_charge_lineitem.transaction_id) AND (abmc_statement_charge_lineitem.is_memorized_transaction_bool = '0') AND (abmc_statement_charge_lineitem.is_inactive_bool = 0) AND (COALESCE(abmc_statement_charge_lineitem.due_date, abmc_statement_charge_lineitem.transaction_date) < current date)        " +
													" ) as InvoiceOverDueData";
		/// <summary>
		/// Counts and totals money received with transaction_date from Today()-29 through Today()
		/// inclusive, which is 30 days: if today is day 30 of a month, days 1 to 30 qualify.
		/// Received-payment lines sum amount_amt directly, with no open-balance split and no paid
		/// or inactive test. Bounced payments are left out by the header's is_bounced_bool = 0
		/// filter. Here payments add with their stored sign, unlike the negated sum in
		/// InvoiceDataQuery. Sales receipt lines use the open_balance_amt/amount_amt pair, and
		/// future-dated lines fall outside the window. An empty window gives count 0 and a null
		/// amount.
		/// </summary>
		public static string PaidDataQuery = "SELECT sum(count), sum(amount) FROM " +
												"( " +
												"SELECT count(*) AS count, sum(abmc_received_payment_lineitem.amount_amt) AS amount" +
												" FROM abmc_received_payment_lineitem, abmc_received_payment_header" +
												" WHERE (abmc_received_payment_lineitem.is_source_bool  = 1) AND (abmc_received_payment_header.is_bounced_bool = 0) AND (abmc_received_payment_header.transaction_id = abmc_received_payment_lineitem.transaction_id) AND (abmc_received_payment_lineitem.is_memorized_transaction_bool = '0')  AND ((abmc_received_payment_lineitem.transaction_date <= Today()) AND (abmc_received_payment_lineitem.transaction_date >= Today()-29))" +
												" UNION ALL" +
												" SELECT count(*) AS count, sum(abmc_sales_receipt_lineitem.open_balance_amt) AS amount    " +
												" FROM abmc_sales_receipt_lineitem, abmc_sales_receipt_header" +
												" WHERE (abmc_sales_receipt_lineitem.open_balance_amt is not null) AND (abmc_sales_receipt_lineitem.is_source_bool  = 1)  AND (abmc_sales_receipt_header.transaction_id = abmc_sales_receipt_lineitem.transaction_id) AND (abmc_sales_receipt_lineitem.is_memorized_transaction_bool = '0')  AND ((abmc_sales_receipt_lineitem.transaction_date <= Today()) AND (abmc_sales_receipt_lineitem.transaction_date >= Today()-29))" +
												" UNION ALL " +
												" SELECT count(*) AS count, sum(abmc_sales_receipt_lineitem.amount_amt) AS amount" +
												" FROM abmc_sales_receipt_lineitem, abmc_sales_receipt_header" +
												" WHERE (abmc_sales_receipt_lineitem.open_balance_amt is null) AND (abmc_sales_receipt_lineitem.is_source_bool  = 1)  AND (abmc_sales_receipt_header.transaction_id = abmc_sales_receipt_lineitem.transaction_id) AND (abmc_sales_receipt_lineitem.is_memorized_transaction_bool = '0')  AND ((abmc_sales_receipt_lineitem.transaction_date <= Today()) AND (abmc_sales_receipt_lineitem.transaction_date >= Today()-29))" +
												" ) AS PaidData";
	}
}
