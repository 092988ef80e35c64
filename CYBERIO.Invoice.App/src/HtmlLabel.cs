namespace CYBERIO.Invoice.App;

/// <summary>Label showing HTML text.</summary>
public class HtmlLabel : Label
{
    public HtmlLabel()
    {
        TextType = TextType.Html;
    }
}
