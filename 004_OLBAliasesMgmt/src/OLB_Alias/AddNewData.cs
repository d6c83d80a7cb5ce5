/*
 * Holds a parent name, view type, default radio-button choice and new name as plain public fields
 * with no logic.
 */
namespace OLB_Alias
{
    public class AddNewData
    {
        public string strParentName;
        public string strViewType;
        public string strAddNewRadioButtonDefaultSelection;
        public string strNewName;

        public AddNewData()
        {
        }
    }
}
