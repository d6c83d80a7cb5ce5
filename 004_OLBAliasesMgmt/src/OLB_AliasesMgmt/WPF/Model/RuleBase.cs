/*
 * Shared state for one condition or action row of a rule. It records which rule part and sub-type
 * the row is, the AND/OR operator linking it to the next row, and four flags that show or hide the
 * row's plus and minus buttons and its OR and AND labels. Each setter raises NotifyPropertyChanged
 * with the property's name only when the new value differs, so repeated assignments of the same
 * value stay silent.
 */
using System.Runtime.Remoting.Contexts;
using System.Xml.Serialization;
using ManagedCommon.BusienssObjects;
using OLB_AliasesMgmt.WPF.Resources;
using OLB_AliasesMgmt.WPF.Model.Generated;


namespace OLB_AliasesMgmt.WPF.Model
{
    public class RuleBase : BusinessBase
    {
        #region PrivateMembers

        private OperationType _currentOperationType;
        private OperatorLogic _nextRuleOperator;
        private bool _showMinusButton;
        private bool _showPlusButton;
        private bool _showORLabel;
        private bool _showANDLabel;        

        #endregion        

        #region Publics
        /// <summary>
        /// ConditionBase and ActionBase assign this in their constructors, so derived classes can
        /// set EnumRulePartSubType and IndexInCurrentList on it straight away.
        /// </summary>
        public OperationType CurrentOperationType
        {
            get { return _currentOperationType; }
            set
            {
                if (value != _currentOperationType)
                {
                    _currentOperationType = value;
                    NotifyPropertyChanged("CurrentOperationType");
                }
            }
        }

        /// <summary>
        /// Read by the XML conversions, which write "AND" for AND and "OR" for every other value.
        /// </summary>
        public OperatorLogic NextRuleOperator
        {
            get { return _nextRuleOperator; }
            set
            {
                if (value != _nextRuleOperator)
                {
                    _nextRuleOperator = value;
                    NotifyPropertyChanged("NextRuleOperator");
                }
            }
        }

        public bool ShowMinusButton
        {
            get { return _showMinusButton; }
            set
            {
                if (_showMinusButton != value)
                {
                    _showMinusButton = value;
                    NotifyPropertyChanged("ShowMinusButton");
                }
            }
        }

        public bool ShowPlusButton
        {
            get { return _showPlusButton; }
            set
            {
                if (_showPlusButton != value)
                {
                    _showPlusButton = value;
                    NotifyPropertyChanged("ShowPlusButton");
                }
            }
        }

        public bool ShowORLabel
        {
            get { return _showORLabel; }
            set
            {
                if (_showORLabel != value)
                {
                    _showORLabel = value;
                    NotifyPropertyChanged("ShowORLabel");
                }
            }
        }

        public bool ShowANDLabel
        {
            get { return _showANDLabel; }
            set
            {
                if (_showANDLabel != value)
                {
                    _showANDLabel = value;
                    NotifyPropertyChanged("ShowANDLabel");
                }
            }
        }

        #endregion
    }
}
