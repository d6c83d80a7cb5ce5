/*
 * Process-wide store for rule editing. A lazily created single instance holds the incoming rules
 * XML, the parsed RuleModel list, the action and description-option lists built from numbered
 * resources, the FI accounts, and the parent window handle. LoadData stores the XML and calls
 * InitializeRepository, which resets the FI account list, rebuilds the static option lists and
 * rebuilds the rules list from that XML, in that order. Rule and condition view-models copy
 * ActionOptions and DescriptionRuleOptions when they initialize, so those lists must be built
 * before any such object is created.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;

using ManagedCommon.Utils;
using OLB_AliasesMgmt.WPF.Model.Generated;
using OLB_AliasesMgmt.WPF.Resources;
using ManagedCommon.Utils.Tracing;


namespace OLB_AliasesMgmt.WPF.Model
{
    public class NewRuleRepository
    {
        #region Private Members
        private static NewRuleRepository _repository;
        //To maintain a Map between a Txn and its Rule entered for it... Basically it will map 
        //the PayeeName (from Incoming Txn Description) to a Set of Description Rule that is 
        //created, so that the user may be able to change rules (and change rules, per payeename).
        public Dictionary<string, ObservableCollection<DescriptionCondition>>
            PayeeNameToDescriptionRulesMap;          
        private ObservableCollection<DesciptionRuleOption> _descriptionRuleOptions;        
        private String rulesXml = string.Empty;                
        private DataSet _ruleDataSet;        
        private ObservableCollection<FIAccount> _fiAccountList;        
        private ObservableCollection<ActionOption> _actionOptions;        
        private ObservableCollection<RuleModel> _autoCreateRulesList;
        private ObservableCollection<RuleModel> _rulesList;

        #endregion        
        #region Constructor
        /// <summary>
        /// Backing field for QBParent only. QbParent below is a separate auto-property, so setting
        /// one leaves the other unchanged.
        /// </summary>
        private nint _qbParent = new IntPtr(0);

        private NewRuleRepository()
        {
        }
        #endregion

        #region Publics

        /// <summary>
        /// Created on first read and reused afterwards. The constructor is private, so this is the
        /// only way to obtain the repository.
        /// </summary>
        public static NewRuleRepository Instance
        {
            get
            {
                if (_repository == null)
                {
                    _repository = new NewRuleRepository();
                }
                return _repository;
            }
        }
        
        /// <summary>
        /// Runs the full initialization, then replaces AutoCreateRulesList with a new empty
        /// collection.
        /// </summary>
        public void InitializeRepositoryForAutoRules()
        {
            InitializeRepository();
            AutoCreateRulesList = new ObservableCollection<RuleModel>();            
        }

        /// <summary>
        /// Clears the auto-create list in place, keeping the same collection instance for anyone
        /// bound to it.
        /// </summary>
        public void DisposeAutoCreateRepository()
        {
            if (AutoCreateRulesList != null)
            {
                AutoCreateRulesList.Clear();            
            }
        }

        public void InitializeRepository()
        {            
            PopulateFIAccounts();            
            PopulateStaticLists();
            PopulateRuleList();
        }




        public nint QBParent
        {
            get { return _qbParent; }
            set { _qbParent = value; }
        }

        
        public void ParseRulesXML()
        {    
        }

        public void PopulateStaticLists()
        {
            _descriptionRuleOptions =
                new ObservableCollection<DesciptionRuleOption>();
            // int.Parse throws if the static count text is not a whole number. Ids and resource
            // keys start at 1, so a count of 3 reads DESC_RULE_OPTION_1 to DESC_RULE_OPTION_3.
            var optionCount = int.Parse(RuleStaticData.DescriptionRuleOptionsCount);
            for (var i = 0; i < optionCount; i++)
            {
                var index = i + 1;
                var descriptionOption = new DesciptionRuleOption
                {
                    Id = index,
                    DescriptionRuleOptionName = DisplayStringResources.ResourceManager.GetString("DESC_RULE_OPTION_" + index)
                };
                _descriptionRuleOptions.Add(descriptionOption);
            }

            _actionOptions = new ObservableCollection<ActionOption>();
            optionCount = int.Parse(RuleStaticData.ActionOptionsCount);
            for (var i = 0; i < optionCount; i++)
            {
                var index = i + 1;
                var actionOption = new ActionOption
                {
                    Id = index,
                    ActionOptionName = DisplayStringResources.ResourceManager.GetString("ACTION_OPTION_" + index)
                };
                // Only options whose resource text is exactly "Rename" or "Categorize" are kept.
                // Each keeps its original index as Id, so if option 2 is dropped, the next kept
                // option has Id 3. Every key must resolve, because a null name throws here. Order
                // follows the resource index, and CategorizeAction picks the option at position 1.
                if (actionOption.ActionOptionName.Equals("Rename"))
                {
                    _actionOptions.Add(actionOption);
                }
                else if (actionOption.ActionOptionName.Equals("Categorize"))
                {
                    _actionOptions.Add(actionOption);
                }
            }
        }

    

        /// <summary>
        /// Clears and drops the rules list; the next PopulateRuleList creates a new collection.
        /// </summary>
        public void Dispose()
        {            
            if (_rulesList != null)
            {
                _rulesList.Clear();
            }
            _rulesList = null;            
        }
        #endregion

        public ObservableCollection<DesciptionRuleOption> DescriptionRuleOptions
        {
            get
            {
                return _descriptionRuleOptions;
            }
            set
            {
                if (_descriptionRuleOptions != value)
                {
                    _descriptionRuleOptions = value;
                }
            }
        }


        public nint QbParent
        {
            get;
            set;
        }

        public void PopulateRuleList()
        {
            if (_rulesList == null)
            {
                _rulesList = new ObservableCollection<RuleModel>();
            }
            else
            {
                // The i--, i++ pair leaves i at 0, so each pass removes the first item until Count
                // is 0; with three rules, three passes empty the list. Emptying in place keeps the
                // same collection instance that bound views observe.
                for (var i = 0; i < _rulesList.Count(); i--,i++)
                {
                        var oldRule = _rulesList[i];
                        _rulesList.Remove(oldRule);
                }
            }
            // Empty XML leaves the list empty. If deserialization or a RuleModel constructor
            // throws, the error and the XML are traced, and rules added before the failure stay in
            // the list.
            if (!string.IsNullOrEmpty(rulesXml))
            {
                try
                {
                    var rules = XmlParser.GetXmlDeserializedObject<TxnMappingRules>(rulesXml);
                    if (rules.Items != null)
                    {
                        RuleModel ruleModel;
                        foreach (var rule in rules.Items)
                        {
                            ruleModel = new RuleModel(rule);
                            _rulesList.Add(ruleModel);
                        }
                    }
                }
                catch (Exception ex)
                {                
                    TraceMessage.Error("Couldnt load the incoming xml in Rules" + ex + rulesXml);
                }                
            }
        }

        
        #region Load Data

        /// <summary>
        /// Each call replaces the stored XML and re-initializes the whole repository, rebuilding
        /// every list.
        /// </summary>
        public void LoadData(string strXMLData)
        {
            try
            {
                rulesXml = strXMLData;
            }
            catch (Exception ex)
            {
                TraceMessage.Error("Unable to parse the passed XML from C++: " + ex);                               
            }
            InitializeRepository();
        }
        #endregion

        /// <summary>
        /// Replaces the FI account list with an empty one on every initialization.
        /// </summary>
        public void PopulateFIAccounts()
        {
            _fiAccountList = new ObservableCollection<FIAccount>();            
        }

        public ObservableCollection<FIAccount> FIAccountList
        {
            get { return _fiAccountList; }
            set { _fiAccountList = value; }
        }
        public ObservableCollection<ActionOption> ActionOptions
        {
            get
            {
                return _actionOptions;
            }
            set
            {
                if (_actionOptions != value)
                {
                    _actionOptions = value;
                }
            }
        }
        public ObservableCollection<RuleModel> AutoCreateRulesList
        {
            get
            {
                return _autoCreateRulesList;
            }
            set
            {
                _autoCreateRulesList = value;
            }
        }    

        public ObservableCollection<RuleModel> RulesList
        {
            get
            {
                return _rulesList;
            }
            set
            {
                _rulesList = value;                
            }
        }

    }
}
