namespace CYBERIO.Invoice
{
	/// <summary>
	/// APP導覽
	/// </summary>
	public class IntroduceItem
	{

	}
}
