using System;

namespace CYBERIO.Invoice
{
    /// <summary>
    /// Lets a list whose items can be reordered tell its view.
    /// </summary>
    public interface IOrderable
    {
        /// <summary>
        /// Raised when an item's position changes so the view can refresh.
        /// </summary>
        event EventHandler OrderChanged;
        /// <summary>
        /// Interface to update the view when 
        /// the order of an correspodning item object has been ordered
        /// </summary>
        /// <param name="oldIndex">The original order</param>
        /// <param name="newIndex">The new order</param>
        void ChangeOrdinal(int oldIndex, int newIndex);
    }
}
