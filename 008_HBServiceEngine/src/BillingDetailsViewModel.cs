using System;
using System.Collections.ObjectModel;
using System.Linq;
using ManagedCommon.ViewModel;

namespace HBServiceEngine
{
    /// <summary>
    /// The view model of the BillingDetails dialog, which a service hands in with its control: the
    /// payment (a card that the service validates, or an e-check), the addresses, and the place,
    /// edit and try-again steps that the service supplies.
    /// </summary>
    public class BillingDetailsViewModel : QBBaseViewModel
    {
        public delegate void OnPlaceOrder();
        public delegate void OnEditOrder();
        public delegate void OnTryAgain();

        /// <summary>
        /// Raised with each new card that passed the local checks; a handler sets ValidationStatus
        /// true to accept it.
        /// </summary>
        public event EventHandler<CreditCardEventArgs> ValidateCreditCard;

        /// <summary>
        /// Raised before the order is placed; a handler sets ValidationStatus false to stop it.
        /// </summary>
        public event EventHandler<BillingDetailEventArgs> ValidateBillingProfile;

        private readonly BillingDetail _billingDetail = new BillingDetail();
        private PAYMENT_TYPE _supportedPaymentType = PAYMENT_TYPE.CREDIT_CARD | PAYMENT_TYPE.BANK_ACCOUNT;
        private NewCreditCardViewModel _newCreditCardForm;
        private ECheck _newECheck;
        private string _errorMessage = string.Empty;

        public BillingDetailsViewModel()
        {
            CreditCards = new ObservableCollection<CreditCard>();
            EChecks = new ObservableCollection<ECheck>();
            PlaceOrderCommand = new Command(PlaceOrder, true);
            EditOrderCommand = new Command(p => MyEditOrder?.Invoke(), true);
            AddNewECheckCommand = new Command(p => AddEnteredECheck(), true);
        }

        public OnPlaceOrder MyPlaceOrder { get; set; }
        public OnEditOrder MyEditOrder { get; set; }
        public OnTryAgain MyTryAgain { get; set; }

        public Command PlaceOrderCommand { get; private set; }
        public Command EditOrderCommand { get; private set; }
        public Command AddNewECheckCommand { get; private set; }

        /// <summary>
        /// The chosen payment; SelectedCreditCard, SelectedECheck and PaymentType read and write it.
        /// </summary>
        public BillingDetail BillingDetails
        {
            get { return _billingDetail; }
        }

        public ObservableCollection<CreditCard> CreditCards { get; private set; }
        public ObservableCollection<ECheck> EChecks { get; private set; }

        public Address BillingAddress { get; set; }
        public Address ShippingAddress { get; set; }

        public CreditCard SelectedCreditCard
        {
            get { return _billingDetail.SelectedCreditCard; }
            set { _billingDetail.SelectedCreditCard = value; NotifyPropertyChanged("SelectedCreditCard"); }
        }

        public ECheck SelectedECheck
        {
            get { return _billingDetail.SelectedECheck; }
            set { _billingDetail.SelectedECheck = value; NotifyPropertyChanged("SelectedECheck"); }
        }

        /// <summary>
        /// The ways to pay that the service takes, or-combined.
        /// </summary>
        public PAYMENT_TYPE SupportedPaymentType
        {
            get { return _supportedPaymentType; }
            set
            {
                _supportedPaymentType = value;
                NotifyPropertyChanged("IsCreditCardSupported");
                NotifyPropertyChanged("IsECheckSupported");
            }
        }

        public PAYMENT_TYPE PaymentType
        {
            get { return _billingDetail.SelectedPaymentType; }
            set
            {
                _billingDetail.SelectedPaymentType = value;
                NotifyPropertyChanged("PaymentType");
                NotifyPropertyChanged("IsCreditCardPayment");
                NotifyPropertyChanged("IsECheckPayment");
            }
        }

        public bool IsCreditCardSupported
        {
            get { return (_supportedPaymentType & PAYMENT_TYPE.CREDIT_CARD) != 0; }
        }

        public bool IsECheckSupported
        {
            get { return (_supportedPaymentType & PAYMENT_TYPE.BANK_ACCOUNT) != 0; }
        }

        public bool IsCreditCardPayment
        {
            get { return PaymentType == PAYMENT_TYPE.CREDIT_CARD; }
            set { if (value) PaymentType = PAYMENT_TYPE.CREDIT_CARD; }
        }

