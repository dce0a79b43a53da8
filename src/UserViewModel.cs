/*
 * Holds a user's identifier and display name for binding. UserId is fixed after construction,
 * while DisplayName raises PropertyChanged on every set so that bound views refresh.
 */
using System.ComponentModel;

namespace DCv2
{
    //*********************************************
    //* FW_UserViewModel class
    //*********************************************
    public class UserViewModel : INotifyPropertyChanged //FW_UserViewModel class
    {
        private string displayName;
        public UserViewModel(string userId, string displayName)
        {
            UserId = userId;
            this.displayName = displayName;
        }
        public event PropertyChangedEventHandler PropertyChanged;
        public string UserId { get; private set; }
        public string DisplayName
        {
            get => displayName;
            set
            {
                displayName = value;
                // Raised even when the new value equals the old one; the constructor sets the
                // field directly, so no event fires during construction.
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("DisplayName"));
                }
            }
        }
    }
}
