/*
 * A base for view models that raises PropertyChanged for its busy flag and title, and lets
 * subclasses raise it for their own properties through NotifyPropertyChanged.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace EvbeRix.ViewModels
{
    public class BaseViewModel : INotifyPropertyChanged
    {
        bool isBusy;
        string title;

        public bool IsBusy
        {
            get { return isBusy; }
            set
            {
                // The event fires on every set, even when the value is unchanged, so bound views
                // refresh each time.
                isBusy = value;
                NotifyPropertyChanged();
            }
        }

        public string Title
        {
            get { return title; }
            set
            {
                title = value;
                NotifyPropertyChanged();
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Without a name, the calling property's own name is raised.
        /// </summary>
        public void NotifyPropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