        public bool IsECheckPayment
        {
            get { return PaymentType == PAYMENT_TYPE.BANK_ACCOUNT; }
            set { if (value) PaymentType = PAYMENT_TYPE.BANK_ACCOUNT; }
        }

        /// <summary>
        /// The form for a new card.
        /// </summary>
        public NewCreditCardViewModel NewCreditCardForm
        {
            get { return _newCreditCardForm; }
            private set { _newCreditCardForm = value; NotifyPropertyChanged("NewCreditCardForm"); }
        }

        /// <summary>
        /// The bank account being entered for a new e-check.
        /// </summary>
        public ECheck NewECheck
        {
            get { return _newECheck; }
            private set { _newECheck = value; NotifyPropertyChanged("NewECheck"); }
        }

        public string ErrorMessage
        {
            get { return _errorMessage; }
            set { _errorMessage = value; NotifyPropertyChanged("ErrorMessage"); }
        }

        /// <summary>
        /// Forgets the cards, e-checks and the chosen payment.
        /// </summary>
        public void Reset()
        {
            CreditCards.Clear();
            EChecks.Clear();
            SelectedCreditCard = null;
            SelectedECheck = null;
            PaymentType = 0;
            ErrorMessage = string.Empty;
        }

        /// <summary>
        /// Sets up the card form: a card it adds is checked here, then by the ValidateCreditCard
        /// handlers, and once accepted it becomes the chosen payment.
        /// </summary>
        public void FillEISCreditCardDetails()
        {
            NewCreditCardViewModel form = new NewCreditCardViewModel();
            form.LocalValidateCreditCard += LocalValidateCreditCard;
            form.ValidateCreditCard += (sender, e) =>
            {
                ValidateCreditCard?.Invoke(this, e);
                if (!e.ValidationStatus)
                    ErrorMessage = "The card was declined.";
            };
            form.NewCreditCardAdded += (sender, e) =>
            {
                CreditCards.Add(e._newcreditcard);
                SelectedCreditCard = e._newcreditcard;
                PaymentType = PAYMENT_TYPE.CREDIT_CARD;
                FillEISCreditCardDetails();
            };
            NewCreditCardForm = form;
        }

        /// <summary>
        /// Sets up an empty bank account for a new e-check.
        /// </summary>
        public void FillBankAccountDetails()
        {
            NewECheck = new ECheck("", "", "");
        }

        public void AddNewECheck(ECheck echeck)
        {
            EChecks.Add(echeck);
        }

        private static bool IsDigits(string value, int minLength, int maxLength)
        {
            return value != null && value.Length >= minLength && value.Length <= maxLength && value.All(char.IsDigit);
        }

        private void LocalValidateCreditCard(object sender, CreditCardEventArgs e)
        {
            CreditCard card = e._newcreditcard;
            e.ValidationStatus = IsDigits(card.Number, 13, 19) && IsDigits(card.CVV, 3, 4);
            ErrorMessage = e.ValidationStatus ? string.Empty : "Enter the card number and its security code in digits.";
        }

        private void AddEnteredECheck()
        {
            ECheck echeck = NewECheck;
            if (echeck == null || string.IsNullOrEmpty(echeck.BankName) || !IsDigits(echeck.RoutingNumber, 9, 9) || !IsDigits(echeck.AccountNumber, 4, 17))
            {
                ErrorMessage = "Enter the bank's name, its 9-digit routing number and the account number.";
                return;
            }
            ErrorMessage = string.Empty;
            AddNewECheck(echeck);
            SelectedECheck = echeck;
            PaymentType = PAYMENT_TYPE.BANK_ACCOUNT;
            FillBankAccountDetails();
        }

        /// <summary>
        /// Places the order through the service once a card or e-check is chosen for the way to pay
        /// and every ValidateBillingProfile handler agrees.
        /// </summary>
        private void PlaceOrder(object parameter)
        {
            bool paid = PaymentType == PAYMENT_TYPE.CREDIT_CARD ? SelectedCreditCard != null
                      : PaymentType == PAYMENT_TYPE.BANK_ACCOUNT && SelectedECheck != null;
            if (!paid)
            {
                ErrorMessage = "Choose a card or a bank account to pay with.";
                return;
            }
            ErrorMessage = string.Empty;

            BillingDetailEventArgs args = new BillingDetailEventArgs(_billingDetail);
            ValidateBillingProfile?.Invoke(this, args);
            if (args.ValidationStatus && MyPlaceOrder != null)
                MyPlaceOrder();
        }
    }
}
