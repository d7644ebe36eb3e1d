/*
 * Two directory nodes count as equal when both their full path and tree level match, and the hash
 * is built from the same two values.
 */
using System.Collections.Generic;

namespace LanvaRen.ViewModels.FolderSelection
{
    public class DirectoryNodeEqualityComparer : IEqualityComparer<DirectoryNodeViewModel>
    {
        public bool Equals(DirectoryNodeViewModel x, DirectoryNodeViewModel y)
        {
            if (x.FullPath == y.FullPath && x.Level == y.Level)
            {
                return true;
            }
            return false;
        }

        public int GetHashCode(DirectoryNodeViewModel obj)
        {
            //Check whether the object is null
            if (obj == null) return 0;

            // Joins path and level into one string, so C:\Data at level 2 hashes the string
            // C:\Data2.
            return (obj.FullPath + obj.Level).GetHashCode();  
        }
    }
}
