/*
 * Turns one period's prize record into display strings for a winning-numbers page. Update fetches
 * the record for the given period, keeps it in model, and stores one PrizeData per prize type in
 * the private fields. When useLocal is set, the request has ChkConnect forced to false. Each
 * public property reads those fields when it is asked and returns null while the field is unset,
 * so nothing shows before a record has been applied. Top-prize numbers are cut into a leading five
 * and a trailing three characters. Special-sixth numbers are split into two groups of three.
 */
using CommunityToolkit.Mvvm.Input;
using System.Linq;
using System.Threading.Tasks;

namespace CYBERIO.Invoice.ViewModel
{
    public class LuckyPrizeNoViewModel :BaseViewModel
    {
        /// <summary>
        /// One field per prize type, filled by Update with the first PrizeData of that type. A type
        /// missing from the record leaves its field null, and every property built on that field
        /// then returns null.
        /// </summary>
        private PrizeData superlPrize;
        private PrizeData specialPrize;
        private PrizeData topPrize;
        private PrizeData secondPrize;
        private PrizeData thirdPrize;
        private PrizeData fourthPrize;
        private PrizeData fifthPrize;
        private PrizeData sixthPrize;
        private PrizeData spcialSixthPrize;
        /// <summary>
        /// Holds the last record Update applied. Only PrizeTimeBegin and PrizeTimeEnd read it, and
        /// both return null until it is set.
        /// </summary>
        private PrizeInfo model;

        public string Super
        {
            get
            {
               // Only the first entry of the super prize's PrizeNum is shown. The result is null
               // when no super entry was loaded.
               return superlPrize?.PrizeNum[0];
            }
        }

