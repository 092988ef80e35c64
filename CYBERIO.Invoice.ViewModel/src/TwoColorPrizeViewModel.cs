/*
 * Holds two string parts, PreNum and SufNum, with no logic of its own.
 */
namespace CYBERIO.Invoice.ViewModel
{
    public class TwoColorPrizeViewModel
    {
        public string PreNum { get; set; }
        public string SufNum { get; set; }
    }
}
