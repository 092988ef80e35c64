/*
 * Lists the distinct district names of a location list and, when one is picked, opens a
 * ReceivePrizeListViewModel holding only that district's entries; GetConnectionData is left empty,
 * so nothing loads from the network.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace CYBERIO.Invoice.ViewModel
{
    public class AreaViewModel : CityViewModel
    {
        public AreaViewModel(List<LocationData> items)
        {
            LocationData = initlocationData = items.Select(c=>c.DistName).Distinct().ToList();

            this.OnNextPage = new DelayCommand<string>(async (string town) =>
            {
                var Data = items.Where(c => c.DistName == town).ToList();
                await this.NavigateAsync(new ReceivePrizeListViewModel(Data));
            });
        }

        protected override void GetConnectionData(object arg)
        {
        }
    }
}