        public int? SuperDigits
        {
            get
            {
                return superlPrize?.PrizeDigit;
            }
        }
        public string SuperAmountText
        {
            get
            {
                return superlPrize?.PrizeAmountC;
            }
        }
        /// <summary>
        /// The three special slots read positions 0 to 2. GetSpecialNum returns null for a position
        /// the list does not reach, so a shorter list leaves the later slots empty.
        /// </summary>
        public string SpecialNum1
        {
            get
            {
                return GetSpecialNum(0);
            }
        }
        public string SpecialNum2
        {
            get
            {
                return GetSpecialNum(1);
            }
        }
        public string SpecialNum3
        {
            get
            {
                return GetSpecialNum(2);
            }
        }
        public int? SpecialDigits
        {
            get
            {
                return specialPrize?.PrizeDigit;
            }
        }
        public string SpecialAmountText
        {
            get
            {
                return specialPrize?.PrizeAmountC;
            }
        }
        /// <summary>
        /// TopNum1 to TopNum10 read positions 0 to 9 through GetTopNumber's defaults. Each shows
        /// the first five characters of an eight-character top-prize number.
        /// </summary>
        public string TopNum1
        {
            get
            {
                return GetTopNumber(0);
            }
        }
        public string TopNum2
        {
            get
            {
                return GetTopNumber(1);
            }
        }
        public string TopNum3
        {
            get
            {
                return GetTopNumber(2);
            }
        }
        public string TopNum4
        {
            get
            {
                return GetTopNumber(3);
            }
        }
        public string TopNum5
        {
            get
            {
                return GetTopNumber(4);
            }
        }
        public string TopNum6
        {
            get
            {
                return GetTopNumber(5);
            }
        }
        public string TopNum7
        {
            get
            {
                return GetTopNumber(6);
            }
        }
        public string TopNum8
        {
            get
            {
                return GetTopNumber(7);
            }
        }
        public string TopNum9
        {
            get
            {
                return GetTopNumber(8);
            }
        }
        public string TopNum10
        {
            get
            {
                return GetTopNumber(9);
            }
        }
        /// <summary>
        /// The Last3 variants pass start 5 and count 3. For the number 12345678 this property gives
        /// 678, while TopNum1 gives 12345.
        /// </summary>
        public string TopNum1Last3
        {
            get
            {
                return GetTopNumber(0,5,3);
            }
        }
        public string TopNum2Last3
        {
            get
            {
                return GetTopNumber(1, 5, 3);
            }
        }
        public string TopNum3Last3
        {
            get
            {
                return GetTopNumber(2, 5, 3);
            }
        }
        public string TopNum4Last3
        {
            get
            {
                return GetTopNumber(3, 5, 3);
            }
        }
        public string TopNum5Last3
        {
            get
            {
                return GetTopNumber(4, 5, 3);
            }
        }
        public string TopNum6Last3
        {
            get
            {
                return GetTopNumber(5, 5, 3);
            }
        }
        public string TopNum7Last3
        {
            get
            {
                return GetTopNumber(6, 5, 3);
            }
        }
        public string TopNum8Last3
        {
            get
            {
                return GetTopNumber(7, 5, 3);
            }
        }
        public string TopNum9Last3
        {
            get
            {
                return GetTopNumber(8, 5, 3);
            }
        }
        public string TopNum10Last3
        {
            get
            {
                return GetTopNumber(9, 5, 3);
            }
        }
        public int? TopDigits
        {
            get
            {
                return topPrize?.PrizeDigit;
            }
        }
        public string TopAmountText
        {
            get
            {
                return topPrize?.PrizeAmountC;
            }
        }
        public int? SecondDigits
        {
            get
            {
                return secondPrize?.PrizeDigit;
            }
        }
        public string SecondAmountText
        {
            get
            {
                return secondPrize?.PrizeAmountC;
            }
        }
        public int? ThirdDigits
        {
            get
            {
                return thirdPrize?.PrizeDigit;
            }
        }
        public string ThirdAmountText
        {
            get
            {
                return thirdPrize?.PrizeAmountC;
            }
        }
        public int? FourthDigits
        {
            get
            {
                return fourthPrize?.PrizeDigit;
            }
        }
        public string FourthAmountText
        {
            get
            {
                return fourthPrize?.PrizeAmountC;
            }
        }
        public int? FifthDigits
        {
            get
            {
                return fifthPrize?.PrizeDigit;
            }
        }
        public string FifthAmountText
        {
            get
            {
                return fifthPrize?.PrizeAmountC;
            }
        }
        public int? SixthDigits
        {
            get
            {
                return sixthPrize?.PrizeDigit;
            }
        }
        public string SixthAmountText
        {
            get
            {
                return sixthPrize?.PrizeAmountC;
            }
        }
        public int? SpcialSixthDigits
        {
            get
            {
                return spcialSixthPrize?.PrizeDigit;
            }
        }
        public string SpcialSixthAmountText
        {
            get
            {
                return spcialSixthPrize?.PrizeAmountC;
            }
        }

        public string SpcialSixth1
        {
            get
            {
               if(spcialSixthPrize!=null)
               {
                    // Joins the first three special-sixth numbers with "  .  " and drops null or
                    // empty entries. For example, ["123", "", "456"] gives "123  .  456".
                    return string.Join("  .  ",
                             spcialSixthPrize.PrizeNum.Take(3).Where(c => !string.IsNullOrEmpty(c)));
                }
                return null;
            }
        }

        public string SpcialSixth2
        {
            get
            {
                if (spcialSixthPrize != null)
                {
                    // Skip(3).Take(3) covers entries four to six. With three or fewer entries the
                    // join has nothing to join and returns an empty string, not null.
                    return string.Join("  .  ",
                            spcialSixthPrize.PrizeNum.Skip(3).Take(3).Where(c => !string.IsNullOrEmpty(c)));
                }
                return null;
            }
        }

        public bool ShowSpcialSix { 
            get
            {
                // True only when every special-sixth number is non-empty, so one blank entry hides
                // the section. An empty list gives true, because All holds over no elements. A
                // missing prize or a null list gives false.
                if (spcialSixthPrize != null &&
                    spcialSixthPrize.PrizeNum != null)
                {
                    return spcialSixthPrize.PrizeNum.All(x=>!string.IsNullOrEmpty(x));
                }
                return false;
            }
        }

