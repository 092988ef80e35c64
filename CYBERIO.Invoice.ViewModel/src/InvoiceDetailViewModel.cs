/*
 * Turns one invoice into detail rows. The constructor passes the InvoiceItem to the base and
 * stores it in Data. GetConnectionData then wraps each InvoiceDetail in an
 * InvoiceDetailItemViewModel and counts the lines, and OnAddresss hands an address string to the
 * device service's OpenGoogleMap.
 */
using Microsoft.Maui.ApplicationModel;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;

namespace CYBERIO.Invoice.ViewModel
{
    /// <summary>
    /// 發票明細項目
    /// </summary>
    public class InvoiceDetailItemViewModel : BaseViewModel
    {
        /// <summary>
        /// 商品名稱
        /// </summary>
        public string ProductName { get; set; }

        /// <summary>
        /// 單價
        /// </summary>
        public decimal? Price { get; set; }


        /// <param name="item"></param>
        public InvoiceDetailItemViewModel(InvoiceDetail item)
        {
            // The quantity is appended in brackets, so a description of Tea with quantity 2 shows
            // as "Tea(2)"; Price is the line Amount and may be null.
            this.ProductName = $"{item.Description}({item.Quantity})";
            this.Price = item.Amount;
        }
    }

    /// <summary>
    /// 發票明細
    /// </summary>
    public class InvoiceDetailViewModel : BaseViewModel
    {
        private List<InvoiceDetailItemViewModel> detail;

        /// <summary>
        /// 導引
        /// </summary>
        public ICommand OnAddresss { get; set; }

        private InvoiceItem data;
        /// <summary>
        /// 資料
        /// </summary>
        public InvoiceItem Data
        {
            get
            {
                return data;
            }
            set
            {
                data = value;
                this.RaisePropertyChange("Data");
            }
        }

        /// <summary>
        /// 細項清單
        /// </summary>
        public List<InvoiceDetailItemViewModel> Detail
        {
            get
            {
                return detail;
            }
            set
            {
                detail = value;
                this.RaisePropertyChange("Detail");
            }
        }

        public string PrizePeriod { get; set; }

        private int totalUnit;
        /// <summary>
        /// 共計幾件商品
        /// </summary>
        public int TotalUnit
        {
            get
            {
                return totalUnit;
            }
            set
            {
                totalUnit = value;
                this.RaisePropertyChange("TotalUnit");
            }
        }

        /// <summary>
        /// 建構子
        /// </summary>
        public InvoiceDetailViewModel(InvoiceItem item):base(item)
        {
            this.Data = item;

            // The address is the command parameter.
            this.OnAddresss = new DelayCommand<string>((address) =>
            {
                UnityContext
                .DeviceService
                .OpenGoogleMap(address);
            });
        }

        protected override void GetConnectionData(object arg)
        {
            base.GetConnectionData(arg);

            // TotalUnit is the number of detail lines, not the summed quantities: lines with
            // quantities 3 and 1 give 2. Data and its Details must be non-null here.
            this.TotalUnit = Data.Details.Count;
            Detail = Data.Details.Select(c => new InvoiceDetailItemViewModel(c)).ToList();
            // Rows are built synchronously, so loading is cleared as soon as they are set.
            IsLoading = false;
        }
    }
}
