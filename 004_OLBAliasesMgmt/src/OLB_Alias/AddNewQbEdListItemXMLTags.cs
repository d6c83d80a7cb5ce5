/*
 * Supplies fixed XML tag strings for an add-new request. The constructor fills a
 * NameValueCollection once, mapping short keys to opening and closing tags, and each getter
 * returns one entry by its key. The tags nest as root, then header, then parent-name, view-type,
 * default-view and user-input pairs, closed by footer and end root. The getters only return tags,
 * so any text placed between them must be built and escaped by the caller.
 */
using System.Collections.Specialized;

namespace OLB_Alias
{
    public class AddNewQBEdListItemXMLTags
    {       
        /// <summary>
        /// Maps each key to its tag. Each key is added once, so the indexer returns a single tag.
        /// Repeated Add calls on one key would instead make it return a comma-joined list.
        /// </summary>
        private NameValueCollection m_AddNewQBEdListItemXMLTags;

        public AddNewQBEdListItemXMLTags()
        {
            m_AddNewQBEdListItemXMLTags = new NameValueCollection();

            // Keys must match the literal names used by the getters below. A misspelt key makes
            // the NameValueCollection indexer return null instead of throwing.
            m_AddNewQBEdListItemXMLTags.Add("Root","<QBAddNew>");
            m_AddNewQBEdListItemXMLTags.Add("Header","<AddNewQBEdlistItem>");
            m_AddNewQBEdListItemXMLTags.Add("BeginParentName","<ParentName>");
            m_AddNewQBEdListItemXMLTags.Add("BeginViewType","<ViewType>");
            m_AddNewQBEdListItemXMLTags.Add("BeginDefaultView","<DefaultView>");
            m_AddNewQBEdListItemXMLTags.Add("BeginUserInput","<UserInput>");
            m_AddNewQBEdListItemXMLTags.Add("EndParentName","</ParentName>");
            m_AddNewQBEdListItemXMLTags.Add("EndViewType","</ViewType>");
            m_AddNewQBEdListItemXMLTags.Add("EndDefaultView", "</DefaultView>");
            m_AddNewQBEdListItemXMLTags.Add("EndUserInput", "</UserInput>");            
            m_AddNewQBEdListItemXMLTags.Add("Footer","</AddNewQBEdlistItem>");
            m_AddNewQBEdListItemXMLTags.Add("EndRoot","</QBAddNew>");
        }

        public string GetRootTag() 
        {
            return m_AddNewQBEdListItemXMLTags["Root"];
        }

        public string GetEndRootTag() 
        {
            return m_AddNewQBEdListItemXMLTags["EndRoot"];
        }
     
        public string GetHeaderTag() 
        {
            return m_AddNewQBEdListItemXMLTags["Header"];
        }

        public string GetBeginParentNameTag()
        {
            return m_AddNewQBEdListItemXMLTags["BeginParentName"];
        }

        public string GetEndParentNameTag()
        {
            return m_AddNewQBEdListItemXMLTags["EndParentName"];
        }

        public string GetBeginViewTypeTag() 
        {
            return m_AddNewQBEdListItemXMLTags["BeginViewType"];
        }

        public string GetEndViewTypeTag()
        {
            return m_AddNewQBEdListItemXMLTags["EndViewType"];
        }

        public string GetBeginDefaultViewTag()
        {
            return m_AddNewQBEdListItemXMLTags["BeginDefaultView"];
        }

        public string GetEndDefaultViewTag()
        {
            return m_AddNewQBEdListItemXMLTags["EndDefaultView"];
        }

        public string GetBeginUserInputTag()
        {
            return m_AddNewQBEdListItemXMLTags["BeginUserInput"];
        }

        public string GetEndUserInputTag()
        {
            return m_AddNewQBEdListItemXMLTags["EndUserInput"];
        }

        public string GetFooterTag() 
        {
            return m_AddNewQBEdListItemXMLTags["Footer"];
        }       
    }
}
