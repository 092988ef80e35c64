/*
 * Builds PeriodItem arrays for two-month invoice periods that start in odd months, based on the
 * current clock. Both builders snap today to the period's first month, step in two-month strides,
 * and label each item from its second month.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace CYBERIO.Invoice;

/// <summary>
/// 期別選單上下文物件
/// </summary>
public class PeriodContext
{
    #region 多型建構子

    /// <summary>
    /// Award cut-off for CreateByAwardDate is day 25 at 14:20 of the period's first month;
    /// monthOfDraw 1 keeps odd months.
    /// </summary>
    private static int dayOfDraw = 25;
    private static int monthOfDraw = 1;
    private static int awardHours = 14;

    public static PeriodItem[] CreateByMyInvoiceDate()
    {
        //找到當前期別的第一個月
        /*
			*  1月  (0110/02~0310/01)
			*  3月  (0310/02~0510/01)
			*  5月  (0510/02~0710/01)
			*  7月  (0710/02~0910/01)
			*  9月  (0910/02~1110/01)
			* 11月  (1110/02~0110/01)
         */
        var today = DateTime.Now;
        // Odd months stay and even months drop by one, so October gives 9.
        var month = today.Month % 2 == monthOfDraw ? today.Month : today.Month - 1;
        var year = today.Year;
        var current = new DateTime(year, month, 1);
        // 往前推算N個月起始日 
        // 台灣現行的統一發票是從民國100年的電子發票開始的，因此計算西元年份必須減2011。 
        // (目前年份 - 2011) * 12 = 已經足足有幾個月(以1月當做開始)
        // (已經足足有幾個月(以1月當做開始)) - 1 = 已經足足有幾個月(月底當月份)
        int diffMonths = ((DateTime.Now.Year - 2011) * 12 + (month - 1)) * -1;


        /* 
          - 假如今天是10月
          - 消費月份  消費期別
          - 9月  (0910/02~1110/01)
          - 7月  (0710/02~0910/01)
          - 5月  (0510/02~0710/01)
          - 3月  (0310/02~0510/01)
          - 1月  (0110/02~0310/01)
        */
        var lstPitems = new List<PeriodItem>();
        // In October 2024, diffMonths is -164, which gives 84 items running from January 2011 up
        // to November 2024, one period past the current one. The halving is exact because the
        // month count is even.
        var forloopEndValue = diffMonths * -1 / 2 + 2;
        for (var i = 0; i < forloopEndValue; i++)
        {
            var reduceMM = current.AddMonths(diffMonths);
            lstPitems.Add(new PeriodItem() { PeriodDateTime = reduceMM, PeriodValue = reduceMM.AddMonths(1).DateTimeToYYYMM() });
            diffMonths = diffMonths + 2;
        }
        return lstPitems.ToArray();
    }



    public static PeriodItem[] CreateByAwardDate()
    {
        var today = DateTime.Now;
        var month = today.Month % 2 == monthOfDraw ? today.Month : today.Month - 1;
        var awardDateTime = new DateTime(today.Year, month, dayOfDraw, awardHours, 20, 0);
        // Before the cut-off, the window moves back one more period. In October 2024 it yields May
        // and July; on 10 September it yields March and May.
        var diffMonths = today >= awardDateTime ? -4 : -6;
        var current = new DateTime(today.Year, month, 1);

        var lstPitems = new List<PeriodItem>();
        for (var i = 0; i < 2; i++)
        {
            var reduceMM = current.AddMonths(diffMonths);
            lstPitems.Add(new PeriodItem() { PeriodDateTime = reduceMM, PeriodValue = reduceMM.AddMonths(1).DateTimeToYYYMM() });
            diffMonths = diffMonths + 2;
        }

        return lstPitems.ToArray();
    }

    #endregion
}
