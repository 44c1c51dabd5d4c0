// Stand-in for Soomla's VirtualItemNotFoundException and InsufficientFundsException (Soomla Unity store, not
// available here).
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

    public class InsufficientFundsException : Exception
    {
        public InsufficientFundsException(string itemId)
            : base("You tried to buy with itemId: " + itemId + " but you don't have enough funds to buy it.")
        {
        }
    }
}
