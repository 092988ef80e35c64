/*
 * Drives a carousel of barcode entries, keeping a current index and the entry shown at that index.
 * If no list was given to the constructor, the list is built when connection data loads: the
 * user's mobile barcode comes first, followed by donation items from the user service. A command
 * can move the position between the first two entries. On appearing, brightness is set to full and
 * the value SetBrightness returns is kept; on disappearing, that value is passed back, so the two
 * calls must come in pairs.
 */
using System;
using System.Collections.Generic;
using System.Linq;


namespace CYBERIO.Invoice.ViewModel
{
    public class MyBarCodeCarouseViewModel : BaseViewModel
    {
        private List<BarCodeDataViewModel> barCodeData;
        public List<BarCodeDataViewModel> BarCodeData
        {
            get { return barCodeData; }
            set
            {
                barCodeData = value;
                RaisePropertyChange(nameof(BarCodeData));
            }
        }


        private BarCodeDataViewModel currentBarCodeData;

        private float oldValue;


        private int currentIndex;
        /// <summary>
        /// Setting the index also reads the list at that index. BarCodeData must already be set,
        /// and the value must be within 0 to Count-1, or the indexer throws.
        /// </summary>
        public int CurrentIndex
        {
            get { return currentIndex; }
            set
            {
                currentIndex = value;
                RaisePropertyChange(nameof(CurrentIndex));
                CurrentBarCodeData = BarCodeData[CurrentIndex];
            }
        }


        public System.Windows.Input.ICommand OnChangeCarousel { get; set; }

        public System.Windows.Input.ICommand OnIndexChange { get; set; }


        public BarCodeDataViewModel CurrentBarCodeData
        {
            get { return currentBarCodeData; }
            set
            {
                currentBarCodeData = value;
                RaisePropertyChange(nameof(CurrentBarCodeData));
            }
        }

        /// <summary>
        /// Init runs first so the commands exist before any property change is raised.
        /// </summary>
        public MyBarCodeCarouseViewModel(List<BarCodeDataViewModel> source, int index) : base(source)
        {
            Init();
            BarCodeData = source;
            CurrentIndex = index;
            if (BarCodeData != null)
            {
                CurrentBarCodeData = BarCodeData[CurrentIndex];
            }
        }

        public MyBarCodeCarouseViewModel()
        {
            Init();
        }



        public void Init()
        {
            // Re-reads the entry at CurrentIndex so the shown entry matches the position. It does
            // nothing while the list is null.
            OnIndexChange = new Microsoft.Maui.Controls.Command(() =>
            {
                if (BarCodeData != null)
                {
                    CurrentBarCodeData = BarCodeData[CurrentIndex];
                }

            });

            // Only two moves are taken: to index 0 from anywhere, or from 0 to 1 when a second item
            // exists. Any other requested index leaves the position unchanged.
            OnChangeCarousel = new DelayCommand((arg) =>
            {
                // A null argument converts to 0, so it moves to the first entry. For example, the
                // string "1" with CurrentIndex 0 and two entries advances the position to 1.
                var newIndex = Convert.ToInt16(arg);
                if (CurrentIndex != newIndex)
                {
                    if (newIndex == 0)
                    {
                        CurrentIndex = 0;
                    }
                    else if (newIndex == 1 && CurrentIndex == 0 && BarCodeData != null && BarCodeData.Count > 1)
                    {
                        CurrentIndex++;
                    }
                }

            });
        }

        /// <summary>
        /// Runs only when no list exists yet, so a list passed to the constructor is never
        /// replaced. LoadingScope is disposed only after the awaited call finishes.
        /// </summary>
        protected override async void GetConnectionData(object arg)
        {
            using (LoadingScope)
            {
                if (BarCodeData == null)
                {

                    var barCodeItems = new List<BarCodeDataViewModel>();
                    // The mobile barcode entry is always first and flagged IsMain, so it becomes
                    // the default entry shown.
                    barCodeItems.Add(
                          new BarCodeDataViewModel()
                          {
                              BarCodeText = CurrentUser.MobileBarcode,
                              IsMain = true,
                              BarCodeName = Wordings.MobileBarCode + "：" + CurrentUser.MobileBarcode,
                              BarCodeFullName = Wordings.MobileBarCode + "：" + CurrentUser.MobileBarcode
                          });
                    var result = await ServiceContext.UserService.GetDonateItems();
                    // If the check fails, the list keeps only the mobile barcode entry, and the
                    // carousel cannot advance to index 1.
                    if (CheckResult(result, true) && result.Result != null)
                    {
                        if (result.Result != null && result.Result.Any())
                        {
                            barCodeItems.AddRange(result.Result.Select(c => new BarCodeDataViewModel()
                            {
                                BarCodeText = c.DonationCode,
                                BarCodeName = c.DonationName,
                                BarCodeFullName = c.FullDonationName,

                            }).ToList());
                        }
                        else
                        {
                            // An empty donation result adds a placeholder with HasData false. This
                            // gives the list a second slot, so the carousel can still move to
                            // index 1.
                            barCodeItems.Add(new BarCodeDataViewModel()
                            {
                                HasData = false
                            });
                        }
                    }



                    BarCodeData = barCodeItems;
                    // CurrentIndex is not assigned here. On the parameterless path it keeps its
                    // default 0, which matches the first entry.
                    CurrentBarCodeData = barCodeItems?.FirstOrDefault();
                }
            }
        }

        public override void OnAppearing()
        {
            base.OnAppearing();

            oldValue = UnityContext.DeviceService.SetBrightness(1F);
        }

        public override void OnDisappearing()
        {
            base.OnDisappearing();
            UnityContext.DeviceService.SetBrightness(oldValue);
        }

    }

}
