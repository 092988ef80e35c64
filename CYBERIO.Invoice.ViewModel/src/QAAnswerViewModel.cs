/*
 * Holds the question title and answer text for a single Q&A entry. Both setters raise change
 * notifications, so values assigned after the page is bound still appear.
 */
using System.ComponentModel.DataAnnotations;
using CYBERIO.Invoice;

namespace CYBERIO.Invoice.ViewModel
{
    public class QAAnswerViewModel : BaseViewModel
    {
        private string questionName;
        public string QuestionName
        {
            get
            {
                return this.questionName;
            }
            set
            {
                this.questionName = value;
                RaisePropertyChange("QuestionName");
            }
        }
        private string answer;
        public string Answer
        {
            get
            {
                return this.answer;
            }
            set
            {
                this.answer = value;
                RaisePropertyChange("Answer");
            }
        }
    }
}
