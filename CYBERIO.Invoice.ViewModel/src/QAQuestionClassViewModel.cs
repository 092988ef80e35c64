/*
 * Loads the full Q&A list from the government service and shows one entry per class as a category
 * list. The full list is kept in originQAItem. Choosing a category opens a questions page with
 * that class's items sorted by question order, and a search opens the same page with the items
 * whose name or answer contains the text. Cancelling a search rebuilds the category list from the
 * full list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.ComponentModel.DataAnnotations;
using System.Windows.Input;
using CYBERIO.Invoice;

namespace CYBERIO.Invoice.ViewModel
{
    public class QAQuestionClassViewModel : BaseViewModel
    {
        #region private
        private List<QAItem> qaItem;
        public List<QAItem> QAItem
        {
            get
            {
                return this.qaItem;
            }
            set
            {
                this.qaItem = value;
                RaisePropertyChange("QAItem");
            }
        }
        /// <summary>
        /// The unfiltered server list that every displayed list is derived from; it stays null
        /// until the first successful load.
        /// </summary>
        private List<QAItem> originQAItem;

        private string searchText;
        public string SearchText
        {
            get
            {
                return this.searchText;
            }
            set
            {
                this.searchText = value;
                RaisePropertyChange("SearchText");
            }
        }
        #endregion

        #region Command
        public ICommand OnQuestions { get; set; }

        public ICommand OnSearch { get; set; }

        public ICommand OnCancelSearch { get; set; }
        #endregion

        public QAQuestionClassViewModel()
        {
            OnQuestions = new DelayCommand<QAItem>(async (QAItem item) =>
            {
                var classID = item.ClassId;
                // Example: class A items with QuestionSortNo 3 and 1 are passed on in the order 1,
                // 3; items of other classes are left out.
                var tmpQAs = originQAItem.Where(x => x.ClassId == classID).OrderBy(x => x.QuestionSortNo).ToList();
                await NavigateAsync(new QAQuestionsViewModel()
                {
                    QAItem = tmpQAs
                });
            });

            OnSearch = new DelayCommand(async () =>
            {
                // Searching does nothing while the text is empty or before the data has loaded.
                if (!string.IsNullOrEmpty(SearchText) && originQAItem != null)
                {
                    List<QAItem> tmpQAs = new List<QAItem>();
                    // Matching ignores case because both sides are upper-cased; matches on the
                    // question name are listed first.
                    var qasKey = originQAItem.Where(x => x.QuestionName.ToUpper().Contains(SearchText.ToUpper()));
                    if (qasKey.Any())
                    {
                        tmpQAs.AddRange(qasKey);
                    }
                    // Answer matches are added after name matches, skipping any QuestionId already
                    // added, so an item matching both appears once. Example: Q1 matches by name
                    // and Q1 and Q2 match by answer, giving [Q1, Q2].
                    var qas = originQAItem.Where(x => !tmpQAs.Any(b => b.QuestionId == x.QuestionId) && x.Answer.ToUpper().Contains(SearchText.ToUpper()));
                    if (qas.Any())
                    {
                        tmpQAs.AddRange(qas);
                    }

                    // The full list goes along as AllQAItem next to the search results.
                    await NavigateAsync(new QAQuestionsViewModel()
                    {
                        QAItem = tmpQAs,
                        AllQAItem = originQAItem
                    });
                }
            });

            OnCancelSearch = new DelayCommand(() =>
            {
                if (originQAItem != null)
                {
                    // The same one-per-class projection as in GetDataAsync, rebuilt from the full
                    // list and not from a search result.
                    QAItem = originQAItem.GroupBy(x => new
                    {
                        x.ClassId
                    }).Select(x => x.FirstOrDefault()).OrderBy(x => x.ClassSortNo).ToList();
                }
            });
        }

        protected async override void GetConnectionData(object arg)
        {
            base.GetConnectionData(arg);
            await GetDataAsync();
        }

        private async Task GetDataAsync()
        {
            var resp = await ServiceContext.GOVService.GetQA();
            // A rejected or null response leaves both lists as they were.
            if (CheckResult(resp, true) && resp.Result != null)
            {
                originQAItem = resp.Result;

                // Grouping by ClassId and keeping the first item of each group gives one entry per
                // class. Example: items in classes 1, 1 and 2 with ClassSortNo 2, 2 and 1 give two
                // entries, class 2 and then class 1.
                QAItem = originQAItem.GroupBy(x => new
                {
                    x.ClassId
                }).Select(x => x.FirstOrDefault()).OrderBy(x => x.ClassSortNo).ToList();
            }
        }
    }
}
