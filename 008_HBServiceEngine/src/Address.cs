/*
 * Holds one address as nine plain strings, and every setter stores the value and then notifies,
 * with no check for an unchanged value, so assigning the same value still raises a change.
 */
using ManagedCommon.BusienssObjects;

namespace HBServiceEngine
{
    /// <summary>
    /// A billing or shipping address in the billing dialog; each change is raised under the
    /// property's name.
    /// </summary>
    public class Address : BusinessBase
    {
        /// <summary>
        /// The fields start null, not empty, so any property reads as null until its setter runs.
        /// </summary>
        private string _firstName, _lastName, _companyName, _address1, _address2, _city, _state, _zip, _phone;

        /// <summary>
        /// Each setter stores before it notifies, so a handler reading the property gets the new
        /// value; when a property is renamed, its notify string must be renamed to match.
        /// </summary>
        public string FirstName { get { return _firstName; } set { _firstName = value; NotifyPropertyChanged("FirstName"); } }
        public string LastName { get { return _lastName; } set { _lastName = value; NotifyPropertyChanged("LastName"); } }
        public string CompanyName { get { return _companyName; } set { _companyName = value; NotifyPropertyChanged("CompanyName"); } }
        public string Address1 { get { return _address1; } set { _address1 = value; NotifyPropertyChanged("Address1"); } }
        public string Address2 { get { return _address2; } set { _address2 = value; NotifyPropertyChanged("Address2"); } }
        public string City { get { return _city; } set { _city = value; NotifyPropertyChanged("City"); } }
        public string State { get { return _state; } set { _state = value; NotifyPropertyChanged("State"); } }
        public string Zip { get { return _zip; } set { _zip = value; NotifyPropertyChanged("Zip"); } }
        public string Phone { get { return _phone; } set { _phone = value; NotifyPropertyChanged("Phone"); } }
    }
}
