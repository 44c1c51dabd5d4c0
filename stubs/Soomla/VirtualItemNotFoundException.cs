// Stand-in for Soomla's VirtualItemNotFoundException (Soomla Unity store, not available here).
using System;

namespace Soomla
{
    public class VirtualItemNotFoundException : Exception
    {
        public VirtualItemNotFoundException(string lookupBy, string lookupVal)
            : base("Virtual item was not found when searching with " + lookupBy + "=" + lookupVal)
        {
        }
    }
}
