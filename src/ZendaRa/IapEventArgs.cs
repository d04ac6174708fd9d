using System;

namespace ZendaRa
{
    /// <summary>
    /// The result of a store purchase, posted with XJEventType.IAP_EVENT.
    /// </summary>
    public class IapEventArgs : EventArgs
    {
        public bool Success { get; private set; }
        public IapProduct IapProduct { get; private set; }

        public IapEventArgs(bool success, IapProduct iapProduct)
        {
            Success = success;
            IapProduct = iapProduct;
        }
    }
}
