/*
 * Holds a page link and a list of attachments. OnUrlLink takes the tapped attachment and opens its
 * AttachedUrl with the system launcher.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using System.ComponentModel.DataAnnotations;
using CYBERIO.Invoice;

using Microsoft.Maui.ApplicationModel;

namespace CYBERIO.Invoice.ViewModel
{
    public class PolicyAnnounceWebViewModel : BaseViewModel
    {
        public string UrlLink { get; set; }

        public List<AttachedItem> AttachedLsit { get; set; }

        public ICommand OnUrlLink { get; set; }

        public PolicyAnnounceWebViewModel()
        {
            OnUrlLink = new DelayCommand<AttachedItem>(async (AttachedItem attachedItem)=>
            {
                // AttachedUrl must be an absolute address; the Uri constructor throws on a
                // relative or empty string.
                await Launcher.TryOpenAsync(new Uri(attachedItem.AttachedUrl));
            });
        }
    }
}
