/*
 * Entry handler using the stock Entry property and command mappers unchanged.
 */
using Microsoft.Maui.Handlers;

namespace CYBERIO.Invoice.App;

public class TWEntryDatePickerHandler : EntryHandler
{
    public TWEntryDatePickerHandler()
        : base(EntryHandler.Mapper, EntryHandler.CommandMapper)
    {
    }

}
