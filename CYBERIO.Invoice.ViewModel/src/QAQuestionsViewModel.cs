/*
 * The question list is supplied through QAItem by the page that navigates here, and tapping an
 * item opens an answer page with that item's question and answer. On its first use, search copies
 * the supplied list into originQAItem and filters that copy by question text, then by answer text.
 * Cancel, or a search with SearchText null, shows the copy again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using System.ComponentModel.DataAnnotations;
using CYBERIO.Invoice;

namespace CYBERIO.Invoice.ViewModel
{
    /// <summary>
    /// Question list for a class or for search results, with its own search over the list it was
    /// opened with.
    /// </summary>
    public class QAQuestionsViewModel : BaseViewModel
    {
        #region private

        private List<QAItem> qaItem { get; set; }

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

        public List<QAItem> AllQAItem { get; set; }

        /// <summary>
        /// Stays null until the first OnSearch, so OnCancelSearch does nothing before a search has
        /// run.
        /// </summary>
        private List<QAItem> originQAItem { get; set; }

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
        public ICommand OnAnswer { get; set; }

        public ICommand OnSearch { get; set; }

        public ICommand OnCancelSearch { get; set; }
        #endregion

        public QAQuestionsViewModel()
        {

            OnAnswer = new DelayCommand<QAItem>(async (QAItem item) =>
            {
                // A null selection is ignored instead of opening an empty answer page.
                if (item != null)
                {
                    await NavigateAsync(new QAAnswerViewModel()
                    {
                        QuestionName = item.QuestionName,
                        Answer = item.Answer
                    });
                }
            });

            OnSearch = new DelayCommand(() =>
            {
                // The first search saves the list it was opened with, so later searches filter
                // that, not their own results.
                if (originQAItem == null && QAItem != null)
                {
                    originQAItem = QAItem;
                }

                // Only null is rejected here; an empty string still searches, and since
                // Contains("") is true every item matches by title.
                if (SearchText != null && originQAItem != null)
                {
                    List<QAItem> searchQAItem = new List<QAItem>();
                    // Matching is case-insensitive by upper-casing both sides; a null QuestionName
                    // or Answer on any item would make this throw.
                    var qasKey = originQAItem.Where(x => x.QuestionName.ToUpper().Contains(SearchText.ToUpper())).ToList();
                    if (qasKey.Any())
                    {
                        searchQAItem.AddRange(qasKey);
                    }
                    // Answer-only matches are added after title matches and skip any QuestionId
                    // already present, so no question appears twice.
                    var qas = originQAItem.Where(x => !searchQAItem.Any(o => o.QuestionId == x.QuestionId) && x.Answer.ToUpper().Contains(SearchText.ToUpper())).ToList();
                    if (qas.Any())
                    {
                        searchQAItem.AddRange(qas);
                    }

                    QAItem = searchQAItem;
                    // The box is cleared after a search, so searching again with an empty box
                    // restores the original list.
                    SearchText = null;
                }
                else
                {
                    // Reached when SearchText is null, as happens right after a search clears it,
                    // which puts the original list back.
                    if (originQAItem != null)
                    {
                        QAItem = originQAItem;
                    }
                }
            });

            OnCancelSearch = new DelayCommand(() =>
            {
                if (originQAItem != null)
                {
                    QAItem = originQAItem;
                }
            });
        }
    }
}
