/*
 * Holds an ordered list of invoice periods with a cursor, and exposes the current item's text and
 * value plus whether the cursor can move back or forward. Instances come only from two factories:
 * one builds the list from the prize data returned by the invoice service, the other from the
 * periods given by PeriodContext. Both then place the cursor with SetCurrent. Every move goes
 * through SetData, which copies the item at currentIndex into the bound properties and recomputes
 * both navigation flags.
 */
using Newtonsoft.Json;
using System.Net.Mail;

namespace CYBERIO.Invoice.ViewModel
{
    public class ChangeMonthViewModel : BaseViewModel
    {
        #region Field

        string? currentText;
        string? currentValue;
        bool canGoPrevious;
        bool canGoNext;
        int currentIndex;

        #endregion Field

        #region Property

        public List<ChangeMonthItem> Items { get; set; }
        public string? CurrentValue
        {
            get
            {
                return currentValue;
            }
            set
            {
                currentValue = value;
                RaisePropertyChange("CurrentValue");
            }
        }
        public string? CurrentText
        {
            get
            {
                return currentText;
            }
            set
            {
                currentText = value;
                RaisePropertyChange("CurrentText");
            }
        }
        public ChangeMonthItem CurrentItem => Items[currentIndex];
        public bool CanGoPrevious
        {
            get
            {
                return canGoPrevious;
            }
            set
            {
                canGoPrevious = value;
                RaisePropertyChange("CanGoPrevious");
            }
        }
        public bool CanGoNext
        {
            get
            {
                return canGoNext;
            }
            set
            {
                canGoNext = value;
                RaisePropertyChange("CanGoNext");
            }
        }

        #endregion Property

        #region Constructor


        /// <summary>
        /// Private, so instances are built only through CreateByAwardDate or CreateByMyInvoiceDate.
        /// </summary>
        private ChangeMonthViewModel() { }

        #endregion Constructor

        #region Method

        public void GoNextMonth()
        {
            if (CanGoNext)
            {
                currentIndex++;
                SetData();
            }
        }
        /// <summary>
        /// Takes the index as given; SetData updates the bound values only if the index is not past
        /// the last item.
        /// </summary>
        public void GoDesignateMonth(int index)
        {

            currentIndex = index;
            SetData();

        }
        public void GoPreviousMonth()
        {
            if (CanGoPrevious)
            {
                currentIndex--;
                SetData();
            }
        }

        private void SetCurrent(string value)
        {
            // SingleOrDefault throws if two items share the value; no match leaves the cursor and
            // the bound values unchanged.
            ChangeMonthItem? item = Items.SingleOrDefault(c => c.Value == value);
            if (item != null)
            {
                currentIndex = Items.IndexOf(item);
                SetData();
            }
        }

        void SetData()
        {
            // An index past the end is ignored, and the previous text, value and flags stay in
            // place.
            if (Items != null && currentIndex <= Items.Count - 1)
            {
                var item = Items[currentIndex];
                CurrentText = item.Text;
                CurrentValue = item.Value;
                // With three items, index 0 gives CanGoPrevious false and CanGoNext true; index 2
                // gives the reverse.
                CanGoPrevious = currentIndex != 0;
                CanGoNext = currentIndex != Items.Count - 1;
            }
        }

        #endregion Method

        #region Create

        /// <summary>
        /// 建立發票月份清單
        /// </summary>
        /// <returns></returns>
        public static ChangeMonthViewModel CreateByAwardDate()
        {
            // The async work runs on a thread-pool task and the caller blocks on its result, which
            // keeps the factory synchronous.
            var result = Task.Run(async () =>
            {
                var model = new ChangeMonthViewModel();
                model.Items = new List<ChangeMonthItem>();
                List<PrizeInfo> prizeList = new List<PrizeInfo>();
                await model.SetCheckPrizeFlag();
                var res = await ServiceContext.InvoiceService.GetPrize(new GetPrizeDataParams { ChkConnect = false, UserInfo =  model.CurrentUser });
                // A failed prize result leaves prizeList empty, so Items ends up empty.
                if (model.CheckResultWithoutAlert(res))
                {
                    prizeList = res.Result;
                }
                foreach (var model_s in prizeList)
                {
                    var vModel_s = new ChangeMonthItem();
                    // InvoiceYM is read as a three-digit year followed by a two-digit month; an
                    // entry is skipped if its month does not parse or is zero. For "11302" the
                    // text becomes 113年01-02月.
                    var checkdig = int.TryParse(model_s.InvoiceYM.Substring(3, 2), out var rtn);
                    int mesrtn = checkdig ? rtn : 0;
                    if (mesrtn != 0)
                    {
                        vModel_s.Value = model_s.InvoiceYM;
                        vModel_s.Text = $"{model_s.InvoiceYM.Substring(0, 3)}年{(mesrtn-1).ToString().PadLeft(2, '0')}-{mesrtn.ToString().PadLeft(2, '0')}月";
                        model.Items.Add(vModel_s);
                    }
                       
                }

                // Selects the last item; with no items this passes null and nothing is selected.
                model.SetCurrent(model.Items.LastOrDefault()?.Value);
                return model;
            });
            return result.GetAwaiter().GetResult();
        }

        /// <summary>
        /// 建立我的發票月份清單
        /// </summary>
        /// <returns></returns>
        public static ChangeMonthViewModel CreateByMyInvoiceDate()
        {
            var model = new ChangeMonthViewModel();

            var now = DateTime.Now;

            // With monthOfDraw = 1, odd months are kept and even months step back by one, e.g.
            // June gives May and January stays January.
            var getmonth = now.Month % 2 == monthOfDraw ? now.Month : now.Month - 1;
            var getyear = now.Year;
            var currentDate = new DateTime(getyear, getmonth, 1);

            var periods = PeriodContext.CreateByMyInvoiceDate();

            model.Items = new List<ChangeMonthItem>();
            // Each label shows the period's start month and the month after it, e.g. a January
            // start gives 01-02.
            model.Items.AddRange(periods.Select(c => new ChangeMonthItem
            {
                Value = c.PeriodValue,
                Text = $"{c.PeriodDateTime.GetTwYear()}年{c.PeriodDateTime.Month.ToString().PadLeft(2, '0')}-{c.PeriodDateTime.AddMonths(1).Month.ToString().PadLeft(2, '0')}月",
            }));


            // Selects the period whose value matches the month after that start, e.g. a May 1
            // start selects June's value.
            model.SetCurrent(currentDate.AddMonths(1).DateTimeToYYYMM());

            return model;

        }

        // 1、3、5、7、9、11 中獎
        private static int monthOfDraw = 1;
        #endregion Create

        #region Json

        public class ChangeMonthItem
        {
            public string? Text { get; set; }
            public string? Value { get; set; }
        }

        #endregion Json
    }
}
