/*
 * Plain data holders for the home base view: company, product and billing details as strings, plus
 * entitlement lists and owner details. CompanyInfo is filled by XML deserialization in
 * SetCompanyInfo. Its RegisterDays and OwnerInfoDetails are then set by the view model.
 */
using System;
using System.Collections.Generic;

namespace HBUI.ViewModel
{
    public class Entitlement
    {
        public String EntitlementName { get; set; }

        public String EntitlementDesc { get; set; }

        /// <summary>
        /// Held as text like the other members, so a flag here is whatever string the source
        /// supplies.
        /// </summary>
        public String EntitlementEnabled  { get; set; }

        public String EntitlementLinkId { get; set; }     
    }

    public class OwnerInfo
    {
        public String OwnerName {get;set;}
    }

    public class CompanyInfo
    {
        public String CompName { get; set; }
        public String IntuitAcctEmail { get; set; }
        public String IntuitAcctUserId { get; set; }
        public String QBVersion { get; set; }
        public String QBLicenseNum { get; set; }
        public String QBProductNum {get;set;}
        public String QBRegistration { get; set; }
        public String QBEntitledTo { get; set; }

        //Company info     
        public String CompAddr { get; set; }
        public String CompEmail { get; set; }
        public String CompPhoneNum { get; set; }
        public String CompFaxNum { get; set; }
        public String CompWebsite { get; set; }
        public String LegalName { get; set; }
        public String LegalAddr { get; set; }
        public String TaxId { get; set; }
        public String SSNId { get; set; }
        public String IncomeTaxFormNum { get; set; }
        public String IncomeTaxYear { get; set; }
        public String PayrollContact { get; set; }

        public String HasRefreshCompleted { get; set; }

        public List<HBServiceEngine.srvMetaData> HBEntitlements { get; set;}

        public List<HBServiceEngine.srvMetaData> HBRecommendedEntitlements { get; set; }

        /// <summary>
        /// Created on demand by initializeOwnerInfo when null, then given a name built from the
        /// billing profile.
        /// </summary>
        public OwnerInfo OwnerInfoDetails { get; set; }

        public String CardStatus { get; set; }
        public String CardExpDate { get; set; }
        public String BillingAddress { get; set; }

        /// <summary>
        /// SetCompanyInfo overwrites this right after deserialization, so any value carried in the
        /// XML is replaced.
        /// </summary>
        public string RegisterDays { get; set; }    
     
    }
}
