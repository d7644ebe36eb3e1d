/*
 * View model holding a sync flag; the setter stores the value and raises change notification only
 * when it actually changes, and each such change also sets fromSyncStatus to true.
 */
using LanvaRen.ViewModels.BaseViewModels;

namespace LanvaRen.ViewModels
{
    public class CloudDriveCommon : BaseViewModel
    {
        private bool syncStatus = false;
        private bool fromSyncStatus = false;

        public bool SyncStatus
        {
            get { return syncStatus; }
            set
            {
                if (syncStatus != value)
                {
                    syncStatus = value;
                    fromSyncStatus = true;
                    RaisePropertyChanged("SyncStatus");
                }
            }
        }

    }
}
