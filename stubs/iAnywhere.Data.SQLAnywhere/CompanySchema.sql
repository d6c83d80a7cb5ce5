-- The company database's tables that the parts' queries read, one CREATE TABLE per table, in SQL
-- that SQL Anywhere and SQLite both take. Dates are kept as 'YYYY-MM-DD' text, amounts as decimals
-- and flags as 0/1; inventory lines join their document lines on target_id.

-- 001 QBMoneyBar (DataAccess/SqlQueries.cs): the block totals.
CREATE TABLE abmc_estimate_header (transaction_id INTEGER PRIMARY KEY);
CREATE TABLE abmc_estimate_lineitem (transaction_id INTEGER, target_id INTEGER, transaction_date DATE, due_date DATE, amount_amt DECIMAL(19,2), open_balance_amt DECIMAL(19,2), is_source_bool BIT, is_paid_bool BIT, is_inactive_bool BIT, is_no_post_bool BIT, is_memorized_transaction_bool BIT);
CREATE TABLE abmc_sales_order_header (transaction_id INTEGER PRIMARY KEY);
CREATE TABLE abmc_sales_order_lineitem (transaction_id INTEGER, target_id INTEGER, transaction_date DATE, due_date DATE, amount_amt DECIMAL(19,2), open_balance_amt DECIMAL(19,2), is_source_bool BIT, is_paid_bool BIT, is_inactive_bool BIT, is_no_post_bool BIT, is_memorized_transaction_bool BIT, is_invoiced_bool BIT);
CREATE TABLE abmc_credit_memo_header (transaction_id INTEGER PRIMARY KEY);
CREATE TABLE abmc_credit_memo_lineitem (transaction_id INTEGER, target_id INTEGER, transaction_date DATE, due_date DATE, amount_amt DECIMAL(19,2), open_balance_amt DECIMAL(19,2), is_source_bool BIT, is_paid_bool BIT, is_inactive_bool BIT, is_no_post_bool BIT, is_memorized_transaction_bool BIT);
CREATE TABLE abmc_credit_memo_inventory_lineitem (target_id INTEGER, amount_amt DECIMAL(19,2));
CREATE TABLE abmc_invoice_header (transaction_id INTEGER PRIMARY KEY);
CREATE TABLE abmc_invoice_lineitem (transaction_id INTEGER, target_id INTEGER, transaction_date DATE, due_date DATE, amount_amt DECIMAL(19,2), open_balance_amt DECIMAL(19,2), is_source_bool BIT, is_paid_bool BIT, is_inactive_bool BIT, is_no_post_bool BIT, is_memorized_transaction_bool BIT);
CREATE TABLE abmc_invoice_inventory_lineitem (target_id INTEGER, amount_amt DECIMAL(19,2));
CREATE TABLE abmc_statement_charge_header (transaction_id INTEGER PRIMARY KEY);
CREATE TABLE abmc_statement_charge_lineitem (transaction_id INTEGER, target_id INTEGER, transaction_date DATE, due_date DATE, amount_amt DECIMAL(19,2), open_balance_amt DECIMAL(19,2), is_source_bool BIT, is_paid_bool BIT, is_inactive_bool BIT, is_no_post_bool BIT, is_memorized_transaction_bool BIT);
CREATE TABLE abmc_statement_charge_inventory_lineitem (target_id INTEGER, amount_amt DECIMAL(19,2));
CREATE TABLE abmc_received_payment_header (transaction_id INTEGER PRIMARY KEY, is_bounced_bool BIT);
CREATE TABLE abmc_received_payment_lineitem (transaction_id INTEGER, target_id INTEGER, transaction_date DATE, due_date DATE, amount_amt DECIMAL(19,2), open_balance_amt DECIMAL(19,2), is_source_bool BIT, is_paid_bool BIT, is_inactive_bool BIT, is_no_post_bool BIT, is_memorized_transaction_bool BIT);
CREATE TABLE abmc_sales_receipt_header (transaction_id INTEGER PRIMARY KEY);
CREATE TABLE abmc_sales_receipt_lineitem (transaction_id INTEGER, target_id INTEGER, transaction_date DATE, due_date DATE, amount_amt DECIMAL(19,2), open_balance_amt DECIMAL(19,2), is_source_bool BIT, is_paid_bool BIT, is_inactive_bool BIT, is_no_post_bool BIT, is_memorized_transaction_bool BIT);

-- 006 LeftNavigationPane: the reminder counts (AlertsAndNotifications/DataAccess/SQLqueries.cs):
-- bills, deposit lines (source_transaction_id: the payment a line deposits), the transactions
-- queued for printing (transaction_type: check, paycheck, invoice, sales_receipt, sales_order,
-- purchase_order) and credit card authorizations; and the To-Dos (stubs/ToDoCenter).
CREATE TABLE abmc_bill_lineitem (transaction_id INTEGER, target_id INTEGER, transaction_date DATE, due_date DATE, amount_amt DECIMAL(19,2), open_balance_amt DECIMAL(19,2), is_source_bool BIT, is_paid_bool BIT, is_inactive_bool BIT, is_no_post_bool BIT, is_memorized_transaction_bool BIT);
CREATE TABLE abmc_deposit_lineitem (transaction_id INTEGER, source_transaction_id INTEGER, amount_amt DECIMAL(19,2));
CREATE TABLE abmc_print_queue (transaction_id INTEGER, transaction_type VARCHAR(31), transaction_date DATE);
CREATE TABLE abmc_credit_card_auth_header (transaction_id INTEGER PRIMARY KEY, transaction_date DATE, is_captured_bool BIT);
CREATE TABLE abmc_todo (todo_id INTEGER PRIMARY KEY, type_id INTEGER, type_name VARCHAR(31), status_name VARCHAR(15), due_date DATE, notes VARCHAR(4095));
