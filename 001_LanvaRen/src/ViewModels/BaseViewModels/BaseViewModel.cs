using GarviNix.Utility;
using IDComponent.AppResource;
using System;
using System.ComponentModel;

namespace LanvaRen.ViewModels.BaseViewModels
{
    /// <summary>
    /// Base of the view models: property change notification, the utility object and the product's
    /// folder and settings names.
    /// </summary>
    public class BaseViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Gets or sets the app data folder, ending with a separator.
        /// </summary>
        public string AppPath { get; set; } = Util.GetLocalPath();

        /// <summary>
        /// Gets or sets the name of the common subfolder under the app data folder.
        /// </summary>
        public string IBCOMMON { get; set; } = ResourceDictionary.Resources.GetResource("IBCOMMON");

        /// <summary>
        /// Gets the name of the settings ini file.
        /// </summary>
        public string IBWINIDRIVEINI { get; } = ResourceDictionary.Resources.GetResource("IBWINIDRIVEINI");

        /// <summary>
        /// Gets the product's folder name, also the section of its settings.
        /// </summary>
        public string ELMERAIDRIVE { get; } = ResourceDictionary.Resources.GetResource("ELMERAIDRIVE");

        /// <summary>
        /// Gets or sets the utility object, made on the app data folder.
        /// </summary>
        public Util ObjUtil { get; set; }

        public BaseViewModel()
        {
            ObjUtil = new Util(AppPath, AppDomain.CurrentDomain.BaseDirectory);
        }

        /// <summary>
        /// Tells the bindings that a property changed.
        /// </summary>
        public void RaisePropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
