using System.Collections.Generic;
using MIROVIO.Saints.Mobile.Models;

namespace MIROVIO.Saints.Mobile.Comparers
{
    /// <summary>
    /// Firstname comparer.
    /// </summary>
    public class FirstnameComparer : IEqualityComparer<Firstname>
    {
        #region IEqualityComparer implementation        

        public bool Equals(Firstname x, Firstname y)
		{
            // Either argument being null gives false, so even two nulls compare unequal.
            if (x == null || y == null)
            {
                return false;
            }

			// ToLower uses the current culture, and GetHashCode lowers the same way so equal names
			// land in the same hash bucket.
			return x.Name.ToLower() == y.Name.ToLower();
		}

		public int GetHashCode(Firstname obj)
		{
            // A null object or a null Name hashes to 0 instead of throwing.
            return obj?.Name?.ToLower().GetHashCode() ?? 0;
		}

        #endregion          
    }
}
