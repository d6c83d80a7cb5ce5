/*
 * View model for a credit card entry form. The constructor fills the card type, expiry month and
 * expiry year lists and presets the new card to the first entry of each. The add command runs
 * AddNew. AddNew passes the card through the local validation event and then the second validation
 * event. It raises NewCreditCardAdded only if both stages end with ValidationStatus set to true.
 * Because that flag starts false, a stage with no subscriber, or with subscribers that never set
 * it true, stops the add.
 */
using System;
using System.ComponentModel;
using System.Collections.ObjectModel;
using ManagedCommon.Utils.Tracing;

namespace HBServiceEngine
{
    #region Definitions

    public class NewCreditCardViewModel : INotifyPropertyChanged
    {
        #region Events

        public event PropertyChangedEventHandler PropertyChanged;
        public event System.EventHandler<CreditCardEventArgs> NewCreditCardAdded;
        public event System.EventHandler<CreditCardEventArgs> ValidateCreditCard;
        public event System.EventHandler<CreditCardEventArgs> LocalValidateCreditCard;

        #endregion

        #region Properties

        //Credit card Add/Delete section
        public ObservableCollection<string> CreditCardTypes { get; private set; }
        public ObservableCollection<string> CreditCardExpiryMonths { get; private set; }
        public ObservableCollection<string> CreditCardExpiryYears { get; private set; }

        #endregion

        #region Commands

        //Credit Card Addition
        public Command AddNewCreditCardCommand { get; private set; }

        #endregion


        #region Construction

        /// <summary>
        /// Field initializers run before the constructor body, so this card already exists when the
        /// constructor writes the preset type, month and year into it.
        /// </summary>
        private CreditCard _newcreditCard = new CreditCard("", "", "", "", "");
        public NewCreditCardViewModel()
        {
            this.AddNewCreditCardCommand = new Command(this.AddNew, true);

            //Initialize the types
            CreditCardTypes = new ObservableCollection<string>();
            CreditCardTypes.Add("VISA");
            CreditCardTypes.Add("MasterCard");
            CreditCardTypes.Add("Discover");
            CreditCardTypes.Add("American Express");
            // The new card starts as VISA, the first type in the list.
            NewCreditCard.Type = CreditCardTypes[0];

            //Initialize the expiry months
            CreditCardExpiryMonths = new ObservableCollection<string>();
            CreditCardExpiryMonths.Add("01");
            CreditCardExpiryMonths.Add("02");
            CreditCardExpiryMonths.Add("03");
            CreditCardExpiryMonths.Add("04");
            CreditCardExpiryMonths.Add("05");
            CreditCardExpiryMonths.Add("06");
            CreditCardExpiryMonths.Add("07");
            CreditCardExpiryMonths.Add("08");
            CreditCardExpiryMonths.Add("09");
            CreditCardExpiryMonths.Add("10");
            CreditCardExpiryMonths.Add("11");
            CreditCardExpiryMonths.Add("12");
            // The month starts at "01".
            NewCreditCard.ExpiryMonth = CreditCardExpiryMonths[0];

            //Initialize the expiry year
            CreditCardExpiryYears = new ObservableCollection<string>();
            CreditCardExpiryYears.Add("2013");
            CreditCardExpiryYears.Add("2014");
            CreditCardExpiryYears.Add("2015");
            CreditCardExpiryYears.Add("2016");
            CreditCardExpiryYears.Add("2017");
            CreditCardExpiryYears.Add("2018");
            CreditCardExpiryYears.Add("2019");
            CreditCardExpiryYears.Add("2020");
            // The year starts at the first entry, "2013".
            NewCreditCard.ExpiryYear = CreditCardExpiryYears[0];
        }

        /// <summary>
        /// Setting this replaces the card that AddNew passes to its events; no PropertyChanged is
        /// raised here.
        /// </summary>
        public CreditCard NewCreditCard
        {
            get { return _newcreditCard; }
            set { _newcreditCard = value; }
        }

        #region Public Methods

        /// <summary>
        /// Raises PropertyChanged only when there are subscribers. It is virtual, so subclasses can
        /// change how notification happens.
        /// </summary>
        public virtual void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }


        #endregion

        #endregion

        #region Command Handlers

        /// <summary>
        /// The command parameter is ignored; the card always comes from _newcreditCard.
        /// </summary>
        private void AddNew(object parameter)
        {
            try
            {
                CreditCardEventArgs args;

                //Do Local Validation First
                args = new CreditCardEventArgs(_newcreditCard);
                if (this.LocalValidateCreditCard != null)
                {
                    this.LocalValidateCreditCard(this, args);
                }
                // ValidationStatus defaults to false. With no local subscriber, or with none
                // setting it true, the add ends here.
                if (args.ValidationStatus == false)
                {
                    return;
                }

                // The second stage starts again from false and needs its own subscriber to
                // approve.
                args = new CreditCardEventArgs(_newcreditCard);
                if (this.ValidateCreditCard != null)
                {
                    this.ValidateCreditCard(this, args);
                }
                if (args.ValidationStatus == false)
                {
                    return;
                }

                // The final args carry the same card, with ValidationStatus left at false, since
                // saving does not read it.
                if (this.NewCreditCardAdded != null)
                {
                    // Fire an event for the same so that it can be saved 
                    this.NewCreditCardAdded(this, new CreditCardEventArgs(_newcreditCard));
                }
            }
            catch (System.Exception e)
            {
                // An exception from any handler is logged and swallowed. NewCreditCardAdded is
                // then not raised if the throw came earlier.
                TraceMessage.Error("Error in AddNew : " + e.ToString());
            }
        }

        #endregion

        #endregion
    }

    public class CreditCardEventArgs : EventArgs
    {
        public CreditCard _newcreditcard;

        public CreditCardEventArgs(CreditCard card)
        {
            _newcreditcard = card;
        }

        /// <summary>
        /// Handlers set this to true to let the add continue. It is false unless a handler sets it.
        /// </summary>
        public bool ValidationStatus { get; set; }
    }

}