        /// <summary>
        /// subEnd is passed to Substring as a length, not an end index. The defaults (0, 5) take
        /// the first five characters and (5, 3) takes the last three.
        /// </summary>
        private string GetTopNumber(int index,int subStart=0,int subEnd=5)
        {
            if (topPrize != null)
            {
                // A position past the list's end, an empty entry, or any length other than eight
                // yields null instead of a partial cut. This keeps Substring from running past the
                // string.
                if (topPrize.PrizeNum.Count > index
                    && !string.IsNullOrEmpty(topPrize.PrizeNum[index])
                    &&topPrize.PrizeNum[index].Length==8)
                {
                    return topPrize.PrizeNum[index].Substring(subStart,subEnd);
                }
                return null;
            }
            return null;
        }


        public string GetSpecialNum(int index)
        {
            // Returns the entry exactly as stored, which may itself be empty. Null comes back only
            // when no special prize is loaded or the list is too short.
            if (specialPrize != null 
                && specialPrize.PrizeNum.Count>index)
            {
                return specialPrize.PrizeNum[index];
            }

            return null;
        }

        /// <summary>
        /// Loads the prize record for the period named by currentValue. SetCheckPrizeFlag is
        /// awaited before either fetch starts. Without useLocal, ChkConnect takes the result of
        /// CheckConnectionWithoutAlert.
        /// </summary>
        internal async Task Update(string currentValue,bool useLocal=false)
        {
            PrizeInfo Model = new PrizeInfo();
            await SetCheckPrizeFlag();
            if (useLocal)
            {
                var response = await ServiceContext.InvoiceService.GetPrize(new GetPrizeDataParams()
                {
                    ChkConnect = false,
                    InvPeriod = currentValue,
                    UserInfo = CurrentUser
                });
                // In the local branch a rejected response does not return. Model keeps the
                // PrizeInfo created above and is applied below in the same way as a fetched
                // record.
                if (CheckResult(response))
                {
                    Model = response.Result?.FirstOrDefault();
                }
            }
            else
            {
                var response = await ServiceContext.InvoiceService.GetPrize(new GetPrizeDataParams()
                {
                    ChkConnect = CheckConnectionWithoutAlert(),
                    InvPeriod = currentValue,
                    UserInfo = CurrentUser
                });
                if (CheckResult(response))
                {
                    Model = response.Result?.FirstOrDefault();
                }
                else
                {
                    // A rejected online response leaves model and all prize fields as they were,
                    // so the previous period stays on screen.
                    return;
                }
            }

            // A null or empty Result makes Model null, which also keeps the earlier state.
            if (Model != null)
            {
                model = Model;
                // For each type the first match wins and later duplicates of that type are
                // ignored. A type absent from this record sets its field to null, clearing what an
                // earlier period stored.
                superlPrize = Model.PrizeData.FirstOrDefault(c => c.PrizeType == PrizeTypes.Super);
                specialPrize = Model.PrizeData.FirstOrDefault(c => c.PrizeType == PrizeTypes.Special);
                topPrize = Model.PrizeData.FirstOrDefault(c => c.PrizeType == PrizeTypes.Top);
                secondPrize = Model.PrizeData.FirstOrDefault(c => c.PrizeType == PrizeTypes.Second);
                thirdPrize = Model.PrizeData.FirstOrDefault(c => c.PrizeType == PrizeTypes.Third);
                fourthPrize = Model.PrizeData.FirstOrDefault(c => c.PrizeType == PrizeTypes.Fourth);
                fifthPrize = Model.PrizeData.FirstOrDefault(c => c.PrizeType == PrizeTypes.Fifth);
                sixthPrize = Model.PrizeData.FirstOrDefault(c => c.PrizeType == PrizeTypes.Sixth);
                spcialSixthPrize = Model.PrizeData.FirstOrDefault(c => c.PrizeType == PrizeTypes.SpcialSixth);
            }
        }

        public string PrizeTimeBegin
        {
            get {
                if (model == null)
                {
                    return null;
                }
                // Uses the "yyy/MM/dd" pattern plus a trailing "~", so it reads as the start of a
                // range when shown before PrizeTimeEnd.
                return $"{model.AwardBegin.ToString("yyy/MM/dd")}~";
            }
        }
        public string PrizeTimeEnd
        {
            get {
                if (model == null)
                {
                    return null;
                }
                return $"{model.AwardEnd.ToString("yyy/MM/dd")}";
            }
        }
    }
}
