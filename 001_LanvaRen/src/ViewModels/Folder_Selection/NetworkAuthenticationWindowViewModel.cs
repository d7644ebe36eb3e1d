/*
 * Collects a username and password for a network server path, checks them off the UI thread, and
 * reports the outcome through events. The constructor stores the path and deletes any leftover
 * MapTrmn.txt marker in the app data folder, because that file appearing is what makes
 * ValidateCredentials stop waiting. Validate lazily wraps ValidateCredentials in a RelayCommand,
 * and the view passes its PasswordBox as the command parameter. On success the new UNC path is
 * published to ObjUtil and the credentials are saved through NetworkWindowViewModel.
 */
using IDComponent.AppResource;
using LanvaRen.ViewModels.BaseViewModels;
using LanvaRen.ViewModels.Commands;
using LanvaRen.ViewModels.FolderSelection;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Interop;

namespace LanvaRen.ViewModels.Folder_Selection
{
    public class NetworkAuthenticationWindowViewModel : BaseViewModel
    {

        private RelayCommand validate;
        public string ValidateSuccess { get; set; }
        public RelayCommand Validate
        {
            get
            {
                if (validate == null)
                {
                    validate = new RelayCommand(ValidateCredentials);
                }
                return validate;
            }

            set
            {
                validate = value;
            }
        }

        /// <summary>
        /// Raised with true after a successful check, and with false when the check fails or
        /// throws; missing input only sets ErrorMesg and raises nothing.
        /// </summary>
        public delegate void NetworkWindowAuthenticationClose(bool isSuccess);
        public event NetworkWindowAuthenticationClose NetworkWindowAuthentication;

        public string strserverName { get; set; }

        private Thread loadThread;
        private string errorMesg;
        private string username;


        public string ErrorMesg
        {
            get { return errorMesg; }
            set
            {
                errorMesg = value;
                RaisePropertyChanged("ErrorMesg");
            }
        }

        public string Username
        {
            get { return username; }
            set
            {
                username = value;
                RaisePropertyChanged("Username");
            }
        }

        /// <summary>
        /// Raised only on success, just before NetworkWindowAuthentication.
        /// </summary>
        public event Action<bool> updateSuccess;
        public NetworkAuthenticationWindowViewModel(string serverName)
        {
            strserverName = serverName;
            IBCOMMON = ResourceDictionary.Resources.GetResource("IBCOMMON");
            // Clears a marker left from an earlier attempt so the polling loop in
            // ValidateCredentials does not stop at once.
            if (File.Exists(ObjUtil.APPDATA_PATH + IBCOMMON + "\\MapTrmn.txt"))
            {
                File.Delete(ObjUtil.APPDATA_PATH + IBCOMMON + "\\MapTrmn.txt");
            }
        }

        //user Validate Credentials
        private async void ValidateCredentials(object obj)
        {
            try
            {
                // A null command parameter leaves the method without any message or event.
                if (obj != null)
                {
                    var pb = (PasswordBox)obj;
                    string password = pb.Password;
                    if (string.IsNullOrEmpty(Username))
                    {
                        ErrorMesg = "Enter host username.";
                        return;
                    }

                    if (string.IsNullOrEmpty(password))
                    {
                        ErrorMesg = "Enter host password.";
                        return;
                    }

                    // Reduces the path to its host root: \\host\share\dir loses two characters to
                    // become host\share\dir, is cut at the first backslash to host, and becomes
                    // \\host again; a path shorter than two characters makes Substring throw into
                    // the catch.
                    string server = strserverName;
                    server = server.Substring(2);
                    
                    if (server.Contains(@"\"))
                    {
                        server = server.Substring(0, server.IndexOf(@"\"));
                    }

                    server = @"\\" + server;

                    List<string> listError = new List<string>();
                    string newUncPath = string.Empty;
                    bool result = false;
                    // result is captured by the lambda and written by the worker thread, then read
                    // once the loop ends.
                    loadThread = new Thread(delegate () { result = ObjUtil.CheckNetUseCommand(server, Username, password, ref listError, ref newUncPath, ""); });
                    loadThread.Start();
                    // Polls every 100 ms without holding the UI thread. Breaking out on the marker
                    // file does not stop the thread, and result stays false unless the thread
                    // already finished.
                    while (loadThread.IsAlive)
                    {
                        if (File.Exists(ObjUtil.APPDATA_PATH + IBCOMMON + "\\MapTrmn.txt"))
                        {
                            ObjUtil.Write_UITrace("CredentialsForNetwork: Constants.MapTerminationFile File Exists terminating thread");
                            break;
                        }
                        await Task.Delay(100);
                    }
                    if (result)
                    {
                        ObjUtil.newPathUNC = newUncPath;
                        ObjUtil.Write_UITrace("Connected to the server: " + newUncPath);
                        updateSuccess?.Invoke(true);
                        NetworkWindowAuthentication?.Invoke(true);
                        var networkWindowVM = new NetworkWindowViewModel();
                        // Saves strserverName as given, not the reduced host root, together with
                        // the entered credentials.
                        networkWindowVM.SaveMapDetails(strserverName, Username, password, "Network");
                    }
                    else
                    {
                        NetworkWindowAuthentication?.Invoke(false);
                    }
                }
            }
            catch (Exception ex)
            {
                ObjUtil.Write_UITrace("Error in NetworkAuthenticationWindowViewModel.ValidateCredentials: " + ex.Message);
                // An async void method has no caller to rethrow to, so failures are logged and
                // reported as a false close.
                NetworkWindowAuthentication?.Invoke(false);
            }
        }
    }
}
