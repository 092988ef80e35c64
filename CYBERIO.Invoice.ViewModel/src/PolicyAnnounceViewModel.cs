/*
 * Announcements are fetched from GOVService once the connection data step runs, and the result is
 * stored both in PolicyList, which the view binds to, and in InitPolicyList. OnSearch narrows by
 * title, and OnCancel or an empty search puts the stored list back. OnGoPage opens a web page view
 * model for the tapped item. The attachment links for that page are parsed from the item's Content
 * by AddAttachedItem.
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
    /// Announcement list with title search; InitPolicyList holds the full result so searches always
    /// filter the unfiltered list.
    /// </summary>
    public class PolicyAnnounceViewModel : BaseViewModel
    {
        /// <summary>
        /// This field is public, so assigning it directly skips the change notification that
        /// PolicyList raises.
        /// </summary>
        public List<AnnounceItem> policyList;
        public string Date { get; set; }

        public List<AnnounceItem> PolicyList 
        {
            get
            {
                return this.policyList;
            }
            set
            {
                this.policyList = value;
                RaisePropertyChange("PolicyList");
            }
        }

        public List<AnnounceItem> InitPolicyList { get; set; }

        public AnnounceItem PolicyData { get; set; }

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

        public ICommand OnGoPage { get; set; }

        public ICommand OnSearch { get; set; }

        public ICommand OnCancel { get; set; }

        public PolicyAnnounceViewModel()
        {
            OnSearch = new DelayCommand(() =>{
                // An empty search restores the full list instead of filtering.
                if (!string.IsNullOrEmpty(SearchText) && InitPolicyList != null)
                {
                    // Both sides are upper-cased so the match ignores case; untitled items never
                    // match.
                    PolicyList = InitPolicyList.Where(x => x.Title!= null && x.Title.ToUpper().Contains(SearchText.ToUpper())).ToList();;
                }
                else
                {
                    if (InitPolicyList != null)
                        PolicyList = InitPolicyList;
                }
            });

            OnCancel = new DelayCommand(() => {
                // Restores the list but leaves SearchText as typed.
                if (InitPolicyList != null)
                        PolicyList = InitPolicyList;
            });

            OnGoPage = new DelayCommand<AnnounceItem>(async (AnnounceItem item) =>
            {
                // Content serves both as the page link and as the source of attachment entries.
                await NavigateAsync(new PolicyAnnounceWebViewModel{ UrlLink= item.Content , AttachedLsit = this.AddAttachedItem (item.Content)});
            });
        }

        protected async override void GetConnectionData(object arg)
        {
            base.GetConnectionData(arg);
            var resp = await ServiceContext.GOVService.GetAnnounce();
            if (CheckResult(resp, true) && resp.Result != null)
            {
                // Both properties point at the same list object; searches build new lists with
                // ToList, so that shared instance is not altered by them.
                PolicyList = InitPolicyList = resp.Result.ToList();
            }
        }
        private List<AttachedItem> AddAttachedItem(string htmlstring)
        {
            List<AttachedItem> result = new List<AttachedItem>();
            if(string.IsNullOrEmpty(htmlstring))
            {
                return result;
            }
            string[] split = htmlstring.Split(new string[] {"@@"}, StringSplitOptions.None);
            string[] split1 = htmlstring.Split(new string[] {"##"}, StringSplitOptions.None);

            // Fewer than two pieces means no "@@" appeared, so the list is returned empty.
            if(split.Length>1)
            {
                // Even indices are the text between links and are skipped.
                for(int i = 0; i<= split.Length-1; i++)
                {
                    if( i % 2 == 1 )
                    {
                        AttachedItem item = new AttachedItem()
                        {
                            AttachedTitle = "📄  "+(i < split1.Length ? split1[i] : string.Empty),
                            AttachedUrl = split[i]
                        };
                        result.Add(item);
                    }
                }
            }
            return result;
        }
    }

    /// <summary>
    /// One attachment link with its display title; the title carries a leading document icon.
    /// </summary>
    public class AttachedItem
    {
        public string AttachedTitle { get; set; }
        public string AttachedUrl { get; set; }
    }
}
