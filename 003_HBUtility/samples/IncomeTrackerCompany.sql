-- Sample rows of the company database for the Income Tracker's block totals, in SQL Anywhere's
-- dialect (dates relative to today); HBUtility loads them after CompanySchema.sql.
INSERT INTO abmc_estimate_header VALUES (1);
INSERT INTO abmc_estimate_lineitem (transaction_id, amount_amt, open_balance_amt, is_source_bool, is_paid_bool, is_inactive_bool, is_memorized_transaction_bool)
    VALUES (1, 1200, 1200, 1, 0, 0, 0);
INSERT INTO abmc_sales_order_header VALUES (2);
INSERT INTO abmc_sales_order_lineitem (transaction_id, amount_amt, open_balance_amt, is_source_bool, is_paid_bool, is_invoiced_bool, is_inactive_bool, is_memorized_transaction_bool)
    VALUES (2, 640, 640, 1, 0, 0, 0, 0);
INSERT INTO abmc_invoice_header VALUES (3), (4);
INSERT INTO abmc_invoice_lineitem (transaction_id, target_id, due_date, amount_amt, open_balance_amt, is_source_bool, is_paid_bool, is_inactive_bool, is_no_post_bool, is_memorized_transaction_bool)
    VALUES (3, 30, Today()-40, 980, 480, 1, 0, 0, 0, 0), (4, 40, current date + 20, 310, 310, 1, 0, 0, 0, 0);
INSERT INTO abmc_statement_charge_header VALUES (5);
INSERT INTO abmc_statement_charge_lineitem (transaction_id, target_id, transaction_date, amount_amt, open_balance_amt, is_source_bool, is_paid_bool, is_inactive_bool, is_memorized_transaction_bool)
    VALUES (5, 50, Today()-60, 75, 75, 1, 0, 0, 0);
INSERT INTO abmc_credit_memo_header VALUES (6);
INSERT INTO abmc_credit_memo_lineitem (transaction_id, target_id, due_date, amount_amt, open_balance_amt, is_source_bool, is_paid_bool, is_inactive_bool, is_no_post_bool, is_memorized_transaction_bool)
    VALUES (6, 60, Today()-30, -60, -60, 1, 0, 0, 0, 0);
INSERT INTO abmc_received_payment_header VALUES (7, 0), (8, 0);
INSERT INTO abmc_received_payment_lineitem (transaction_id, transaction_date, amount_amt, open_balance_amt, is_source_bool, is_paid_bool, is_memorized_transaction_bool)
    VALUES (7, Today()-9, 150, 150, 1, 0, 0), (8, Today()-6, 500, NULL, 1, 1, 0);
INSERT INTO abmc_sales_receipt_header VALUES (9);
INSERT INTO abmc_sales_receipt_lineitem (transaction_id, transaction_date, amount_amt, open_balance_amt, is_source_bool, is_memorized_transaction_bool)
    VALUES (9, Today()-4, 220, NULL, 1, 0);
