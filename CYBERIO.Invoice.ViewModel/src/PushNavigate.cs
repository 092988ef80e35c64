/*
 * Maps a push type to a page. "Award" and "Account" each close the top modal page and then open a
 * detail page; any other type, including null, does nothing.
 */
using System;
using System.Threading.Tasks;

namespace CYBERIO.Invoice.ViewModel
{
    public class PushNavigate
    {
        public static async Task NavigateFromPush(string type)
        {
            switch (type)
            {
                case "Award":
                    await UnityContext.NavigationService.PopModalAsync();
                    await UnityContext.NavigationService.NavigateDetailAsync(nameof(PrizeNoViewModel));
                    break;
                case "Account":
                    await UnityContext.NavigationService.PopModalAsync();
                    await UnityContext.NavigationService.NavigateDetailAsync(nameof(AwardHistoryListViewModel));
                    break;
                default:
                    break;
            }
        }
    }
}
