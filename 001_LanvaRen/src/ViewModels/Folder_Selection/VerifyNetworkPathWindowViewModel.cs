using LanvaRen.ViewModels.BaseViewModels;
using LanvaRen.ViewModels.Commands;
using LanvaRen.ViewModels.FolderSelection;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Controls;

namespace LanvaRen.ViewModels.Folder_Selection
{
    /// <summary>
    /// View model of the network path dialog: it offers the saved locations, checks a UNC path
    /// with a user name and password, and saves it once connected.
    /// </summary>
    public class VerifyNetworkPathWindowViewModel : BaseViewModel
    {
        #region Private Variables
        private string uncPath;
        private string userName;
        private string promptText;
        private bool isResetBtnEnabled;
        private Dictionary<string, Dictionary<string, string>> mapDetails = new Dictionary<string, Dictionary<string, string>>();
        #endregion

        #region Events
        /// <summary>
        /// Raised with the password the window's PasswordBox must show.
        /// </summary>
        public event EventHandler<string> OnVerifyPasswordChanged;
        public event Action CloseNetworkPopup;
        public event Action UpdateClosedStatus;
        public event Action ClearComboBoxSelectedItem;
        #endregion

        #region Public Properties
        /// <summary>
        /// Gets the path of the latest successful validation.
        /// </summary>
        public static string strNewUNC { get; private set; }

        public ObservableCollection<string> UNCPathList { get; private set; } = new ObservableCollection<string>();

        public RelayCommand ValidateCommand { get; private set; }

        public RelayCommand ResetCommand { get; private set; }

        /// <summary>
        /// Gets or sets the text of the saved-locations combo box.
        /// </summary>
        public string UncPathSelected { get; set; }

        public string UNCPath
        {
            get { return uncPath; }
            set
            {
                uncPath = value;
                RaisePropertyChanged("UNCPath");
                RaisePropertyChanged("IsValidateBtnEnabled");
            }
        }

        public string UserName
        {
            get { return userName; }
            set
            {
                userName = value;
                RaisePropertyChanged("UserName");
                RaisePropertyChanged("IsValidateBtnEnabled");
            }
        }

        /// <summary>
        /// Gets or sets the text shown in txtPrompt.
        /// </summary>
        public string PromptText
        {
            get { return promptText; }
            set
            {
                promptText = value;
                RaisePropertyChanged("PromptText");
            }
        }

        /// <summary>
        /// Gets whether a path and a user name are given.
        /// </summary>
        public bool IsValidateBtnEnabled
        {
            get { return !string.IsNullOrEmpty(UNCPath) && !string.IsNullOrEmpty(UserName); }
        }

        public bool IsResetBtnEnabled
        {
            get { return isResetBtnEnabled; }
            set
            {
                isResetBtnEnabled = value;
                RaisePropertyChanged("IsResetBtnEnabled");
            }
        }
        #endregion

        public VerifyNetworkPathWindowViewModel()
        {
            ValidateCommand = new RelayCommand(o => ValidateCommandExecute(o), o => IsValidateBtnEnabled);
            ResetCommand = new RelayCommand(o => ResetCommandExecute());
        }

        #region Public Methods
        /// <summary>
        /// Offers the saved network locations and removes a cancel marker left by an earlier
        /// validation.
        /// </summary>
        public void NetworkPath_Load()
        {
            try
            {
                mapDetails = NetworkDetails.GetMapDetails();
                UNCPathList = new ObservableCollection<string>(mapDetails.Keys);
                RaisePropertyChanged("UNCPathList");
                File.Delete(ObjUtil.APPDATA_PATH + IBCOMMON + "\\MapTrmn.txt");
            }
            catch (Exception ex)
            {
                ObjUtil.Write_UITrace("Error in VerifyNetworkPathWindowViewModel.NetworkPath_Load: " + ex.Message);
            }
        }

        /// <summary>
        /// Fills the path, user name and password of the saved location picked in the combo box.
        /// </summary>
        public void SelectedIndexChanged()
        {
            if (UncPathSelected != null && mapDetails.TryGetValue(UncPathSelected, out Dictionary<string, string> details))
            {
                UNCPath = UncPathSelected;
                details.TryGetValue("USERNAME", out string savedUserName);
                details.TryGetValue("PASSWORD", out string savedPassword);
                UserName = savedUserName;
                OnVerifyPasswordChanged?.Invoke(this, savedPassword ?? string.Empty);
            }
        }

        /// <summary>
        /// Connects to the path with the PasswordBox's password; on success saves the location
        /// and closes the dialog, else shows what went wrong.
        /// </summary>
        public async void ValidateCommandExecute(object passwordBox)
        {
            try
            {
                string password = ((PasswordBox)passwordBox).Password;
                if (string.IsNullOrEmpty(UNCPath) || string.IsNullOrEmpty(UserName) || string.IsNullOrEmpty(password))
                {
                    PromptText = string.IsNullOrEmpty(UNCPath) ? "Enter the network path." :
                                 string.IsNullOrEmpty(UserName) ? "Enter the user name." : "Enter the password.";
                    return;
                }
                PromptText = string.Empty;
                List<string> listError = new List<string>();
                string newUncPath = string.Empty;
                bool result = false;
                // The check runs on its own thread, and the wait yields the UI thread, so that
                // AbortValidation's marker stops the wait.
                Thread loadThread = new Thread(delegate () { result = ObjUtil.CheckNetUseCommand(UNCPath, UserName, password, ref listError, ref newUncPath, ""); });
                loadThread.Start();
                while (loadThread.IsAlive)
                {
                    if (File.Exists(ObjUtil.APPDATA_PATH + IBCOMMON + "\\MapTrmn.txt"))
                    {
                        ObjUtil.Write_UITrace("VerifyNetworkPath: validation cancelled");
                        return;
                    }
                    await Task.Delay(100);
                }
                if (result)
                {
                    strNewUNC = newUncPath;
                    NetworkDetails.SaveMapDetails(UNCPath, UserName, password, "Network");
                    UpdateClosedStatus?.Invoke();
                    CloseNetworkPopup?.Invoke();
                }
                else
                {
                    PromptText = string.Join(Environment.NewLine, listError);
                }
            }
            catch (Exception ex)
            {
                ObjUtil.Write_UITrace("Error in VerifyNetworkPathWindowViewModel.ValidateCommandExecute: " + ex.Message);
            }
        }

        /// <summary>
        /// Writes the cancel marker, so a running validation stops waiting.
        /// </summary>
        public void AbortValidation()
        {
            Directory.CreateDirectory(ObjUtil.APPDATA_PATH + IBCOMMON);
            File.WriteAllText(ObjUtil.APPDATA_PATH + IBCOMMON + "\\MapTrmn.txt", string.Empty);
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Gets a view model of the saved network locations under this one's folders.
        /// </summary>
        private NetworkWindowViewModel NetworkDetails
        {
            get { return new NetworkWindowViewModel { AppPath = AppPath, IBCOMMON = IBCOMMON, ObjUtil = ObjUtil }; }
        }

        private void ResetCommandExecute()
        {
            UNCPath = string.Empty;
            UserName = string.Empty;
            OnVerifyPasswordChanged?.Invoke(this, string.Empty);
            ClearComboBoxSelectedItem?.Invoke();
        }
        #endregion
    }
}
