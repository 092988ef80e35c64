/*
 * Holds a fixed list of three sample bank entries. When one is tapped, it opens that entry's
 * address in a map through a platform-specific URL.
 */
using System;
using System.Collections.Generic;
using System.Net;

namespace CYBERIO.Invoice.ViewModel
{
    public class TestLocationsViewModel: BaseViewModel
    {
        public System.Windows.Input.ICommand OnClicked { get; set; }

        /// <summary>
        /// The first and third entries are identical, so the list can hold duplicates.
        /// </summary>
        public List<CYBERIO.Invoice.TestItem> List { get; set; } = new List<CYBERIO.Invoice.TestItem>() {
        
        new CYBERIO.Invoice.TestItem() {
            BankAddr="台北市範例區測試路1號",
            BankName="範例銀行",
            BankNumber="20000000"
        },
        new CYBERIO.Invoice.TestItem()
        {
            BankAddr="台北市範例區示範路2號",
            BankName="示範銀行",
            BankNumber="20000000"
        },
        new CYBERIO.Invoice.TestItem()
        {
            BankAddr="台北市範例區測試路1號",
            BankName="範例銀行",
            BankNumber="20000000"
        }
        
        };

        public TestLocationsViewModel()
        {
            string addr = "";

            OnClicked = new DelayCommand((items) =>
            {
                // The command parameter must be a TestItem; any other type throws
                // InvalidCastException here.
                CYBERIO.Invoice.TestItem item = (CYBERIO.Invoice.TestItem)items;
                if (Device.RuntimePlatform == "iOS")
                {
                    // UrlEncode turns spaces into plus signs, so an address text "Road 12" becomes
                    // q=Road+12. iOS gets a web maps link, Android gets a geo URI, and any other
                    // platform opens nothing.
                    addr = String.Format("http://maps.google.com/?q={0}",WebUtility.UrlEncode(item.BankAddr));
                    Microsoft.Maui.ApplicationModel.Launcher.TryOpenAsync(new Uri(addr));
                }
                else if (Device.RuntimePlatform == "Android")
                {
                    addr = String.Format("geo:0,0?q={0}", WebUtility.UrlEncode(item.BankAddr));
                    Microsoft.Maui.ApplicationModel.Launcher.TryOpenAsync(new Uri(addr));
                }
            });
        }
    }
}
