using LanvaRen.ViewModels.BaseViewModels;
using System;
using System.Collections.Generic;
using System.IO;

namespace LanvaRen.ViewModels.FolderSelection
{
    /// <summary>
    /// Keeps the network locations that were verified, so that the network path dialog offers
    /// them again, and the selected one.
    /// </summary>
    public class NetworkWindowViewModel : BaseViewModel
    {
        /// <summary>
        /// The ini file, in the common folder, that holds a section for each network location.
        /// </summary>
        public const string MapDetailsFile = "MapDetails.ini";

        /// <summary>
        /// Keeps a network location's user name, password and type under its path.
        /// </summary>
        public void SaveMapDetails(string path, string userName, string password, string type)
        {
            string folder = AppPath + IBCOMMON + "\\";
            ObjUtil.WriteUserProfile(folder, MapDetailsFile, path, "USERNAME", userName);
            ObjUtil.WriteUserProfile(folder, MapDetailsFile, path, "PASSWORD", password);
            ObjUtil.WriteUserProfile(folder, MapDetailsFile, path, "TYPE", type);
        }

        /// <summary>
        /// Returns the saved network locations: each path with its keys and values.
        /// </summary>
        public Dictionary<string, Dictionary<string, string>> GetMapDetails()
        {
            var details = new Dictionary<string, Dictionary<string, string>>();
            try
            {
                string file = Path.Combine(AppPath + IBCOMMON + "\\", MapDetailsFile);
                Dictionary<string, string> section = null;
                foreach (string line in File.Exists(file) ? File.ReadAllLines(file) : new string[0])
                {
                    if (line.StartsWith("[") && line.EndsWith("]"))
                    {
                        section = new Dictionary<string, string>();
                        details[line.Substring(1, line.Length - 2)] = section;
                    }
                    else if (section != null && line.Contains("="))
                    {
                        section[line.Substring(0, line.IndexOf('='))] = line.Substring(line.IndexOf('=') + 1);
                    }
                }
            }
            catch (Exception ex)
            {
                ObjUtil.Write_UITrace("Error in NetworkWindowViewModel.GetMapDetails: " + ex.Message);
            }
            return details;
        }

        /// <summary>
        /// Makes the path the selected network location.
        /// </summary>
        public void SelectCommandExecute(string path)
        {
            ObjUtil.WriteUserProfile(AppPath + IBCOMMON + "\\", IBWINIDRIVEINI, ELMERAIDRIVE, "NETWORKLOCATION", path);
        }
    }
}
