-- Sample rows of the left navigation pane (006) in the company database that "Income Tracker"
-- builds: bills and transactions to print for the reminder count, and the To-Dos.
INSERT INTO abmc_bill_lineitem (transaction_id, due_date, amount_amt, is_source_bool, is_paid_bool, is_memorized_transaction_bool)
    VALUES (1041, Today()+4, 122.68, 1, 0, 0), (1042, Today()+1, 1430, 1, 0, 0), (1043, Today()+30, 75, 1, 0, 0);
INSERT INTO abmc_print_queue VALUES (501, 'check', Today()), (502, 'purchase_order', Today()-2);
INSERT INTO abmc_todo VALUES (1, 1, 'Call', 'Active', Today(), 'Call Hall Lumber about the late delivery'),
    (2, 2, 'Meeting', 'Active', Today()+2, 'Go over the quarter with the accountant');
